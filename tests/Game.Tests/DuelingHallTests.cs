using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Arena;
using Assets.Scripts.Game.DuelingHall;
using Assets.Scripts.Game.MissionLaunch;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A friendly duel, from the arena's leaderboard: a player's card (a long press on their
	/// portrait) offers a duel, for which the server sends the player's duel team, fought from the
	/// mission launch.
	/// </summary>
	public class DuelingHallTests
	{
		[Fact]
		public void ARivalsCardOnTheArenaLeaderboardOffersADuelAgainstTheTeamTheServerSends()
		{
			GameSession.Start();
			GameSession.Click(Object.FindObjectsOfType<ArenaController>().Single().riftOn);
			ArenaScreenController arena = (ArenaScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => arena.scrollView.GetCells() != null && arena.scrollView.GetCells().Count == 2, 10f), "the leaderboard did not load");

			// Looking for a fight makes the rival known (the server's opponent); back in the arena, the
			// leaderboard's refresh shows their card.
			GameSession.Click(arena.fightButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "screen " + GameSession.CurrentScreen);
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Arena", 10f), "screen " + GameSession.CurrentScreen);
			GameSession.Click(arena.refreshButton);
			ArenaLeaderboardContentCell rival = null;
			Assert.True(GameSession.RunUntil(() => (rival = arena.scrollView.GetCells().Cast<ArenaLeaderboardContentCell>().FirstOrDefault(c => c.playerInfoPanel.playerNameText.text == "Fenn")) != null, 10f), "the rival's card is not on the leaderboard");

			// A long press on the rival's portrait opens their card, whose duel button asks the server for their duel team.
			GameObject portrait = rival.playerInfoPanel.playerAccountImage.gameObject;
			ExecuteEvents.Execute(portrait, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ChatPlayerInfoDialog, 5f), "the player's card did not open");
			ExecuteEvents.Execute(portrait, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
			ChatPlayerInfoDialog card = (ChatPlayerInfoDialog)ScreenDirector.Director.currentDialog;
			Assert.True(GameSession.RunUntil(() => card.PlayerNameText.text == "Fenn", 5f));
			Assert.Equal("40 trophies", card.TrophyCountText.text);
			EngineLoop.Frame();
			GameSession.Click(card.DuelButton);

			// The duel's launch screen: a friendly battle against the rival's two goblins.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "screen " + GameSession.CurrentScreen + ", dialog " + ScreenDirector.Director.currentDialog);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal(MissionType.FriendlyBattle, (MissionType)typeof(MissionLaunchScreenController).GetField("_type", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(launch));
			MissionXML mission = (MissionXML)typeof(MissionLaunchBaseScreenController).GetField("_missionXML", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(launch);
			Assert.Equal(new[] { "goblin", "goblin" }, mission.Stages[0].Enemies.Select(e => e.Character.ToString()));

			// Back to the arena and the map.
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Arena", 10f), "screen " + GameSession.CurrentScreen);
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "screen " + GameSession.CurrentScreen + ", dialog " + ScreenDirector.Director.currentDialog);
		}
	}
}
