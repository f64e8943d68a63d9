using System.Linq;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Arena;
using Assets.Scripts.Game.MissionLaunch;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The arena, from its place on the world map: the player's rank and the leaderboard from the
	/// server, an opponent's team fought through the mission launch and the combat screens, and the
	/// result's trophies and blades.
	/// </summary>
	public class ArenaTests
	{
		/// <summary>Taps the arena's place on the map (its button calls the place's OnClick) and waits for the leaderboard.</summary>
		static ArenaScreenController OpenArena()
		{
			GameSession.Start();
			ArenaController place = Object.FindObjectsOfType<ArenaController>().Single();
			place.OnClick();
			Assert.Equal("Arena", GameSession.CurrentScreen);
			ArenaScreenController arena = (ArenaScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => arena.scrollView.GetCells() != null && arena.scrollView.GetCells().Count == 2, 5f), "the leaderboard did not load");
			return arena;
		}

		[Fact]
		public void Explore()
		{
			ArenaScreenController arena = OpenArena();
			System.Console.WriteLine("RANK " + arena.arenaRankingText.text + " / " + arena.currentRankNameText.text + " / " + arena.seasonExpiresText.text + " / " + arena.rewardTierText.text + " / " + arena.nextRankText.text + " / " + arena.bladeProgressText.text);
			GameSession.Click(arena.fightButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 5f));
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			TeamChooser teams = (TeamChooser)typeof(MissionLaunchScreenController).GetField("_teamChooser", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(launch);
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 5f));
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			GameSession.Click(launch.arenaLaunchButton);
			GameSession.RunUntil(() => false, 5f);
			System.Console.WriteLine("SCREEN " + GameSession.CurrentScreen + " dialog " + ScreenDirector.Director.currentDialog);
		}
	}
}
