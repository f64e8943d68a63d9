/*
 * Plays back a recorded replay by sending its stored animation groups, in order, to the visual
 * script controller. PlayReplay loads the Replay screen, gives it the replay data and sets the
 * static instance. It then loads a tips load screen whose jobs come from this visualizer, pushes
 * both screens, and starts runs only once those jobs finish. Each frame Update ticks the HUD and
 * billboards and, once the stage is loaded, sends the next group whenever the controller is idle.
 * After the last group a two-second wait group plays, then CompleteReplay shows a dialog whose
 * confirm and cancel both pop this screen.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine.Events;

namespace Assets.Scripts.Game.Combat
{
    /// <summary>
    /// Plays back recorded animation groups through the mission visualizer, using no live combat
    /// logic.
    /// </summary>
    public class ReplayVisualizer : BaseMissionVisualizer
    {
        /// <summary>
        /// Set by PlayReplay after the new screen is configured and cleared in EndScreen, so it is
        /// null when no replay screen is open.
        /// </summary>
        public static ReplayVisualizer instance = null;
        protected ReplayData _replayData;

        public ReplayData getReplayData()
        {
            return _replayData;
        }

        /// <summary>
        /// Each call builds a new MissionInstance from the replay's missionInfo; nothing caches it.
        /// </summary>
        public virtual MissionInstance getFakedMissionInstance()
        {
            return new MissionInstance(this._replayData.missionInfo, false);
        }

        public static void PlayReplay(ReplayData replayData, string customLoadingScreenAsset = null, string customLoadingScreenTip = null)
        {
            // The Replay screen is loaded and configured first. It is pushed under the load
            // screen, which is popped when its jobs finish, and only then do runs start.
            ScreenDirector.Director.LoadScreen("Replay", (ScreenController controller) =>
            {
                // The Replay screen's controller must be a ReplayVisualizer or a subclass;
                // otherwise the cast yields null and the next line throws.
                ReplayVisualizer newScreenController = controller as ReplayVisualizer;

                newScreenController.customLoadingScreenAsset = customLoadingScreenAsset;

                newScreenController.setReplayData(replayData);
                instance = newScreenController;
            
                // The load screen is requested inside the first callback, so the replay screen
                // already holds its data when the loading jobs below are read from it.
                ScreenDirector.Director.LoadScreen("LoadScreen", (ScreenController loadScreenController) =>
                {
                    var tipsLoadScreen = loadScreenController as TipsAndSplashLoadScreenController;
                    tipsLoadScreen.InitWithAssetNamed(customLoadingScreenAsset);  
                    
                    tipsLoadScreen.SetLoadingTipText(customLoadingScreenTip);

                    tipsLoadScreen.SetTitleText(GameDataManager.getLocalizedString("missionload_loading_mission"));
                    // These jobs come from newScreenController, so they depend on the mission data
                    // that setReplayData supplied above.
                    tipsLoadScreen.AddLoadingJobs(newScreenController.GetLoadingJobsForFirstStage());
                    tipsLoadScreen.SetOnCompletionCallback(()=>
                    {
                        ScreenDirector.Director.PopScreen();
                        // Playback starts only after all first-stage loading jobs complete.
                        newScreenController.triggerRuns(3, true);
                    });
                    // The replay screen is pushed first and the load screen on top of it, so the
                    // PopScreen in the completion callback reveals the replay.
                    ScreenDirector.Director.PushScreen(newScreenController);
                    ScreenDirector.Director.PushScreen(tipsLoadScreen);
                });
            });
        }

        public override void EndScreen()
        {
            base.EndScreen();

            SoundManager.instance.changeMusicTrack("mainmusic");
            instance = null;
        }

        public void setReplayData(ReplayData replayData)
        {
            setMissionData(replayData);
            // Replay characters are used directly, not cloned.
            cloneCharacters = false;
            _replayData = replayData;
        }

        public override void BeginScreen()
        {
            base.BeginScreen();

            hideChatOnBossHUD = false;
            SoundManager.instance.changeMusicTrack("combatmusic");

            this.visualScriptController.disableReplayRecording();

            // Replays always play at the fastest autoplay speed.
            VisualScriptController.playbackSpeed = GameDataManager.autoplaySettings[BaseMissionData.AutoplaySpeedSettings.Fastest].mult;
        }

        public void quitReplay()
        {
            DoPopScreen();
        }

        public virtual void Update()
        {
            missionAbilityHUD.tick();

            // _billboards is static on the base class, so it holds the billboards shared across
            // visualizer instances, not only this one.
            for (int i = 0; i < BaseMissionVisualizer._billboards.Count; i++)
            {
                CharacterBillboard cb = BaseMissionVisualizer._billboards[i];
                if (cb.gameObject.activeSelf)
                {
                    cb.tick();
                }
            }

            if (bossHUD != null)
            {
                for (int i = 0; i < this.bossHUD.bossBillboards.Count; i++)
                {
                    CharacterBillboard cb = this.bossHUD.bossBillboards[i];
                    if (cb.gameObject.activeSelf)
                    {
                        cb.tick();
                    }
                }
            }

            // HUD billboards still tick while loading or after completion; only script playback
            // stops.
            if (!stageLoaded || replayComplete)
            {
                return;
            }
            visualScriptController.tick(Time.deltaTime);

            // If autoplay is not Active, nothing new is sent and playback stays paused after the
            // current group ends.
            if(visualScriptController.DoingNothing() && _replayData.autoPlayState == BaseMissionData.AutoplayState.Active)
            {
                // Groups play one at a time, and the next one is sent only once the controller is
                // idle.
                if(_replayData.currentReplayGroupIndex < _replayData.allGroups.Count)
                {
                    // The post-increment leaves the index at the next unsent group; with 3 groups,
                    // indices 0, 1 and 2 are sent on three idle frames, after which the index
                    // equals Count and the fake wait branch runs.
                    EventManager.fire(new PlayVisualScriptMessage(_replayData.allGroups[_replayData.currentReplayGroupIndex++]));
                }
                else if(!didFakeWait)
                {
                    // Setting the flag before firing means the wait group is sent once, and the
                    // next idle frame after it reaches CompleteReplay.
                    didFakeWait = true;
                    AnimationSequenceGroup fakeWaitGroup = new AnimationSequenceGroup();
                    // The wait sequence is created for a null character, so it is tied to no one
                    // on the field.
                    AnimationSequence fakeSequence = fakeWaitGroup.getOrCreateSequenceForCharacter(null);
                    AnimationSequenceItem fakeWait = new AnimationSequenceItem_WaitForTime(2.0f);
                    fakeSequence.addSequenceItem(fakeWait);
                    EventManager.fire(new PlayVisualScriptMessage(fakeWaitGroup));
                }
                else
                {
                    CompleteReplay();
                }
            }

            if (this.chatHud != null)
            {
                // Chat is shown unless a boss HUD exists and has active billboards.
                this.chatHud.gameObject.SetActive(bossHUD == null || !bossHUD.HasActiveBillboards);
            }
        }

        protected override void OnStageCompleteMessage(StageCompleteMessage msg)
        {
            // The replay's stage counter is advanced before the base handler runs.
            _replayData.incCurrentStage();

            base.OnStageCompleteMessage(msg);
        }

        protected override void OnStageTransitionCompleteMessage(StageTransitionCompleteMessage msg)
        {

            foreach (Character allClonedChar in this.allCharactersCloned)
            {
                // On stage 0, every character is reset to full HP.
                if (this._missionData.currentStage == 0)
                {
                    // Current HP is set to the character's HP stat value, so each character starts
                    // the replay's first stage at full health.
                    allClonedChar.setCurrentHP(allClonedChar.getStatValue(Character.StatType.HP, false, false));
                }
            }

            base.OnStageTransitionCompleteMessage(msg);
        }

        protected bool didFakeWait = false;
        protected bool replayComplete = false;
        protected virtual void CompleteReplay()
        {
            // Guard so the dialog is pushed only once.
            if(!replayComplete)
            {
                replayComplete = true;
                // Both confirming and cancelling the dialog call quitReplay, so either way the
                // replay screen is popped.
                ScreenDirector.Director.PushDialogWithKey("ReplayComplete", (ScreenDialogController sdc)=>
                {
                    ReplayCompleteDialogController replayCompleteController = sdc as ReplayCompleteDialogController;
                    replayCompleteController.show(_replayData);
                    sdc.onDialogConfirmed.AddListener((ScreenDialogController controller)=>
                        {
                            quitReplay();
                        });
                    sdc.onDialogCancelled.AddListener((ScreenDialogController controller)=>
                        {
                            quitReplay();
                        });
                });
            }
        }
    }
}
