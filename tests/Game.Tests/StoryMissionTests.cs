using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.WorldMapScreen;
using Example;
using GameServer;
using Messages.hero;
using Messages.region;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A story node played as the player plays it: the first story region's place on the world map,
	/// its mission list, the launch screen with the player's saved team, the battle (autoplay at the
	/// fastest speed, as the combat HUD offers), the result and reward screens, and back to the map.
	/// </summary>
	public class StoryMissionTests
	{
		const string Region = "story1";
		const string Node = "story1_node1";

		[Fact]
		public void TheFirstNodeIsWonFromTheWorldMapAndItsRewardsReachTheAccount()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxWorldMap_ServerStoryRegion serverRegion = player.worldMap.storyRegions.First(r => r.regionKey == Region);
			long gold = player.GetCurrency("soft_currency");
			long energy = player.GetCurrency("energy");
			int accountXp = player.account.accountXp;
			long knightXp = player.heroes.First(h => h.heroKey == "knight_nature").xp;

			WorldMapScreenController map = OpenStoryRegion();
			MissionLaunchScreenController launch = OpenNode(map, 0);
			PickSavedTeam(launch);
			GameSession.Click(BattleButton(launch));

			// The launch screen makes way for the battle, which the player sets to play itself at the
			// fastest speed.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
			MissionInstanceVisualizer combat = MissionInstanceVisualizer.currentInstance;
			GameSession.Click(combat.autoplayHUD.autoplayButton);
			GameSession.Click(combat.autoplayHUD.autoplaySpeedButton);
			GameSession.Click(combat.autoplayHUD.autoplaySpeedButton);
			Assert.Equal(BaseMissionData.AutoplayState.Active, combat.getMissionInstance().autoPlayState);
			Assert.Equal(BaseMissionData.AutoplaySpeedSettings.Fastest, combat.getMissionInstance().autoPlaySpeed);

			// The result: a victory, with the gold and each hero's experience the server granted.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
			RewardDialogController result = (RewardDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("Victory!", result.missionResultTextTMP.text);
			Assert.Equal("<sprite=\"InlineSprites\" name=\"gold\">100", result.rewardPanel.softCurrencyTextTMP.text);
			Assert.Equal(3, result.rewardPanel.characterRewardPanels.Count(p => p.gameObject.activeSelf));

			// A tap on the rewards shows what was won, and the game goes back to the world map.
			EngineLoop.Frame();
			GameSession.Click(result.rewardPanel.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 60f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);

			// The server paid the node's energy and rewards, and marked the node complete.
			Assert.Equal(energy - 6, player.GetCurrency("energy"));
			Assert.Equal(gold + 100, player.GetCurrency("soft_currency"));
			Assert.Equal(accountXp + 6, player.account.accountXp);
			Assert.Equal(knightXp + 30, player.heroes.First(h => h.heroKey == "knight_nature").xp);
			Assert.True(serverRegion.highestNode >= 1);

			// The game holds the same: the next node is open and the account has what was won.
			ClientAccountData local = ClientAccountData.LocalPlayer;
			StoryRegion region = local.worldMap.GetStoryRegionForKey(Region);
			Assert.Equal(serverRegion.highestNode, region.highestNodeIndex);
			Assert.True(region.NodesForDifficulty("diff1")[1].unlocked);
			Assert.Equal(player.GetCurrency("soft_currency"), local.currency.getCurrency("soft_currency"));
			Assert.Equal(player.account.accountXp, local.AccountXP);
			Assert.Equal(knightXp + 30, local.getAllHeroes().First(h => h.baseXMLName == "knight_nature").xp);

			CloseStoryRegion(map);
		}

		[Fact]
		public void TheServerRefusesToBeginANodeWithoutTheEnergyAndTheGameSaysSo()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			// The server's energy ran out (spent elsewhere); the game still shows what it last heard.
			long energy = player.GetCurrency("energy");
			lock (player) player.AlterCurrency("energy", 2 - energy);
			try
			{
				WorldMapScreenController map = OpenStoryRegion();
				MissionLaunchScreenController launch = OpenNode(map, 0);
				PickSavedTeam(launch);
				GameSession.Click(BattleButton(launch));

				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 20f), "no error shown");
				BasicDialogController error = (BasicDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal("Not enough energy.", error.DialogMessage.text);
				Assert.Equal("MissionLaunch", GameSession.CurrentScreen);
				Assert.Equal(2, player.GetCurrency("energy"));

				// The player closes the error and backs out of the launch screen to the map.
				EngineLoop.Frame();
				GameSession.Click(error.ConfirmButton);
				EngineLoop.Frame();
				launch.OnBackButtonClicked();
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f));
				CloseStoryRegion(map);
			}
			finally
			{
				lock (player) player.AlterCurrency("energy", energy - player.GetCurrency("energy"));
			}
		}

		/// <summary>Taps the first story region's place on the map; its panel opens with the region's missions.</summary>
		static WorldMapScreenController OpenStoryRegion()
		{
			StoryRegionController place = Object.FindObjectsOfType<StoryRegionController>().Single(c => c.storyKey == Region);
			GameSession.Click(place.riftOn);
			WorldMapScreenController map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => map.storyRegionView.gameObject.activeSelf && map.storyRegionView.scrollView.GetCells() != null && map.storyRegionView.scrollView.GetCells().Count == 3, 10f), "the story region panel did not show its missions");
			return map;
		}

		/// <summary>Taps a mission of the open story region; the launch screen opens on it.</summary>
		static MissionLaunchScreenController OpenNode(WorldMapScreenController map, int index)
		{
			GameSession.Click(map.storyRegionView.scrollView.GetCells().ElementAt(index).button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			return (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
		}

		/// <summary>Taps the player's saved team in the launch screen's team chooser: its three heroes take their places.</summary>
		static void PickSavedTeam(MissionLaunchScreenController launch)
		{
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			Assert.Equal(new[] { "knight_nature", "pistoleer_fire", "cleric_water" }, launch.currentTeam.Where(c => c != null).Select(c => c.baseXMLName));
		}

		static Button BattleButton(MissionLaunchScreenController launch)
		{
			return launch.transform.Find("confirmButton").GetComponent<Button>();
		}

		/// <summary>The back key closes the story region panel.</summary>
		static void CloseStoryRegion(WorldMapScreenController map)
		{
			map.OnBackButtonClicked();
			Assert.False(map.storyRegionView.gameObject.activeSelf);
		}
	}
}
