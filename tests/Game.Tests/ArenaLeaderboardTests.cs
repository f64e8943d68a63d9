using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Arena;
using Assets.Scripts.Game.DuelingHall;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The arena's leaderboards, from its place on the world map: the guild's and friends' tabs beside
	/// the global one, a leaderboard player's arena team whose member a long press shows from the server,
	/// and the arena's TV.
	/// </summary>
	public class ArenaLeaderboardTests
	{
		static ArenaLeaderboardContentCell[] Cells(ArenaScreenController arena)
		{
			return arena.scrollView.GetCells().Cast<ArenaLeaderboardContentCell>().ToArray();
		}

		[Fact]
		public void TheArenasTabsListTheGuildAndFriendsAndARivalsTeamMemberAndTheTVShow()
		{
			GameSession.Start();
			GameSession.Click(Object.FindObjectsOfType<ArenaController>().Single().riftOn);
			Assert.Equal("Arena", GameSession.CurrentScreen);
			ArenaScreenController arena = (ArenaScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => arena.scrollView.GetCells() != null && arena.scrollView.GetCells().Count == 2, 10f), "the leaderboard did not load");
			string me = ClientAccountData.LocalPlayer.AccountName;

			// The friends' tab: the player's friends, by trophies.
			GameSession.Click(arena.tabGroup.tabButtonList[2].GetComponent<Button>());
			string[] friends = ClientAccountData.LocalPlayer.friendSummaries.Select(f => f.accountName).OrderBy(n => n).ToArray();
			Assert.NotEmpty(friends);
			Assert.True(GameSession.RunUntil(() => Cells(arena).Select(c => c.playerInfoPanel.playerNameText.text).OrderBy(n => n).SequenceEqual(friends), 10f), "the friends are not listed: " + string.Join(", ", Cells(arena).Select(c => c.playerInfoPanel.playerNameText.text)));
			Assert.False(arena.dropdown.gameObject.activeSelf);
			Assert.False(arena.dropdownText.gameObject.activeInHierarchy);

			// The guild's tab: the player's guildmates.
			GameSession.Click(arena.tabGroup.tabButtonList[1].GetComponent<Button>());
			string[] guildmates = ClientAccountData.LocalPlayer.guildmateSummaries.Select(f => f.accountName).OrderBy(n => n).ToArray();
			Assert.True(GameSession.RunUntil(() => Cells(arena).Select(c => c.playerInfoPanel.playerNameText.text).OrderBy(n => n).SequenceEqual(guildmates), 10f), "the guild is not listed: " + string.Join(", ", Cells(arena).Select(c => c.playerInfoPanel.playerNameText.text)));

			// Back on the global tab, the rival's arena team shows; a long press on a member asks the server for it.
			GameSession.Click(arena.tabGroup.tabButtonList[0].GetComponent<Button>());
			Assert.True(arena.dropdown.gameObject.activeSelf);
			ArenaLeaderboardContentCell rival = null;
			Assert.True(GameSession.RunUntil(() => (rival = Cells(arena).FirstOrDefault(c => c.playerInfoPanel.playerNameText.text != me && c.characters[0].gameObject.activeSelf)) != null, 10f), "the rival's team does not show");
			Assert.Equal(new[] { "goblin_fire", "goblin_water" }, rival.characters.Where(c => c.gameObject.activeSelf).Select(c => c.character.baseXMLName).OrderBy(k => k));
			GameObject member = rival.characters[0].gameObject;
			ExecuteEvents.Execute(member, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is CharacterSummaryDialog, 5f), "the member's summary did not open");
			Assert.Equal("Faction: Nomad", ((CharacterSummaryDialog)ScreenDirector.Director.currentDialog).heroInfo.factionText.text);
			HeroScreensTests.AssertNoRawKeys(((CharacterSummaryDialog)ScreenDirector.Director.currentDialog).heroInfo);
			ExecuteEvents.Execute(member, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
			EngineLoop.Frame();
			GameSession.TapBesideDialog();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			// The TV.
			Assert.True(arena.ArenaStreamButton.gameObject.activeSelf);
			GameSession.Click(arena.ArenaStreamButton);
			BasicDialogController tv = Assert.IsType<BasicDialogController>(ScreenDirector.Director.currentDialog);
			Assert.Equal("ArenaTVDialog", tv.ScreenKey);
			EngineLoop.Frame();
			GameSession.Click(tv.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "screen " + GameSession.CurrentScreen);
		}

		[Fact]
		public void TheArenasBoardLoadsThePreviousSeasonRightAfterTheCurrentOne()
		{
			GameSession.Start();
			// The arena's board as the arena screen makes it: the current season, then at once the previous one.
			LeaderboardDataSource board = new LeaderboardDataSource("global_arena");
			bool loaded = false;
			board.loadWithCallback(null, null, (source, success) => loaded = success);
			Assert.True(GameSession.RunUntil(() => loaded, 10f), "the current season did not load");
			Assert.NotEmpty(board.top100ranks);
			loaded = false;
			board.loadWithCallback(null, null, (source, success) => loaded = success, periodOffset: -1);
			Assert.True(GameSession.RunUntil(() => loaded, 10f), "the previous season did not load");
			// The server keeps no past season: none is ranked in it.
			Assert.Empty(board.top100ranks);
		}

		[Fact]
		public void ABoardWhoseCountTheServerRefusesStaysUncounted()
		{
			GameSession.Start();
			// The server answers that it has no such board.
			LeaderboardDataSource board = new LeaderboardDataSource("global_arena_retired");
			bool answered = false;
			board.loadWithCallback((source, success) => answered = true, null, null);
			Assert.True(GameSession.RunUntil(() => answered, 10f), "the count was not answered");
			Assert.Equal(-1, board.total);
		}
	}
}
