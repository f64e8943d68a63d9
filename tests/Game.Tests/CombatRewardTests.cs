/*
 * Drives the game's UI through a won story battle twice and checks the rewards dialog's repeat and
 * next buttons. The test records the first node's quest as the server holds it, runs
 * PlayTheNodeAgainAndTheNext, and in a finally block puts that quest back, since a win completes
 * it. PlayTheNodeAgainAndTheNext opens the story region, enters its first node, and calls
 * FightToRewards on each launch screen it reaches. FightToRewards picks the one saved team,
 * autoplays the battle, asserts a victory and opens the item rewards. NodeTitle reads a private
 * field to tell which node a launch screen shows.
 */
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.WorldMapScreen;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// After a won story battle, the rewards dialog offers to play the node again or the region's next
	/// node: each opens the launch screen on that node from the world map.
	/// </summary>
	public class CombatRewardTests
	{
		/// <summary>Picks the saved team, fights the launch's battle to its result, and taps the result's rewards.</summary>
		static CombatItemRewardDialog FightToRewards(MissionLaunchScreenController launch)
		{
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			// The list must hold exactly one cell, so the first cell tapped below is the saved
			// team.
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
			MissionInstanceVisualizer combat = MissionInstanceVisualizer.currentInstance;
			// Autoplay runs the battle by itself; the wait below allows up to 240 seconds for the
			// result dialog.
			Autoplay.Fastest(combat.autoplayHUD, combat.getMissionInstance());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
			Assert.Equal(Messages.mission.RxMission_MissionResult.Victory, combat.getMissionInstance().missionResult);
			EngineLoop.Frame();
			GameSession.Click(((RewardDialogController)ScreenDirector.Director.currentDialog).rewardPanel.GetComponent<Button>());
			// Assert.IsType both checks and casts, failing if the tap opened any other dialog.
			return Assert.IsType<CombatItemRewardDialog>(ScreenDirector.Director.currentDialog);
		}

		/// <summary>The launch screen's title: the node's.</summary>
		static string NodeTitle(MissionLaunchScreenController launch)
		{
			// titleText is non-public on the base class, so reflection reads it; if the field is
			// renamed, GetField returns null and this line throws.
			return ((TMPro.TextMeshProUGUI)typeof(MissionLaunchBaseScreenController).GetField("titleText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(launch)).text;
		}

		[Fact]
		public void TheRewardsRepeatButtonPlaysTheNodeAgainAndItsNextButtonTheRegionsNextNode()
		{
			GameSession.Start();
			GameServer.PlayerState player = GameSession.Server.Player;
			Messages.quest.RxQuest_QuestInstance nodeQuest;
			string nodeQuestStatus;
			// The server's player state is locked while read; FirstOrDefault gives null if the
			// quest is not active.
			lock (player) nodeQuest = player.quests.activeInstances.FirstOrDefault(q => q.questKey == NodeQuest);
			// The status is kept apart from the instance so LeaveTheNodesQuestAsFound can write it
			// back even if the instance's status changes.
			nodeQuestStatus = nodeQuest == null ? null : nodeQuest.questStatus;
			try
			{
				PlayTheNodeAgainAndTheNext();
			}
			finally
			{
				// Runs even when an assertion throws, so later tests find the quest as it was.
				LeaveTheNodesQuestAsFound(player, nodeQuest, nodeQuestStatus);
			}
		}

		internal const string NodeQuest = "main_story1_node1";

		/// <summary>
		/// The first node's win completes its quest; it goes back to active on both sides, as the tests that
		/// win or claim it expect.
		/// </summary>
		internal static void LeaveTheNodesQuestAsFound(GameServer.PlayerState player, Messages.quest.RxQuest_QuestInstance nodeQuest, string nodeQuestStatus)
		{
			// A quest that was not active at the start is left alone.
			if (nodeQuest == null) return;
			lock (player)
			{
				// False means the quest was never completed, for example when the test failed
				// before a win, so nothing is restored.
				if (!player.quests.completedInstances.Remove(NodeQuest)) return;
				nodeQuest.questStatus = nodeQuestStatus;
				player.quests.activeInstances.Add(nodeQuest);
				// The message lists only this quest as active, with the current tutorial status
				// and daily counts, so the client's quest manager marks it active again; the wait
				// below confirms it.
				GameSession.Server.Send(new Messages.quest.RxQuest_QuestInstanceStatusMessage
				{
					introTutorialStatus = player.quests.introTutorialStatus,
					dailyQuestCounts = player.quests.dailyQuestCounts,
					activeInstances = new System.Collections.Generic.List<Messages.quest.RxQuest_QuestInstance> { nodeQuest }
				});
			}
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.questManager.GetStateForQuest(NodeQuest) == Assets.Scripts.Game.Quest.QuestInstanceState.Active, 5f), "the node's quest is not active again");
		}

		static void PlayTheNodeAgainAndTheNext()
		{
			WorldMapScreenController map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			GameSession.Click(Object.FindObjectsOfType<StoryRegionController>().Single(c => c.storyKey == "story1").riftOn);
			// The story1 region lists three missions; the count check waits until the panel has
			// built its cells.
			Assert.True(GameSession.RunUntil(() => map.storyRegionView.gameObject.activeSelf && map.storyRegionView.scrollView.GetCells() != null && map.storyRegionView.scrollView.GetCells().Count == 3, 10f), "the story region panel did not show its missions");
			GameSession.Click(map.storyRegionView.scrollView.GetCells().First.Value.button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			string first = NodeTitle(launch);
			// The first node of the shipped data is titled Forest Edge; the second, checked below,
			// is Goblin Trail.
			Assert.Equal("Forest Edge", first);

			// The node beaten before, its rewards offer both; repeat opens its launch screen again.
			CombatItemRewardDialog rewards = FightToRewards(launch);
			Assert.True(rewards.repeatMapButton.activeSelf);
			Assert.True(rewards.nextMapButton.activeSelf);
			GameSession.Click(rewards.repeatMapButton.GetComponent<Button>());
			// Both conditions must hold, so the rewards dialog has closed as well as the launch
			// screen opening.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch" && ScreenDirector.Director.currentDialog == null, 30f), "the node's launch screen did not open again; the screen is " + GameSession.CurrentScreen);
			launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal(first, NodeTitle(launch));

			// Next opens the region's second node.
			rewards = FightToRewards(launch);
			GameSession.Click(rewards.nextMapButton.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch" && ScreenDirector.Director.currentDialog == null, 30f), "the next node's launch screen did not open; the screen is " + GameSession.CurrentScreen);
			launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal("Goblin Trail", NodeTitle(launch));

			// Back returns to the world map with the region panel still open, and its close button
			// hides it.
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f), "screen " + GameSession.CurrentScreen);
			GameSession.Click(map.storyRegionView.transform.Find("CloseButton").GetComponent<Button>());
			Assert.False(map.storyRegionView.gameObject.activeSelf);
		}
	}
}
