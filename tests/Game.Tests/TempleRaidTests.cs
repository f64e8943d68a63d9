using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Raid;
using Example;
using GameServer;
using Messages.mission;
using Messages.raid;
using Messages.region;
using Messages.worldmap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Raids of a temple's node, from the elemental temples' place on the world map: a node the player
	/// has beaten is raided from its launch screen for its keys, the game plays the battles while the
	/// raid starts, and the temple's cell then opens the raid, which is sped up and collected; a second
	/// raid, of three battles, is stopped while its battles are still played.
	/// </summary>
	public class TempleRaidTests
	{
		const string Temple = "temple_nature";

		[Fact]
		public void ABeatenTempleNodeIsRaidedForItsKeysAndTheTemplesCellOpensTheRaid()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxWorldMap_ServerRegion serverTemple = player.worldMap.dailyRegions.Single(r => r.regionKey == Temple);
			long keys = player.GetCurrency("temple_key");
			long hardCurrency = player.GetCurrency("hard_currency");
			long softCurrency = player.GetCurrency("soft_currency");

			// The temple's place opens the temples; its first node, beaten before, offers a raid.
			TempleRegionsView temples = OpenTemples();
			TempleRegionCell cell = (TempleRegionCell)temples.scrollView.GetCells().First.Value;
			// No raid under way: the cell's raid progress is hidden, its text and bar with it.
			Assert.False(cell.progressText.gameObject.activeInHierarchy);
			Assert.False(cell.progressSlider.gameObject.activeInHierarchy);

			// One battle, a key each. The raid starts: a loading bar while the game plays the battle, then the
			// raid, over the temples.
			Raid(cell, 1);
			Assert.Equal(keys - 1, player.GetCurrency("temple_key"));
			Assert.Equal(keys - 1, ClientAccountData.LocalPlayer.currency.getCurrency("temple_key"));
			Assert.Equal(RxWorldMap_RaidState.Active, serverTemple.raidTask.raidState);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RaidScreenController, 20f), "the raid dialog did not open; dialog " + ScreenDirector.Director.currentDialog);
			Assert.Equal("Temples", GameSession.CurrentScreen);
			DailyRegion region = ClientAccountData.LocalPlayer.worldMap.GetTempleRegionForKey(Temple);
			RxRaidTask task = region.raidTask;
			Assert.True(GameSession.RunUntil(() => task.GetSegments().All(s => s.result != RxMission_MissionResult.None), 60f), "the raid's battle was not played");
			bool won = task.GetSegments()[0].result == RxMission_MissionResult.Victory;

			// Closed, the raid goes on; the temple's cell shows it under way and opens it again.
			RaidScreenController raid = (RaidScreenController)ScreenDirector.Director.currentDialog;
			EngineLoop.Frame();
			GameSession.Click(raid.closeDialogButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			Assert.True(GameSession.RunUntil(() => cell.viewProgressButton.gameObject.activeInHierarchy, 5f), "the temple's cell does not show the raid");
			GameSession.Click(cell.viewProgressButton);
			raid = Assert.IsType<RaidScreenController>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			EngineLoop.Frame();

			// Sped up for hard currency, it ends; the sell-all button marks what it won for sale, and collecting
			// pays the won battle's gold.
			Assert.True(raid.speedUpButton.gameObject.activeSelf);
			GameSession.Click(raid.speedUpButton);
			BasicDialogController confirm = Assert.IsType<BasicDialogController>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			GameSession.Click(confirm.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => task.IsComplete() && raid.claimRewardsBtn.gameObject.activeSelf, 10f), "the raid did not end");
			Assert.Equal(hardCurrency - 5, player.GetCurrency("hard_currency"));
			Assert.True(raid.sellAllBtn.gameObject.activeSelf);
			GameSession.Click(raid.sellAllBtn);
			Assert.False(raid.sellAllBtn.interactable);
			GameSession.Click(raid.claimRewardsBtn);
			Assert.True(GameSession.RunUntil(() => region.raidTask == null && ScreenDirector.Director.currentDialog == null, 10f), "the raid was not collected");
			Assert.True(serverTemple.raidTask.isNull);
			Assert.Equal(softCurrency + (won ? 200 : 0), player.GetCurrency("soft_currency"));
			Assert.Equal(player.GetCurrency("soft_currency"), ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"));

			// Raided again for three battles and stopped at once, while the game still plays them: the server
			// is slow to answer the stop, so the game sends the battles' results after it. The server takes them
			// for the stopped raid, none of them over before the stop, and the game ends the raid with nothing
			// to collect; the player stays on the temples. The start dialog's two frames, at its pace, end a
			// battle each for a team that the session's earlier battles levelled up: the third is still played.
			Raid(cell, 3);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RaidScreenController, 20f), "the raid dialog did not open; dialog " + ScreenDirector.Director.currentDialog);
			raid = (RaidScreenController)ScreenDirector.Director.currentDialog;
			task = region.raidTask;
			RxWorldMap_RaidTask serverTask = serverTemple.raidTask;
			Assert.True(GameSession.RunUntil(() => raid.stopRaidBtn.gameObject.activeSelf, 5f), "the raid offers no stop");
			Assert.True(task.GetPrecomputeProgress() < 3f / RxRaidTask.MAXIMUM_BATTLES_TO_SIM, "the game had played the battles before the stop");
			lock (player)
			{
				GameSession.Click(raid.stopRaidBtn);
				Assert.True(GameSession.RunUntil(() => task.GetPrecomputeProgress() >= 3f / RxRaidTask.MAXIMUM_BATTLES_TO_SIM, 20f), "the game did not play the battles");
			}
			Assert.True(GameSession.RunUntil(() => region.raidTask == null && ScreenDirector.Director.currentDialog == null, 10f), "the raid did not end; dialog " + ScreenDirector.Director.currentDialog);
			Assert.Equal("Temples", GameSession.CurrentScreen);
			Assert.Equal(RxWorldMap_RaidState.Stopped, serverTask.raidState);
			Assert.True(serverTask.segments.All(s => s.result != RxMission_MissionResult.None && s.endDate > serverTask.stoppedDate));
			Assert.True(serverTemple.raidTask.isNull);
			Assert.Equal(keys - 4, player.GetCurrency("temple_key"));
			Assert.Equal(keys - 4, ClientAccountData.LocalPlayer.currency.getCurrency("temple_key"));
			Assert.Equal(softCurrency + (won ? 200 : 0), player.GetCurrency("soft_currency"));
			Assert.Equal(player.GetCurrency("soft_currency"), ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"));

			GameSession.Click(temples.closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);

			// The four keys the raids took are bought back, as after a purchase: the session's other temple
			// tests (EventTests) need two of the five keys the player starts with.
			OfferTests.SetCurrency("temple_key", keys);
		}

		/// <summary>The temples screen, opened from the temples' place on the world map, with its one temple listed.</summary>
		static TempleRegionsView OpenTemples()
		{
			TempleRegionsController place = Object.FindObjectOfType<WorldMapBoard>().elementalTemplesController;
			GameSession.Click(place.transform.Find("TempleOfThornsButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Temples", 10f), "the temples screen did not open; the screen is " + GameSession.CurrentScreen);
			TempleRegionsView temples = (TempleRegionsView)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => temples.scrollView.GetCells() != null && temples.scrollView.GetCells().Count == 1, 10f), "the temple is not listed");
			return temples;
		}

		[Fact]
		public void ATempleThatListsFewerNodesThanItsScheduleShowsTheMissingNodeUntappable()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxWorldMap_ServerRegion serverTemple = player.worldMap.dailyRegions.Single(r => r.regionKey == Temple);
			string nodes = serverTemple.nodesJsonData;
			try
			{
				// The server's world update lists the temple's first node only, though its schedule names two.
				JsonNode json = JsonNode.Parse(nodes);
				json["nodes"].AsArray().RemoveAt(1);
				UpdateTempleNodes(serverTemple, json.ToJsonString(), 1);

				// The temples screen shows the first node to tap, and the second's place without a node to tap.
				TempleRegionsView temples = OpenTemples();
				TempleRegionCell cell = (TempleRegionCell)temples.scrollView.GetCells().First.Value;
				Assert.True(cell.nodeVisList[cell.nodeVisList.Count - 1].button.interactable);
				BasicNodeVis second = cell.nodeVisList[cell.nodeVisList.Count - 2];
				Assert.True(second.gameObject.activeSelf);
				Assert.False(second.button.interactable);
				Assert.Equal(cell.nodeVisList.Count - 2, second.index);
				GameSession.Click(temples.closeButton);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);
			}
			finally
			{
				UpdateTempleNodes(serverTemple, nodes, 2);
			}
		}

		/// <summary>The server's temple gets these nodes, and the world update it sends gives the game that many.</summary>
		static void UpdateTempleNodes(RxWorldMap_ServerRegion serverTemple, string nodes, int count)
		{
			PlayerState player = GameSession.Server.Player;
			lock (player)
			{
				serverTemple.nodesJsonData = nodes;
				GameSession.Server.Send(new RxWorldMap_UpdateWorldMessage { map = player.worldMap });
			}
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.worldMap.GetTempleRegionForKey(Temple).GetNodes().Count == count, 5f), "the game did not take the world update");
		}

		/// <summary>
		/// Raids the temple's beaten node from its launch screen with the saved team for the given number of
		/// battles; returns once the raid has started.
		/// </summary>
		static void Raid(TempleRegionCell cell, int battles)
		{
			GameSession.Click(cell.nodeVisList[cell.nodeVisList.Count - 1].button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			Assert.True(launch.raidAllButton.isActiveAndEnabled);
			GameSession.Click(launch.raidAllButton);

			RaidAmountDialogController amount = Assert.IsType<RaidAmountDialogController>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			Slider slider = (Slider)typeof(RaidAmountDialogController).GetField("amountSlider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(amount);
			slider.value = battles;
			GameSession.Click(amount.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RaidStartDialogController, 10f), "the raid did not start; dialog " + ScreenDirector.Director.currentDialog);
		}
	}
}
