using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Arena;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Example;
using GameServer;
using Messages.mission;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The arena, from its place on the world map: the player's tier and rank on the server's
	/// leaderboard, and a battle against the opponent the server finds, fought through the launch and
	/// combat screens, whose result moves the player's trophies.
	/// </summary>
	public class ArenaTests
	{
		/// <summary>Taps the arena's place on the map (its open rift's button calls the place's OnClick); the screen loads the leaderboard.</summary>
		static ArenaScreenController OpenArena()
		{
			GameSession.Start();
			GameSession.Click(Object.FindObjectsOfType<ArenaController>().Single().riftOn);
			Assert.Equal("Arena", GameSession.CurrentScreen);
			ArenaScreenController arena = (ArenaScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => arena.scrollView.GetCells() != null && arena.scrollView.GetCells().Count == 2, 10f), "the leaderboard did not load");
			return arena;
		}

		/// <summary>The back key (the screen has no back button), back to the map.</summary>
		static void CloseArena(ArenaScreenController arena)
		{
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f), "screen " + GameSession.CurrentScreen);
		}

		[Fact]
		public void TheArenaShowsThePlayersTierAndRankOnTheServersLeaderboard()
		{
			long trophies = GameSession.Server.Player.GetCurrency("trophy");
			ArenaScreenController arena = OpenArena();

			// The tier by the player's trophies, and the next one's threshold.
			Assert.Equal(trophies < 500 ? "Bronze" : trophies < 1200 ? "Silver" : "Gold", arena.currentRankNameText.text);
			// The leaderboard ranks the player and the server's other player (40 trophies) by trophies.
			int rank = trophies >= 40 ? 1 : 2;
			Assert.Equal(rank.ToString(), arena.arenaRankingText.text);
			Assert.Equal("Rank " + rank, arena.arenaRewardPanel.arenaRankingText.text);
			Assert.Equal("Rewards at rank #" + rank, arena.rewardTierText.text);
			Assert.StartsWith("Season ends in ", arena.seasonExpiresText.text);
			// The blades the tier's bounty costs.
			Assert.Equal(GameSession.Server.Player.GetCurrency("pvpblades") + "/10", arena.bladeProgressText.text);
			CloseArena(arena);
		}

		[Fact]
		public void AnArenaBattleAgainstTheServersOpponentCostsArenaEnergyAndItsResultMovesTheTrophies()
		{
			PlayerState player = GameSession.Server.Player;
			long energy = player.GetCurrency("arena_energy");
			long trophies = player.GetCurrency("trophy");
			long blades = player.GetCurrency("pvpblades");
			ArenaScreenController arena = OpenArena();

			// Fight: the server finds an opponent, whose team the launch screen shows against the player's.
			GameSession.Click(arena.fightButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "screen " + GameSession.CurrentScreen);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(launch.arenaLaunchButton.gameObject.activeSelf);
			Assert.True(GameSession.RunUntil(() => launch.opponentPlayerInfoPanel.playerNameText.text == "Fenn", 5f), "the launch does not name the opponent: " + launch.opponentPlayerInfoPanel.playerNameText.text);
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			GameSession.Click(launch.arenaLaunchButton);

			// The battle, set to play itself at the fastest speed, against the opponent's two goblins.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
			Assert.Equal(energy - 1, player.GetCurrency("arena_energy"));
			MissionInstanceVisualizer combat = MissionInstanceVisualizer.currentInstance;
			MissionInstance mission = combat.getMissionInstance();
			Assert.Equal(MissionType.Arena, mission.missionInfo.missionType);
			Assert.Equal(new[] { "goblin_fire", "goblin_water" }, mission.getCharactersFromTeam(Team.TeamType.Opponent).Select(c => c.baseXMLName).OrderBy(k => k));
			Autoplay.Fastest(combat.autoplayHUD, mission);

			// The result: a win takes the bronze tier's 30 trophies and 5 blades; a loss gives up to 10 trophies.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
			RewardDialogController result = (RewardDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("RewardDialogNoXP", result.ScreenKey);
			bool won = mission.missionResult == RxMission_MissionResult.Victory;
			Assert.Equal(won ? trophies + 30 : trophies - System.Math.Min(10, trophies), player.GetCurrency("trophy"));
			Assert.Equal(won ? blades + 5 : blades, player.GetCurrency("pvpblades"));
			Assert.Equal(player.GetCurrency("trophy"), ClientAccountData.LocalPlayer.currency.getCurrency("trophy"));
			Assert.Equal(energy - 1, ClientAccountData.LocalPlayer.currency.getCurrency("arena_energy"));

			// A tap on the rewards shows what was won; its confirm button goes back to the arena.
			EngineLoop.Frame();
			GameSession.Click(result.rewardPanel.GetComponent<Button>());
			ItemRewardDialog items = Assert.IsType<ItemRewardDialog>(ScreenDirector.Director.currentDialog);
			GameSession.Click(items.transform.Find("ConfirmButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Arena" && ScreenDirector.Director.currentDialog == null, 30f), "the game did not go back to the arena; the screen is " + GameSession.CurrentScreen);
			CloseArena(arena);
		}
	}
}
