/*
 * Drives the refer-a-friend UI against the in-process game server and checks both what the client
 * shows and what the server's PlayerState holds. Each test opens its tab through OpenTab, clicks
 * through the dialogs, waits on each step with RunUntil, and ends with Leave, which requires being
 * back on the world map with no dialog open. Server fields are read and reset here under a lock on
 * the PlayerState. Tests that change server state (the referrer, the invited e-mails) or write the
 * address book undo it in finally blocks, so the next test again sees no referrer and no invites.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Refer a friend, from the friends screen's refer tabs: the player names who referred them by a referral
	/// code, invites friends by e-mail from the address book, sees whom they referred and claims the rewards
	/// for it. The server ships Cole as the player's referral; nobody referred the player.
	/// </summary>
	public class ReferralTests
	{
		/// <summary>
		/// The referral code the server resolves to the player named Aria; the test later compares
		/// the server's referredBy with it.
		/// </summary>
		const string Aria = "e1000000000000000000000000000001";

		[Fact]
		public void AReferralCodeNamesThePlayerWhoReferredThePlayer()
		{
			PlayerState server = GameSession.Server.Player;
			// The finally block clears the referrer even when an assertion fails, because
			// AnUnknownReferralCodeFindsNobody expects the server's referredBy to be empty.
			try
			{
				FriendsScreenController screen = OpenTab("refer");
				ReferAFriendPanel panel = screen.rafPanel;
				Assert.True(panel.inputFieldGO.activeSelf);

				// The code typed and submitted: the PlayerFound dialog shows whose it is; confirm names them.
				panel.pasteReferrerField.text = Aria;
				GameSession.Click(panel.submitReferrerButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is PlayerFoundDialogController, 10f), "the PlayerFound dialog did not open; the dialog is " + ScreenDirector.Director.currentDialog);
				PlayerFoundDialogController found = (PlayerFoundDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal(GameDataManager.getLocalizedString("friend_found"), found.titleLabel.text);
				// The found player's info fills in after the lookup, so its name is awaited rather
				// than read at once.
				Assert.True(GameSession.RunUntil(() => found.referrerPlayerInfo.gameObject.activeSelf && found.referrerPlayerInfo.playerNameText.text == "Aria", 10f));
				GameSession.Click(found.confirmButton);

				// Confirming sends the code to the server, which keeps it as referredBy; the
				// client learns of it afterwards, hence the wait.
				Assert.True(GameSession.RunUntil(() => { lock (server) return server.referredBy == Aria; }, 10f), "the server did not keep the referrer");
				Assert.True(GameSession.RunUntil(() => panel.referrerPlayerInfo.gameObject.activeSelf && panel.referrerPlayerInfo.playerNameText.text == "Aria", 10f), "the panel does not show the referrer");
				// Once a referrer is named, the panel swaps the code input for the referrer's
				// info, so the field can't be submitted again.
				Assert.False(panel.inputFieldGO.activeSelf);
				Assert.False(panel.pasteReferrerField.gameObject.activeInHierarchy);
				Assert.Equal(Aria, ClientAccountData.LocalPlayer.referAFriendManager.GetReferrer());
				Assert.Null(ScreenDirector.Director.currentDialog);
				Leave(screen);
			}
			finally
			{
				// Both sides are reset to the empty string, on the server under its lock and in
				// the client's referral manager.
				lock (server) server.referredBy = "";
				ClientAccountData.LocalPlayer.referAFriendManager.SetReferredBy("");
			}
		}

		[Fact]
		public void AnUnknownReferralCodeFindsNobody()
		{
			PlayerState server = GameSession.Server.Player;
			FriendsScreenController screen = OpenTab("refer");
			ReferAFriendPanel panel = screen.rafPanel;
			// A code of the same 32-character form that no player holds, so the lookup finds
			// nobody.
			panel.pasteReferrerField.text = "0123456789abcdef0123456789abcdef";
			GameSession.Click(panel.submitReferrerButton);
			string error = GameDataManager.getLocalizedString("refer_a_friendError_couldntfind");
			// A failed lookup shows the error on the panel itself and opens no dialog; the
			// server's referredBy stays empty.
			Assert.True(GameSession.RunUntil(() => panel.friendErrorLabel.text == error, 10f), "the panel shows " + panel.friendErrorLabel.text);
			Assert.Null(ScreenDirector.Director.currentDialog);
			lock (server) Assert.Equal("", server.referredBy);
			Leave(screen);
		}

		[Fact]
		public void FriendsChosenFromTheAddressBookAreInvitedByEmail()
		{
			PlayerState server = GameSession.Server.Player;
			string book = Path.Combine(Application.persistentDataPath, "contacts.json");
			// Evan has phone numbers but no e-mail, so the contacts dialog should list Dana alone.
			File.WriteAllText(book, "[ { \"Name\": \"Dana\", \"Emails\": [ \"dana@example.com\" ], \"Phones\": [ \"555 0100\" ] }, { \"Name\": \"Evan\", \"Phones\": [ \"555 0101\" ] } ]");
			try
			{
				FriendsScreenController screen = OpenTab("refer");
				GameSession.Click(screen.rafPanel.sendEmailsButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ContactsDialogController, 10f), "the contacts did not open; the dialog is " + ScreenDirector.Director.currentDialog);
				ContactsDialogController contacts = (ContactsDialogController)ScreenDirector.Director.currentDialog;
				// The contacts with an address: Dana.
				ContactCell dana = null;
				// GetCells is null until the list is built, hence the null-conditional; only
				// active cells count.
				Assert.True(GameSession.RunUntil(() => (dana = contacts.contactsScrollView.GetCells()?.OfType<ContactCell>().SingleOrDefault(c => c.gameObject.activeSelf)) != null, 10f), "the dialog lists no contact");
				Assert.Equal("Dana", dana.contactName.text);
				Assert.Equal("dana@example.com", dana.emails[0].text);
				// Send stays disabled until at least one address is toggled on.
				Assert.False(contacts.sendButton.interactable);

				GameSession.Click(dana.emailtoggles[0]);
				Assert.True(contacts.sendButton.interactable);
				GameSession.Click(contacts.sendButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController && ((BasicDialogController)ScreenDirector.Director.currentDialog).DialogTitleText.text == GameDataManager.getLocalizedString("refer_a_friend_email_success_title"), 10f), "no success dialog; the dialog is " + ScreenDirector.Director.currentDialog);
				// The server records each invited address in referralEmails.
				lock (server) Assert.Equal(new[] { "dana@example.com" }, server.referralEmails);
				// One frame runs before the confirm click, letting the success dialog start.
				EngineLoop.Frame();
				GameSession.Click(((BasicDialogController)ScreenDirector.Director.currentDialog).ConfirmButton);
				// The contacts stay under the success dialog (it was pushed from them) until the player closes them.
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == contacts, 5f), "the dialog is " + ScreenDirector.Director.currentDialog);
				GameSession.Click(contacts.transform.Find("CloseButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f), "a dialog is left: " + ScreenDirector.Director.currentDialog);
				Leave(screen);
			}
			finally
			{
				// The contacts file and the server's invite list are both cleared, so no address
				// book or invites carry over to later tests.
				File.Delete(book);
				lock (server) server.referralEmails.Clear();
			}
		}

		[Fact]
		public void TheReferredFriendIsListedAndTheirRewardClaimedOnce()
		{
			PlayerState server = GameSession.Server.Player;
			// Whom the player referred: Cole.
			FriendsScreenController screen = OpenTab("referrals");
			ScrollViewContentController referred = screen.rafReferralsPanel.referredFriendsScrollview;
			// Cole is the referral the server ships with, so he appears without any setup.
			Assert.True(GameSession.RunUntil(() => referred.GetCells() != null && referred.GetCells().OfType<FriendReferralCell>().Any(c => c.gameObject.activeSelf && c.playerInfo.playerNameText.text == "Cole"), 10f), "the referrals list does not show Cole");

			// The rewards: one friend's reward is claimable, three friends' not yet.
			GameSession.Click(Tab(screen, "referrewards"));
			ScrollViewContentController rewards = screen.rafRewardsPanel.rewardsScrollView;
			// The rewards list has two tier cells; with one accepted invite only the first is
			// claimable.
			Assert.True(GameSession.RunUntil(() => Cells(rewards).Count == 2 && Cells(rewards)[0].claimButton.gameObject.activeSelf, 10f), "the first reward is not claimable");
			// The label comes from the localized string filled with the accepted count, 1.
			Assert.Equal(GameDataManager.getLocalizedString("refer_a_friend_accepted_inv_count", 1), screen.rafRewardsPanel.acceptedInvitesCountLabel.text);
			FriendReferralRewardCell first = Cells(rewards)[0];
			Assert.False(Cells(rewards)[1].claimButton.gameObject.activeSelf);
			// The reward's name shows only in its tooltip, while the reward is held.
			Assert.False(first.rewardItemVis.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);

			// The reward's button shows what it is.
			GameSession.Click(first.rewardItemVis.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ReferralRewardInfoDialogController, 5f), "the reward's info did not open");
			Assert.False(((ReferralRewardInfoDialogController)ScreenDirector.Director.currentDialog).rewardVis.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			GameSession.Click(ScreenDirector.Director.currentDialog.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			long gems;
			// The gem count before the claim, so the claim's payout can be checked as a
			// difference.
			lock (server) gems = server.GetCurrency("hard_currency");
			GameSession.Click(first.claimButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ItemRewardDialog, 10f), "no reward dialog; the dialog is " + ScreenDirector.Director.currentDialog);
			lock (server)
			{
				// The first tier pays 50 gems, and the server counts raf_1 as claimed exactly
				// once.
				Assert.Equal(gems + 50, server.GetCurrency("hard_currency"));
				Assert.Equal(1, server.referralRewardsClaimed.Single(c => c.rewardId == "raf_1").claimedCount);
			}
			// The client's currency is updated after the server's, so it is awaited.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("hard_currency") == gems + 50, 5f), "the game's gems did not follow");
			// After the claim the cell shows a check mark in place of its button, so the same
			// reward can't be tapped again.
			Assert.True(GameSession.RunUntil(() => !Cells(rewards)[0].claimButton.gameObject.activeSelf && Cells(rewards)[0].checkMark.activeSelf, 5f), "the reward still shows its claim button");
			// The reward dialog closes by a tap beside it.
			GameSession.TapBesideDialog();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			Leave(screen);
		}

		/// <summary>The friends screen, from the world map HUD's friends button, on the tab of <paramref name="tabData"/>.</summary>
		static FriendsScreenController OpenTab(string tabData)
		{
			// Every caller goes through GameSession.Start here, beginning from the world map HUD.
			GameSession.Start();
			GameSession.Click(ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true).friendsButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Friends", 10f), "the friends screen did not open; the screen is " + GameSession.CurrentScreen);
			FriendsScreenController screen = (FriendsScreenController)ScreenDirector.Director.currentScreen;
			// One frame runs before the tab click, letting the newly opened screen start.
			EngineLoop.Frame();
			GameSession.Click(Tab(screen, tabData));
			return screen;
		}

		static Button Tab(FriendsScreenController screen, string tabData)
		{
			// First throws when no tab carries that tabData.
			return screen.tabButtonGroup.tabButtonList.First(t => t.tabData == tabData).GetComponent<Button>();
		}

		static List<FriendReferralRewardCell> Cells(ScrollViewContentController list)
		{
			// While the scroll view has no cells yet this returns an empty list, so the Count
			// checks inside RunUntil predicates see zero rather than null; inactive cells are left
			// out.
			if (list.GetCells() == null) return new List<FriendReferralRewardCell>();
			return list.GetCells().OfType<FriendReferralRewardCell>().Where(c => c.gameObject.activeSelf).ToList();
		}

		/// <summary>The screen's back button: back to the world map.</summary>
		static void Leave(ScreenController screen)
		{
			GameSession.Click(screen.transform.Find("BackButton").GetComponent<Button>());
			// The wait covers both the screen switch and any dialog still closing.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "not back on the world map: " + GameSession.CurrentScreen);
		}
	}
}
