/*
 * Drives the running game through the friends screen and players' cards, and checks both the
 * client's screens and the server's PlayerState, which the tests read and change directly. Every
 * read or write of that shared state is done under lock(server). Each change is put back
 * afterwards, through a finally block or ExtraFriends.Dispose, so later tests start from the
 * shipped data. Most tests open the screen with OpenFriendsScreen and find rows by their shown
 * name through Panel, Cells and Cell. They wait for dialogs with WaitForDialog or OpenCard, and
 * end with Leave, which requires the world map with no dialog open.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using Assets.Scripts.Gameplay.UI.Panels.Friends;
using Assets.Scripts.Logic;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Friends beyond the list: the friend search the login turns on, gifts, removing several friends at once,
	/// the representative hero and a player's card. The server ships other players: Aria a friend, Bryn who
	/// has invited the player, Cole neither.
	/// </summary>
	public class SocialTests
	{
		[Fact]
		public void TheLoginPutsThePlayerInTheFriendSearchInTheGamesLanguage()
		{
			GameSession.Start();
			PlayerState server = GameSession.Server.Player;
			// The shipped player's friend list has room, so the game asked to be found.
			Assert.True(ClientAccountData.LocalPlayer.GetFriendsManager().GetNumFriends() < ClientAccountData.LocalPlayer.GetFriendsManager().GetMaxNumFriends());
			// The locale is compared with whatever the client's current locale is, so the check
			// holds in any language the game runs in.
			lock (server)
			{
				Assert.True(server.friendSearchEnabled);
				Assert.Equal(GameDataManager.GetCurrentLocale(), server.friendSearchLocale);
			}
		}

		[Fact]
		public void SeveralFriendsAreRemovedAtOnceFromTheManagedList()
		{
			PlayerState server = GameSession.Server.Player;
			// Bryn and Cole are friends on the server only inside this block; Dispose restores the
			// lists even when an assertion throws.
			using (new ExtraFriends(Bryn, Cole))
			{
				FriendsScreenController screen = OpenFriendsScreen();
				FriendsListPanel list = Panel<FriendsListPanel>(screen);
				List<string> others;
				// The snapshot leaves out the two added ids. With three shipped friends, for
				// example, the list must first show 5 rows and then 3 after the removal.
				lock (server) others = server.friends.Where(id => id != Bryn && id != Cole).ToList();
				Assert.True(GameSession.RunUntil(() => Cells(list).Count == others.Count + 2, 10f), "the list shows " + Cells(list).Count + " friends");

				// Manage: each friend's delete button marks them; save asks to confirm the two.
				GameSession.Click(list.manageButton);
				// Save is disabled while nothing is marked, and enabled once the two friends are
				// marked.
				Assert.False(list.saveButton.interactable);
				GameSession.Click(Cell(list, "Bryn").deleteButton);
				GameSession.Click(Cell(list, "Cole").deleteButton);
				Assert.True(list.saveButton.interactable);
				GameSession.Click(list.saveButton);
				BasicDialogController confirm = WaitForDialog("panel_friends_delete_confirm_title");
				// The multi-friend message takes the number of marked friends, 2 here, as its
				// format argument.
				Assert.Equal(GameDataManager.getLocalizedString("panel_friends_delete_multi_confirm_message", 2), confirm.DialogMessage.text);
				GameSession.Click(confirm.ConfirmButton);

				BasicDialogController removed = WaitForDialog("panel_friends_delete_success_title");
				Assert.Equal(GameDataManager.getLocalizedString("panel_friends_delete_multi_success_message", 2), removed.DialogMessage.text);
				// Assert.Equal on the lists also checks order, so the remaining ids must keep
				// their original order.
				lock (server) Assert.Equal(others, server.friends);
				// The server's friend-deleted message lists the friends again.
				Assert.True(GameSession.RunUntil(() => Cells(list).Count == others.Count, 10f), "the list shows " + Cells(list).Count + " friends");
				// The client's friends manager must hold the same ids in the same order as the
				// server.
				Assert.Equal(others, ClientAccountData.LocalPlayer.GetFriendsManager().GetFriends().Select(f => f.accountSummary.playerID));
				// Once the save succeeds, the list is back out of manage mode.
				Assert.True(list.manageButton.gameObject.activeSelf);
				GameSession.Click(removed.ConfirmButton);
				Leave(screen);
			}
		}

		[Fact]
		public void RemovingAFriendWhoIsNoFriendAnyMoreIsRefusedAndRemovesNone()
		{
			PlayerState server = GameSession.Server.Player;
			using (new ExtraFriends(Bryn, Cole))
			{
				FriendsScreenController screen = OpenFriendsScreen();
				FriendsListPanel list = Panel<FriendsListPanel>(screen);
				// The list must match the client's friend count and have more than two rows before
				// Bryn and Cole are marked.
				Assert.True(GameSession.RunUntil(() => Cells(list).Count == ClientAccountData.LocalPlayer.GetFriendsManager().GetNumFriends() && Cells(list).Count > 2, 10f));
				GameSession.Click(list.manageButton);
				GameSession.Click(Cell(list, "Bryn").deleteButton);
				GameSession.Click(Cell(list, "Cole").deleteButton);
				// Meanwhile Cole ended the friendship on his side.
				lock (server) server.friends.Remove(Cole);
				GameSession.Click(list.saveButton);
				GameSession.Click(WaitForDialog("panel_friends_delete_confirm_title").ConfirmButton);

				BasicDialogController refused = WaitForDialog("panel_friends_delete_failure_title");
				Assert.Equal(GameDataManager.getLocalizedString("panel_friends_delete_multi_failure_message", 2), refused.DialogMessage.text);
				lock (server) Assert.Contains(Bryn, server.friends);
				// The marks stay for another try.
				Assert.True(list.saveButton.gameObject.activeSelf && list.saveButton.interactable);
				GameSession.Click(refused.ConfirmButton);
				// Cancel leaves manage mode without saving. Dispose later restores the friend list
				// from its snapshot, which holds neither added id.
				GameSession.Click(list.cancelButton);
				Leave(screen);
			}
		}

		[Fact]
		public void AFriendIsGiftedOnceADayAndGiftAllGiftsTheOthers()
		{
			PlayerState server = GameSession.Server.Player;
			using (new ExtraFriends(Cole))
			{
				// The finally empties the day's recipients. That is the state the first gift check
				// needs, since after one gift the list must be exactly Aria.
				try
				{
					FriendsScreenController screen = OpenFriendsScreen();
					FriendsListPanel list = Panel<FriendsListPanel>(screen);
					List<string> friends;
					// This snapshot fixes the expected recipients after gift-all: every friend,
					// Cole included.
					lock (server) friends = server.friends.ToList();
					Assert.True(GameSession.RunUntil(() => Cells(list).Count == friends.Count, 10f));
					// The launch reply allows gifts: each friend's gift button and the gift-all button show.
					Assert.True(list.giftAllButton.gameObject.activeSelf && list.giftAllButton.interactable);
					Assert.True(Cell(list, "Aria").giftButton.gameObject.activeSelf);

					GameSession.Click(Cell(list, "Aria").giftButton);
					BasicDialogController sent = WaitForDialog("panel_friends_gift_success_title");
					lock (server) Assert.Equal(new[] { Aria }, server.giftsRecipientsForDay);
					Assert.True(GameSession.RunUntil(() => !Cell(list, "Aria").giftButton.gameObject.activeSelf && Cell(list, "Aria").giftSent.activeSelf, 5f), "Aria's gift button still shows");
					Assert.True(Cell(list, "Cole").giftButton.gameObject.activeSelf);
					GameSession.Click(sent.ConfirmButton);

					// Gift all: the friends not gifted today (Cole and any other).
					Assert.True(list.giftAllButton.interactable);
					GameSession.Click(list.giftAllButton);
					sent = WaitForDialog("panel_friends_gift_success_title");
					// Both lists are sorted before comparing, so only membership counts: each
					// friend gifted once, in any order.
					lock (server) Assert.Equal(friends.OrderBy(id => id), server.giftsRecipientsForDay.OrderBy(id => id));
					// Once no friend is left to gift, gift-all is disabled and Cole's gift button
					// is hidden.
					Assert.True(GameSession.RunUntil(() => !list.giftAllButton.interactable && !Cell(list, "Cole").giftButton.gameObject.activeSelf, 5f), "the gift buttons are still on");
					GameSession.Click(sent.ConfirmButton);
					Leave(screen);
				}
				finally
				{
					lock (server) server.giftsRecipientsForDay.Clear();
				}
			}
		}

		[Fact]
		public void ASecondGiftTheSameDayIsRefused()
		{
			PlayerState server = GameSession.Server.Player;
			try
			{
				FriendsScreenController screen = OpenFriendsScreen();
				FriendsListPanel list = Panel<FriendsListPanel>(screen);
				Assert.True(GameSession.RunUntil(() => Cells(list).Any(c => c.playerInfo.playerNameText.text == "Aria") && Cell(list, "Aria").giftButton.gameObject.activeSelf, 10f));
				// Meanwhile the player gifted Aria from another device.
				lock (server) server.giftsRecipientsForDay.Add(Aria);

				GameSession.Click(Cell(list, "Aria").giftButton);
				BasicDialogController refused = WaitForDialog("panel_friends_gift_failure_title");
				Assert.Equal(GameDataManager.getLocalizedString("panel_friends_gift_failure_message"), refused.DialogMessage.text);
				// The refused gift is not recorded a second time; the list still holds one entry.
				lock (server) Assert.Equal(new[] { Aria }, server.giftsRecipientsForDay);
				GameSession.Click(refused.ConfirmButton);
				Leave(screen);
			}
			finally
			{
				lock (server) server.giftsRecipientsForDay.Clear();
			}
		}

		[Fact]
		public void TheHeroChosenToShareIsKeptOnTheServerAndShownOnTheFriendsScreen()
		{
			PlayerState server = GameSession.Server.Player;
			string before;
			lock (server) before = server.representativeHeroID;
			try
			{
				FriendsScreenController screen = OpenFriendsScreen();
				FriendsRepresentativeHeroPanel panel = screen.GetComponentInChildren<FriendsRepresentativeHeroPanel>(true);
				// The chosen hero differs from both the server's stored id and the client's
				// current one, so the change can be seen on both sides. First throws if no hero
				// qualifies.
				RxGukey chosen = ClientAccountData.LocalPlayer.getAllHeroes().Select(h => h.uniqueID).First(id => id.ToString() != before && id != ClientAccountData.LocalPlayer.GetFriendsManager().GetLocalRepresentativeHeroGukey());

				EngineLoop.Frame();
				// The share-hero button opens the chooser of the player's heroes; a hero tapped and confirmed is shared.
				GameSession.Click(panel.setRepHeroButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is FriendsRepresentativeHeroChooser, 10f), "the chooser did not open; the dialog is " + ScreenDirector.Director.currentDialog);
				FriendsRepresentativeHeroChooser chooser = (FriendsRepresentativeHeroChooser)ScreenDirector.Director.currentDialog;
				CharacterChooserScrollViewContentCell cell = null;
				// Cells with no character are skipped. The search repeats each frame until the
				// chooser's scroll view shows the chosen hero.
				Assert.True(GameSession.RunUntil(() => (cell = chooser.characterChooser.scrollView.GetCells()?.Cast<CharacterChooserScrollViewContentCell>().FirstOrDefault(c => c.characterPortraitContainer.character != null && c.characterPortraitContainer.character.uniqueID == chosen)) != null, 10f), "the chooser does not list the hero");
				GameSession.Click(cell);
				GameSession.Click(chooser.transform.Find("ConfirmButton").GetComponent<Button>());

				// The client is checked first, and the server fields are then read together under
				// one lock.
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.GetFriendsManager().GetLocalRepresentativeHeroGukey() == chosen, 10f), "the game did not keep the shared hero");
				lock (server)
				{
					Assert.Equal(chosen.ToString(), server.representativeHeroID);
					// Other players' cards read it from the player's summary.
					Assert.Equal(chosen.ToString(), server.Summary().representativeHeroID);
				}
				// The friends screen's portrait updates to the new hero with no extra refresh from
				// the test.
				Assert.Equal(chosen, panel.characterPortrait.character.uniqueID);
				Assert.Null(ScreenDirector.Director.currentDialog);
				Leave(screen);
			}
			finally
			{
				// The server's id is put back, but the client keeps the hero it was last told
				// about.
				lock (server) server.representativeHeroID = before;
			}
		}

		[Fact]
		public void AFriendsCardBlocksAndUnblocksThemAndVisitsTheirHeroes()
		{
			PlayerState server = GameSession.Server.Player;
			FriendsScreenController screen = OpenFriendsScreen();
			FriendsListPanel list = Panel<FriendsListPanel>(screen);
			Assert.True(GameSession.RunUntil(() => Cells(list).Any(c => c.playerInfo.playerNameText.text == "Aria"), 10f));
			// The test blocks and then unblocks, so it ends in the state it started from and needs
			// no finally.
			ChatPlayerInfoDialog card = OpenCard(Cell(list, "Aria").playerInfo, "Aria");
			// A friend is not invited again.
			Assert.False(card.InviteFriendButton.interactable);

			// Block, then unblock: the server's ignore list follows, and the button's text with it.
			Assert.True(card.BlockButtonText.transform.IsChildOf(card.BlockButton.transform));
			GameSession.Click(card.BlockButton);
			// The button's text changes as soon as it is tapped, while the server's ignore list is
			// awaited separately.
			Assert.Equal(GameDataManager.getLocalizedString("chat_unblock"), card.BlockButtonText.text);
			// The ignore list holds RxGukey values, so the id string is wrapped before Contains,
			// and the lambda takes the lock on each poll.
			Assert.True(GameSession.RunUntil(() => { lock (server) return server.ignoreList.Contains(new RxGukey(Aria)); }, 10f), "the server did not block Aria");
			GameSession.Click(card.BlockButton);
			Assert.Equal(GameDataManager.getLocalizedString("chat_block"), card.BlockButtonText.text);
			Assert.True(GameSession.RunUntil(() => { lock (server) return !server.ignoreList.Contains(new RxGukey(Aria)); }, 10f), "the server still blocks Aria");

			// Visit: Aria's barracks with the heroes the server sends (the hero she shares).
			GameSession.Click(card.VisitBarracksButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Barracks", 10f), "the barracks did not open; the screen is " + GameSession.CurrentScreen);
			Assets.Scripts.Game.Barracks.BarracksScreenController barracks = (Assets.Scripts.Game.Barracks.BarracksScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => barracks.chooser.scrollView.GetCells() != null && barracks.chooser.scrollView.GetCells().Count > 0, 10f));
			// Only active cells count: the barracks must show exactly one hero, the one whose base
			// name is cleric_water.
			Assert.Equal(new[] { "cleric_water" }, barracks.chooser.scrollView.GetCells().Cast<CharacterChooserScrollViewContentCell>().Where(c => c.gameObject.activeSelf).Select(c => c.characterPortraitContainer.character.baseXMLName));
			GameSession.Click(barracks.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Friends", 10f), "not back on the friends screen: " + GameSession.CurrentScreen);
			// A dialog still open on the return, such as the card, is closed before Leave, which
			// requires none.
			if (ScreenDirector.Director.currentDialog != null) GameSession.TapBesideDialog();
			Leave(screen);
		}

		[Fact]
		public void AStrangersCardShowsTheirHeroAndInvitesThemToBeAFriend()
		{
			PlayerState server = GameSession.Server.Player;
			List<string> sentBefore;
			lock (server)
			{
				sentBefore = server.sentInvitations.ToList();
				// Removing Cole from the sent invitations makes his card's invite button enabled.
				// The snapshot taken just before keeps the original list for the finally.
				server.sentInvitations.Remove(Cole);
			}
			try
			{
				FriendsScreenController screen = OpenFriendsScreen();
				// The add tab suggests Cole; his card's invite button invites him.
				GameSession.Click(screen.tabButtonGroup.tabButtonList.First(t => t.tabContentObject.GetComponent<FriendsAddPanel>() != null).GetComponent<Button>());
				ScrollViewContentController add = Panel<FriendsAddPanel>(screen).friendsAddScrollViewContentController;
				FriendAddContentCell cole = null;
				Assert.True(GameSession.RunUntil(() => (cole = add.GetCells()?.OfType<FriendAddContentCell>().FirstOrDefault(c => c.gameObject.activeSelf && c.playerInfo.playerNameText.text == "Cole")) != null, 10f), "the add tab does not suggest Cole");
				ChatPlayerInfoDialog card = OpenCard(cole.playerInfo, "Cole");
				// The card shows the hero Cole shares, which the server sends.
				Assert.True(GameSession.RunUntil(() => card.repHero.character != null, 10f), "the card shows no representative hero");
				Assert.Equal("pistoleer_fire", card.repHero.character.baseXMLName);
				Assert.True(card.InviteFriendButton.interactable);
				GameSession.Click(card.InviteFriendButton);
				// The invite button is disabled at once on tap, before the server's reply.
				Assert.False(card.InviteFriendButton.interactable);
				BasicDialogController invited = WaitForDialog("panel_friends_invite_success_title");
				Assert.Equal(GameDataManager.getLocalizedString("panel_friends_invite_success_message", "Cole"), invited.DialogMessage.text);
				lock (server) Assert.Contains(Cole, server.sentInvitations);
				GameSession.Click(invited.ConfirmButton);
				if (ScreenDirector.Director.currentDialog != null) GameSession.TapBesideDialog();
				Leave(screen);
			}
			finally
			{
				lock (server)
				{
					server.sentInvitations.Clear();
					// Clear and re-add restore the original invitations in their original order,
					// in the same list object.
					server.sentInvitations.AddRange(sentBefore);
				}
			}
		}

		const string Aria = "e1000000000000000000000000000001";
		const string Bryn = "e1000000000000000000000000000002";
		const string Cole = "e1000000000000000000000000000003";

		/// <summary>
		/// Players the server makes friends of the player for a test (Bryn's invitation taken as accepted); at
		/// the end the server's friends and invitations are as before.
		/// </summary>
		sealed class ExtraFriends : System.IDisposable
		{
			/// <summary>
			/// Snapshots of the server's friends and received invitations, taken before any change.
			/// </summary>
			readonly List<string> m_friends;
			readonly List<string> m_invitations;

			public ExtraFriends(params string[] ids)
			{
				PlayerState server = GameSession.Server.Player;
				lock (server)
				{
					m_friends = server.friends.ToList();
					m_invitations = server.receivedInvitations.ToList();
					// Pending invitations from the added ids are dropped, so an id such as Bryn is
					// not both a friend and an inviter.
					server.receivedInvitations.RemoveAll(ids.Contains);
					// Only ids that are not friends yet are added. For example, ExtraFriends(Bryn,
					// Cole) with neither a friend adds two, and repeats of a shipped friend add
					// none.
					server.friends.AddRange(ids.Where(id => !server.friends.Contains(id)));
				}
			}

			public void Dispose()
			{
				PlayerState server = GameSession.Server.Player;
				lock (server)
				{
					// The same list objects are cleared and refilled rather than replaced, so
					// anything holding them sees the restored contents.
					server.friends.Clear();
					server.friends.AddRange(m_friends);
					server.receivedInvitations.Clear();
					server.receivedInvitations.AddRange(m_invitations);
				}
				// The game lists its friends again as the server tells it.
				ClientAccountData.LocalPlayer.GetFriendsManager().RequestListFriends(null);
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.GetFriendsManager().GetNumFriends() == m_friends.Count, 10f));
			}
		}

		/// <summary>The friends screen, from the world map HUD's friends button.</summary>
		static FriendsScreenController OpenFriendsScreen()
		{
			GameSession.Start();
			GameSession.Click(ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true).friendsButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Friends", 10f), "the friends screen did not open; the screen is " + GameSession.CurrentScreen);
			return (FriendsScreenController)ScreenDirector.Director.currentScreen;
		}

		static T Panel<T>(FriendsScreenController screen) where T : FriendsScreenController.FriendsBasePanel
		{
			// Returns the first tab content that has a T component; First throws if no tab has
			// one.
			return screen.tabButtonGroup.tabButtonList.Select(t => t.tabContentObject.GetComponent<T>()).First(p => p != null);
		}

		/// <summary>The friend list's shown cells.</summary>
		static List<FriendContentCell> Cells(FriendsListPanel list)
		{
			// The cells are null until the list is first built. Returning an empty list lets the
			// RunUntil conditions keep polling instead of throwing.
			if (list.friendsListScrollViewContentController.GetCells() == null) return new List<FriendContentCell>();
			return list.friendsListScrollViewContentController.GetCells().OfType<FriendContentCell>().Where(c => c.gameObject.activeSelf).ToList();
		}

		static FriendContentCell Cell(FriendsListPanel list, string name)
		{
			// Single throws when no shown row, or more than one, has that name, so duplicate names
			// fail the test.
			return Cells(list).Single(c => c.playerInfo.playerNameText.text == name);
		}

		/// <summary>A player's card, from a long press on their portrait, once it shows their name.</summary>
		static ChatPlayerInfoDialog OpenCard(Assets.Scripts.Game.MissionLaunch.PlayerInfoPanel player, string name)
		{
			GameObject portrait = player.playerAccountImage.gameObject;
			// The press is sent straight through ExecuteEvents with the current EventSystem. The
			// card opens while the portrait is still held, and the release follows once it shows.
			UnityEngine.EventSystems.ExecuteEvents.Execute(portrait, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ChatPlayerInfoDialog, 5f), "the player's card did not open");
			UnityEngine.EventSystems.ExecuteEvents.Execute(portrait, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
			ChatPlayerInfoDialog card = (ChatPlayerInfoDialog)ScreenDirector.Director.currentDialog;
			// The card may first show another name, so the wait ends only on the expected one.
			Assert.True(GameSession.RunUntil(() => card.PlayerNameText.text == name, 5f), "the card shows " + card.PlayerNameText.text);
			EngineLoop.Frame();
			return card;
		}

		/// <summary>The default dialog with the title of <paramref name="titleKey"/>, once it shows.</summary>
		static BasicDialogController WaitForDialog(string titleKey)
		{
			string title = GameDataManager.getLocalizedString(titleKey);
			// The title key is localized before comparing. Both the dialog's type and its title
			// must match, because another BasicDialogController may be showing first.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController && ((BasicDialogController)ScreenDirector.Director.currentDialog).DialogTitleText.text == title, 10f), "no dialog " + titleKey + " showed; the dialog is " + ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			return (BasicDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>The screen's back button: back to the world map.</summary>
		static void Leave(ScreenController screen)
		{
			GameSession.Click(screen.transform.Find("BackButton").GetComponent<Button>());
			// The world map alone is not enough: no dialog may remain open, which the next test's
			// start relies on.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "not back on the world map: " + GameSession.CurrentScreen);
		}
	}
}
