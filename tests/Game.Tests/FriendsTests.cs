/*
 * Drives the game's friends screens by clicking their controls and running frames until the shown
 * lists, dialogs and the client's FriendsManager agree with the server's PlayerState. Each test
 * opens the friends screen from the world map with OpenFriendsScreen and ends with Leave, which
 * requires the world map with no dialog on top. Every read or write of the server's player state
 * here happens under a lock on that object. Tests that change the server's friends, invitations or
 * friend limit put them back, so later tests in the same session start from the shipped state.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using Assets.Scripts.Logic;
using Example;
using GameServer;
using Messages.account;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Friends from the world map: the friends screen lists the friends the server keeps, its tabs show
	/// the invitations received and players to add, and the search screen finds players to invite.
	/// The server ships other players: Aria a friend, Bryn who has invited the player, Cole neither.
	/// </summary>
	public class FriendsTests
	{
		[Fact]
		public void TheFriendsScreenListsTheFriendsTheServerKeeps()
		{
			FriendsScreenController screen = OpenFriendsScreen();
			List<string> serverFriends;
			// Friend IDs become account names through PlayerState.Player, and ToList copies them
			// inside the lock, so the asserts below work on a snapshot.
			lock (GameSession.Server.Player) serverFriends = GameSession.Server.Player.friends.Select(id => GameSession.Server.Player.Player(id).accountSummary.accountName).ToList();
			Assert.NotEmpty(serverFriends);

			// RunUntil polls frames for up to 10 seconds until the shown count matches the
			// server's, so the sorted comparison on the next line only runs once the list has the
			// expected size.
			Assert.True(GameSession.RunUntil(() => Names(Panel<FriendsListPanel>(screen).friendsListScrollViewContentController).Count == serverFriends.Count, 10f), "the list shows " + string.Join(", ", Names(Panel<FriendsListPanel>(screen).friendsListScrollViewContentController)));
			// Both sides are sorted by name, so the check ignores the order of the cells, but a
			// duplicated or missing name still fails.
			Assert.Equal(serverFriends.OrderBy(n => n), Names(Panel<FriendsListPanel>(screen).friendsListScrollViewContentController).OrderBy(n => n));
			// The client's FriendsManager must also hold the server's number of friends, not only
			// the screen.
			Assert.Equal(serverFriends.Count, ClientAccountData.LocalPlayer.GetFriendsManager().GetNumFriends());

			Leave(screen);
		}

		[Fact]
		public void AcceptingAnInvitationMakesTheInviterAFriendOnBothSides()
		{
			FriendsScreenController screen = OpenFriendsScreen();
			PlayerState server = GameSession.Server.Player;
			string inviterID;
			string inviterName;
			List<string> friendsBefore;
			List<string> invitationsBefore;
			// Copies of both lists are taken inside the same lock, so the finally block can
			// restore them exactly. The first received invitation is the one this test accepts,
			// and NotEmpty guards that the shipped player has one.
			lock (server)
			{
				Assert.NotEmpty(server.receivedInvitations);
				inviterID = server.receivedInvitations[0];
				inviterName = server.Player(inviterID).accountSummary.accountName;
				friendsBefore = server.friends.ToList();
				invitationsBefore = server.receivedInvitations.ToList();
			}
			try
			{
				// The invitations tab lists who invited the player.
				GameSession.Click(Tab<FriendsRequestPanel>(screen).GetComponent<Button>());
				ScrollViewContentController requests = Panel<FriendsRequestPanel>(screen).friendsRequestScrollViewContentController;
				Assert.True(GameSession.RunUntil(() => Names(requests).Contains(inviterName), 10f), "the invitations show " + string.Join(", ", Names(requests)));

				// RunUntil above has already shown that this name is present, so First finds the
				// inviter's cell.
				FriendRequestContentCell cell = requests.GetCells().OfType<FriendRequestContentCell>().First(c => c.playerInfo.playerNameText.text == inviterName);
				GameSession.Click(cell.acceptInvitationButton);
				BasicDialogController accepted = WaitForDialog();
				// The success message is the localized string formatted with the inviter's name.
				Assert.Equal(GameDataManager.getLocalizedString("panel_friends_invite_accept_success_message", inviterName), accepted.DialogMessage.text);

				lock (server)
				{
					// On the server, the accept moves the ID out of the received invitations and
					// into the friends.
					Assert.Contains(inviterID, server.friends);
					Assert.DoesNotContain(inviterID, server.receivedInvitations);
				}
				// The server tells the game a friend was added, and the game lists its friends again.
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.GetFriendsManager().GetFriends().Any(f => f.accountSummary.playerID == inviterID), 10f));
				// GetFriendshipStatus takes the player ID wrapped in RxGukey.
				Assert.Equal(FriendsManager.FriendshipStatus.Friend, ClientAccountData.LocalPlayer.GetFriendsManager().GetFriendshipStatus(new RxGukey(inviterID)));

				// The dialog is confirmed before Leave, whose check requires that no dialog is
				// left.
				GameSession.Click(accepted.ConfirmButton);
				Leave(screen);
			}
			finally
			{
				// The inviter goes back to inviting, on both sides, for the tests that visit or accept them.
				lock (server)
				{
					// Clear and AddRange restore the server's own list objects in place, with the
					// saved order, rather than replacing them.
					server.friends.Clear();
					server.friends.AddRange(friendsBefore);
					server.receivedInvitations.Clear();
					server.receivedInvitations.AddRange(invitationsBefore);
				}
				FriendsManager friends = ClientAccountData.LocalPlayer.GetFriendsManager();
				// The client asks again for both lists. The wait requires the old friend count and
				// the inviter back to Received, so later tests see the invitation on both sides.
				friends.RequestListFriends(null);
				friends.RequestListInvitations(null);
				Assert.True(GameSession.RunUntil(() => friends.GetNumFriends() == friendsBefore.Count && friends.GetFriendshipStatus(new RxGukey(inviterID)) == FriendsManager.FriendshipStatus.Received, 10f), "the game did not list the inviter again");
			}
		}

		[Fact]
		public void ThePlayerFindsAPlayerByNameAndInvitesThem()
		{
			FriendsScreenController screen = OpenFriendsScreen();
			PlayerState server = GameSession.Server.Player;
			RxAccount_PlayerSummary stranger;
			// Picks the first server player who is neither a friend nor an inviter; First throws
			// if the shipped data has none.
			lock (server) stranger = server.players.Select(p => p.accountSummary).First(p => !server.friends.Contains(p.playerID) && !server.receivedInvitations.Contains(p.playerID));

			// The friend list's find-friends button opens the search screen.
			Assert.True(GameSession.RunUntil(() => Panel<FriendsListPanel>(screen).findFriendsButton.gameObject.activeSelf, 10f));
			GameSession.Click(Panel<FriendsListPanel>(screen).findFriendsButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "FriendsSearch", 10f));
			FriendsSearchScreenController search = (FriendsSearchScreenController)ScreenDirector.Director.currentScreen;
			// It suggests players first; the refresh button comes back with the suggestions.
			Assert.True(GameSession.RunUntil(() => search.refreshButton.interactable, 10f));

			search.searchInput.text = stranger.accountName.Substring(0, 3);
			GameSession.Click(search.searchButton);
			// The status text shows right after the click. Its hiding is taken as the sign that
			// the search answered, and its text goes into the failure message.
			Assert.True(search.statusText.gameObject.activeSelf);
			Assert.True(GameSession.RunUntil(() => !search.statusText.gameObject.activeSelf, 10f), "the search did not answer: " + search.statusText.text);
			Assert.Equal(new[] { stranger.accountName }, Names(search.scrollView));

			FriendAddContentCell cell = search.scrollView.GetCells().OfType<FriendAddContentCell>().First();
			GameSession.Click(cell.inviteButton);
			// A successful invite turns the button label into the localized done text and leaves
			// the button disabled.
			Assert.True(GameSession.RunUntil(() => cell.inviteButtonText.text == GameDataManager.getLocalizedString("friendsSendRequestDone_button"), 10f));
			Assert.False(cell.inviteButton.interactable);
			lock (server)
			{
				Assert.Contains(stranger.playerID, server.sentInvitations);
				// Invited here only: the tests that invite them start from no invitation.
				server.sentInvitations.Remove(stranger.playerID);
			}

			// The search screen's own back button returns to the friends screen; Leave then goes
			// back from there to the world map.
			GameSession.Click(search.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Friends", 10f));
			Leave(screen);
		}

		[Fact]
		public void AnInvitationWhileTheFriendListIsFullIsRefusedAndTheInviteButtonComesBack()
		{
			FriendsScreenController screen = OpenFriendsScreen();
			PlayerState server = GameSession.Server.Player;
			int maxNumFriends;
			List<string> sentBefore;
			lock (server)
			{
				maxNumFriends = server.maxNumFriends;
				sentBefore = server.sentInvitations.ToList();
				// Setting the limit to the current friend count (for example 3 friends gives a
				// limit of 3) puts any new friend over the limit. The old limit and the sent
				// invitations are saved first.
				server.maxNumFriends = server.friends.Count;
			}
			try
			{
				// The add tab lists players who are not friends yet.
				GameSession.Click(Tab<FriendsAddPanel>(screen).GetComponent<Button>());
				ScrollViewContentController add = Panel<FriendsAddPanel>(screen).friendsAddScrollViewContentController;
				Assert.True(GameSession.RunUntil(() => Names(add).Count > 0, 10f));
				// Each name on the add tab is compared with the names of the server's friends.
				lock (server) Assert.All(Names(add), n => Assert.DoesNotContain(server.friends, id => server.Player(id).accountSummary.accountName == n));

				FriendAddContentCell cell = add.GetCells().OfType<FriendAddContentCell>().First();
				GameSession.Click(cell.inviteButton);
				// The button turns off at once on the click, then comes back on after the refusal.
				Assert.False(cell.inviteButton.interactable);
				Assert.True(GameSession.RunUntil(() => cell.inviteButton.interactable, 10f), "the invite button stayed off");
				Assert.Equal(GameDataManager.getLocalizedString("friendsSendRequest_button"), cell.inviteButtonText.text);
				// The refused invite leaves the server's sent invitations unchanged, compared in
				// order.
				lock (server) Assert.Equal(sentBefore, server.sentInvitations);
			}
			finally
			{
				// The limit is restored even when an assert fails. Leave sits after the finally
				// block, so it only runs when the test passes.
				lock (server) server.maxNumFriends = maxNumFriends;
			}
			Leave(screen);
		}

		/// <summary>The friends screen, from the world map HUD's friends button.</summary>
		static FriendsScreenController OpenFriendsScreen()
		{
			// Start logs in once for the process, then returns to the world map and handles its
			// notices.
			GameSession.Start();
			GameSession.Click(ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true).friendsButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Friends", 10f), "the friends screen did not open; the screen is " + GameSession.CurrentScreen);
			return (FriendsScreenController)ScreenDirector.Director.currentScreen;
		}

		static T Panel<T>(FriendsScreenController screen) where T : FriendsScreenController.FriendsBasePanel
		{
			// Walks the tab buttons and returns the first tab content that has a component of type
			// T; First throws if no tab has one.
			return screen.tabButtonGroup.tabButtonList.Select(t => t.tabContentObject.GetComponent<T>()).First(p => p != null);
		}

		static TabButton Tab<T>(FriendsScreenController screen) where T : FriendsScreenController.FriendsBasePanel
		{
			// Uses the same search as Panel, but returns the tab button, whose Button the tests
			// click to show that panel.
			return screen.tabButtonGroup.tabButtonList.First(t => t.tabContentObject.GetComponent<T>() != null);
		}

		/// <summary>The player names the list's cells show.</summary>
		static List<string> Names(ScrollViewContentController list)
		{
			// A list with no cells yet gives an empty list, so RunUntil conditions can poll before
			// the list fills.
			if (list.GetCells() == null) return new List<string>();
			// Cells whose GameObject is inactive are skipped, and the name comes from the cell's
			// PlayerInfoPanel, searched including inactive children.
			return list.GetCells().Where(c => c.gameObject.activeSelf).Select(c => c.GetComponentInChildren<Assets.Scripts.Game.MissionLaunch.PlayerInfoPanel>(true).playerNameText.text).ToList();
		}

		/// <summary>The default dialog the game shows next.</summary>
		static BasicDialogController WaitForDialog()
		{
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 10f), "no dialog showed");
			EngineLoop.Frame();
			// One more frame runs before the dialog is cast and returned for reading.
			return (BasicDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>The screen's back button: back to the world map.</summary>
		static void Leave(ScreenController screen)
		{
			GameSession.Click(screen.transform.Find("BackButton").GetComponent<Button>());
			// The check requires both the world map key and no dialog, so a dialog left open fails
			// here.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "not back on the world map: " + GameSession.CurrentScreen);
		}
	}
}
