using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Example;
using GameServer;
using Messages.worldmap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A temple node played as the player plays it: the elemental temples' place on the world map, the
	/// temples screen with the temple's nodes, the launch screen, the battle (autoplay at the fastest
	/// speed), the result, and back to the map through the temples screen's close button.
	/// </summary>
	public class TempleTests
	{
		const string Temple = "temple_nature";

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
			MissionInstanceVisualizer combat = MissionInstanceVisualizer.currentInstance;
			GameSession.Click(combat.autoplayHUD.autoplayButton);
			GameSession.Click(combat.autoplayHUD.autoplaySpeedButton);
			GameSession.Click(combat.autoplayHUD.autoplaySpeedButton);

			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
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
				launch.OnBackButtonClicked();
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Temples" && ScreenDirector.Director.currentDialog == null, 20f));
				CloseTemples();
			}
			finally
			{
				lock (player) player.AlterCurrency("temple_key", keys - player.GetCurrency("temple_key"));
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
