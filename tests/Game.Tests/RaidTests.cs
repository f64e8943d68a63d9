using System.Linq;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Raid;
using Assets.Scripts.Game.Replay;
using Assets.Scripts.Game.WorldMapScreen;
using GameServer;
using Messages.mission;
using Messages.raid;
using Messages.region;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Raids of a story node, from the world map: the story region's place and panel, the mission
	/// launch's raid button and the raid amount dialog start it; the game plays the battles and the
	/// server runs them as a timed task; the region's place then opens the raid, which is sped up or
	/// stopped and collected.
	/// </summary>
	public class RaidTests
	{
		const string Region = "story1";

		static StoryRegion ClientRegion { get { return ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(Region); } }

		static RxWorldMap_ServerStoryRegion ServerRegion { get { return GameSession.Server.Player.worldMap.storyRegions.First(r => r.regionKey == Region); } }

		static StoryRegionController Place { get { return Object.FindObjectsOfType<StoryRegionController>().First(c => c.storyKey == Region); } }

		/// <summary>
		/// Opens the region's first node from its place on the map, picks the saved team and raids the
		/// node the given number of times; returns once the game has played the battles and the server
		/// has laid them out. The region's panel is closed again, as the back button does.
		/// </summary>
		static RxRaidTask StartRaid(int battles)
		{
			GameSession.Start();
			WorldMapScreenController map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			GameSession.Click(Place.riftOn);
			// The panel opens once the map has moved to the region, and lists the region's nodes.
			Assert.True(GameSession.RunUntil(() => map.storyRegionView.gameObject.activeSelf, 5f));
			EngineLoop.Frame();
			Assert.True(GameSession.RunUntil(() => map.storyRegionView.scrollView.GetCells() != null && map.storyRegionView.scrollView.GetCells().Count == 3, 5f));
			GameSession.Click(map.storyRegionView.scrollView.GetCells().First.Value.button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "screen " + GameSession.CurrentScreen);

			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			TeamChooser teams = (TeamChooser)typeof(MissionLaunchScreenController).GetField("_teamChooser", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(launch);
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 5f));
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			// The region's difficulty is beaten, so the node may be raided.
			Assert.True(launch.raidAllButton.isActiveAndEnabled);
			GameSession.Click(launch.raidAllButton);
			EngineLoop.Frame();

			// The dialog offers as many battles as the energy and the raid perk allow; the slider picks fewer.
			RaidAmountDialogController amount = Assert.IsType<RaidAmountDialogController>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			Slider slider = (Slider)typeof(RaidAmountDialogController).GetField("amountSlider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(amount);
			TMPro.TextMeshProUGUI battlesText = (TMPro.TextMeshProUGUI)typeof(RaidAmountDialogController).GetField("battlesText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(amount);
			// (6 energy a battle, up to the raid perk's 5; earlier battles may have spent some energy.)
			int most = (int)System.Math.Min(ClientAccountData.LocalPlayer.currency.getCurrency("energy") / 6, 5);
			Assert.True(most >= battles, "too little energy for the raid");
			Assert.Equal(most, slider.maxValue);
			Assert.Equal(most.ToString(), battlesText.text);
			// Dragging the slider updates the battles' count and their price (6 energy a battle).
			TMPro.TextMeshProUGUI amountText = (TMPro.TextMeshProUGUI)typeof(RaidAmountDialogController).GetField("amountText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(amount);
			Assert.Equal("<sprite name=energy> " + (6 * most), amountText.text);
			slider.value = battles;
			Assert.Equal(battles.ToString(), battlesText.text);
			Assert.Equal("<sprite name=energy> " + (6 * battles), amountText.text);
			GameSession.Click(amount.ConfirmButton);

			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Example.Program.WorldMapScreenKey && ClientRegion.raidTask != null, 10f), "screen " + GameSession.CurrentScreen);
			RxRaidTask task = ClientRegion.raidTask;
			Assert.Equal(battles, task.GetSegments().Count);
			// The game plays the battles and the server lays them out from then on.
			Assert.True(GameSession.RunUntil(() => task.GetSegments().All(s => s.result != RxMission_MissionResult.None), 60f), "the raid's battles were not played");
			GameSession.Click(map.storyRegionView.transform.Find("CloseButton").GetComponent<Button>());
			Assert.False(map.storyRegionView.gameObject.activeSelf);
			return task;
		}

		/// <summary>The region's place opens its raid.</summary>
		static RaidScreenController OpenRaid()
		{
			GameSession.Click(Place.riftOn);
			RaidScreenController raid = Assert.IsType<RaidScreenController>(ScreenDirector.Director.currentDialog);
			// The raid's buttons show as its state allows once the dialog has run its first update.
			EngineLoop.Frame();
			EngineLoop.Frame();
			return raid;
		}

		[Fact]
		public void AStoryRaidRunsOnTheServerIsSpedUpAndItsRewardsCollected()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			long energy = player.GetCurrency("energy");
			long hardCurrency = player.GetCurrency("hard_currency");
			long softCurrency = player.GetCurrency("soft_currency");

			RxRaidTask task = StartRaid(1);
			// One battle of the first node, paid in energy as the node is priced (6 a battle).
			Assert.Equal(energy - 6, player.GetCurrency("energy"));
			Assert.Equal(energy - 6, ClientAccountData.LocalPlayer.currency.getCurrency("energy"));
			Assert.Equal(RxWorldMap_RaidState.Active, ServerRegion.raidTask.raidState);
			Assert.Equal("story1_node1", ServerRegion.raidTask.nodeKey);
			Assert.False(task.IsComplete());
			bool won = task.GetSegments()[0].result == RxMission_MissionResult.Victory;

			// The raid runs over time: its battle is under way, and may be sped up for hard currency.
			RaidScreenController raid = OpenRaid();
			Assert.True(raid.speedUpButton.gameObject.activeSelf);
			Assert.False(raid.claimRewardsBtn.gameObject.activeSelf);
			Assert.False(raid.claimRewardsText.gameObject.activeInHierarchy);
			GameSession.Click(raid.speedUpButton);
			BasicDialogController confirm = Assert.IsType<BasicDialogController>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			GameSession.Click(confirm.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => task.IsComplete(), 10f));
			Assert.Equal(RxWorldMap_RaidState.Ended, ServerRegion.raidTask.raidState);
			Assert.Equal(hardCurrency - 5, player.GetCurrency("hard_currency"));
			Assert.Equal(hardCurrency - 5, ClientAccountData.LocalPlayer.currency.getCurrency("hard_currency"));
			Assert.Same(raid, ScreenDirector.Director.currentDialog);
			Assert.True(GameSession.RunUntil(() => raid.claimRewardsBtn.gameObject.activeSelf, 5f));

			// Collecting (the claim button) ends the raid: a won battle pays the node's soft currency.
			GameSession.Click(raid.claimRewardsBtn);
			Assert.True(GameSession.RunUntil(() => ClientRegion.raidTask == null, 10f));
			Assert.True(ServerRegion.raidTask.isNull);
			long reward = won ? 100 : 0;
			Assert.Equal(softCurrency + reward, player.GetCurrency("soft_currency"));
			Assert.Equal(softCurrency + reward, ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"));
			Assert.Null(ScreenDirector.Director.currentDialog);
			Assert.Equal(Example.Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}

		[Fact]
		public void StoppingARaidBeforeItsBattleIsOverEndsItWithNothingToCollect()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			long energy = player.GetCurrency("energy");
			long softCurrency = player.GetCurrency("soft_currency");
			RxRaidTask task = StartRaid(1);

			// Stopping (the stop button) keeps only the battles over by then: none, so the raid ends at once.
			RaidScreenController raid = OpenRaid();
			Assert.True(raid.stopRaidBtn.gameObject.activeSelf);
			GameSession.Click(raid.stopRaidBtn);
			Assert.True(GameSession.RunUntil(() => ClientRegion.raidTask == null, 10f));
			Assert.Equal(RxWorldMap_RaidState.Stopped, task.raidState);
			Assert.False(task.HasRewards());
			Assert.True(ServerRegion.raidTask.isNull);
			// The energy stays spent and nothing is won.
			Assert.Equal(energy - 6, player.GetCurrency("energy"));
			Assert.Equal(softCurrency, player.GetCurrency("soft_currency"));
			Assert.Equal(softCurrency, ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"));
			Assert.Null(ScreenDirector.Director.currentDialog);
			Assert.Equal(Example.Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}

		[Fact]
		public void TheServerEndsARaidWhenItsLastBattleIsOver()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxRaidTask task = StartRaid(1);
			System.DateTime end = task.CompleteDate();
			Assert.True(end > ClientTime.CurrentTime());

			// Nobody asks: the server's timed task ends the raid once its battle is over and tells the game.
			Assert.True(GameSession.RunUntil(() => task.IsComplete(), (float)(end - ClientTime.CurrentTime()).TotalSeconds + 10f), "the raid did not end");
			Assert.Equal(RxWorldMap_RaidState.Ended, task.raidState);
			Assert.Equal(RxWorldMap_RaidState.Ended, ServerRegion.raidTask.raidState);
			Assert.True(ClientTime.CurrentTime() >= end);

			// The game kept the replay of the raid's first battle under the ticket the server keeps on the
			// segment; the battle's cell plays it, and the replay's quit button goes back to the map.
			RxWorldMap_RaidTaskSegment segment = task.GetSegments()[0];
			Assert.Equal(segment.ticket, ServerRegion.raidTask.segments[0].ticket);
			Assert.True(ReplayManager.instance.HasEntryForUniqueID(segment.ticket), "the raid's first battle kept no replay");
			RaidScrollViewContentCell cell = null;
			RaidScreenController raid = OpenRaid();
			Assert.True(GameSession.RunUntil(() => (cell = raid.cellContainer.GetComponentsInChildren<RaidScrollViewContentCell>().FirstOrDefault()) != null && cell.replayButton.gameObject.activeSelf, 5f), "the battle's cell offers no replay");
			// The battle is over: its progress is hidden, its text and bar with it.
			Assert.False(cell.progressText.gameObject.activeInHierarchy);
			Assert.False(cell.progressSlider.gameObject.activeInHierarchy);
			GameSession.Click(cell.replayButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Replay", 20f), "the replay did not start; the screen is " + GameSession.CurrentScreen);
			Assert.Equal(segment.ticket, ReplayVisualizer.instance.getReplayData().uniqueID);
			Assert.Equal(MissionType.RegionRaid, ReplayVisualizer.instance.getReplayData().missionInfo.missionType);
			GameSession.Click(ReplayVisualizer.instance.GetComponentInChildren<ReplayHUD>().quitButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Example.Program.WorldMapScreenKey, 30f), "the replay did not close; the screen is " + GameSession.CurrentScreen);
			Assert.Null(ScreenDirector.Director.currentDialog);

			// The region's place then offers the raid's rewards, which collecting hands out.
			long softCurrency = player.GetCurrency("soft_currency");
			bool won = segment.result == RxMission_MissionResult.Victory;
			raid = OpenRaid();
			Assert.True(raid.claimRewardsBtn.gameObject.activeSelf);
			Assert.False(raid.speedUpButton.gameObject.activeSelf);
			Assert.False(raid.speedUpPriceText.gameObject.activeInHierarchy || raid.stopButtonText.gameObject.activeInHierarchy);
			GameSession.Click(raid.claimRewardsBtn);
			Assert.True(GameSession.RunUntil(() => ClientRegion.raidTask == null, 10f));
			Assert.Equal(softCurrency + (won ? 100 : 0), player.GetCurrency("soft_currency"));
			Assert.Null(ScreenDirector.Director.currentDialog);
		}
	}
}
