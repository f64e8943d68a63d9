using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.PathOfTheAncients;
using Example;
using GameServer;
using Messages.copyserverdata;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The Path of the Ancients, from its place on the world map: the open path with the player's
	/// place on it from the server, and its next node's battle fought from the mission launch; and the
	/// HUD's button for the path in the first day of its window.
	/// </summary>
	public class PathOfTheAncientsTests
	{
		[Fact]
		public void ThePathShowsThePlayersPlaceAndItsNextBattleIsFoughtToTheCheckpoint()
		{
			GameSession.Start();
			// The place's open rift opens the path, whose state the screen asks the server for.
			GameSession.Click(Object.FindObjectsOfType<POTAController>().Single().riftOn);
			Assert.Equal("PathOfTheAncients", GameSession.CurrentScreen);
			PathOfTheAncientsScreenController screen = (PathOfTheAncientsScreenController)ScreenDirector.Director.currentScreen;
			PathOfTheAncientsNodeVis[] nodes = null;
			Assert.True(GameSession.RunUntil(() => (nodes = screen.baseLayoutGroup.GetComponentsInChildren<PathOfTheAncientsNodeVis>(true)).Length == 3, 10f), "the path's nodes did not show");

			// The player has started the path: past the first checkpoint, the battle next, the checkpoint after it locked.
			PathOfTheAncientsData path = ClientAccountData.LocalPlayer.pathOfTheAncientsData;
			Assert.Equal("pota001", path.GetCurrentPathID());
			Assert.Equal("phase2", path.GetCurrentPhaseID());
			Assert.Equal("pota001", GameSession.Server.Player.pathOfTheAncients.currentPathID);
			Assert.Equal(new[] { "Start", "The Ancients' Guard", "Checkpoint" }, nodes.Select(n => n.titleText.text));
			Assert.True(nodes[0].checkmark.gameObject.activeSelf);
			Assert.True(nodes[1].button.gameObject.activeSelf);
			Assert.False(nodes[2].button.gameObject.activeSelf);
			Assert.True(nodes[2].lockImage.gameObject.activeSelf);
			// A node's reward names itself only in its tooltip, shown while the reward is held.
			Assert.False(nodes[2].rewardVis.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			Assert.Equal("Checkpoints 1/2", screen.checkpointProgressText.text);

			// Tapping the battle opens its mission launch, priced in energy; the player's team fights it.
			PlayerState player = GameSession.Server.Player;
			long energy = player.GetCurrency("energy");
			long softCurrency = player.GetCurrency("soft_currency");
			GameSession.Click(nodes[1].button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "screen " + GameSession.CurrentScreen);
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal("3", launch.confirmButtonCurrencyText.text);
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
			Assert.Equal(energy - 3, player.GetCurrency("energy"));
			MissionInstanceVisualizer combat = MissionInstanceVisualizer.currentInstance;
			MissionInstance mission = combat.getMissionInstance();
			Autoplay.Fastest(combat.autoplayHUD, mission);

			// The result: a win completes the battle's phase and reaches the checkpoint, whose rewards are paid.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is Assets.Scripts.Game.Combat.RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
			bool won = mission.missionResult == Messages.mission.RxMission_MissionResult.Victory;
			Assert.Equal(won ? "complete" : "phase2", player.pathOfTheAncients.currentPhaseID);
			Assert.Equal(won ? softCurrency + 200 : softCurrency, player.GetCurrency("soft_currency"));
			Assert.Equal(player.pathOfTheAncients.currentPhaseID, path == ClientAccountData.LocalPlayer.pathOfTheAncientsData ? path.GetCurrentPhaseID() : ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentPhaseID());
			EngineLoop.Frame();
			GameSession.Click(((Assets.Scripts.Game.Combat.RewardDialogController)ScreenDirector.Director.currentDialog).rewardPanel.GetComponent<UnityEngine.UI.Button>());

			// The rewards show as they come (their confirm button closes them: the battle's, then on the path the
			// checkpoint's), and the game goes back to the path.
			bool checkpointRewardsShown = false;
			Assert.True(GameSession.RunUntil(() =>
			{
				ItemRewardDialog rewards = ScreenDirector.Director.currentDialog as ItemRewardDialog;
				if (rewards != null)
				{
					checkpointRewardsShown |= GameSession.CurrentScreen == "PathOfTheAncients";
					GameSession.Click(rewards.transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>());
				}
				return GameSession.CurrentScreen == "PathOfTheAncients" && ScreenDirector.Director.currentDialog == null && checkpointRewardsShown == won;
			}, 30f), "screen " + GameSession.CurrentScreen + ", dialog " + ScreenDirector.Director.currentDialog);
			if (won)
			{
				Assert.True(nodes[2].checkmark.gameObject.activeSelf);
				Assert.Equal("Rank 1 done", screen.checkpointProgressText.text);
			}
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f));
		}

		[Fact]
		public void TheHudShowsThePathsButtonInTheFirstDayOfItsWindow()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxTimeSpanData window = player.timeSpans.Single(t => t.key == "pota_open");
			string start = window.startTime;
			string end = window.endTime;
			try
			{
				// The server's path window opened this hour; the next login takes it.
				lock (player) window.startTime = System.DateTime.UtcNow.ToString("yyyyMMdd-H");
				DebugTests.LogInAgain();
				MainHUDController hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
				POTAButtonController button = null;
				Assert.True(GameSession.RunUntil(() => (button = hud.eventButtonsParent.GetComponentInChildren<POTAButtonController>()) != null, 10f), "the HUD shows no button for the path");
				Assert.Equal("pota001", button.eventID);
				Assert.Equal("Path of the Ancients", button.eventNameText.text);

				// A button the HUD just made wires its tap when it starts, on the next frame; the tap tells of the path.
				EngineLoop.Frame();
				GameSession.Click(button);
				Assert.Equal("Path of the Ancients", AccountTests.WaitForDialog("Path of the Ancients").DialogMessage.text);
				AccountTests.CloseDialogs();

				// Two days into a weekly window that closes two days on, the HUD shows no button for the path: it
				// places one, if any, in the pass that places the arena week's.
				lock (player)
				{
					window.startTime = System.DateTime.UtcNow.AddDays(-2).DayOfWeek + "-0";
					window.endTime = System.DateTime.UtcNow.AddDays(2).DayOfWeek + "-23";
				}
				DebugTests.LogInAgain();
				hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
				Assert.True(GameSession.RunUntil(() => hud.eventButtonsParent.GetComponentsInChildren<StandardEventButtonController>().Any(b => b.eventID == "event_arena_week"), 10f), "the HUD shows no event buttons");
				Assert.Null(hud.eventButtonsParent.GetComponentInChildren<POTAButtonController>());
			}
			finally
			{
				lock (player)
				{
					window.startTime = start;
					window.endTime = end;
				}
				DebugTests.LogInAgain();
			}
		}
	}
}
