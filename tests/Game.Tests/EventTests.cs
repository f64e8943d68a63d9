using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.WorldMapScreen;
using Example;
using GameServer;
using Messages.region;
using Messages.worldmap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The world map's event regions played as the player plays them: a temple node (the elemental
	/// temples' place on the map, the temples screen with the temple's nodes) and a hero event node (the
	/// hero rift's place, the hero event regions screen), each through the launch screen, the battle
	/// (autoplay at the fastest speed) and the result, back to the map.
	/// </summary>
	public class EventTests
	{
		const string Temple = "temple_nature";
		const string HeroRift = "herorift_01";

		[Fact]
		public void ATempleNodeIsWonForAKeyAndOpensTheTemplesNextNode()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			long keys = player.GetCurrency("temple_key");
			long gold = player.GetCurrency("soft_currency");
			int accountXp = player.account.accountXp;

			TempleRegionsView temples = OpenTemples();
			TempleRegionCell cell = TempleCell(temples);
			MissionLaunchScreenController launch = OpenNode(cell, 1);
			PickSavedTeam(launch);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());

			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
			Fight();
			RewardDialogController result = (RewardDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("Victory!", result.missionResultTextTMP.text);
			Assert.Equal("<sprite=\"InlineSprites\" name=\"gold\">200", result.rewardPanel.softCurrencyTextTMP.text);
			EngineLoop.Frame();
			GameSession.Click(result.rewardPanel.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Temples" && ScreenDirector.Director.currentDialog == null, 60f), "the game did not go back to the temples; the screen is " + GameSession.CurrentScreen);

			// The server took a key, paid the node's rewards and opened the temple's next node.
			RxWorldMap_TempleProgress progress = player.worldMap.templeProgress.Single(p => p.templeRegionKey == Temple);
			Assert.Equal(keys - 1, player.GetCurrency("temple_key"));
			Assert.Equal(gold + 200, player.GetCurrency("soft_currency"));
			Assert.Equal(accountXp + 8, player.account.accountXp);
			Assert.True(progress.currentNodeIndex >= 1);

			// The game holds the same, and the temple's second node can be tapped.
			ClientAccountData local = ClientAccountData.LocalPlayer;
			Assert.Equal(progress.currentNodeIndex, local.worldMap.GetTempleProgress(Temple));
			Assert.Equal(player.GetCurrency("temple_key"), local.currency.getCurrency("temple_key"));
			Assert.Equal(player.GetCurrency("soft_currency"), local.currency.getCurrency("soft_currency"));
			cell = TempleCell((TempleRegionsView)ScreenDirector.Director.currentScreen);
			Assert.True(cell.nodeVisList[0].button.interactable);

			CloseTemples();
		}

		[Fact]
		public void WithoutAKeyTheServerRefusesTheBattleAndTheGameSaysSo()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			// The server's keys ran out (spent elsewhere); the game still shows what it last heard.
			long keys = player.GetCurrency("temple_key");
			lock (player) player.AlterCurrency("temple_key", -keys);
			try
			{
				TempleRegionsView temples = OpenTemples();
				MissionLaunchScreenController launch = OpenNode(TempleCell(temples), 1);
				PickSavedTeam(launch);
				GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());

				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 20f), "no error shown");
				BasicDialogController error = (BasicDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal("You do not have enough temple keys.", error.DialogMessage.text);
				Assert.Equal("MissionLaunch", GameSession.CurrentScreen);
				Assert.Null(MissionInstanceVisualizer.currentInstance);
				Assert.Equal(0, player.GetCurrency("temple_key"));

				// The player closes the error, backs out of the launch screen and closes the temples.
				EngineLoop.Frame();
				GameSession.Click(error.ConfirmButton);
				EngineLoop.Frame();
				GameSession.PressBack();
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Temples" && ScreenDirector.Director.currentDialog == null, 20f));
				CloseTemples();
			}
			finally
			{
				lock (player) player.AlterCurrency("temple_key", keys - player.GetCurrency("temple_key"));
			}
		}

		[Fact]
		public void TheBoardHandsTheHeroRiftsPlaceThePlayersHeroRiftRegion()
		{
			GameSession.Start();
			RxWorldMap_HeroEventRegion serverRegion = GameSession.Server.Player.worldMap.heroEventRegions.Single(r => r.regionKey == HeroRift);

			// The world map's load refreshed the board, which gave the hero rift's place the player's region;
			// the world map screen finds the place by the region's key.
			HeroEventRegionsController place = Object.FindObjectOfType<WorldMapBoard>().transform.Find("HeroRift").GetComponent<HeroEventRegionsController>();
			Assert.Equal(serverRegion.regionID, place.Region.regionID);
			WorldMapScreenController map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			Assert.Same(place, map.GetRiftRegionControllersForRegionKey(HeroRift).Single());
		}

		[Fact]
		public void AHeroRiftNodeIsWonForEventEnergyAndOpensTheRiftsNextNode()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxWorldMap_HeroEventRegion serverRegion = player.worldMap.heroEventRegions.Single(r => r.regionKey == HeroRift);
			long energy = player.GetCurrency("hero_event_energy");
			long gold = player.GetCurrency("soft_currency");

			// The hero rift's place on the map opens the hero event regions, a cell each with its nodes in order.
			Transform place = Object.FindObjectOfType<WorldMapBoard>().transform.Find("HeroRift");
			GameSession.Click(place.Find("HeroRiftButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "HeroTemples", 10f), "the hero event regions did not open; the screen is " + GameSession.CurrentScreen);
			HeroEventRegionsView rifts = (HeroEventRegionsView)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => rifts.scrollView.GetCells() != null && rifts.scrollView.GetCells().Count == 1, 10f), "the hero rift is not listed");
			HeroEventRegionCell cell = (HeroEventRegionCell)rifts.scrollView.GetCells().First.Value;
			Assert.Equal("Ember Heroes' Rift", cell.titleText.text);
			Assert.False(cell.progressText.gameObject.activeInHierarchy);

			GameSession.Click(cell.nodeVisList[0].button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			PickSavedTeam(launch);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());

			// The battle starts from the world map, the screens above it gone.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
			Fight();
			RewardDialogController result = (RewardDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("Victory!", result.missionResultTextTMP.text);
			Assert.Equal("<sprite=\"InlineSprites\" name=\"gold\">150", result.rewardPanel.softCurrencyTextTMP.text);
			EngineLoop.Frame();
			GameSession.Click(result.rewardPanel.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 60f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);

			// The server took the node's event energy, paid its rewards and opened the rift's next node;
			// the game holds the same.
			Assert.Equal(energy - 2, player.GetCurrency("hero_event_energy"));
			Assert.Equal(gold + 150, player.GetCurrency("soft_currency"));
			Assert.True(serverRegion.highestNode >= 1);
			ClientAccountData local = ClientAccountData.LocalPlayer;
			Assert.Equal(serverRegion.highestNode, local.worldMap.GetHeroEventRegions().Single(r => r.regionKey == HeroRift).highestNode);
			Assert.Equal(player.GetCurrency("hero_event_energy"), local.currency.getCurrency("hero_event_energy"));
			Assert.Equal(player.GetCurrency("soft_currency"), local.currency.getCurrency("soft_currency"));
		}

		/// <summary>
		/// The player sets the battle to play itself at the fastest speed (the HUD's buttons start from the
		/// autoplay and speed the player last chose); it runs to its result. The player's choices are put
		/// back after, as this test found them.
		/// </summary>
		static void Fight()
		{
			MissionManager missions = ClientAccountData.LocalPlayer.MissionManager;
			BaseMissionData.AutoplayState chosenAutoplay = missions.DefaultAutoplayState;
			BaseMissionData.AutoplaySpeedSettings chosenSpeed = MissionManager.defaultAutoplaySpeed;
			try
			{
				MissionInstance mission = MissionInstanceVisualizer.currentInstance.getMissionInstance();
				Autoplay.Fastest(MissionInstanceVisualizer.currentInstance.autoplayHUD, mission);
				Assert.Equal(BaseMissionData.AutoplayState.Active, mission.autoPlayState);
				Assert.Equal(BaseMissionData.AutoplaySpeedSettings.Fastest, mission.autoPlaySpeed);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
			}
			finally
			{
				missions.DefaultAutoplayState = chosenAutoplay;
				MissionManager.defaultAutoplaySpeed = chosenSpeed;
			}
		}

		/// <summary>Taps the elemental temples' place on the map (its one open temple's button): the temples screen lists the temple.</summary>
		static TempleRegionsView OpenTemples()
		{
			TempleRegionsController place = Object.FindObjectOfType<WorldMapBoard>().elementalTemplesController;
			Button templeButton = place.transform.Find("TempleOfThornsButton").GetComponent<Button>();
			Assert.True(templeButton.gameObject.activeSelf && !place.allTemplesView.gameObject.activeSelf, "the place does not show its one open temple");
			GameSession.Click(templeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Temples", 10f), "the temples screen did not open; the screen is " + GameSession.CurrentScreen);
			TempleRegionsView temples = (TempleRegionsView)ScreenDirector.Director.currentScreen;
			Assert.Equal("Temples", temples.title.text);
			return temples;
		}

		static TempleRegionCell TempleCell(TempleRegionsView temples)
		{
			Assert.True(GameSession.RunUntil(() => temples.scrollView.GetCells() != null && temples.scrollView.GetCells().Count == 1, 10f), "the temple is not listed");
			TempleRegionCell cell = (TempleRegionCell)temples.scrollView.GetCells().First.Value;
			Assert.Equal("Temple of Thorns", cell.titleText.text);
			return cell;
		}

		/// <summary>Taps a node of the temple (the nodes fill the cell from the bottom up); the launch screen opens on it.</summary>
		static MissionLaunchScreenController OpenNode(TempleRegionCell cell, int node)
		{
			GameSession.Click(cell.nodeVisList[cell.nodeVisList.Count - node].button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			return (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
		}

		static void PickSavedTeam(MissionLaunchScreenController launch)
		{
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
		}

		/// <summary>The temples screen's close button goes back to the world map.</summary>
		static void CloseTemples()
		{
			GameSession.Click(((TempleRegionsView)ScreenDirector.Director.currentScreen).closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);
		}
	}
}
