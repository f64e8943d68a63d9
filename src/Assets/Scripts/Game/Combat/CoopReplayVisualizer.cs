/*
 * Plays back a cooperative-task replay and finishes that task when playback ends. PlayCoopReplay
 * first loads the visualizer screen, gives it the replay data and task, and registers it as the
 * shared ReplayVisualizer.instance. It then loads a loading screen whose jobs come from the
 * visualizer; when those jobs finish, the loading screen is popped and playback starts. While the
 * screen is active it listens for ability-used messages, which fill the ability panel, and for the
 * game-over result, which quits. CompleteReplay, reached when playback ends or through SkipReplay,
 * is guarded by replayComplete and branches on the task result: a victory shows a reward dialog
 * before the task is completed, and any other result completes the task and shows the game-over
 * window.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Combat
{
	public class CoopReplayVisualizer : ReplayVisualizer
	{
        /// <summary>
        /// Its result picks the ending branch in CompleteReplay, and it is completed there;
        /// setCoopTask must supply it before playback, since CompleteReplay uses it without a null
        /// check.
        /// </summary>
        private RxCoopTask _coopTask;
        public GameOverWindow gameOverWindow;

        /// <summary>
        /// Characters built from attacker keys, so Character.FromHeroKey runs only the first time a
        /// key appears in an ability message; entries last as long as this visualizer.
        /// </summary>
        private Dictionary<string, Character> cache = new Dictionary<string, Character>();

        public static void PlayCoopReplay(ReplayData replayData, RxCoopTask coopTask, string customLoadingScreenAsset = null, string customLoadingScreenTip = null)
        {
            DebugOverlayX.DOXManager.AddTextToType(DebugOverlayX.DOXType.coop, "play replay");
            // The loads are nested because the visualizer must be loaded and configured before the
            // loading screen can take its jobs from csc.GetLoadingJobsForFirstStage().
            ScreenDirector.Director.LoadScreen("CoopReplay", delegate (ScreenController controller)
            {
                CoopReplayVisualizer csc = controller as CoopReplayVisualizer;

                // The tip is not stored on the visualizer; it is only passed to the load screen
                // below.
                csc.customLoadingScreenAsset = customLoadingScreenAsset;
                csc.setReplayData(replayData);
                csc.setCoopTask(coopTask);
                // Registered as the shared instance so the replay HUD can reach this replay's
                // data; EndScreen sets it back to null.
                ReplayVisualizer.instance = csc;
                DebugOverlayX.DOXManager.AddTextToType(DebugOverlayX.DOXType.coop, "coop replay screen");

                ScreenDirector.Director.LoadScreen("LoadScreen", delegate (ScreenController loadScreenController)
                {
                    DebugOverlayX.DOXManager.AddTextToType(DebugOverlayX.DOXType.coop, "load screen");
                    TipsAndSplashLoadScreenController cscontroller = loadScreenController as TipsAndSplashLoadScreenController;
                    cscontroller.InitWithAssetNamed(customLoadingScreenAsset);
                    cscontroller.SetLoadingTipText(customLoadingScreenTip);
                    cscontroller.SetTitleText(GameDataManager.getLocalizedString("missionload_loading_mission"));

                    cscontroller.AddLoadingJobs(csc.GetLoadingJobsForFirstStage());

                    // PopScreen removes the top screen, which is the loading screen pushed last
                    // below, and then playback starts through triggerRuns(3f, true).
                    cscontroller.SetOnCompletionCallback(delegate ()
                    {
                        ScreenDirector.Director.PopScreen();
                        csc.triggerRuns(3f, true);
                        DebugOverlayX.DOXManager.AddTextToType(DebugOverlayX.DOXType.coop, "game start");
                    });

                    // Push order matters: the visualizer sits under the loading screen, so the
                    // loading screen shows on top and the pop in the callback uncovers the replay.
                    ScreenDirector.Director.PushScreen(csc);
                    ScreenDirector.Director.PushScreen(cscontroller);
                });
            });
        }

        public override void BeginScreen()
        {
            base.BeginScreen();
            abilityUsePanel.NullSafeSetActive(true);
            // The game-over window stays hidden until a non-victory ending shows it.
            gameOverWindow.hide();
            // Each listener added here is removed in EndScreen; keep the pairs matched so a closed
            // screen stops receiving messages.
            EventManager.addListener<GameOverWindowResult>(OnGameOverScreenResult);
            EventManager.addListener<SimpleAbilityUsedMessage>(OnSimpleAbilityUsedMessage);
        }

        public override void EndScreen()
        {
            base.EndScreen();
	        ReplayVisualizer.instance = null;
            EventManager.removeListener<GameOverWindowResult>(OnGameOverScreenResult);
            EventManager.removeListener<SimpleAbilityUsedMessage>(OnSimpleAbilityUsedMessage);
        }

        public void setCoopTask(RxCoopTask coopTask)
        {
            _coopTask = coopTask;
        }

        protected void OnSimpleAbilityUsedMessage(SimpleAbilityUsedMessage simpleAbilityUsedMessage)
        {
            // The panel is updated only when this game-definition flag is on, and a missing flag
            // counts as on.
            if (!GameDataManager.gameDefs.GetBoolWithDefault("mission_ability_use_panel_coop_dungeon_enabled", true))
                return;

            if (simpleAbilityUsedMessage.GetAttackerGukey().IsNullOrEmpty())
                return;

            Character spawnCharacter = null;

            string key = simpleAbilityUsedMessage.GetAttackerGukey();

            // Example: three messages with the same attacker key build one Character, and the
            // second and third messages reuse it.
            if (!cache.ContainsKey(key))
            {
                cache.Add(key, Character.FromHeroKey(key));
            }

            spawnCharacter = cache[key];

            // Each part of the panel is checked on its own, so a panel without a portrait or name
            // text still shows the parts it has.
            if (abilityUsePanel.NonNull())
            {
                if (abilityUsePanel.characterPortrait.NonNull())
                {
                    abilityUsePanel.characterPortrait.setCharacter(spawnCharacter);
                }
                if (abilityUsePanel.abilityNameText.NonNull())
                {
                    abilityUsePanel.abilityNameText.text = GameDataManager.getLocalizedString(simpleAbilityUsedMessage.GetAbilityName());
                }
                abilityUsePanel.NullSafeSetActive(true);
            }
        }


        public void SkipReplay()
		{
            CompleteReplay();
		}

		protected override void CompleteReplay()
		{
			// The flag makes repeat calls do nothing: a skip after playback has completed, or a
			// second skip, will not complete the task again.
			if (!replayComplete)
			{
				DebugOverlayX.DOXManager.AddTextToType(DebugOverlayX.DOXType.coop, "complete replay", false);
				// Logs the group being played when the replay ended, counting from 1.
				DebugOverlayX.DOXManager.AddTextToType(DebugOverlayX.DOXType.coop, ">animation #" + (_replayData.currentReplayGroupIndex + 1), false);
				replayComplete = true;
				if (_coopTask.GetResult() == Messages.mission.RxMission_MissionResult.Victory)
				{
					// On victory the task is completed only after the player confirms the reward
					// dialog, using the dialog's sell info, and the replay quits after that.
					ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog", delegate (ScreenDialogController sdc)
					{
						(sdc as ItemRewardDialog).sellOnConfirm = false;
						(sdc as ItemRewardDialog).show(_coopTask.GetRewards());
						sdc.onDialogConfirmed.AddListener(delegate (ScreenDialogController controller)
						{
							_coopTask.CompleteTask((sdc as ItemRewardDialog).GetSellInfo());
							quitReplay();
						});
					});
				}
				else
				{
					// Other results complete the task without sell info; quitting waits for the
					// game-over window's result message, which OnGameOverScreenResult handles.
					_coopTask.CompleteTask();
					ShowGameOverScreen();
				}
			}
		}

        private void ShowGameOverScreen()
		{
            gameOverWindow.SetAllowContinue(false);

			MissionInfo missionInfo = _replayData.missionInfo;
			string missionName = missionInfo.missionName;

			gameOverWindow.show(_replayData.missionInfo);
		}

		/// <summary>
		/// The replay quits on any result from the window; the message contents are not read.
		/// </summary>
		private void OnGameOverScreenResult(GameOverWindowResult msg)
		{
			quitReplay();
		}

        /// <summary>
        /// Builds a MissionInstance from the replay's mission info and empties its character list,
        /// so the instance carries mission data but no characters.
        /// </summary>
        public override MissionInstance getFakedMissionInstance()
        {
            MissionInstance fakedInstance = new MissionInstance(_replayData.missionInfo, false, null);
            fakedInstance.allCharacters.Clear();
            return fakedInstance;
        }
    }
}
