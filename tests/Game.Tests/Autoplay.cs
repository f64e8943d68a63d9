using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The battle HUD's autoplay. The game keeps the player's last autoplay choice and speed for the next
	/// battle, so a battle may start playing itself already.
	/// </summary>
	static class Autoplay
	{
		/// <summary>Taps the autoplay button if the battle does not play itself, then the speed button up to the fastest speed.</summary>
		public static void Fastest(AutoplayHUD hud, BaseMissionData mission)
		{
			if (mission.autoPlayState == BaseMissionData.AutoplayState.Off) GameSession.Click(hud.autoplayButton);
			for (int i = 0; i < 3 && mission.autoPlaySpeed != BaseMissionData.AutoplaySpeedSettings.Fastest; i++) GameSession.Click(hud.autoplaySpeedButton);
		}

		/// <summary>From the launch screen on show: picks the player's one saved team and starts the battle.</summary>
		public static void StartWithSavedTeam()
		{
			MissionLaunchScreenController launch = (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
		}

		/// <summary>
		/// Plays the battle on show at the fastest speed to its victory (the player's own autoplay choice put back
		/// after) and taps the result away.
		/// </summary>
		public static void PlayToVictory()
		{
			MissionManager missions = ClientAccountData.LocalPlayer.MissionManager;
			BaseMissionData.AutoplayState chosenAutoplay = missions.DefaultAutoplayState;
			BaseMissionData.AutoplaySpeedSettings chosenSpeed = MissionManager.defaultAutoplaySpeed;
			try
			{
				MissionInstance mission = MissionInstanceVisualizer.currentInstance.getMissionInstance();
				Fastest(MissionInstanceVisualizer.currentInstance.autoplayHUD, mission);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
			}
			finally
			{
				missions.DefaultAutoplayState = chosenAutoplay;
				MissionManager.defaultAutoplaySpeed = chosenSpeed;
			}
			RewardDialogController result = (RewardDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("Victory!", result.missionResultTextTMP.text);
			EngineLoop.Frame();
			GameSession.Click(result.rewardPanel.GetComponent<Button>());
		}
	}
}
