/*
 * Drives the guild screens with GameSession clicks and RunUntil polls, then checks both the
 * client's ClientAccountData and the server's PlayerState, which is always read or changed under a
 * lock on it. The owner-side tests found a guild through GuildManageTests.FoundGuild and put a
 * pending request for Dara straight into server.guildRequests. They then act on the members screen
 * and finish by disbanding from the hall's settings, so the player is guildless again, as the next
 * FoundGuild asserts. The player-side tests start from the world map or the outpost and undo what
 * they leave behind: the request they filed, or their membership through GuildTests.LeaveGuild.
 */
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using GameServer;
using Messages.guild;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A guild's members and the requests to join it: an owner accepts a player's request, promotes the
	/// new member and removes them from the members screen; a player looks at a closed guild's members
	/// from the guild search and asks to join it, once.
	/// </summary>
	public class GuildMembersTests
	{
		/// <summary>
		/// Dara's player ID as the server's requests and members hold it. Checks against server
		/// state compare playerID with it, while the helpers find Dara's rows on screen by the
		/// shown name "Dara".
		/// </summary>
		const string Dara = "e1000000000000000000000000000004";

		[Fact]
		public void AnOwnerAcceptsARequestPromotesTheNewMemberAndRemovesThem()
		{
			PlayerState server = GameSession.Server.Player;
			ViewGuildMembersScreenController members = OpenDarasRequest();

			// Accepting Dara's request (confirmed) makes Dara a member on both sides.
			GameSession.Click(DarasRequest(members).acceptButton);
			// Null excludes nothing, so any plain BasicDialogController counts. The members view
			// is a screen, not a dialog, so there is nothing under the confirm to rule out.
			BasicDialogController confirm = GuildManageTests.WaitForDialog(null);
			GameSession.Click(confirm.ConfirmButton);
			// The wait also requires the confirm dialog to be gone, so that the next tab click
			// lands on the members screen.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.guildData.members.Any(m => m.playerID == Dara) && ScreenDirector.Director.currentDialog == null, 10f), "Dara was not accepted");
			lock (server)
			{
				// An accepted player enters with the grade "member", and accepting takes the
				// request out of guildRequests.
				Assert.Contains(server.Guild().members, m => m.playerID == Dara && m.grade == "member");
				Assert.DoesNotContain(server.guildRequests, r => r.playerID == Dara);
			}

			// The manage list promotes Dara to officer.
			GameSession.Click(members.tabButtonGroup.tabButtonList[0]);
			// The refresh is clicked from the members tab. The wait below treats the manage button
			// being shown and the refresh button being interactable again as the reload being
			// over.
			GameSession.Click(members.refreshButton);
			Assert.True(GameSession.RunUntil(() => members.manageButton.gameObject.activeSelf && members.refreshButton.interactable, 10f));
			GuildMembersManageContentCell row = ManageRow(members);
			// The membership panel's tabs carry their grade in tabData. Choosing "officer" only
			// marks the row; nothing reaches the server until the list's Save button is clicked.
			GameSession.Click(row.membershipPanel.tabButtonList.First(t => t.tabData == "officer"));
			GameSession.Click(members.membersManageScrollViewController.transform.Find("SaveButton").GetComponent<Button>());
			// Each poll takes the server lock, as every read of server state in these tests does.
			Assert.True(GameSession.RunUntil(() => { lock (server) return server.Guild().members.Any(m => m.playerID == Dara && m.grade == "officer"); }, 10f), "Dara was not promoted");
			// ManageRow opens the list again with the manage button, so this waits for the save to
			// have closed it first.
			Assert.True(GameSession.RunUntil(() => !members.membersManageScrollViewController.gameObject.activeSelf, 10f));

			// Marked for removal and saved, Dara leaves the guild.
			row = ManageRow(members);
			// The delete button only marks Dara's row; the save that follows sends the removal.
			GameSession.Click(row.deleteButton);
			GameSession.Click(members.membersManageScrollViewController.transform.Find("SaveButton").GetComponent<Button>());
			// Success is judged on the server's member list, not on the client's.
			Assert.True(GameSession.RunUntil(() => { lock (server) return server.Guild().members.All(m => m.playerID != Dara); }, 10f), "Dara was not removed");

			GameSession.Click(members.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain", 10f));
			// Disbanding also sets the player's gold back to its amount before FoundGuild and
			// returns the player to the world map.
			GuildManageTests.DisbandFromSettings();
		}

		[Fact]
		public void ARequestWithdrawnMeanwhileLeavesTheRequestsTabOnRefresh()
		{
			PlayerState server = GameSession.Server.Player;
			ViewGuildMembersScreenController members = OpenDarasRequest();

			// Dara withdraws the request; the guild refreshed from the members tab has no request left to list.
			lock (server) server.guildRequests.RemoveAll(r => r.playerID == Dara);
			// The request is removed only on the server, so the client sees the change only
			// through this refresh.
			GameSession.Click(members.tabButtonGroup.tabButtonList[0]);
			GameSession.Click(members.refreshButton);
			Assert.True(GameSession.RunUntil(() => members.refreshButton.interactable, 10f));
			GameSession.Click(members.tabButtonGroup.tabButtonList[1]);
			// Cells keeps only active cells, so inactive rows left in the list do not count as
			// listed.
			Assert.True(GameSession.RunUntil(() => !GuildManageTests.Cells<GuildRequestContentCell>(members.requestsScrollViewController.scrollView).Any(), 10f), "the withdrawn request is still listed");

			GameSession.Click(members.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "GuildMain", 10f));
			GuildManageTests.DisbandFromSettings();
		}

		[Fact]
		public void APlayerSeesAClosedGuildsMembersAndAsksToJoinItOnce()
		{
			GameSession.Start();
			PlayerState server = GameSession.Server.Player;
			RxGuild closed;
			// Takes the server's first guild whose open flag is false; First throws if the server
			// holds none.
			lock (server) closed = server.guilds.First(g => !g.open);
			MainHUDController hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
			Assert.True(GameSession.RunUntil(() => hud.JoinGuildButton.gameObject.activeSelf, 5f));
			GameSession.Click(hud.JoinGuildButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildSearchDialogController, 10f));
			GuildSearchDialogController search = (GuildSearchDialogController)ScreenDirector.Director.currentDialog;
			// The search uses the exact name, but other results may come back too, so the poll
			// picks the row by its shown name.
			search.searchInput.text = closed.name;
			GameSession.Click(search.searchButton);
			JoinGuildContentCell cell = null;
			Assert.True(GameSession.RunUntil(() => (cell = GuildManageTests.Cells<JoinGuildContentCell>(search.scrollView).FirstOrDefault(c => c.guildName.text == closed.name)) != null, 10f), "the closed guild was not found");
			Assert.Equal(GameDataManager.getLocalizedString("guild_search_guild_closed"), cell.openStatusText.text);

			// The row's members button shows the guild's members.
			GameSession.Click(cell.transform.Find("MembersButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is GuildMembersPreviewDialogController, 10f), "the members did not show");
			GuildMembersPreviewDialogController preview = (GuildMembersPreviewDialogController)ScreenDirector.Director.currentDialog;
			// SequenceEqual requires exactly one active row, and that row must be named "Bryn".
			Assert.True(GameSession.RunUntil(() => GuildManageTests.Cells<GuildMembersContentCell>(preview.scrollView).Select(c => c.playerInfoPanel.playerNameText.text).SequenceEqual(new[] { "Bryn" }), 10f));
			GameSession.Click(preview.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == search, 5f));

			// Asking to join leaves a request for the guild's leaders; asking again is refused.
			GameSession.Click(cell.joinButton);
			// Joining a closed guild files a request instead of joining. The server stores it with
			// the guild's ID as a string and the player's gukey.
			BasicDialogController said = GuildManageTests.WaitForDialog(search);
			Assert.Equal(GameDataManager.getLocalizedString("guild_join_request_success_title"), said.DialogTitleText.text);
			lock (server) Assert.Contains(server.guildRequests, r => r.guildID == closed.guildID.ToString() && r.playerID == server.playerGukey);
			GameSession.Click(said.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == search, 5f));
			// The same cell is clicked again. The refusal says the player has already asked, and
			// Assert.Single shows the server still holds only one request from the player.
			GameSession.Click(cell.joinButton);
			said = GuildManageTests.WaitForDialog(search);
			Assert.Equal(GameDataManager.getLocalizedString("guild_join_request_failure_title"), said.DialogTitleText.text);
			Assert.Equal(GameDataManager.getLocalizedString("guild_join_request_failure_message_alreadyRequested"), said.DialogMessage.text);
			// Checks that the shown text is not the raw key, so the Equal above cannot pass by
			// comparing the key with itself.
			Assert.NotEqual("guild_join_request_failure_message_alreadyRequested", said.DialogMessage.text);
			lock (server) Assert.Single(server.guildRequests, r => r.playerID == server.playerGukey);
			// A pending request gives the player no guild on the client.
			Assert.Null(ClientAccountData.LocalPlayer.guildData);
			GameSession.Click(said.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == search, 5f));
			// CloseAllDialogs also closes the search dialog, using its close button.
			GuildManageTests.CloseAllDialogs();
			// The guild's leaders never answer; the request is withdrawn for the other tests.
			lock (server) server.guildRequests.RemoveAll(r => r.playerID == server.playerGukey);
		}

		[Fact]
		public void APlayerWhoLeftAGuildJoinsASuggestedOneFromTheOutpost()
		{
			// The returned guild supplies the name and ID that are checked after the player joins
			// again.
			RxGuild guild = GuildTests.JoinSuggestedGuild();
			PlayerState server = GameSession.Server.Player;
			GuildTests.OpenHall();
			// Leaving from the profile building takes the player to the outpost.
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("ProfileButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "ViewGuildProfile", 10f));
			ViewGuildProfileScreenController profile = (ViewGuildProfileScreenController)ScreenDirector.Director.currentScreen;
			GameSession.Click(profile.leaveGuildButton);
			BasicDialogController said = GuildManageTests.WaitForDialog(null);
			GameSession.Click(said.ConfirmButton);
			// The confirm is itself a BasicDialogController and stays current until it closes, so
			// the wait asks for a different one shown over the outpost.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Outpost" && ScreenDirector.Director.currentDialog is BasicDialogController && ScreenDirector.Director.currentDialog != said, 10f));
			// Null excludes nothing here; this is the dialog shown after leaving, found by the
			// wait above.
			said = GuildManageTests.WaitForDialog(null);
			GameSession.Click(said.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			// The outpost's join-guild button suggests the open guilds; joining one closes the dialog.
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("JoinGuildButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is JoinGuildScreenDialogController, 10f), "the suggestions did not open");
			JoinGuildScreenDialogController join = (JoinGuildScreenDialogController)ScreenDirector.Director.currentDialog;
			JoinGuildContentCell cell = null;
			Assert.True(GameSession.RunUntil(() => (cell = GuildManageTests.Cells<JoinGuildContentCell>(join.scrollView).FirstOrDefault(c => c.guildName.text == guild.name)) != null, 10f), "the guild is not suggested");
			Assert.False(join.statusText.gameObject.activeSelf);
			GameSession.Click(cell.joinButton);
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.HasGuild && ScreenDirector.Director.currentDialog == null, 10f), "the player did not join");
			// The player is back in the very guild they left, matched by ID on the server.
			lock (server) Assert.Equal(guild.guildID, server.Guild().guildID);

			// The map button leads back to the world map, where OpenHall and LeaveGuild start;
			// this leaves the player guildless as the test found them.
			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("MapButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Example.Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f));
			GuildTests.OpenHall();
			GuildTests.LeaveGuild();
		}

		/// <summary>
		/// Founds a guild that Dara asks to join and opens its members screen on the requests tab, which
		/// lists Dara.
		/// </summary>
		static ViewGuildMembersScreenController OpenDarasRequest()
		{
			// FoundGuild leaves the player as the guild's owner, in its hall.
			RxGuild guild = GuildManageTests.FoundGuild();
			PlayerState server = GameSession.Server.Player;
			// The request is written into server state directly, as if Dara had asked. The guild's
			// ID is stored as a string, matching how the server records a player's own request.
			lock (server) server.guildRequests.Add(new RxGuildRequest { guildID = guild.guildID.ToString(), playerID = Dara, status = "pending" });

			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("MembersButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "ViewGuildMembers", 10f));
			ViewGuildMembersScreenController members = (ViewGuildMembersScreenController)ScreenDirector.Director.currentScreen;
			// Waits for the manage button before switching tabs.
			Assert.True(GameSession.RunUntil(() => members.manageButton.gameObject.activeSelf, 10f));
			// In these tests, tab 1 is the requests tab and tab 0 is the members tab.
			GameSession.Click(members.tabButtonGroup.tabButtonList[1]);
			Assert.True(GameSession.RunUntil(() => DarasRequest(members) != null, 10f), "the request is not listed");
			return members;
		}

		/// <summary>Dara's request on the members screen's requests tab, or null.</summary>
		static GuildRequestContentCell DarasRequest(ViewGuildMembersScreenController members)
		{
			// Returns null until an active request row shows "Dara", so callers poll it.
			return GuildManageTests.Cells<GuildRequestContentCell>(members.requestsScrollViewController.scrollView).FirstOrDefault(c => c.playerInfoPanel.playerNameText.text == "Dara");
		}

		/// <summary>The manage list (the members screen's manage button) with Dara's row.</summary>
		static GuildMembersManageContentCell ManageRow(ViewGuildMembersScreenController members)
		{
			// The manage button is waited for on every call, because this helper is called again
			// right after a save.
			Assert.True(GameSession.RunUntil(() => members.manageButton.gameObject.activeSelf, 10f));
			GameSession.Click(members.manageButton);
			GuildMembersManageContentCell row = null;
			// The rows fill in after the list opens, so the search for Dara's row is polled.
			Assert.True(GameSession.RunUntil(() => (row = GuildManageTests.Cells<GuildMembersManageContentCell>(members.membersManageScrollViewController.scrollView).FirstOrDefault(c => c.playerInfoPanel.playerNameText.text == "Dara")) != null, 10f), "Dara is not in the manage list");
			return row;
		}
	}
}
