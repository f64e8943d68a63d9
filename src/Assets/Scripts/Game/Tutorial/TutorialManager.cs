/*
 * Runs scripted tutorials. Each script is an array of commands loaded from XML, and a
 * TutorialInstance tracks one running copy: its command index, the blocking command it is stopped
 * on, a timer, and any highlighted or cloned objects. Unity's Update, which every Count and Set
 * method below also calls, walks each instance through UpdateInstance. UpdateInstance first tests
 * whether the current blocking command's condition is met, then executes commands in order until
 * one blocks, a lookup must be retried, or the script runs out. Instances that start or finish
 * during the walk are queued and merged afterwards. One shared TutorialOverlay is driven only by
 * the instance in overlayOwnerInstance, and button, server and event callbacks end blocking
 * commands through endCurrentBlockingCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Core_Library;
using UnityEngine.UI;
using UnityEngine.Events;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game.Tutorial;
using Assets.Scripts.Game.WorldMapScreen;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Fusion;
using Assets.Scripts.Game.Barracks;
using Assets.Scripts.Game.Summon;

namespace Assets.Scripts.Game.Tutorial
{
    public class TutorialManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first component to run Awake. Later components leave it pointing at that
        /// first one.
        /// </summary>
        private static TutorialManager _instance = null;

        /// <summary>
        /// Set by a ModifyMissionLaunch command and read through GetClearPrePopulatedHeroes. Ending
        /// a tutorial does not reset it; only Initialize or another such command changes it.
        /// </summary>
        bool _clearPrePopulatedHeroes = false;
        /// <summary>
        /// Name of the character chooser cell last scrolled into view while a highlight tracked it.
        /// Phase one of UpdateInstance compares against it so the scroll view is asked to scroll
        /// once per cell instead of every frame. It is cleared whenever the tracked original is not
        /// such a cell.
        /// </summary>
        string _lastScrollToObjectName;

        /// <summary>
        /// The single overlay shared by every tutorial. positionClonedHighlightedObject reparents
        /// clones under it and treats its parent as the UI canvas when working out a clone's scale.
        /// </summary>
        [RequiredForScreen]
        public TutorialOverlay tutorialOverlay;

        /// <summary>
        /// True only while Update walks the instances. PlayTutorial reads it so that a start
        /// requested during the walk goes to addedTutorials instead of joining tutorialInstances
        /// mid-walk.
        /// </summary>
        bool _inUpdate = false;

        // prototype-style tutorial instance
        // if there's an active tutorial, we should display this only
        // also, the active tutorial script should handle navigation routing
        TutorialInstance overlayOwnerInstance = null;
        /// <summary>
        /// Set when the overlay owner's blocking command ends. The next Update resets the overlay
        /// and drops the owner before any instance runs. claimTutorialOverlayForTutorial clears it,
        /// because it has just reset the overlay itself and the new owner may draw on it this
        /// frame.
        /// </summary>
        bool resetTutorialOverlay = false;

        /// <summary>
        /// Running instances, updated in list order. An earlier instance's commands therefore run,
        /// and may claim the overlay, before a later one's in the same Update.
        /// </summary>
        protected List<TutorialInstance> tutorialInstances = new List<TutorialInstance>();
        /// <summary>
        /// Instances that ran out of commands during UpdateInstance. Update passes each one to
        /// EndTutorial after the walk and then clears the list.
        /// </summary>
        List<TutorialInstance> endedTutorials = new List<TutorialInstance>();
        /// <summary>
        /// Instances started during an Update, or without startImmediately. Update appends them
        /// after the walk, so their first command runs on the following Update.
        /// </summary>
        List<TutorialInstance> addedTutorials = new List<TutorialInstance>();

        /// <summary>
        /// Counter giving each instance a distinct ID for error logs. It starts at 1 and is never
        /// reset, not even by Initialize.
        /// </summary>
        int nextTutorialUID = 1;

        public TutorialManager()
        {
        }

        /// <summary>
        /// Null until some component's Awake has run, so code that runs earlier than that gets null
        /// here.
        /// </summary>
        public static TutorialManager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Singleton setup. Awake runs before Start, so Instance is already valid when Start
        /// subscribes to events.
        /// </summary>
        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
            else
            {
                // The extra component is not destroyed or disabled here. Instance keeps returning
                // the first one.
                RxLog.Error("** TutorialManager: attempt to create multiple instances of singleton",
                    RxLog.ReportingMethod.LocalOnly);
            }
        }

        /// <summary>
        /// Subscriptions are made once for the component's life. Character taps can end entity
        /// highlights, ready offer cells can end store-offer waits, and server rollback messages
        /// remove heroes and equipment from the local account.
        /// </summary>
        void Start()
        {
            EventManager.addListener<ClickedCharacterMessage>(OnClickedCharacterEvent);
            EventManager.addListener<OfferCellIsReadyEvent>(OnOfferCellIsReadyEvent);

            CommsManager.Instance.AddServerMessageListener<Messages.inventory.RxInventory_TutorialInventoryChangeRollbackResponse>(OnTutorialInventoryChangeResponse);
        }

        /// <summary>
        /// Drops all tutorial state without going through EndTutorial. No telemetry, finish message
        /// or quest scoring is sent for the dropped instances, and their blocking commands are not
        /// passed to endCurrentBlockingCommand, so their clones and hidden originals are left as
        /// they are. resetTutorialOverlay and nextTutorialUID keep their values.
        /// </summary>
        public void Initialize()
        {
            _clearPrePopulatedHeroes = false;
            tutorialInstances.Clear();
            overlayOwnerInstance = null;

            endedTutorials.Clear();
            addedTutorials.Clear();
        }

        /// <summary>
        /// Loads the named script and creates an instance at command 0. With startImmediately and
        /// outside Update, it joins tutorialInstances at once and runs on the next Update.
        /// Otherwise it waits in addedTutorials until the end of the current or next Update. If the
        /// XML does not load, nothing happens and nothing is reported. The same script can be
        /// started several times, and each copy gets its own UID.
        /// </summary>
        public void PlayTutorial(string resourceName, bool startImmediately = false, string questId = "")
        {
            // The FORCE_NO_TUTORIAL build flag turns off every start. GetTutorialMissionKey checks
            // the same flag.
            if (BuildConfig.GetBoolConfigValue("FORCE_NO_TUTORIAL"))
            {
                return;
            }

            TutorialXML tutXML = GameDataManager.LoadXML<TutorialXML>(resourceName);
            if (tutXML != null)
            {
                TutorialInstance inst = new TutorialInstance();
                inst.scriptName = resourceName;
                inst.questId = questId;
                inst.tutorialXML = tutXML;
                inst.scriptCommandIndex = 0;
                inst.tutorialUID = nextTutorialUID;
                nextTutorialUID++;

                if (startImmediately == true && _inUpdate == false)
                {
                    tutorialInstances.Add(inst);
                }
                else
                {
                    addedTutorials.Add(inst);
                }

                // Start telemetry is sent when the instance is created, not when its first command
                // runs. The report string is the script name plus _BEGINTUTORIAL, which pairs with
                // _ENDTUTORIAL in EndTutorial.
                Engine.Network.JsonObject jo = new Engine.Network.JsonObject();
                jo.Add("tutorial_name", inst.scriptName);
                jo.Add("tutorial_report_string", inst.scriptName + "_BEGINTUTORIAL");
                TelemetryManager.Instance.TrackEvent("tutorialreport", jo);

                // The server is told only the script name. The UID and the quest ID stay on the
                // client.
                Messages.progression.RxProgression_TutorialStartedMessage tutorialStartedMessage = new Messages.progression.RxProgression_TutorialStartedMessage();
                tutorialStartedMessage.tutorialName = inst.scriptName;
                CommsManager.Instance.SendServerMessage(tutorialStartedMessage);
            }
        }

        /// <summary>
        /// Finishes one instance. It tears down the instance's blocking command, removes it from
        /// the running list, reports the end to telemetry and the server, scores any
        /// TutorialComplete objective keyed by the script name, and gives character input back to a
        /// visible mission. Update calls it for instances that ran out of commands, and
        /// EndAllTutorials calls it for every running instance. Calling it for an instance still
        /// queued in addedTutorials does not stop that instance from being added later.
        /// </summary>
        public void EndTutorial(TutorialInstance instance)
        {
            // Runs before the removal so that endCurrentBlockingCommand can still see whether this
            // instance owns the overlay and schedule the overlay reset.
            endCurrentBlockingCommand(instance);
            tutorialInstances.Remove(instance);

            Engine.Network.JsonObject jo = new Engine.Network.JsonObject();
            jo.Add("tutorial_name", instance.scriptName);
            jo.Add("tutorial_report_string", instance.scriptName + "_ENDTUTORIAL");
            TelemetryManager.Instance.TrackEvent("tutorialreport", jo);

            Messages.progression.RxProgression_TutorialFinishedMessage tutorialFinishedMsg = new Messages.progression.RxProgression_TutorialFinishedMessage();
            tutorialFinishedMsg.tutorialName = instance.scriptName;
            CommsManager.Instance.SendServerMessage(tutorialFinishedMsg);

            // handle objective finished state for tutorial flow
            ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(Messages.quest.RxQuest_ObjectiveType.TutorialComplete, instance.scriptName, null);

            // A blocking command may have set ignoreCharacterInput. Ending the tutorial hands taps
            // back to the current mission whenever one exists.
            MissionInstanceVisualizer vis = MissionInstanceVisualizer.currentInstance;
            if (vis != null)
            {
                vis.ignoreCharacterInput = false;
            }
        }

        /// <summary>
        /// Iterates over a copy, because EndTutorial removes each instance from tutorialInstances
        /// as it goes. Instances waiting in addedTutorials or endedTutorials are not touched, so
        /// queued ones still join on the next Update.
        /// </summary>
        public void EndAllTutorials()
        {
            foreach (TutorialInstance inst in new List<TutorialInstance>(tutorialInstances))
            {
                EndTutorial(inst);
            }
            tutorialInstances.Clear();
        }

        /// <summary>
        /// Counts only tutorialInstances. A tutorial queued by PlayTutorial does not make this true
        /// until Update has merged it.
        /// </summary>
        public bool ScriptIsActive()
        {
            return tutorialInstances.Count > 0;
        }

        /// <summary>
        /// If it is time to start a tutorial mission -- e.g. each tutorial intro quest has been completed,
        /// look for an active follow-on mission quest in the tutorial branch. If one exists, return
        /// its key, so the tutorial can be run.
        /// </summary>
        /// <returns></returns>
        public string GetTutorialMissionKey()
        {
            string questKey = null;

            if (BuildConfig.GetBoolConfigValue("FORCE_NO_TUTORIAL"))
            {
                return null;
            }

            // Every key in questMissionData must report a live state for the local player. The
            // first key that does not ends the search with null, before any flow matching is done.
            foreach (string intermediateQuestKey in GameDataManager.questMissionData.Keys)
            {
                if (ClientAccountData.LocalPlayer.questManager.GetLiveStateForQuest(intermediateQuestKey) == false)
                {
                    // bail immediately if any intermediate quests are not finished
                    return null;
                }
            }

            string tutorialFlowID = ClientAccountData.LocalPlayer.questManager.introTutorialFlowID;
            // Second pass over the same table. It takes the first row whose tutorialFlowID column
            // equals the player's introTutorialFlowID and whose quest is Active or NewlyActive.
            // When several rows qualify, the dictionary's enumeration order decides which one
            // wins.
            foreach (string tutMissionQuestKey in GameDataManager.questMissionData.Keys)
            {
                CSVDataRow questData = GameDataManager.questMissionData[tutMissionQuestKey];
                if (questData.GetStringWithDefault("tutorialFlowID", string.Empty) != tutorialFlowID)
                {
                    // mission is not in this tutorial flow
                    continue;
                }

                // found a mission in the tutorial flow; we know all intermediate quests are finished
                QuestInstanceState missionState = ClientAccountData.LocalPlayer.questManager.GetStateForQuest(tutMissionQuestKey);
                // A row in the flow that is in some other state does not stop the search, so a
                // later row in the same flow can still be returned.
                if (missionState == QuestInstanceState.Active ||
                    missionState == QuestInstanceState.NewlyActive)
                {
                    questKey = tutMissionQuestKey;
                    break;
                }
            }

            return questKey;
        }

        /// <summary>
        /// Runs when BeginCombat reports that its load screen is about to be pushed, not when the
        /// server replies. It is never called if the request fails.
        /// </summary>
        public delegate void OnTutorialMissionLaunched();
        /// <summary>
        /// Reads the quest row (the indexer throws if questKey is not in questMissionData), turns
        /// its comma-separated required_characters names into the local player's hero IDs, and
        /// starts the row's region_key and node_key as a story mission.
        /// </summary>
        public void LaunchTutorialMission(string questKey, OnTutorialMissionLaunched callback = null)
        {
            CSVDataRow questData = GameDataManager.questMissionData[questKey];

            string requiredHeroIDs = questData.GetStringWithDefault("required_characters", string.Empty);

            List<RxGukey> heroIDsToInclude = new List<RxGukey>();

            // Names are matched exactly against xmlName with no trimming, and each name adds at
            // most the first matching hero. For example, "A,B" with both heroes owned gives two
            // IDs. "A, B" gives one, because " B" matches nothing; the LaunchNodeMission command
            // strips spaces first.
            string[] parrHeroIDsToInclude = requiredHeroIDs.Split(new char[] { ',' });
            foreach (string includedHeroID in parrHeroIDsToInclude)
            {
                foreach (Character c in ClientAccountData.LocalPlayer.getAllHeroes())
                {
                    if (c.xmlName == includedHeroID)
                    {
                        heroIDsToInclude.Add(c.uniqueID);
                        break;
                    }
                }
            }

            doLaunchTutorialMission(questData.GetStringWithDefault("region_key", string.Empty), questData.GetStringWithDefault("node_key", string.Empty), heroIDsToInclude, callback);
        }

        /// <summary>
        /// Sends a BeginStoryMissionRequest using the first airship with BusyContext.None. An empty
        /// hero list is logged locally and remotely but is still sent. On success combat begins and
        /// callback fires from the load-screen hook. A server refusal shows the localized fail
        /// reason and logs it. No reply shows a connection error dialog. Neither failure path calls
        /// callback.
        /// </summary>
        void doLaunchTutorialMission(string regionKey, string nodeKey, List<RxGukey> characterIDs, OnTutorialMissionLaunched callback = null)
        {
            if (characterIDs.Count == 0)
            {
                RxLog.Error("** TutorialManager.doLaunchTutorialMission(): tried to start a tutorial combat mission with no heroes!",
                    RxLog.ReportingMethod.LocalAndRemote);
            }

            CommsManager.Instance.RequestServerResponse<Messages.mission.RxMission_BeginStoryMissionResponse>(
            new Messages.mission.RxMission_BeginStoryMissionRequest()
            {
                regionKey = regionKey,
                nodeKey = nodeKey,
                characterIDs = characterIDs,
                airshipID = ClientAccountData.LocalPlayer.firstAvailableAirshipID(ClientAccountData.BusyContext.None),
            },
            new CommsManagerNetMessageResponse<Messages.mission.RxMission_BeginStoryMissionResponse>((bool receivedResponse, Messages.mission.RxMission_BeginStoryMissionResponse response) =>
            {
                // False means no reply arrived at all. That is a different case from a reply that
                // carries success false, which is handled inside.
                if (receivedResponse==true)
                {
                    if (response.success == true)
                    {
                        // The wrapper lets callback be null. It fires from BeginCombat's
                        // load-screen hook, which may be after this method has returned.
                        ClientAccountData.LocalPlayer.MissionManager.BeginCombat(response.missionInfo, "Tutorial battle", true, null, callback: new MissionInstanceVisualizer.OnMissionInstanceAttachmentLoadScreenWillBePushed(()=> {
                            if (callback != null)
                            {
                                callback();
                            }
                        }));

                    }
                    else
                    {
                        // display error
                        BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString(response.failReasonStr), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title");
                        // Logged both locally and remotely, with the unlocalized failReasonStr key
                        // attached as a parameter.
                        RxLog.Error("RiftNodeController got a failed RxMission_BeginNodeMissionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "failReasonStr", response.failReasonStr} });
                    }
					
                }
                else
				{
					// The no-reply case passes its message key through
					// ConditionallyLocalizeFailMessage rather than getLocalizedString.
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
				}
            }));
        }

        /// <summary>
        /// Some tutorials have specific ideas about how mission exit should work -- look
        /// for an active tutorial like this.
        /// </summary>
        /// <returns></returns>
        public bool TutorialIsControllingMissionExit()
        {
            // True if any running instance has executed a ControlMissionExit command. Nothing in
            // this class sets the flag back to false, so it lasts until that instance is ended and
            // removed. The loop does not stop early, but the result is the same.
            bool retVal = false;
            foreach (TutorialInstance ti in tutorialInstances)
            {
                if (ti.isControllingMissionExit == true)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reflects the last ModifyMissionLaunch command that ran, even after its tutorial has
        /// ended, until Initialize clears it.
        /// </summary>
        public bool GetClearPrePopulatedHeroes()
        {
            return _clearPrePopulatedHeroes;
        }

        /// <summary>
        /// Every Count method follows the same pattern. It bumps a counter only on instances whose
        /// current blocking command is a Wait, then calls Update at once so a reached target
        /// advances the script without waiting a frame. Events that arrive while no Wait is
        /// blocking are dropped, not stored. A counter bumped on a Wait that has no matching target
        /// has no effect on advancing.
        /// </summary>
        public void CountEnemyAttack()
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    wcmd.enemyAttackCounter++;
                }
            }
            // This extra Update uses the frame's Time.deltaTime again, so running timers and
            // highlight reveal countdowns also step once more for each such call in the same
            // frame.
            Update();
        }

        /// <summary>
        /// Same pattern as CountEnemyAttack, for playerAttackCounter, which a Wait compares against
        /// playerAttackTarget.
        /// </summary>
        public void CountPlayerAttack()
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    wcmd.playerAttackCounter++;
                }
            }
            Update();
        }

        /// <summary>
        /// Counts a death only when a mission visualizer exists and spawnerIndex appears in the
        /// Wait's deathSpawnerStr. For example, " 1, 3" becomes "1,3", so deaths at spawner 3 count
        /// and deaths at spawner 2 do not. An empty list counts nothing. A non-numeric entry makes
        /// int.Parse throw out of this method, so the Update below does not run for that event.
        /// </summary>
        public void CountEnemyDeath(int spawnerIndex)
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    if (MissionInstanceVisualizer.currentInstance != null)
                    {
                        bool matchedDeath = false;
                        // Spaces are removed before splitting, so "1, 3" and "1,3" give the same
                        // entries.
                        string strDeathSpawner = wcmd.deathSpawnerStr.Replace(" ", string.Empty);
                        if (RxExtensions.IsNullOrEmpty(strDeathSpawner) == false)
                        {
                            string[] parrDeathSpawners = strDeathSpawner.Split(new char[] { ',' });
                            foreach (string strDeathSpawnerIndex in parrDeathSpawners)
                            {
                                int deathSpawnerIndex = int.Parse(strDeathSpawnerIndex);
                                if (deathSpawnerIndex == spawnerIndex)
                                {
                                    matchedDeath = true;
                                    break;
                                }
                            }
                        }

                        if (matchedDeath == true)
                        {
                            wcmd.enemyDeathCounter++;
                        }
                    }
                }
            }
            
            Update();
        }

        /// <summary>
        /// Same pattern, for stageStartCounter. CanClickCharacter also blocks every character tap
        /// while a Wait with a stage-start target is blocking.
        /// </summary>
        public void CountStageStarts()
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    wcmd.stageStartCounter++;
                }
            }
            Update();
        }

        /// <summary>
        /// Same pattern, for stageWinCounter, which is compared against winStageTarget.
        /// </summary>
        public void CountStageWins()
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    wcmd.stageWinCounter++;
                }
            }
            Update();
        }

        /// <summary>
        /// Unlike the Count methods, this overwrites the counter, so the selection count can go
        /// down as well as up. The Wait advances once the count reaches selectedCharactersTarget.
        /// </summary>
        public void SetSelectedCharacters(int count)
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    wcmd.selectedCharactersCounter = count;
                }
            }

            Update();
        }

        /// <summary>
        /// A Wait whose summonHeroID is "any" counts every summon; otherwise the IDs must be equal.
        /// A null summonHeroID counts nothing. Phase one only checks for a count above zero, so the
        /// first counted summon ends the wait.
        /// </summary>
        public void CountHeroSummons(string heroID)
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    if (wcmd.summonHeroID != null)
                    {
                        if (wcmd.summonHeroID == "any" || heroID == wcmd.summonHeroID)
                        {
                            wcmd.heroSummonCounter++;
                        }
                    }
                }
            }
            Update();
        }

        /// <summary>
        /// Same filter as CountHeroSummons: "any" counts every building, otherwise the building ID
        /// must match exactly. The first counted upgrade ends the wait.
        /// </summary>
        public void CountBuildingUpgrades(string buildingID)
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    if (wcmd.upgradeBuildingID != null)
                    {
                        if (wcmd.upgradeBuildingID == "any" || buildingID == wcmd.upgradeBuildingID)
                        {
                            wcmd.buildingUpgradeCounter++;
                        }
                    }
                }
            }
            Update();
        }

        /// <summary>
        /// Counts every fusion with no filter. Phase one only acts on the count when the Wait's
        /// fusionCompleteStr is set.
        /// </summary>
        public void CountFusionCompletions()
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    wcmd.fusionCounter++;
                }
            }
            Update();
        }

        /// <summary>
        /// Counts every equip with no filter. Phase one only acts on the count when itemEquippedStr
        /// is set.
        /// </summary>
        public void CountItemEquips()
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    wcmd.itemEquippedCounter++;
                }
            }
            Update();
        }

        /// <summary>
        /// Counts every item upgrade with no filter. Phase one only acts on the count when
        /// itemUpgradedStr is set.
        /// </summary>
        public void CountItemUpgrades()
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    wcmd.itemUpgradedCounter++;
                }
            }
            Update();
        }

        /// <summary>
        /// Counts only an exact transactionID match. A Wait without waitForStoreTransaction ignores
        /// every transaction.
        /// </summary>
        public void CountStoreTransactions(string transactionID)
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    if (string.IsNullOrEmpty(wcmd.waitForStoreTransaction) == false &&
                        transactionID == wcmd.waitForStoreTransaction)
                    {
                        // this is first transaction we can remember; modify code if we ever need to wait on multiple transactions
                        wcmd.storeTransactionCounter++;
                    }
                }
            }
            Update();
        }

        /// <summary>
        /// Lets any game code advance a script by name. A Wait whose codeSignal equals the given
        /// string ends on the check that this call's own Update performs.
        /// </summary>
        public void CountCodeSignal(string codeSignal)
        {
            foreach (TutorialInstance tutorialInst in tutorialInstances)
            {
                if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    TutorialCommand_Wait wcmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;
                    if ((string.IsNullOrEmpty(wcmd.codeSignal) == false) &&
                        wcmd.codeSignal == codeSignal)
                    {
                        wcmd.codeSignalCounter++;
                    }
                }
            }
            Update();
        }

        /// <summary>
        /// Parses an "x,y" string, with spaces removed, into a Vector2. Null, empty, or anything
        /// that does not split into exactly two parts gives (0,0). For example, " 10, -5" gives
        /// (10,-5) and "10" gives (0,0). Non-numeric parts make float.Parse throw, and float.Parse
        /// uses the current culture's decimal separator.
        /// </summary>
        Vector2 parseCoordString(string coordString)
        {
            Vector2 parsedCoord = new Vector2(0, 0);
            if (RxExtensions.IsNullOrEmpty(coordString) == false)
            {
                string cleanCoordString = coordString.Replace(" ", string.Empty);
                string[] parrCoord = cleanCoordString.Split(new char[] { ',' });
                if (parrCoord.GetCount() == 2)
                {
                    parsedCoord = new Vector2(float.Parse(parrCoord[0]), float.Parse(parrCoord[1]));
                }
            }

            return parsedCoord;
        }

        void positionClonedHighlightedObject(GameObject originalObj, GameObject clonedObj)
        {
            // we're going to uihighlight an object in the scene, and Unity behaves unpredictably when we
            // apply absolute positioning/scaling to an object placed somewhere in the scene graph
            // this stuff asserts positioning for the entire scene graph we're next to an object originally located

            // based on https://answers.unity.com/questions/1015458/gameobjects-localscale-without-a-specific-parents.html

            bool wasOnUICanvas = false;

            // start by unparenting the clonedobj so we can set its position in worldspace
            clonedObj.transform.SetParent(null);

            // SetParent's default keeps world position. Setting the position while the clone has
            // no parent and then reparenting it therefore leaves the clone exactly over the
            // original, and only the scale needs correcting.
            Vector3 newObjPos = originalObj.transform.position;

            // side-effect of this unparenting is that objects scale relative to current container need
            // to reflect parent scaling, so let's store the original object's scale at the same time
            Vector3 newObjScale = originalObj.transform.localScale;
            // Multiplies local scales up the original's ancestors to get its effective scale. The
            // walk stops after multiplying in the overlay's parent (taken to be the canvas). For
            // example, local 1, parent 0.5 and grandparent 2 give 1. Reaching that parent marks
            // the original as living on the same canvas.
            for (Transform parent = originalObj.transform.parent; parent != null; parent = parent.parent)
            {
                newObjScale = Vector3.Scale(newObjScale, parent.localScale);
                if (parent == tutorialOverlay.transform.parent)
                {
                    wasOnUICanvas = true;
                    break;
                }
            }

            // For an original outside the canvas, the combined scale of the overlay and all of its
            // ancestors is divided out. After the clone is reparented under the overlay, its world
            // scale then matches the original's. In the canvas case the product is used unchanged
            // as the clone's local scale.
            if (wasOnUICanvas == false)
            {
                Vector3 parentScale = tutorialOverlay.transform.localScale;
                for (Transform parent = tutorialOverlay.transform.parent; parent != null; parent = parent.parent)
                {
                    parentScale = Vector3.Scale(parentScale, parent.transform.localScale);
                }

                newObjScale = Vector3.Scale(newObjScale, parentScale.Invert()); // unscale;
            }

            // set position and scale
            clonedObj.transform.position = new Vector3(newObjPos.x, newObjPos.y, newObjPos.z);
            clonedObj.transform.SetParent(tutorialOverlay.transform);
            // Later siblings draw on top in Unity UI, so the clone renders above the overlay's
            // dimmer and spotlight.
            clonedObj.transform.SetAsLastSibling();
            clonedObj.transform.localScale = new Vector3(newObjScale.x, newObjScale.y, newObjScale.z);

            // normalize UI scale
            RectTransform orignalRect = originalObj.gameObject.GetComponent<RectTransform>();
            RectTransform cloneRect = clonedObj.gameObject.GetComponent<RectTransform>();
            // Copies the original's rendered rect size into sizeDelta so the clone keeps the same
            // size under its new parent. Both objects need a RectTransform; if either lacks one,
            // GetComponent returns null and this line throws.
            cloneRect.sizeDelta = new Vector2(orignalRect.rect.width, orignalRect.rect.height);
        }

        void claimTutorialOverlayForTutorial(TutorialInstance inst)
        {
            // if another tutorial owns overlay, it's about to be hijacked, so we need to clear that tutorial
            if (overlayOwnerInstance != null)
            {
                // Only the previous owner's blocking command is ended. That script keeps running
                // and moves on to its next command on its next update.
                if (overlayOwnerInstance.currentBlockingCommand != null)
                {
                    endCurrentBlockingCommand(overlayOwnerInstance);
                }
            }

            // so that we don't wind up having the new owner's state get clobbered this frame, signal for a reset
            // and clear overlay state immediately (in case the one running this command needs it do be do something)
            overlayOwnerInstance = inst;
            tutorialOverlay.Reset();
            // Cancels the reset that ending the previous owner just requested. The overlay was
            // reset on the line above, and the new owner may already draw on it this frame.
            resetTutorialOverlay = false;
        }

        /// <summary>
        /// Gives tutorials a veto over character taps. A blocking HighlightEntity allows only its
        /// own characterID, and the first match returns true at once. A blocking Wait with a
        /// stage-start target or a duration refuses every character. Instances are checked in
        /// order, so the first decisive one wins. For example, with one instance highlighting "A",
        /// tapping "A" is allowed and tapping "B" is refused. With no such commands, every tap is
        /// allowed.
        /// </summary>
        public bool CanClickCharacter(string xmlName)
        {
            bool characterDescriptionFound = false;
            foreach (TutorialInstance inst in tutorialInstances)
            {
                if (inst.currentBlockingCommand != null)
                {
                    // if script purports to be controlling all character clicks, block everything but targeted highlighted character
                    if (inst.currentBlockingCommand is TutorialCommand_HighlightEntity)
                    {
                        TutorialCommand_HighlightEntity highlightCmd = inst.currentBlockingCommand as TutorialCommand_HighlightEntity;
                        characterDescriptionFound = true;
                        if (highlightCmd.characterID == xmlName)
                        {
                            return true;
                        }

                    }
                    // or if it's in the middle of applying abilities (wait for damage or wait for kill), all clicks should be blocked
                    else if (inst.currentBlockingCommand is TutorialCommand_Wait)
                    {
                        TutorialCommand_Wait waitCmd = inst.currentBlockingCommand as TutorialCommand_Wait;
                        // Reached only if no earlier instance allowed the character. Any such Wait
                        // ends the search with a refusal.
                        if (waitCmd.startStageTarget > 0 || waitCmd.duration > 0)
                        {
                            return false;
                        }
                    }
                }
            }

            if (characterDescriptionFound)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True as soon as one running instance's quest has ignoreInventorySpaceCheck set.
        /// Instances whose quest lookup returns null are skipped.
        /// </summary>
        public bool ignoreInventoryCheck()
        {
            foreach (TutorialInstance inst in tutorialInstances)
            {
                QuestInfo info = ClientAccountData.LocalPlayer.questManager.GetQuestInfoForKey(inst.questId);
                if (info != null && info.ignoreInventorySpaceCheck)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method is called once per frame
        /// </summary>
        void Update()
        {
            // Besides Unity's per-frame call, every Count and Set method above calls this
            // directly, so it can run several times in one frame.
            float dt = Time.deltaTime;

            _inUpdate = true;

            // The deferred reset requested by endCurrentBlockingCommand happens before any
            // instance runs. A command that claims the overlay during this walk is therefore not
            // wiped afterwards.
            if (resetTutorialOverlay)
            {
                resetTutorialOverlay = false;
                tutorialOverlay.Reset();
                overlayOwnerInstance = null;
            }

            for (int tutIdx = 0; tutIdx < tutorialInstances.Count; tutIdx++)
            {
                TutorialInstance tutorialInstance = tutorialInstances[tutIdx];

                // Each instance is isolated. An exception is logged with its UID, script, quest ID
                // and command index, and the remaining instances still update. The failing
                // instance stays in the list and is tried again on the next update from its
                // current command index.
                try
                {
                    UpdateInstance(tutorialInstance, dt);
                }
                catch (Exception e)
                {
                    if (tutorialInstance == null)
                    {
                        RxLog.Error("Failed to update tutorial instance because it is null", RxLog.ReportingMethod.LocalAndRemote);
                    }
                    else
                    {
                        Dictionary<string, string> paramsDict = new Dictionary<string, string>();
                        paramsDict["tutorialUID"] = tutorialInstance.tutorialUID.ToString();
                        paramsDict["script"] = tutorialInstance.scriptName;
                        paramsDict["questId"] = tutorialInstance.questId;
                        paramsDict["commandIndex"] = tutorialInstance.scriptCommandIndex.ToString();
                        paramsDict["exception"] = e.ToString();
                        RxLog.Error("Failed to update tutorial instance", RxLog.ReportingMethod.LocalAndRemote, paramsDict);
                    }
                }
            }

            // Ending happens after the walk so that EndTutorial's removals do not shift indexes in
            // the loop above.
            for (int tmpIdx = 0; tmpIdx < endedTutorials.Count; tmpIdx++)
            {
                TutorialInstance tutorialInst = endedTutorials[tmpIdx];
                EndTutorial(tutorialInst);
            }
            endedTutorials.Clear();

            // New instances join at the end of the list and run for the first time on the next
            // Update.
            for (int addedIdx = 0; addedIdx < addedTutorials.Count; addedIdx++)
            {
                TutorialInstance tutorialInst = addedTutorials[addedIdx];
                tutorialInstances.Add(tutorialInst);
            }
            addedTutorials.Clear();

            _inUpdate = false;
        }

        /// <summary>
        /// Moves one instance forward. Phase one checks whether the current blocking command's
        /// condition is met (timers, screens, counters, server replies) and ends it if so;
        /// HighlightUIElement also keeps a tracked clone and spotlight in place. Phase two executes
        /// commands from scriptCommandIndex until one blocks, a target must be retried, or the
        /// script runs out. Non-blocking commands run back to back within the same call.
        /// </summary>
        void UpdateInstance(TutorialInstance tutorialInst, float lastFrameDuration)
        {
            bool waiting = false;
            // When a button listener, dialog callback or event has already ended the command,
            // currentBlockingCommand is null. This phase is then skipped and phase two continues
            // the script.
            if (tutorialInst.currentBlockingCommand != null)
            {
                bool _okToAdvanceCommand = false;

                if (tutorialInst.currentBlockingCommand is TutorialCommand_HighlightUIElement)
                {
                    TutorialCommand_HighlightUIElement highlightCmd = tutorialInst.currentBlockingCommand as TutorialCommand_HighlightUIElement;

                    // Timed highlights count genericTimer down by the frame time; it was set to
                    // duration when the command started. For example, a duration of 2 at 60 fps
                    // ends after about 120 frames, or sooner if Count methods run extra updates.
                    if (highlightCmd.duration > 0)
                    {
                        tutorialInst.genericTimer -= lastFrameDuration;
                        if (tutorialInst.genericTimer <= 0)
                        {
                            tutorialInst.genericTimer = 0;
                            _okToAdvanceCommand = true;
                        }
                    }

                    // draw spotlight around object; do this on update since the player might be animating the scene
                    // while tutorial highlights element

                    // if we wind up tracking element, need to make sure it's position gets updated until tutorial ends
                    // this is a fix where timer expires, tut advances, new tut begins
                    // in that case, the frame loop gets skipped, and effects of the current tutorial stick around


                    bool setElementVisible = false;
                    // Counts down the two-frame reveal that starts when tracking begins. On the
                    // update where it reaches zero, the clone is shown and the spotlight, arrow
                    // and tooltip are drawn below.
                    if (tutorialInst.framesUntilHighlightVisible > 0)
                    {
                        tutorialInst.framesUntilHighlightVisible--;
                        if (tutorialInst.framesUntilHighlightVisible <= 0)
                        {
                            setElementVisible = true;
                        }
                    }

                    if (tutorialInst.uiElementClone != null && setElementVisible)
                    {
                        tutorialInst.uiElementClone.SetActive(true);
                    }

                    // Tracking applies only to spotlight highlights with trackPositionStr set that
                    // also have a live clone and original. Clones exist only for ElementClick
                    // spotlights.
                    if (highlightCmd.showSpotlight == true && string.IsNullOrEmpty(highlightCmd.trackPositionStr) == false)
                    {
                        if (tutorialInst.uiElementCloneOriginal != null && tutorialInst.uiElementClone != null)
                        {
                            if (tutorialInst.uiElementCloneOriginal.transform.parent != null)
                            {
                                // The search starts at the original's parent and climbs to the
                                // nearest ScrollViewContentController, then asks it to scroll the
                                // original into view.
                                var observingScrollView = tutorialInst.uiElementCloneOriginal.transform.parent.gameObject; // move up to ScrollViewContent
                                var cell = tutorialInst.uiElementCloneOriginal.GetComponent<CharacterChooserScrollViewContentCell>();
                                if (cell != null)
                                {
                                    // A cell name is scrolled to only once. This keeps the scroll
                                    // view from snapping back every frame while the highlight
                                    // stays on the same cell.
                                    if (cell.name != _lastScrollToObjectName)
                                    {
                                        _lastScrollToObjectName = cell.name;
                                        var isScrollContent = (ScrollViewContentController)null;
                                        while (isScrollContent == null && observingScrollView != null)
                                        {
                                            isScrollContent = observingScrollView.GetComponent<ScrollViewContentController>();
                                            if (observingScrollView.transform.parent != null)
                                            {
                                                observingScrollView = observingScrollView.transform.parent.gameObject;
                                            }
                                            else
                                            {
                                                observingScrollView = null;
                                            }
                                        }
                                        if (isScrollContent != null)
                                        {
                                            isScrollContent.ScrollToCell(tutorialInst.uiElementCloneOriginal);
                                        }
                                    }
                                }
                                else
                                {
                                    _lastScrollToObjectName = null;
                                }
                            }

                            // make sure tutorial overlay sticks with original object for current tutorial command
                            // unless we're waiting for a delayed reveal
                            if (highlightCmd.curElementPos.x != tutorialInst.uiElementCloneOriginal.transform.position.x ||
                                highlightCmd.curElementPos.y != tutorialInst.uiElementCloneOriginal.transform.position.y)
                            {
                                // When the original has moved (scrolling, layout animation), the
                                // overlay is cleared and the clone is placed over the original
                                // again. The stored position is then updated, so this runs only on
                                // frames with movement. The comparison is exact, so any change at
                                // all triggers it.
                                tutorialOverlay.Reset();

                                // After the reveal delay, movement forces the spotlight, arrow and
                                // tooltip to be redrawn below. During the delay, only the input
                                // blocker is shown.
                                if (tutorialInst.framesUntilHighlightVisible <= 0)
                                {
                                    setElementVisible = true;
                                }
                                else
                                {
                                    tutorialOverlay.ShowInputBlocker(false);
                                }

                                positionClonedHighlightedObject(tutorialInst.uiElementCloneOriginal, tutorialInst.uiElementClone);

                                //store element position to do frequent checks for movement
                                highlightCmd.curElementPos = new Vector2(
                                    tutorialInst.uiElementCloneOriginal.transform.position.x,
                                    tutorialInst.uiElementCloneOriginal.transform.position.y);
                            }

                            if (setElementVisible)
                            {
                                // Spotlight, arrow and tooltip are drawn at the clone rather than
                                // the original, so they follow the copy that was just placed.
                                Vector2 coordOffset = parseCoordString(highlightCmd.spotlightOffsetStr);
                                tutorialOverlay.ShowSpotlightAt(tutorialInst.uiElementClone, coordOffset);

                                if (highlightCmd.showArrow)
                                {
                                    tutorialOverlay.ShowArrowAt(highlightCmd.arrowPlacement, tutorialInst.uiElementClone, new Vector2(0, 0));
                                }

                                if (string.IsNullOrEmpty(highlightCmd.tooltipTextID) == false)
                                {
                                    Vector2 tooltipOffset = parseCoordString(highlightCmd.tooltipOffsetStr);
                                    tutorialOverlay.ShowTooltipAt(highlightCmd.tooltipPlacement, tutorialInst.uiElementClone, tooltipOffset, highlightCmd.tooltipTextID, highlightCmd.buttonTextID);
                                }
                            }
                        }
                    }
                }
                else if (tutorialInst.currentBlockingCommand is TutorialCommand_HighlightEntity)
                {
                    //dummy
                }
                else if (tutorialInst.currentBlockingCommand is TutorialCommand_PlayDialogSequence)
                {
                    // command ends when NPC dialog ends; this has to be added outside of updater
                }
                else if (tutorialInst.currentBlockingCommand is TutorialCommand_Wait)
                {
                    // Wait conditions are combined with OR. Each one left at zero or empty is
                    // ignored, and any single satisfied one ends the wait. For example, duration 5
                    // with deathCountTarget 3 ends at five seconds or on the third counted death,
                    // whichever comes first. Store-offer waits are ended only by
                    // OnOfferCellIsReadyEvent, not here.
                    TutorialCommand_Wait waitCmd = tutorialInst.currentBlockingCommand as TutorialCommand_Wait;

                    if (waitCmd.duration > 0)
                    {
                        tutorialInst.genericTimer -= lastFrameDuration;
                        if (tutorialInst.genericTimer <= 0)
                        {
                            tutorialInst.genericTimer = 0;
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.panelOpenID) == false)
                    {
                        // panelOpenID matches only the topmost screen or dialog.
                        // panelOpenAnywhereID below accepts the key anywhere on the screen or
                        // dialog stacks.
                        ScreenController currentScreen = ScreenDirector.Director.currentScreen;
                        ScreenDialogController currentDialog = ScreenDirector.Director.currentDialog;
                        if ((currentScreen != null && currentScreen.ScreenKey == waitCmd.panelOpenID) || (currentDialog != null && currentDialog.ScreenKey == waitCmd.panelOpenID))
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.panelOpenAnywhereID) == false)
                    {
                        if (ScreenDirector.Director.IsScreenActive(waitCmd.panelOpenAnywhereID) || ScreenDirector.Director.IsDialogActive(waitCmd.panelOpenAnywhereID))
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    // Satisfied whenever the key is on neither stack, including when that panel
                    // was never opened.
                    if (string.IsNullOrEmpty(waitCmd.panelCloseID) == false)
                    {
                        if (ScreenDirector.Director.IsScreenActive(waitCmd.panelCloseID) == false && ScreenDirector.Director.IsDialogActive(waitCmd.panelCloseID) == false)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (waitCmd.deathCountTarget > 0)
                    {
                        // if MissionInstanceVisualizer's gone, then we should assume all enemies died
                        // this could happen if combat gets aborted e.g. when player quits the game
                        if (MissionInstanceVisualizer.currentInstance != null)
                        {
                            if (waitCmd.enemyDeathCounter >= waitCmd.deathCountTarget)
                            {
                                _okToAdvanceCommand = true;
                            }
                        }
                        else
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    // The attack, stage and selection targets compare counters filled by the Count
                    // and Set methods. Using >= means a counter that overshoots the target still
                    // ends the wait.
                    if (waitCmd.enemyAttackTarget > 0)
                    {
                        if (waitCmd.enemyAttackCounter >= waitCmd.enemyAttackTarget)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (waitCmd.playerAttackTarget > 0)
                    {
                        if (waitCmd.playerAttackCounter >= waitCmd.playerAttackTarget)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (waitCmd.startStageTarget > 0)
                    {
                        if (waitCmd.stageStartCounter >= waitCmd.startStageTarget)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (waitCmd.winStageTarget > 0)
                    {
                        if (waitCmd.stageWinCounter >= waitCmd.winStageTarget)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (waitCmd.selectedCharactersTarget > 0)
                    {
                        if (waitCmd.selectedCharactersCounter >= waitCmd.selectedCharactersTarget)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    // Summon, upgrade, fusion, item, store and code-signal waits need only a
                    // single counted event. Their string fields switch the check on and act as
                    // filters; they are not counts.
                    if (string.IsNullOrEmpty(waitCmd.summonHeroID) == false)
                    {
                        if (waitCmd.heroSummonCounter > 0)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.upgradeBuildingID) == false)
                    {
                        if (waitCmd.buildingUpgradeCounter > 0)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.fusionCompleteStr) == false)
                    {
                        if (waitCmd.fusionCounter > 0)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.itemEquippedStr) == false)
                    {
                        if (waitCmd.itemEquippedCounter > 0)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.itemUpgradedStr) == false)
                    {
                        if (waitCmd.itemUpgradedCounter > 0)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.waitForStoreTransaction) == false)
                    {
                        if (waitCmd.storeTransactionCounter > 0)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.codeSignal) == false)
                    {
                        if (waitCmd.codeSignalCounter > 0)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.regionKey) == false)
                    {
                        // A region wait needs the region both present on the player's world map
                        // and shown by a RiftRegionController on the current world map screen. On
                        // any other screen it keeps waiting.
                        if (ClientAccountData.LocalPlayer.worldMap.GetCountForRegionKey(waitCmd.regionKey) > 0)
                        {
                            WorldMapScreenController wmsc = ScreenDirector.Director.currentScreen as WorldMapScreenController;
                            if (wmsc != null)
                            {
                                List<RiftRegionController> rrcList = wmsc.GetRiftRegionControllersForRegionKey(waitCmd.regionKey);
                                if (rrcList.Count > 0)
                                {
                                    _okToAdvanceCommand = true;
                                }
                            }
                        }
                    }

                    // Ends once no LoadScreenController is left on the screen stack. Only whether
                    // the argument is set matters; its value is not read.
                    if (string.IsNullOrEmpty(waitCmd.loadingScreenArg) == false)
                    {
                        bool loadScreenIsOnStack = false;
                        foreach (ScreenController s in ScreenDirector.Director.ScreensOnStack())
                        {
                            if (s is LoadScreenController)
                            {
                                loadScreenIsOnStack = true;
                                break;
                            }
                        }

                        if (loadScreenIsOnStack == false)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }

                    // Ends once no running instance has this script name. Only tutorialInstances
                    // is searched, not instances still queued in addedTutorials.
                    if (string.IsNullOrEmpty(waitCmd.tutorialBaseFilename) == false)
                    {
                        bool tutIsOnStack = false;
                        foreach (TutorialInstance tutInst in tutorialInstances)
                        {
                            if (tutInst.scriptName == waitCmd.tutorialBaseFilename)
                            {
                                tutIsOnStack = true;
                                break;
                            }
                        }

                        if (tutIsOnStack == false)
                        {
                            _okToAdvanceCommand = true;
                        }
                    }
                }
                else if (tutorialInst.currentBlockingCommand is TutorialCommand_ShowTooltip)
                {
                    TutorialCommand_ShowTooltip tooltipCmd = tutorialInst.currentBlockingCommand as TutorialCommand_ShowTooltip;

                    // A tooltip with a duration ends when genericTimer runs out. Without one, it
                    // waits for OnShowTooltipButtonClicked.
                    if (tooltipCmd.duration > 0)
                    {
                        tutorialInst.genericTimer -= lastFrameDuration;
                        if (tutorialInst.genericTimer <= 0)
                        {
                            tutorialInst.genericTimer = 0;
                            _okToAdvanceCommand = true;
                        }
                    }
                }
                else if (tutorialInst.currentBlockingCommand is TutorialCommand_RequestInventoryChange)
                {
                    // isWaiting is set when the request goes out and cleared by the response
                    // handler. The index already points past this command, so stepping it back by
                    // one after an error makes phase two execute the same request again straight
                    // away. Math.Max keeps the index from going below zero.
                    TutorialCommand_RequestInventoryChange inventoryChangeCmd = tutorialInst.currentBlockingCommand as TutorialCommand_RequestInventoryChange;
                    if (inventoryChangeCmd.isWaiting == false)
                    {
                        if (inventoryChangeCmd.hasError == true)
                        {
                            tutorialInst.scriptCommandIndex = Math.Max(0, tutorialInst.scriptCommandIndex - 1);
                        }
                        _okToAdvanceCommand = true;
                    }
                }
                else if (tutorialInst.currentBlockingCommand is TutorialCommand_ShowFakeRewards)
                {
                    // Ends once the reward dialog has left the dialog stack; its confirm button
                    // pops it.
                    if (ScreenDirector.Director.IsDialogActive("TutorialItemRewardDialog") == false)
                    {
                        _okToAdvanceCommand = true;
                    }
                }
                else if (tutorialInst.currentBlockingCommand is TutorialCommand_TutorialQuestCheckpoint)
                {
                    // Same retry scheme as the inventory request. After an error, the checkpoint
                    // steps back one command and is synced again; without an error, the script
                    // moves on.
                    TutorialCommand_TutorialQuestCheckpoint tutorialCheckpointCommand = tutorialInst.currentBlockingCommand as TutorialCommand_TutorialQuestCheckpoint;
                    if (tutorialCheckpointCommand.isWaiting == false)
                    {
                        if (tutorialCheckpointCommand.hasError == true)
                        {
                            tutorialInst.scriptCommandIndex = Math.Max(0, tutorialInst.scriptCommandIndex - 1);
                        }
                        _okToAdvanceCommand = true;
                    }
                }

                // Ending clears the blocking command, so the loop below runs the next command
                // within this same call.
                if (_okToAdvanceCommand == true)
                {
                    endCurrentBlockingCommand(tutorialInst);
                }
                else
                {
                    if (tutorialInst.currentBlockingCommand != null)
                    {
                        waiting = true;
                    }
                }
            }

            // blocking command may be null here (scriptCommandIndex should never go negative)
            while (waiting == false && tutorialInst.currentBlockingCommand == null)
            {
                // forceBlocking makes a normally non-blocking command block. skipCommand moves
                // past a command without blocking. delayCommand leaves the index where it is so
                // the same command is tried again on the next update.
                bool forceBlocking = false;
                bool skipCommand = false;
                bool delayCommand = false;

                // Character input is restored before every command. Commands that need taps
                // blocked set the flag again below.
                MissionInstanceVisualizer vis = MissionInstanceVisualizer.currentInstance;
                if (vis != null)
                {
                    vis.ignoreCharacterInput = false;
                }

                // At the end of the script, the loop stops. The check after the loop queues the
                // instance in endedTutorials if nothing is blocking.
                if (tutorialInst.scriptCommandIndex >= tutorialInst.tutorialXML.commands.Length)
                {
                    waiting = true; // end of tutorial; defer destroy update loop
                    break;
                }

                TutorialCommandBase cmd = tutorialInst.tutorialXML.commands[tutorialInst.scriptCommandIndex];
                if (cmd is TutorialCommand_HighlightUIElement)
                {
                    // BEGIN HIGHLIGHT COMMAND SECTION //
                    TutorialCommand_HighlightUIElement highlightCmd = cmd as TutorialCommand_HighlightUIElement;

                    // let's assert control over the overlay, preventing other tutorial scripts from occupying overlay
                    claimTutorialOverlayForTutorial(tutorialInst);

                    GameObject uiElementObj = null;
                    // The target is looked up in this order: a named child of the billboard for
                    // billboardforhero, then a child of fromRootElementID, then a scene-wide
                    // search.
                    GameObject elementToFind = FindObjectForHighlightUIElement(highlightCmd.elementID, highlightCmd);
                    if (elementToFind == null)
                    {
                        // Each missing lookup sets framesBeforeActivate back to 2 and retries the
                        // command on every update. Once the element is found, the next two updates
                        // only count down before it is drawn. Each retry also claims the overlay
                        // again, resetting it.
                        if (string.IsNullOrEmpty(highlightCmd.skipIfNoElementStr) == true)
                        {
                            // no element found; maybe it's just for a few frames, skip it for now (maybe it's for a dialog that's in the middle of transitioning?)
                            delayCommand = true;

                            // showing input blocker is an attempt to hide that overlay is in between positions during CL-oldm
                            tutorialOverlay.ShowInputBlocker(false);

                            // target was requested, but didn't exist; we're going to delay two frames in hopes that it'll appear during the transition
                            highlightCmd.framesBeforeActivate = 2;
                        }
                        else
                        {
                            // if highlight target is not around, skip this command
                            skipCommand = true;
                        }
                    }
                    else if (highlightCmd.framesBeforeActivate > 0)
                    {
                        highlightCmd.framesBeforeActivate--;
                        delayCommand = true;
                    }
                    else
                    {
                        tutorialOverlay.HideInputBlocker();

                        uiElementObj = elementToFind;
                        if (vis != null)
                        {
                            // Character taps stay allowed only when allowCharacterTapsStr is set.
                            // Otherwise a highlight inside a mission blocks them until the next
                            // command restores the flag.
                            if (string.IsNullOrEmpty(highlightCmd.allowCharacterTapsStr) == false)
                            {
                                vis.ignoreCharacterInput = false;
                            }
                            else
                            {
                                vis.ignoreCharacterInput = true; // default
                            }
                        }

                        // highlight UI element by dimming surrounding area, or moving highlight if element resides on top of it
                        if (highlightCmd.showSpotlight == true)
                        {
                            // check for UI dismissal; if UI element requests to be closed -- e.g. button press to advance tutorial -- we need
                            // to clone the UI in case client code wants to do anything with it (e.g. check for m_section array on heroic mode button)
                            if (highlightCmd.hideCondition == TutorialCommand_HighlightUIElement.HideConditionType.ElementClick)
                            {
                                // temporarily clone button so that element can be "hidden" but the original (for data check) won't be destroyed
                                GameObject uiElementObjCopy = GameObject.Instantiate(elementToFind);
                                // Clone and original are stored on the instance. Phase one tracks
                                // the original through them, and endCurrentBlockingCommand
                                // destroys the clone and restores the original. An alpha of -1
                                // means the original has not been hidden yet.
                                tutorialInst.uiElementClone = uiElementObjCopy;
                                tutorialInst.uiElementCloneOriginal = elementToFind;
                                tutorialInst.uiElementCloneOriginalAlpha = -1f;
                                tutorialInst.uiElementCloneOriginalCanvasGroupWasAdded = false;

                                // The portrait's character is assigned to the copy explicitly so
                                // that the clone shows the same hero as the original.
                                CharacterPortraitContainer originalHeroPort = elementToFind.GetComponent<CharacterPortraitContainer>();
                                CharacterPortraitContainer copyHeroPort = uiElementObjCopy.GetComponent<CharacterPortraitContainer>();
                                if (originalHeroPort != null && copyHeroPort != null)
                                {
                                    copyHeroPort.setCharacter(originalHeroPort.character, 1);
                                }

                                // Without a Button, the clone is still positioned and spotlit, but
                                // it gets no click forwarding, no child-visibility sync and no
                                // colour normalization.
                                Button copyUIElementButton = uiElementObjCopy.GetComponent<Button>();
                                if (copyUIElementButton == null)
                                {
                                    RxLog.Error("** TutorialManager: highlightuielement command can't find button on object: " + elementToFind.name,
                                        RxLog.ReportingMethod.LocalOnly);
                                }
                                else
                                {
                                    // make sure cloned object is updated to match original's child object visibility
                                    var origTransforms = RxExtensions.CreateChildArray(elementToFind.transform);
                                    // Child visibility is copied two levels deep, and only when
                                    // both hierarchies have the same number of direct children.
                                    // The clone was instantiated from the original, so
                                    // grandchildren line up index by index.
                                    var cloneTransforms = RxExtensions.CreateChildArray(uiElementObjCopy.transform);
                                    if (origTransforms.GetCount() == cloneTransforms.GetCount()) {
                                        for (var i = 0; i < origTransforms.GetCount(); i++) {
                                            cloneTransforms[i].gameObject.SetActive(origTransforms[i].gameObject.activeSelf);
                                            var origSubtransfoms = RxExtensions.CreateChildArray(origTransforms[i]);
                                            var cloneSubtransforms = RxExtensions.CreateChildArray(cloneTransforms[i]);
                                            for (var j = 0; j < cloneSubtransforms.GetCount(); j++) {
                                                cloneSubtransforms[j].gameObject.SetActive(origSubtransfoms[j].gameObject.activeSelf);
                                            }
                                        }
                                    }

                                    // normalize base image color for everything inside the cloned object
                                    int totalObjCount = uiElementObjCopy.transform.childCount;
                                    // Only direct children that are active and carry an Image are
                                    // forced to full alpha, so faded parts of the original show
                                    // solid on the clone.
                                    for (int idx = 0; idx < totalObjCount; idx++)
                                    {
                                        Transform child = uiElementObjCopy.transform.GetChild(idx);
                                        GameObject childObj = child.gameObject;
                                        Image childImage = childObj.GetComponent<Image>();

                                        if (childObj.activeInHierarchy == true && childImage != null)
                                        {
                                            Color _newImageColor = new Color(childImage.color.r, childImage.color.g, childImage.color.b, 1);
                                            childImage.color = _newImageColor;
                                        }
                                    }

                                    // make sure the cloned object is active
                                    uiElementObjCopy.SetActive(true);

                                    // Runtime listeners are removed and the inspector-set
                                    // persistent ones are switched off. Clicking the clone
                                    // therefore does not run the original's actions directly;
                                    // onUIElementCloneButtonClicked replays them on the original.
                                    copyUIElementButton.onClick.RemoveAllListeners();
                                    for (int idx = 0; idx < copyUIElementButton.onClick.GetPersistentEventCount(); idx++)
                                    {
                                        copyUIElementButton.onClick.SetPersistentListenerState(idx, UnityEventCallState.Off);
                                    }

                                    if (highlightCmd.hideCondition == TutorialCommand_HighlightUIElement.HideConditionType.ElementClick)
                                    {
                                        // however, if there is no image to prevent clicks, button press will only move tutorial forward
                                        Image childImage = uiElementObjCopy.GetComponent<Image>();
                                        // A clone without its own Image gets a transparent one so
                                        // that it can receive clicks. Images on its children stop
                                        // taking raycasts, so those clicks land on the clone
                                        // itself.
                                        if (childImage == null)
                                        {
                                            childImage = uiElementObjCopy.AddComponent<Image>();
                                            childImage.color = Color.clear;

                                            totalObjCount = uiElementObjCopy.transform.childCount;
                                            for (int idx = 0; idx < totalObjCount; idx++)
                                            {
                                                Transform child = uiElementObjCopy.transform.GetChild(idx);
                                                Image childObjImage = child.gameObject.GetComponent<Image>();
                                                if (childObjImage != null)
                                                {
                                                    childObjImage.raycastTarget = false;
                                                }
                                            }
                                        }
                                        // The clone's only click listener forwards the click to
                                        // the original through onUIElementCloneButtonClicked.
                                        copyUIElementButton.onClick.AddListener(onUIElementCloneButtonClicked);
                                    }
                                }

                                // if tutorial is waiting for UI that should disappear for some action, move this UI element out of the way (on top of overlay)
                                positionClonedHighlightedObject(elementToFind, uiElementObjCopy);

                                // now instruct overlay to "spotlight" the UI element (possibly the clone)
                                uiElementObj = uiElementObjCopy;
                            }

                            // by default, spotlight the UI element (either the original, or the clone-behind-the-scenes)
                            Vector2 coordOffset = parseCoordString(highlightCmd.spotlightOffsetStr);
                            // The first spotlight is placed on the original element even when a
                            // clone exists. The clone sits at the same world position, so the two
                            // line up.
                            tutorialOverlay.ShowSpotlightAt(elementToFind, coordOffset);
                        }

                        // for tracked processes (for now, HIGHLIGHT) move tutorialOverlay off of clone, and instead
                        // go to original element
                        if (string.IsNullOrEmpty(highlightCmd.trackPositionStr) == false &&
                            tutorialInst.uiElementCloneOriginal != null &&
                            tutorialInst.uiElementClone != null)
                        {
                            //store element position to do frequent checks for movement
                            highlightCmd.curElementPos = new Vector2(
                                    elementToFind.transform.position.x,
                                    elementToFind.transform.position.y);

                            // Tracked highlights start with the clone hidden and the overlay
                            // wiped. Phase one reveals the clone and draws spotlight, arrow and
                            // tooltip two updates later, repositioning them whenever curElementPos
                            // goes stale.
                            tutorialInst.uiElementClone.SetActive(false); // make sure hidden until after wait
                            tutorialInst.framesUntilHighlightVisible = 2; // wait until element has reset(?) for delayed transition-in
                            tutorialOverlay.Reset();

                            // show blocker
                            tutorialOverlay.ShowInputBlocker(false);
                        }
                        else
                        {
                            // draw arrow pointing at object
                            if (highlightCmd.showArrow == true)
                            {
                                // uiElementObj is the clone when one was made and the original
                                // otherwise, so arrow and tooltip attach to whichever is visible
                                // above the overlay.
                                tutorialOverlay.ShowArrowAt(highlightCmd.arrowPlacement, uiElementObj, new Vector2(0, 0));
                            }

                            // draw tooltip with some grim, slightly annoyed thing that the little kid in your heart says
                            if (string.IsNullOrEmpty(highlightCmd.tooltipTextID) == false)
                            {
                                Vector2 tooltipOffset = parseCoordString(highlightCmd.tooltipOffsetStr);
                                tutorialOverlay.ShowTooltipAt(highlightCmd.tooltipPlacement, uiElementObj, tooltipOffset, highlightCmd.tooltipTextID, highlightCmd.buttonTextID);
                            }
                        }

                        // start a timer for the duration (if requested) -- handle this in the loop above
                        if (highlightCmd.duration > 0)
                        {
                            // Phase one ends timed highlights when genericTimer runs out. Without
                            // a duration, the command needs a click or another outside event to
                            // end.
                            tutorialInst.genericTimer = highlightCmd.duration;
                        }

                        if (highlightCmd.hideCondition == TutorialCommand_HighlightUIElement.HideConditionType.SelectButton)
                        {
                            // hook up tooltip button to re-open instructions, if tooltip button is being used
                            if (string.IsNullOrEmpty(highlightCmd.buttonTextID) == false)
                            {
                                // SelectButton highlights end through the overlay's tooltip
                                // button. genericObj lets OnHighlightedUIElementClicked find that
                                // button and remove its own listener.
                                tutorialInst.genericObj = tutorialOverlay.tooltipButton.gameObject;
                                tutorialOverlay.tooltipButton.onClick.AddListener(OnHighlightedUIElementClicked);
                            }
                        }
                        else if (highlightCmd.hideCondition == TutorialCommand_HighlightUIElement.HideConditionType.ElementClick)
                        {
                            // hook up button listener to auto-hide, if element is a button
                            tutorialInst.genericObj = elementToFind;

                            // The listener goes on the real element. A click on the clone reaches
                            // it when onUIElementCloneButtonClicked invokes the original's
                            // onClick, and that ends the command. Elements without a Button get no
                            // listener here.
                            Button uiElementButton = elementToFind.GetComponent<Button>();
                            if (uiElementButton != null)
                            {
                                uiElementButton.onClick.AddListener(OnHighlightedUIElementClicked);
                            }
                        }

                        // highlighting a UI element sometimes means that, once the highlight clears,
                        // you're supposed to be able to interact with the element to move the tutorial forward (open UI, tap button).
                        // in this case, we make the actual element invisible until the tutorial step is over.
                        if (tutorialInst.uiElementCloneOriginal != null &&
                            (string.IsNullOrEmpty(highlightCmd.hideTargetStr) == false ||
                            (highlightCmd.showSpotlight &&
                             highlightCmd.hideCondition == TutorialCommand_HighlightUIElement.HideConditionType.ElementClick &&
                             tutorialInst.uiElementCloneOriginal != null &&
                             string.IsNullOrEmpty(highlightCmd.trackPositionStr))))  // don't hide msn on victory/defeat -- we need to see results, not cover them up
                        {
                            // The original is hidden through a CanvasGroup alpha of 0, adding a
                            // CanvasGroup if the element has none. The previous alpha and whether
                            // a group was added are recorded so endCurrentBlockingCommand can undo
                            // both. This only applies when a clone exists to stand in for the
                            // original.
                            tutorialInst.uiElementCloneOriginalCanvasGroupWasAdded = false;
                            CanvasGroup cg = tutorialInst.uiElementCloneOriginal.GetComponent<CanvasGroup>();
                            if (cg == null)
                            {
                                tutorialInst.uiElementCloneOriginalCanvasGroupWasAdded = true;
                                cg = tutorialInst.uiElementCloneOriginal.AddComponent<CanvasGroup>();
                            }

                            if (cg != null)
                            {
                                tutorialInst.uiElementCloneOriginalAlpha = cg.alpha;
                                cg.alpha = 0;
                            }
                        }
                    }
                    // END HIGHLIGHT COMMAND SECTION //
                }
                else if (cmd is TutorialCommand_HighlightEntity)
                {
                    // BEGIN HIGHLIGHT ENTITY COMMAND SECTION //
                    TutorialCommand_HighlightEntity highlightCmd = cmd as TutorialCommand_HighlightEntity;

                    // we are using 3d things
                    if (MissionInstanceVisualizer.currentInstance != null)
                    {
                        // first, get all target objects in the scene
                        claimTutorialOverlayForTutorial(tutorialInst);

                        // genericObjs collects the billboards to point at. OnClickedCharacterEvent
                        // checks taps against this list. Without a mission visualizer nothing is
                        // drawn or collected, but the command still becomes the blocking one if
                        // IsBlocking says so.
                        tutorialInst.genericObjs = new List<GameObject>();

                        // Player is the default team; only an Enemy setting switches the search to
                        // the Opponent team.
                        Team.TeamType teamType = Team.TeamType.Player;
                        if (highlightCmd.entityTeam == TutorialCommandBase.EntityTeamType.Enemy)
                        {
                            teamType = Team.TeamType.Opponent;
                        }

                        // characterID picks at most one billboard, matched by base XML name. When
                        // it is unset or matches nothing, entitySpawnerStr supplies spawner
                        // indexes instead, and an empty value means spawner 1.
                        if (string.IsNullOrEmpty(highlightCmd.characterID) == false)
                        {
                            int count = MissionInstanceVisualizer.currentInstance.GetSpawnerCountForTeam(teamType);
                            for (int spawner = 0; spawner < count; spawner++)
                            {
                                CharacterBillboard billboard =
                                    MissionInstanceVisualizer.currentInstance.GetBillboardForCharacterSpawner(teamType, spawner);
                                if (billboard != null)
                                {
                                    if (billboard.getCharacter() != null &&
                                        billboard.getCharacter().baseXMLName == highlightCmd.characterID)
                                    {
                                        tutorialInst.genericObjs.Add(billboard.gameObject);
                                        break;
                                    }
                                }
                            }
                        }

                        if (tutorialInst.genericObjs.Count == 0)
                        {
                            string strCharSpawner = highlightCmd.entitySpawnerStr.Replace(" ", string.Empty);
                            if (RxExtensions.IsNullOrEmpty(strCharSpawner))
                            {
                                strCharSpawner = "1"; // default value
                            }
                            string[] parrCharSpawners = strCharSpawner.Split(new char[] { ',' });
                            foreach (string strPartCharSpawner in parrCharSpawners)
                            {
                                // For example, "0, 2" highlights spawners 0 and 2 of the chosen
                                // team, and indexes without a billboard are skipped. A non-number
                                // makes int.Parse throw. Update catches and logs that, and the
                                // instance runs this command again on its next update.
                                int iPartCharSpawner = int.Parse(strPartCharSpawner);

                                CharacterBillboard billboard =
                                    MissionInstanceVisualizer.currentInstance.GetBillboardForCharacterSpawner(teamType, iPartCharSpawner);
                                if (billboard != null)
                                {
                                    tutorialInst.genericObjs.Add(billboard.gameObject);
                                }
                            }
                        }

                        // The first pass records each spawner's screen position for the spotlight,
                        // using (0,0) when there is no main camera. The second pass lifts each
                        // point to the character's middle before placing arrows and the tooltip.
                        List<Vector2> spawnerPosList = new List<Vector2>();
                        foreach (GameObject genericObj in tutorialInst.genericObjs)
                        {
                            CharacterBillboard billboard = genericObj.GetComponent<CharacterBillboard>();
                            Vector2 screenPos = new Vector2(0, 0);
                            if (Camera.main != null && billboard.getSpawner() != null)
                            {
                                Vector3 worldPos = billboard.getSpawner().gameObject.transform.position;
                                Vector3 myScreenPos = Camera.main.WorldToScreenPoint(worldPos);
                                screenPos.x = myScreenPos.x;
                                screenPos.y = myScreenPos.y;
                            }
                            spawnerPosList.Add(screenPos);
                        }

                        for (int spawner = 0; spawner < spawnerPosList.Count && spawner < tutorialInst.genericObjs.Count; spawner++)
                        {
                            CharacterBillboard billboard = tutorialInst.genericObjs[spawner].GetComponent<CharacterBillboard>();
                            if (billboard != null && billboard.getSpawner() != null && billboard.getCharacter() != null)
                            {
                                Character character = billboard.getCharacter();
                                CharacterSpawnController spawnController = billboard.getSpawner();

                                // The lift is half the billboard offset times the character's
                                // visual scale. For example, billboardOffset 2 and visualScale 1.5
                                // give 1.5 world units, and that value also goes to the overlay as
                                // the target's extent.
                                float centerOffset = (character.billboardOffset / 2.0f) * (character.visualScale);
                                Vector3 localizedPos = new Vector3(
                                    spawnController.gameObject.transform.position.x,
                                    spawnController.gameObject.transform.position.y + centerOffset,
                                    spawnController.gameObject.transform.position.z);

                                Vector3 myScreenPos = Camera.main.WorldToScreenPoint(localizedPos);
                                Vector2 screenPos = new Vector2(myScreenPos.x, myScreenPos.y);


                                // draw arrow pointing at object
                                if (highlightCmd.showArrow == true)
                                {
                                    tutorialOverlay.ShowArrowAt(highlightCmd.arrowPlacement, screenPos, centerOffset, centerOffset, new Vector2(0, 0));
                                }

                                // draw tooltip with some grim, slightly annoyed thing that the little kid in your heart says
                                if (string.IsNullOrEmpty(highlightCmd.tooltipTextID) == false)
                                {
                                    // Every highlighted character gets its own arrow, but only the
                                    // first gets the tooltip.
                                    if (spawner == 0) // only display one tooltip
                                    {
                                        Vector2 tooltipOffset = parseCoordString(highlightCmd.tooltipOffsetStr);
                                        tutorialOverlay.ShowTooltipAt(highlightCmd.tooltipPlacement, screenPos, centerOffset * 2, centerOffset * 2, tooltipOffset, highlightCmd.tooltipTextID, highlightCmd.buttonTextID);
                                    }
                                }
                            }
                        }

                        // start a timer for the duration (if requested) -- handle this in the loop above
                        if (highlightCmd.duration > 0)
                        {
                            tutorialInst.genericTimer = highlightCmd.duration;
                        }

                        // highlight UI element by dimming surrounding area, or moving highlight if element resides on top of it
                        if (highlightCmd.showSpotlight == true)
                        {
                            // by default, position spotlight over the first entity in the list
                            if (spawnerPosList.Count > 0)
                            {
                                // The spotlight goes over the first collected entity's spawner
                                // position, shifted by the parsed offset.
                                Vector2 coordOffset = parseCoordString(highlightCmd.spotlightOffsetStr);
                                Vector3 coordPos = new Vector3(spawnerPosList[0].x + coordOffset.x, spawnerPosList[0].y + coordOffset.y, 0);

                                tutorialOverlay.ShowSpotlightAt(coordPos);
                            }
                        }

                        // hook up button listener to auto-hide, if element is a button
                        if (highlightCmd.hideCondition == TutorialCommand_HighlightEntity.HideConditionType.SelectButton)
                        {
                            // As for UI highlights, a SelectButton entity highlight ends through
                            // the overlay's tooltip button. An ElementClick one ends through
                            // OnClickedCharacterEvent.
                            if (string.IsNullOrEmpty(highlightCmd.buttonTextID) == false)
                            {
                                tutorialInst.genericObj = tutorialOverlay.tooltipButton.gameObject;
                                tutorialOverlay.tooltipButton.onClick.AddListener(OnHighlightedUIElementClicked);
                            }
                        }
                    }
                    // END HIGHLIGHTENTITY COMMAND SECTION //
                }
                else if (cmd is TutorialCommand_PlayDialogSequence)
                {
                    // BEGIN PLAY DLGSEQ SECTION //
                    TutorialCommand_PlayDialogSequence playCmd = cmd as TutorialCommand_PlayDialogSequence;
                    if (vis != null)
                    {
                        vis.ignoreCharacterInput = true; // default
                    }
                    // The dialog's confirm listener ends this instance's blocking command. If the
                    // pushed controller is not a QuestConvoDialogController, the command is ended
                    // right away. The lambdas capture tutorialInst, so the right instance ends
                    // even when another one owns the overlay.
                    ScreenDirector.Director.PushDialogWithKey(
                        "NPCDialog",
                        (controller) =>
                        {
                            var npcController = controller as QuestConvoDialogController;
                            if (npcController != null) {
                                npcController.onDialogConfirmed.AddListener(
		                            (c) => 
		                            {
                                        endCurrentBlockingCommand(tutorialInst);
		                            }
	                            );

                                npcController.InitWithConvoID(playCmd.sequenceID);
                            }
                            else
                            {
                                RxLog.Error("*** TutorialManager: couldn't start npc dialog: " + playCmd.sequenceID,
                                    RxLog.ReportingMethod.LocalOnly);

                                endCurrentBlockingCommand(tutorialInst);
                            }
                        }
                    );
                    // END PLAY DLGSEQ SECTION //
                }
                else if (cmd is TutorialCommand_ReportTelemetry)
                {
                    // BEGIN REPORT TELEMETRY SECTION //
                    TutorialCommand_ReportTelemetry telCmd = cmd as TutorialCommand_ReportTelemetry;
                    // The report string is the script name, an underscore and the command's event
                    // name. Nothing waits on the telemetry call.
                    Engine.Network.JsonObject jo = new Engine.Network.JsonObject();
                    jo.Add("tutorial_name", tutorialInst.scriptName);
                    jo.Add("tutorial_report_string", tutorialInst.scriptName + "_" + telCmd.eventName);
                    TelemetryManager.Instance.TrackEvent("tutorialreport", jo);
                    // END REPORT TELEMETRY SECTION //
                }
                else if (cmd is TutorialCommand_Wait)
                {
                    // BEGIN WAIT SECTION //
                    TutorialCommand_Wait waitCmd = cmd as TutorialCommand_Wait;
                    // Starting a Wait only sets its timer, shield and input flags. Its conditions
                    // are checked in phase one from the next UpdateInstance onwards.
                    if (waitCmd.duration > 0)
                    {
                        tutorialInst.genericTimer = waitCmd.duration;
                    }

                    // Either shield field claims the overlay and blocks character taps.
                    // showInputShieldClearStr selects ShowInputBlocker(true); the other field
                    // selects ShowInputBlocker(false).
                    if (string.IsNullOrEmpty(waitCmd.showInputShieldStr) == false ||
                        string.IsNullOrEmpty(waitCmd.showInputShieldClearStr) == false)
                    {
                        claimTutorialOverlayForTutorial(tutorialInst);

                        if (string.IsNullOrEmpty(waitCmd.showInputShieldClearStr) == false)
                        {
                            tutorialOverlay.ShowInputBlocker(true);
                        }
                        else
                        {
                            tutorialOverlay.ShowInputBlocker(false);
                        }

                        if (vis != null)
                        {
                            vis.ignoreCharacterInput = true; // default
                        }
                    }

                    if (string.IsNullOrEmpty(waitCmd.ignoreCharacterInputStr) == false)
                    {
                        if (vis != null)
                        {
                            vis.ignoreCharacterInput = true;
                        }
                    }
                    // END WAIT SECTION //
                }
                else if (cmd is TutorialCommand_HideUIElement)
                {
                    // BEGIN HIDEUIELEMENT SECTION //
                    TutorialCommand_HideUIElement hideUIElementCmd = cmd as TutorialCommand_HideUIElement;

                    // The list is comma-separated with spaces removed. Each name is found by
                    // prefix search that includes inactive objects, and only the first match per
                    // name is hidden. Names that match nothing are skipped.
                    string nospaceElementIDs = hideUIElementCmd.elementIDStr.Replace(" ", string.Empty);
                    string[] parrElements = nospaceElementIDs.Split(new char[] { ',' });
                    foreach (string elementID in parrElements)
                    {
                        GameObject el = findUIElementInSceneByName(elementID, true, true); // don't filter by active element, because we're looking to hide it
                        if (el != null)
                        {
                            el.SetActive(false);
                        }
                    }
                    // END HIDEUIELEMENT SECTION //
                }
                else if (cmd is TutorialCommand_ShowUIElement)
                {
                    // BEGIN SHOWUIELEMENT SECTION//
                    TutorialCommand_ShowUIElement showUIElementCmd = cmd as TutorialCommand_ShowUIElement;

                    // Same lookup as HideUIElement: the first prefix match per name, inactive
                    // objects included, is activated.
                    string nospaceElementIDs = showUIElementCmd.elementIDStr.Replace(" ", string.Empty);
                    string[] parrElements = nospaceElementIDs.Split(new char[] { ',' });
                    foreach (string elementID in parrElements)
                    {
                        GameObject el = findUIElementInSceneByName(elementID, true, true); // don't filter by active element, because we're looking to unhide it
                        if (el != null)
                        {
                            el.SetActive(true);
                        }
                    }
                    // END SHOWUIELEMENT SECTION //
                }
                else if (cmd is TutorialCommand_SetMissionVisualizerFlag)
                {
                    // BEGIN SETMSNVISFLAG SECTION //
                    TutorialCommand_SetMissionVisualizerFlag setFlagCfmd = cmd as TutorialCommand_SetMissionVisualizerFlag;

                    // Requires a current mission visualizer. Each comma-separated flag name is set
                    // to the command's single value.
                    string nospaceElementIDs = setFlagCfmd.elementIDStr.Replace(" ", string.Empty);
                    string[] parrElements = nospaceElementIDs.Split(new char[] { ',' });
                    foreach (string elementID in parrElements)
                    {
                        MissionInstanceVisualizer.currentInstance.setFlag(elementID, setFlagCfmd.value);
                    }
                    // END SETMSNVISFLAG SECTION //
                }
                else if (cmd is TutorialCommand_PlayAnimation)
                {
                    // BEGIN ANIMHERO SECTION //
                    TutorialCommand_PlayAnimation playAnimCmd = cmd as TutorialCommand_PlayAnimation;

                    Team.TeamType teamType = Team.TeamType.Player;
                    if (playAnimCmd.entityTeam == TutorialCommandBase.EntityTeamType.Enemy)
                    {
                        teamType = Team.TeamType.Opponent;
                    }

                    // entitySpawnerStr must be a single integer here; it is not split on commas as
                    // in the highlight commands. A mission visualizer must also exist.
                    int heroSpawner = int.Parse(playAnimCmd.entitySpawnerStr);

                    // billboard
                    CharacterBillboard heroBB = MissionInstanceVisualizer.currentInstance.GetBillboardForCharacterSpawner(teamType, heroSpawner);
                    if (heroBB != null && heroBB.getSpawner() != null)
                    {
                        CharacterAnimationController animController = heroBB.getSpawner().controller;
                        if (animController != null)
                        {
                            animController.playAnimation(playAnimCmd.animationName);
                        }
                    }
                    // END PLAY ANIM SECTION //
                }
                else if (cmd is TutorialCommand_HideCharacter)
                {
                    // BEGIN HIDE CHAR SECTION
                    TutorialCommand_HideCharacter hideCharCmd = cmd as TutorialCommand_HideCharacter;

                    Team.TeamType teamType = Team.TeamType.Player;
                    if (hideCharCmd.entityTeam == TutorialCommandBase.EntityTeamType.Enemy)
                    {
                        teamType = Team.TeamType.Opponent;
                    }

                    int heroSpawner = int.Parse(hideCharCmd.entitySpawnerStr);

                    // billboard
                    CharacterBillboard heroBB = MissionInstanceVisualizer.currentInstance.GetBillboardForCharacterSpawner(teamType, heroSpawner);
                    // With doFade, the hide goes through the spawner controller's setKilled;
                    // without it, the spawner object is deactivated directly. In both cases the
                    // billboard's active state is set to match.
                    if (heroBB != null && heroBB.getSpawner() != null)
                    {
                        // wrt to activation, the spawner (actual character prefab implementation) is the parent GO, and the the billboard UI needs state to match
                        if (hideCharCmd.doFade)
                        {
                            heroBB.getSpawner().controller.setKilled(hideCharCmd.hide);
                        }
                        else
                        {
                            heroBB.getSpawner().gameObject.NullSafeSetActive(!hideCharCmd.hide);
                        }

                        heroBB.gameObject.NullSafeSetActive(!hideCharCmd.hide);
                    }
                    // END HIDE CHAR SECTION //
                }
                else if (cmd is TutorialCommand_PlayCameraSequence)
                {
                    // BEGIN PLAYCAMSEQU SECTION //
                    TutorialCommand_PlayCameraSequence actCamCmd = cmd as TutorialCommand_PlayCameraSequence;

                    Team.TeamType teamTypeAttacker = Team.TeamType.Player;
                    Team.TeamType teamTypeTarget = Team.TeamType.Opponent;
                    if (actCamCmd.attackerTeam == TutorialCommandBase.EntityTeamType.Enemy)
                    {
                        teamTypeAttacker = Team.TeamType.Opponent;
                        teamTypeTarget = Team.TeamType.Player;
                    }

                    int iEnemySpawner = 0;
                    int iTH = 0;
                    // Both spawner strings are parsed with TryParse, and if either fails the
                    // command does nothing. With Enemy as attacker team, the attacker and target
                    // team roles are swapped.
                    bool spawnersOkay = int.TryParse(actCamCmd.attackerSpawnerStr, out iEnemySpawner);
                    spawnersOkay = spawnersOkay && int.TryParse(actCamCmd.targetSpawnerStr, out iTH);

                    if (spawnersOkay)
                    {
                        // get both characters from combat visualizer
                        MissionInstanceVisualizer vis2 = MissionInstanceVisualizer.currentInstance;
                        if (vis2 != null)
                        {
                            MissionInstance mission = vis2.getMissionInstance();

                            Character targethero = null;
                            CharacterBillboard heroBB = MissionInstanceVisualizer.currentInstance.GetBillboardForCharacterSpawner(teamTypeTarget, iTH);
                            if (heroBB != null)
                            {
                                targethero = heroBB.getCharacter();
                            }

                            Character attackerEnemy = null;
                            CharacterBillboard enemyBB = MissionInstanceVisualizer.currentInstance.GetBillboardForCharacterSpawner(teamTypeAttacker, iEnemySpawner);
                            if (enemyBB != null)
                            {
                                attackerEnemy = enemyBB.getCharacter();
                            }

                            // Both characters must be found. The camera effect is queued on the
                            // target's animation sequence behind a zero-length wait, and
                            // mission.QueueAnimationGroup starts the group.
                            if (targethero != null && attackerEnemy != null)
                            {
                                // add second effect
                                if (mission.animationGroup == null)
                                {
                                    mission.animationGroup = new AnimationSequenceGroup();
                                }

                                AnimationSequence seq = mission.animationGroup.getOrCreateSequenceForCharacter(targethero);

                                AnimationSequenceItem_WaitForTime waitItem = new AnimationSequenceItem_WaitForTime(0.0f);
                                seq.addSequenceItem(waitItem);

                                EffectSequence_ActionCameraSequence effect = new EffectSequence_ActionCameraSequence(attackerEnemy, targethero, null, actCamCmd.cameraSequenceName, 0.0f);
                                waitItem.addEffect(effect);

                                // start sequencing the effect
                                mission.QueueAnimationGroup();
                            }
                        }
                    }
                    // END PLAYCAMSEQU SECTION //
                }
                else if (cmd is TutorialCommand_ShowTooltip)
                {
                    // BEGIN SHOWTOOL SECTION
                    TutorialCommand_ShowTooltip tooltipCmd = cmd as TutorialCommand_ShowTooltip;
                    // A timed tooltip gets no default button. An untimed tooltip without
                    // buttonTextID gets the label "Okay", so there is always a button to end it.
                    claimTutorialOverlayForTutorial(tutorialInst);

                    string buttonLabel = tooltipCmd.buttonTextID;
                    if (tooltipCmd.duration > 0)
                    {
                        tutorialInst.genericTimer = tooltipCmd.duration;
                    }
                    else if (string.IsNullOrEmpty(tooltipCmd.buttonTextID))
                    {
                        buttonLabel = "Okay";
                    }

                    // even if no CTA is shown, we want this somewhere near the center
                    if (Camera.main != null)
                    {
                        // The tooltip is drawn only when a main camera exists, but the button
                        // listener below is hooked up either way.
                        tutorialOverlay.ShowTooltipAt(new Vector2(0, 0), new Vector2(0, 0), true, tooltipCmd.tooltipTextID, Vector2.zero, buttonLabel);
                    }

                    if (string.IsNullOrEmpty(buttonLabel) == false)
                    {
                        // hook up tooltip button to re-open instructions, if tooltip button is being used
                        tutorialInst.genericObj = tutorialOverlay.tooltipButton.gameObject;
                        tutorialOverlay.tooltipButton.onClick.AddListener(OnShowTooltipButtonClicked);
                    }
                    // END SHOWTOOL SECTION // //
                }
                else if (cmd is TutorialCommand_ShowQuestInfo)
                {
                    // BEGIN QUESTINFO SECTION //
                    TutorialCommand_ShowQuestInfo showQuestCmd = cmd as TutorialCommand_ShowQuestInfo;

                    // The quest summary dialog is pushed only for a known quest key. An unknown or
                    // empty key shows nothing.
                    if (!RxExtensions.IsNullOrEmpty(showQuestCmd.questID))
                    {
                        QuestInstance quest = ClientAccountData.LocalPlayer.questManager.GetQuestInstanceForKey(
                            showQuestCmd.questID);
                        if (quest != null)
                        {
                            ScreenDirector.Director.PushDialogWithKey(
                                "StoryQuestSummary",
                                delegate(ScreenDialogController controller)
                                {
                                    StoryQuestSummaryDialog dialogController = controller as StoryQuestSummaryDialog;
                                    if (dialogController != null)
                                    {
                                        dialogController.InitWithQuest(quest);
                                    }
                                });
                        }
                    }
                }
                else if (cmd is TutorialCommand_RequestInventoryChange)
                {
                    // BEGIN REQINVRESER //
                    TutorialCommand_RequestInventoryChange reqInvResetCmd = cmd as TutorialCommand_RequestInventoryChange;

                    // uniqueID takes precedence; sequenceID is sent only when uniqueID is empty.
                    Messages.inventory.RxInventory_TutorialInventoryChangeRequest msg2 = new Messages.inventory.RxInventory_TutorialInventoryChangeRequest();
                    if (string.IsNullOrEmpty(reqInvResetCmd.uniqueID) == false)
                    {
                        msg2.uniqueID = reqInvResetCmd.uniqueID;
                    }
                    else
                    {
                        msg2.sequentialID = reqInvResetCmd.sequenceID;
                    }

                    // isWaiting keeps phase one from ending the command until the response handler
                    // clears it. hasError is reset for this attempt.
                    reqInvResetCmd.isWaiting = true;
                    reqInvResetCmd.hasError = false;
                    CommsManager.Instance.RequestServerResponse<Messages.inventory.RxInventory_TutorialInventoryChangeResponse>(
                        msg2,
                        new CommsManagerNetMessageResponse<Messages.inventory.RxInventory_TutorialInventoryChangeResponse>((success, receivedResponse) =>
                        {
                            // With no reply at all, only a connection error is shown and isWaiting
                            // stays true, so the script stays on this command.
                            if (!success)
                            {
                                BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                            }
                            else
                            {
                                if (!receivedResponse.success)
                                {
                                    // A refused change asks the player what to do. Confirming
                                    // flags an error, which makes phase one step back and send the
                                    // request again. Cancelling forces a logout.
                                    BasicDialogPresenter.PresentDefaultBasicDialog("missionend_cant_send_results", "connection_error_please_try_again", (dialogController) =>
                                    {
                                        dialogController.onDialogConfirmed.AddListener((dialog) =>
                                        {
                                            reqInvResetCmd.isWaiting = false;
                                            reqInvResetCmd.hasError = true;
                                        });

                                        dialogController.onDialogCancelled.AddListener((dialog) =>
                                        {
                                            LoginManager.Instance.ForceLogout();
                                        });
                                    }, true, "missionend_reattmpt_results_confirm", "connection_error_logout");
                                }
                                else
                                {
                                    // On success, the heroes and equipment the server reports as
                                    // removed are dropped from the local account, the same as in
                                    // OnTutorialInventoryChangeResponse.
                                    reqInvResetCmd.isWaiting = false;

                                    foreach (RxGukey removedHeroID in receivedResponse.removedHeroes)
                                    {
                                        ClientAccountData.LocalPlayer.removeCharacterByID(removedHeroID);
                                    }

                                    foreach (RxGukey removedEquipmentID in receivedResponse.removedEquipment)
                                    {
                                        ClientAccountData.LocalPlayer.removeEquipmentByID(removedEquipmentID);
                                    }
                                }
                            }
                        })
                    );

                    // avoid advancing command until inventory has been reset
                    // END REQINVRESER //
                }
                else if (cmd is TutorialCommand_PauseCombat)
                {
                    // BEGIN PAUSECMBT //
                    if (ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance != null)
                    {
                        // Only the currently visible mission is paused. With none visible, the
                        // command has no effect.
                        ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance.combatIsPaused = true;
                    }
                    // END PAUSECMBT //
                }
                else if (cmd is TutorialCommand_UnpauseCombat)
                {
                    // BEGIN UNPAUSECMBT //
                    TutorialCommand_UnpauseCombat unpauseCmd = cmd as TutorialCommand_UnpauseCombat;
                    if (ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance != null)
                    {
                        ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance.combatIsPaused = false;
                        // Setting the autoplay flag turns autoplay on and fires
                        // AutoplaySettingChangedMessage so listeners pick up the change.
                        if (string.IsNullOrEmpty(unpauseCmd.autoplayStr) == false)
                        {
                            ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance.autoPlayState = BaseMissionData.AutoplayState.Active;
                            EventManager.fire(new AutoplaySettingChangedMessage());
                        }
                    }
                    // END UNPAUSECMBT //
                }
                else if (cmd is TutorialCommand_TutorialQuestCheckpoint)
                {
                    // BEGIN COMPLETEPARENTQUEST //
                    TutorialCommand_TutorialQuestCheckpoint tutorialCheckpointCommand = cmd as TutorialCommand_TutorialQuestCheckpoint;

                    tutorialCheckpointCommand.hasError = false;
                    // When the quest manager expects a reply, the checkpoint blocks until
                    // isWaiting clears. Otherwise skipCommand moves on without blocking, even for
                    // a command that would normally block.
                    bool wantsResponse = ClientAccountData.LocalPlayer.questManager.SyncLocalClientSideQuestStateToServer(tutorialCheckpointCommand);

                    if (wantsResponse == true)
                    {
                        tutorialCheckpointCommand.isWaiting = true;
                    }
                    else
                    {
                        // not able to process - keep playing
                        tutorialCheckpointCommand.isWaiting = false;
                        skipCommand = true;
                    }
                    // END COMPLETEPARENTQUEST //
                }
                else if (cmd is TutorialCommand_PlayTutorial)
                {
                    // BEGIN PLAYTUTORIAL //
                    TutorialCommand_PlayTutorial playTutorialCmd = cmd as TutorialCommand_PlayTutorial;

                    if (!RxExtensions.IsNullOrEmpty(playTutorialCmd.tutorialFileBasename))
                    {
                        // This runs inside Update, so the nested tutorial is queued and first runs
                        // on the next Update. The calling script carries on at once unless a later
                        // Wait names this script.
                        PlayTutorial(playTutorialCmd.tutorialFileBasename);
                    }
                    // END PLAYTUTORIAL //
                }
                else if (cmd is TutorialCommand_ShowFakeRewards)
                {
                    // BEGIN SHOWREWARDDLG //
                    TutorialCommand_ShowFakeRewards rewardDlgCmd = cmd as TutorialCommand_ShowFakeRewards;

                    // Up to three reward slots, each used only when its icon is set. Names default
                    // to empty and titles to the tutorial_fakereward_newitem key, so the three
                    // lists always stay the same length.
                    List<string> itemIcons = new List<string>();
                    List<string> itemNames = new List<string>();
                    List<string> itemTitles = new List<string>();
                    if (RxExtensions.IsNullOrEmpty(rewardDlgCmd.itemIcon1) == false)
                    {
                        itemIcons.Add(rewardDlgCmd.itemIcon1);
                        if (RxExtensions.IsNullOrEmpty(rewardDlgCmd.itemName1))
                        {
                            itemNames.Add(string.Empty);
                        }
                        else
                        {
                            itemNames.Add(rewardDlgCmd.itemName1);
                        }

                        if (RxExtensions.IsNullOrEmpty(rewardDlgCmd.itemTitle1))
                        {
                            itemTitles.Add("tutorial_fakereward_newitem"); // "NEW ITEM" LOCTERM
                        }
                        else
                        {
                            itemTitles.Add(rewardDlgCmd.itemTitle1);
                        }
                    }

                    if (RxExtensions.IsNullOrEmpty(rewardDlgCmd.itemIcon2) == false)
                    {
                        itemIcons.Add(rewardDlgCmd.itemIcon2);
                        if (RxExtensions.IsNullOrEmpty(rewardDlgCmd.itemName2))
                        {
                            itemNames.Add(string.Empty);
                        }
                        else
                        {
                            itemNames.Add(rewardDlgCmd.itemName2);
                        }

                        if (RxExtensions.IsNullOrEmpty(rewardDlgCmd.itemTitle2))
                        {
                            itemTitles.Add("tutorial_fakereward_newitem"); // "NEW ITEM" LOCTERM
                        }
                        else
                        {
                            itemTitles.Add(rewardDlgCmd.itemTitle2);
                        }
                    }

                    if (RxExtensions.IsNullOrEmpty(rewardDlgCmd.itemIcon3) == false)
                    {
                        itemIcons.Add(rewardDlgCmd.itemIcon3);
                        if (RxExtensions.IsNullOrEmpty(rewardDlgCmd.itemName3))
                        {
                            itemNames.Add(string.Empty);
                        }
                        else
                        {
                            itemNames.Add(rewardDlgCmd.itemName3);
                        }
                        if (RxExtensions.IsNullOrEmpty(rewardDlgCmd.itemTitle3))
                        {
                            itemTitles.Add("tutorial_fakereward_newitem"); // "NEW ITEM" LOCTERM
                        }
                        else
                        {
                            itemTitles.Add(rewardDlgCmd.itemTitle3);
                        }
                    }

                    // The dialog pops itself on confirm, which is what phase one waits for through
                    // IsDialogActive.
                    ScreenDirector.Director.PushDialogWithKey(
                        "TutorialItemRewardDialog",
                          delegate(ScreenDialogController controller)
                          {
                              TutorialItemRewardDialog dialogController = controller as TutorialItemRewardDialog;
                              dialogController.onDialogConfirmed.AddListener(
                                  delegate(ScreenDialogController controller2)
                                      {
                                          ScreenDirector.Director.PopDialog();
                                      });

                              dialogController.show(itemIcons, itemNames, itemTitles, 0);

                              // forceBlocking is read just after this branch, so it changes the
                              // outcome only if PushDialogWithKey has already run this callback by
                              // then.
                              if (string.IsNullOrEmpty(rewardDlgCmd.waitForButtonStr) == false)
                              {
                                  // force processor to wait on this command so that the bad guys can be killed and so on
                                  forceBlocking = true;
                              }
                          }
                    );
                    // END SHOWREWARDDLG //
                }
                else if (cmd is TutorialCommand_ModifyMission)
                {
                    // BEGIN MODMSN //
                    TutorialCommand_ModifyMission msnModCommand = cmd as TutorialCommand_ModifyMission;

                    MissionInstanceVisualizer vis2 = MissionInstanceVisualizer.currentInstance;
                    if (vis2 != null)
                    {
                        MissionInstance mission = vis2.getMissionInstance();

                        if (mission != null)
                        {

                            // Applies only when missionID is empty or names the current mission's
                            // XML file.
                            if (string.IsNullOrEmpty(msnModCommand.missionID) ||
                                mission.missionInfo.missionXMLFilename == msnModCommand.missionID)
                            {
                                if (string.IsNullOrEmpty(msnModCommand.disableRewardsStr) == false)
                                {
                                    mission.grantRewardsOnMissionSuccess = false;
                                }

                                if (string.IsNullOrEmpty(msnModCommand.disableVictoryScreenStr) == false)
                                {
                                    mission.showVictoryScreenOnMissionSuccess = false;
                                }

                                if (msnModCommand.setHeroArrowVisibilityStr != null)
                                {
                                    // Only "1" or "0" changes anything, and it changes the arrow
                                    // on every spawner of every team that has a spawner. Other
                                    // values are ignored.
                                    if (msnModCommand.setHeroArrowVisibilityStr == "1" ||
                                        msnModCommand.setHeroArrowVisibilityStr == "0")
                                    {
                                        bool heroArrowVis = msnModCommand.setHeroArrowVisibilityStr == "1";
                                        foreach (Team.TeamType teamType in Enum.GetValues(typeof(Team.TeamType)))
                                        {
                                            int count = vis2.GetSpawnerCountForTeam(teamType);
                                            for (int slot = 0; slot < count; slot++)
                                            {
                                                CharacterBillboard billboard = MissionInstanceVisualizer.currentInstance.GetBillboardForCharacterSpawner(teamType, slot);
                                                if (billboard != null && billboard.getSpawner() != null)
                                                {
                                                    billboard.arrowEnabled = heroArrowVis;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The autoplay reset is outside the mission checks and uses
                    // currentVisibleInstance directly, so it needs a visible mission. It sets
                    // autoplay to Off at Normal speed and announces both changes.
                    if (string.IsNullOrEmpty(msnModCommand.resetAutoplayStr) == false)
                    {
                        ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance.autoPlayState = BaseMissionData.AutoplayState.Off;
                        ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance.autoPlaySpeed = BaseMissionData.AutoplaySpeedSettings.Normal;
                        EventManager.fire(new AutoplaySpeedSettingChangedMessage());
                        EventManager.fire(new AutoplaySettingChangedMessage());
                    }
                    // END MODMSN //
                }
                else if (cmd is TutorialCommand_ModifyMissionLaunch)
                {
                    // BEGIN MODMSNLAUNCH //
                    TutorialCommand_ModifyMissionLaunch msnModCommand = cmd as TutorialCommand_ModifyMissionLaunch;

                    // Overwrites the flag with true or false every time this command runs.
                    _clearPrePopulatedHeroes = msnModCommand.clearPrePopulatedHeroes;
                    if (string.IsNullOrEmpty(msnModCommand.focusHeroID) == false)
                    {
                        MissionLaunchScreenController msnLaunchController = ScreenDirector.Director.currentScreen as MissionLaunchScreenController;
                        if (msnLaunchController != null)
                        {
                            msnLaunchController.FocusOnCharacter(msnModCommand.focusHeroID);
                        }
                    }
                    // END MODMSNLAUNCH //
                }
                else if (cmd is TutorialCommand_ModifySummon)
                {
                    // BEGIN MODSUMMON //
                    TutorialCommand_ModifySummon summonModCommand = cmd as TutorialCommand_ModifySummon;

                    // The fake summon hero is stored only if the summon screen is the current
                    // screen at this moment.
                    if (string.IsNullOrEmpty(summonModCommand.heroID) == false)
                    {
                        ScreenController currentScreen = ScreenDirector.Director.currentScreen;
                        if (currentScreen && currentScreen is SummonScreenController)
                        {
                            SummonScreenController summonController = currentScreen as SummonScreenController;
                            summonController.tutorialFakeSummonHeroID = summonModCommand.heroID;
                        }
                    }

                    // END MODSUMMON //
                }
                else if (cmd is TutorialCommand_ModifyWorldMap)
                {
                    // BEGIN MODWORLDMAP //
                    TutorialCommand_ModifyWorldMap worldMapModCommand = cmd as TutorialCommand_ModifyWorldMap;

                    if (string.IsNullOrEmpty(worldMapModCommand.hideStoryRegionDialogStr) == false)
                    {
                        EventManager.fire(new HideStoryRegionViewMessage());
                    }

                    if (string.IsNullOrEmpty(worldMapModCommand.disableMapUnlockNotifs) == false)
                    {
                        // A value that does not parse as a bool leaves disableMapUnlocks false,
                        // which turns notifications on. For example, "yes" turns them on and
                        // "true" turns them off.
                        bool disableMapUnlocks;
                        bool didParse = bool.TryParse(worldMapModCommand.disableMapUnlockNotifs, out disableMapUnlocks);
                        WorldMapNotificationsHandler.showMapNotifs = !disableMapUnlocks;
                    }

                    if (string.IsNullOrEmpty(worldMapModCommand.setShopKey) == false)
                    {
                        StorePresenter.TutorialSetForcedShopKey(worldMapModCommand.setShopKey);
                    }

                    if (string.IsNullOrEmpty(worldMapModCommand.setShopCategory) == false)
                    {
                        StorePresenter.TutorialSetForcedShopCategory(worldMapModCommand.setShopCategory);
                    }

                    if (string.IsNullOrEmpty(worldMapModCommand.setShopOfferWatch) == false)
                    {
                        StorePresenter.TutorialSetWaitForOfferID(worldMapModCommand.setShopOfferWatch);
                    }

                    // The index is used only if it parses and lies within the story region table's
                    // cell count. For example, 3 with 5 cells scrolls there, while 5 or -1 does
                    // nothing.
                    if (string.IsNullOrEmpty(worldMapModCommand.setStoryRegionScrollIndexStr) == false)
                    {
                        int setIndex = -1;
                        bool didParse = Int32.TryParse(worldMapModCommand.setStoryRegionScrollIndexStr, out setIndex);
                        if (didParse == true)
                        {
                            WorldMapScreenController wmsc = ScreenDirector.Director.currentScreen as WorldMapScreenController;
                            if (wmsc != null)
                            {
                                StoryRegionView srv = wmsc.storyRegionView;
                                ScrollViewContentController storyRegionViewScrollController = srv.scrollView;
                                int totalCells = srv.NumberOfCellsInTable();
                                if ((setIndex >= 0) && (setIndex < totalCells))
                                {
                                    storyRegionViewScrollController.ScrollToIndex(setIndex);
                                }
                            }
                        }

                    }
                    // END MODWORLDMAP //
                }
                else if (cmd is TutorialCommand_ModifyCharacterChooser)
                {
                    // BEGIN MODCHARCHOOSER //
                    TutorialCommand_ModifyCharacterChooser charChooserModCommand = cmd as TutorialCommand_ModifyCharacterChooser;

                    // Only the mission launch, fusion and barracks screens are handled, and only
                    // when they are the current screen.
                    if (string.IsNullOrEmpty(charChooserModCommand.focusHeroID) == false)
                    {
                        ScreenController top = ScreenDirector.Director.currentScreen;
                        if( top is MissionLaunchScreenController )
                        {
                            MissionLaunchScreenController msnLaunchController = top as MissionLaunchScreenController;
                            msnLaunchController.FocusOnCharacter(charChooserModCommand.focusHeroID);
                        }
                        else if( top is FusionScreenController )
                        {
                            FusionScreenController fusionController = top as FusionScreenController;
                            fusionController.characterChooser.FocusOnCharacter(charChooserModCommand.focusHeroID);
                        }
                        else if( top is BarracksScreenController )
                        {
                            BarracksScreenController barracksController = top as BarracksScreenController;
                            barracksController.chooser.FocusOnCharacter(charChooserModCommand.focusHeroID);
                        }
                    }
                    // END MODCHARCHOOSER //
                }
                else if (cmd is TutorialCommand_ModifyCamera)
                {
                    // BEGIN MODCAM //
                    TutorialCommand_ModifyCamera camModCommand = cmd as TutorialCommand_ModifyCamera;

                    // focusObjectID always moves the camera when the object is found. The lookup
                    // uses exact names and active objects only.
                    if (string.IsNullOrEmpty(camModCommand.focusObjectID) == false)
                    {
                        GameObject s = findUIElementInSceneByName(camModCommand.focusObjectID, false);
                        if (s != null)
                        {
                            CameraMoveToMessage msg = new CameraMoveToMessage((Vector2)s.transform.position, 0.2f, -1);
                            EventManager.fire(msg);
                        }
                    }
                    else if (string.IsNullOrEmpty(camModCommand.focusOffscreenObjectID) == false)
                    {
                        GameObject s = findUIElementInSceneByName(camModCommand.focusOffscreenObjectID, false);
                        if (s != null)
                        {
                            Vector3 offset = s.transform.position - Camera.main.transform.position;
                            float xMax = Camera.main.pixelWidth;
                            float yMax = Camera.main.pixelHeight;

                            bool moveOnscreen = false;
                            // For focusOffscreenObjectID, the camera moves only if the object's
                            // world-space offset from the camera exceeds a tenth of the camera's
                            // pixel width or height. For example, with pixelWidth 1920 the x
                            // threshold is 192.
                            if (Math.Abs(offset.x) > (xMax * 0.1f) || Math.Abs(offset.y) > (yMax * 0.1f))
                            {
                                moveOnscreen = true;
                            }

                            if (moveOnscreen == true)
                            {
                                CameraMoveToMessage msg = new CameraMoveToMessage((Vector2)s.transform.position, 0.2f, -1);
                                EventManager.fire(msg);
                            }
                        }
                    }
                    // END MODCAM //
                }
                else if (cmd is TutorialCommand_ShowStoryUnlock)
                {
                    // BEGIN MODSTORYUNLOCK //
                    TutorialCommand_ShowStoryUnlock storyUnlockCommand = cmd as TutorialCommand_ShowStoryUnlock;

                    // Works only on the world map screen with a known story region. It hides the
                    // story region view and then announces the unlock.
                    WorldMapScreenController wmsc = ScreenDirector.Director.currentScreen as WorldMapScreenController;
                    if (wmsc != null && RxExtensions.IsNullOrEmpty(storyUnlockCommand.storyRegion) == false)
                    {
                        StoryRegion sr = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(storyUnlockCommand.storyRegion);
                        if (sr != null)
                        {
                            EventManager.fire(new HideStoryRegionViewMessage());
                            EventManager.fire(new StoryUnlockedMessage(sr));
                        }
                    }
                    // END MODSTORYUNLOCK //
                }
                else if (cmd is TutorialCommand_ModifyCharacter)
                {
                    // BEGIN MODCHARACTER //
                    TutorialCommand_ModifyCharacter charModCommand = cmd as TutorialCommand_ModifyCharacter;

                    // there might be multiple of this, if we have several of an enemy type
                    Character heroCharInstance = null;

                    // Searches only the player team of the current mission and takes the first
                    // hero with the given base name.
                    MissionInstanceVisualizer vis2 = MissionInstanceVisualizer.currentInstance;
                    if (vis2 != null)
                    {
                        if (string.IsNullOrEmpty(charModCommand.heroID) == false)
                        {
                            MissionInstance mission = vis2.getMissionInstance();
                            Team homeTeam = mission.getTeam(Team.TeamType.Player);
                            List<Character> charRoster = homeTeam.getCharacters();
                            foreach (Character character in charRoster)
                            {
                                if (character.baseXMLName == charModCommand.heroID)
                                {
                                    heroCharInstance = character;
                                    break;
                                }
                            }

                            if (heroCharInstance != null)
                            {
                                if (string.IsNullOrEmpty(charModCommand.abilityCameraPct) == false)
                                {
                                    // abilityCameraPct has the form "abilityName:percent". The
                                    // percent becomes a 0 to 1 chance override on the hero's first
                                    // ability with that name. For example, "X:25" sets 0.25. A
                                    // percent that is not an integer turns the override off.
                                    string[] abilityData = charModCommand.abilityCameraPct.Split(new char[] { ':' });
                                    if (abilityData.Length == 2)
                                    {
                                        foreach (Ability ability in heroCharInstance.abilities)
                                        {
                                            if (ability.xmlName == abilityData[0])
                                            {
                                                int iCameraChance = 0;
                                                bool didParse = int.TryParse(abilityData[1], out iCameraChance);
                                                if (didParse == true)
                                                {
                                                    ability.actionCamChanceOverrideActive = true;
                                                    ability.actionCamChanceOverridePct = iCameraChance / 100.0f;
                                                }
                                                else
                                                {
                                                    ability.actionCamChanceOverrideActive = false;
                                                }

                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // END MODCHARACTER //
                }
                else if (cmd is TutorialCommand_LaunchNodeMission)
                {
                    // BEGIN LAUNCHNODEMSN //
                    TutorialCommand_LaunchNodeMission msnLaunchCommand = cmd as TutorialCommand_LaunchNodeMission;

                    List<RxGukey> includedHeroIDList = new List<RxGukey>();

                    // Unlike LaunchTutorialMission, this strips spaces before matching names. No
                    // callback is passed, and the command continues the script without waiting for
                    // the server reply.
                    string noSpaceIDList = msnLaunchCommand.requiredHeroIDsStr.Replace(" ", string.Empty);
                    string[] splitReqCharIDs = noSpaceIDList.Split(new char[] { ',' });
                    foreach (string includedHeroID in splitReqCharIDs)
                    {
                        foreach (Character c2 in ClientAccountData.LocalPlayer.getAllHeroes())
                        {
                            if (c2.xmlName == includedHeroID)
                            {
                                includedHeroIDList.Add(c2.uniqueID);
                                break;
                            }
                        }
                    }

                    doLaunchTutorialMission(msnLaunchCommand.regionKey, msnLaunchCommand.nodeKey, includedHeroIDList);
                    // END LAUNCHNODEMSN //
                }
                else if (cmd is TutorialCommand_ControlMissionExit)
                {
                    // BEGIN CTRLMSNEXIT //
                    // this tutorial wants to provide completion behavior after mission exits (e.g. show ad, reopen airship); we'll track
                    // the tutorial, so that client code can resume the script after this command once the client finishes exiting msn
                    tutorialInst.isControllingMissionExit = true;
                    // END CTRLMSNEXIT //
                }
                else if (cmd is TutorialCommand_ExitMission)
                {
                    // BEGIN EXITMSN //
                    if (MissionInstanceVisualizer.currentInstance != null)
                    {
                        // Ending the mission screen is left to the visualizer's removal actions.
                        // Without a current visualizer, nothing happens.
                        MissionInstanceVisualizer.currentInstance.DoRemoveScreenActions();
                    }
                    // END EXITMSN //
                }
                else if (cmd is TutorialCommand_Jump)
                {
                    // BEGIN JUMP //
                    TutorialCommand_Jump jumpCommand = cmd as TutorialCommand_Jump;

                    // Only the first condition field that is set is evaluated; foundValidate stops
                    // the later checks. A Jump with no condition at all jumps unconditionally.
                    bool foundValidate = false;
                    bool foundSuccess = false;
                    if (foundValidate == false && string.IsNullOrEmpty(jumpCommand.ifBuildingBuiltID) == false)
                    {
                        foundValidate = true;
                        Building build = ClientAccountData.LocalPlayer.GetBuildingByBuildingKey(jumpCommand.ifBuildingBuiltID);
                        // A building key the player does not have counts as built, just like one
                        // above level 0.
                        if (build == null || build.GetLevel() > 0)
                        {
                            foundSuccess = true;
                        }
                    }

                    // Passes when any owned hero has this base XML name.
                    if (foundValidate == false && string.IsNullOrEmpty(jumpCommand.ifHasHeroID) == false)
                    {
                        foundValidate = true;
                        foreach (Character c2 in ClientAccountData.LocalPlayer.getAllHeroes())
                        {
                            if (jumpCommand.ifHasHeroID == c2.baseXMLName)
                            {
                                foundSuccess = true;
                                break;
                            }
                        }
                    }

                    // Passes when the matching rift region has an exploration task, meaning it is
                    // being explored now.
                    if (foundValidate == false && string.IsNullOrEmpty(jumpCommand.ifExploringRegionID) == false)
                    {
                        foundValidate = true;
                        foreach (BaseRiftRegion r in ClientAccountData.LocalPlayer.worldMap)
                        {
                            if (r is RiftRegion)
                            {
                                RiftRegion rr = r as RiftRegion;
                                if (rr.regionKey == jumpCommand.ifExploringRegionID)
                                {
                                    if (rr.explorationTask != null)
                                    {
                                        foundSuccess = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (foundValidate == false && string.IsNullOrEmpty(jumpCommand.ifUsedFreeRenameStr) == false)
                    {
                        foundValidate = true;
                        StoreManager storeMan = ClientAccountData.LocalPlayer.storeManager;
                        // The jump is taken once the limited offer can no longer be redeemed.
                        if (storeMan.CanRedeemLimitedOffer("account_change_name_limited") == false)
                        {
                            foundSuccess = true;
                        }
                    }

                    if (foundValidate == false && string.IsNullOrEmpty(jumpCommand.ifQuestActiveKey) == false)
                    {
                        foundValidate = true;
                        QuestInstance quest = ClientAccountData.LocalPlayer.questManager.GetQuestInstanceForKey(jumpCommand.ifQuestActiveKey);
                        if (quest != null)
                        {
                            // The "active" set includes completed and client-side completed
                            // quests. A quest key that returns no instance fails this test, and
                            // also fails the inactive test below.
                            switch (quest.state)
                            {
                                case QuestInstanceState.NewlyActive:
                                case QuestInstanceState.Active:
                                case QuestInstanceState.Completed:
                                case QuestInstanceState.ClientSideCompleted:
                                    foundSuccess = true;
                                    break;
                            }
                        }
                    }

                    if (foundValidate == false && string.IsNullOrEmpty(jumpCommand.ifQuestInactiveKey) == false)
                    {
                        foundValidate = true;
                        QuestInstance quest = ClientAccountData.LocalPlayer.questManager.GetQuestInstanceForKey(jumpCommand.ifQuestInactiveKey);
                        if (quest != null)
                        {
                            switch (quest.state)
                            {
                                case QuestInstanceState.NotStarted:
                                case QuestInstanceState.Rewarded:
                                case QuestInstanceState.Expired:
                                case QuestInstanceState.Unknown:
                                    foundSuccess = true;
                                    break;
                            }
                        }
                    }

                    if (foundValidate == false && RxExtensions.IsNullOrEmpty(jumpCommand.ifStoryNodeUnlockedStr) == false)
                    {
                        foundValidate = true;
                        bool didFindNode = false;

                        // The value has the form region:node, with spaces removed. Nodes are taken
                        // from the difficulty in the first row of storyDifficultyData. A node that
                        // is missing or still locked means no jump.
                        string[] parrNodeData = jumpCommand.ifStoryNodeUnlockedStr.Replace(" ", string.Empty).Split(new char[] { ':' });
                        if (parrNodeData.GetCount() == 2)
                        {
                            string sStoryRegion = parrNodeData[0];
                            string sNodeKey = parrNodeData[1];

                            StoryRegion sr = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(sStoryRegion);
                            if (sr != null)
                            {
                                string diff = GameDataManager.storyDifficultyData[0].GetStringWithDefault("difficulty", string.Empty);
                                List<NodeData> nodeList = sr.NodesForDifficulty(diff);
                                foreach (NodeData node in nodeList)
                                {
                                    if (node.nodeKey == sNodeKey)
                                    {
                                        didFindNode = true;

                                        if (node.unlocked == true)
                                        {
                                            // this should be the first unlocked node we find that matches the criteria
                                            foundSuccess = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (didFindNode == false)
                        {
                            RxLog.Log("Jump.ifstorynodeunlocked: node is not unlocked, skipping jump", RxLog.ReportingMethod.LocalOnly);
                        }
                    }

                    // all of these check the player's heroes and resources
                    if (foundValidate == false)
                    {
                        // Hero-based tests run only when no earlier condition was set. forHeroID
                        // narrows which heroes are checked, and the first hero with a filled slot
                        // (or a slot above level 1, for the upgrade test) passes. If forHeroID
                        // matches no owned hero, the slot tests are never reached and the count
                        // checks below decide. Enum.Parse throws for a slot name that is not a
                        // slot type.
                        foreach (Character c in ClientAccountData.LocalPlayer.getAllHeroes())
                        {
                            if (string.IsNullOrEmpty(jumpCommand.forHeroID) == false &&
                                c.baseXMLName != jumpCommand.forHeroID)
                            {
                                continue;   // check hero restriction
                            }

                            if (foundSuccess == false && string.IsNullOrEmpty(jumpCommand.ifSlotEquippedSlot) == false)
                            {
                                foundValidate = true;
                                Messages.equipment.RxEquipment_SlotType eSlotEquipped =
                                    (Messages.equipment.RxEquipment_SlotType)Enum.Parse(typeof(Messages.equipment.RxEquipment_SlotType), jumpCommand.ifSlotEquippedSlot);
                                Equipment ePost = c.getEquipmentInSlot(eSlotEquipped);
                                if (ePost != null)
                                {
                                    foundSuccess = true;
                                    break;
                                }
                            }

                            if (foundSuccess == false && string.IsNullOrEmpty(jumpCommand.ifSlotUpgradedSlot) == false)
                            {
                                foundValidate = true;
                                Messages.equipment.RxEquipment_SlotType eSlotUpgraded =
                                    (Messages.equipment.RxEquipment_SlotType)Enum.Parse(typeof(Messages.equipment.RxEquipment_SlotType), jumpCommand.ifSlotUpgradedSlot);
                                Equipment ePost = c.getEquipmentInSlot(eSlotUpgraded);
                                if (ePost != null && ePost.level > 1)
                                {
                                    foundSuccess = true;
                                    break;
                                }
                            }

                            if (foundSuccess == true)
                            {
                                break;
                            }
                        }

                        // ifHeroCount compares for exact equality and is checked even at zero.
                        // ifEpicCoreCount is checked only when above zero.
                        if (foundValidate == false && jumpCommand.ifHeroCount >= 0)
                        {
                            foundValidate = true;
                            if (ClientAccountData.LocalPlayer.getHeroesCount() == jumpCommand.ifHeroCount)
                            {
                                foundSuccess = true;
                            }
                        }

                        if (foundValidate == false && jumpCommand.ifEpicCoreCount > 0)
                        {
                            foundValidate = true;
                            // The currency amount is cast to int before the exact comparison.
                            if ((int)ClientAccountData.LocalPlayer.currency.getCurrency("mystical_scroll") == jumpCommand.ifEpicCoreCount)
                            {
                                foundSuccess = true;
                            }
                        }
                    }

                    if (foundSuccess == true || foundValidate == false)
                    {
                        // The search looks only at later commands, starting from the nearest one.
                        // A label that is missing or placed earlier leaves the index alone, and
                        // the script carries on with the next command.
                        int newJumpCommandIdx = -1;

                        // always launch label (even if we think we won't match up)
                        for (int labelRequestIdx = tutorialInst.scriptCommandIndex + 1; labelRequestIdx < tutorialInst.tutorialXML.commands.Length; labelRequestIdx++)
                        {
                            TutorialCommand_Label labelCommand = tutorialInst.tutorialXML.commands[labelRequestIdx] as TutorialCommand_Label;
                            if (labelCommand != null && labelCommand.label == jumpCommand.label)
                            {
                                newJumpCommandIdx = labelRequestIdx;
                                break;
                            }
                        }

                        if (newJumpCommandIdx >= 0)
                        {
                            tutorialInst.scriptCommandIndex = newJumpCommandIdx; //this is an intentional FOLLOW_THROUGH; scriptCommandIndex is incremented at the bottom of the loop.
                        }
                    }

                    // END JUMP //
                }
                else if (cmd is TutorialCommand_Label)
                {
                    // BEGIN LABEL //
                    // this is a flag for another command to jump around in the script a la goto/jump
                    // END LABEL //
                }
                else if (cmd is TutorialCommand_CompleteClientQuest)
                {
                    // BEGIN CMPLTCLNTQUEST //
                    TutorialCommand_CompleteClientQuest cmpltCmd = cmd as TutorialCommand_CompleteClientQuest;
                    if (string.IsNullOrEmpty(cmpltCmd.questKey) == false)
                    {
                        // do everything you need to interact as a quest
                        // e.g. locally registering a quest checkpoint
                        ClientAccountData.LocalPlayer.questManager.SetClientQuestComplete(cmpltCmd.questKey);
                    }
                    // END CMPLTCLNTQUEST //
                }
                else if (cmd is TutorialCommand_DebugEndScript)
                {
                    // Moving the index to the end makes the check after the loop queue this
                    // instance for EndTutorial in this same update, provided the command itself
                    // does not block.
                    tutorialInst.scriptCommandIndex = tutorialInst.tutorialXML.commands.Length;
                    waiting = true; // just case out
                }

                // A delayed command keeps its index and runs again on the next update. Every other
                // outcome moves past it.
                if (delayCommand == true)
                {
                    waiting = true;
                }
                else
                {
                    if (skipCommand == false)
                    {
                        // IsBlocking is decided by each command type. While a command blocks, the
                        // index already points at the next command, which is why the error retries
                        // in phase one step back by one.
                        if (cmd.IsBlocking() || forceBlocking == true)
                        {
                            tutorialInst.currentBlockingCommand = cmd;
                            waiting = true;
                        }
                    }

                    tutorialInst.scriptCommandIndex++;
                }
            }

            // The instance is queued rather than ended here, because Update is still walking
            // tutorialInstances. A blocking last command keeps it running until that command
            // clears.
            if (tutorialInst.scriptCommandIndex >= tutorialInst.tutorialXML.commands.Length &&
                tutorialInst.currentBlockingCommand == null)
            {
                endedTutorials.Add(tutorialInst);
            }
        }

        /// <summary>
        /// Ends whatever the instance is blocked on and undoes what starting it did. It clears the
        /// timer and the targets, destroys the clone, removes the original's click listener,
        /// restores the original's saved alpha and removes a CanvasGroup that was added only for
        /// hiding. It can be called at any time, including from button, dialog and network
        /// callbacks, and on instances with nothing blocking. Overlay cleanup is deferred to the
        /// next Update.
        /// </summary>
        void endCurrentBlockingCommand(TutorialInstance instance)
        {
            instance.currentBlockingCommand = null;
            instance.genericObj = null;
            instance.genericTimer = 0;

            if (instance.genericObjs != null)
            {
                instance.genericObjs.Clear();
                instance.genericObjs = null;
            }

            if (instance.uiElementClone != null)
            {
                // GameObject.Destroy takes effect at the end of the frame, so the clone can still
                // be seen until then.
                GameObject.Destroy(instance.uiElementClone);
                instance.uiElementClone = null;
            }

            if (instance.uiElementCloneOriginal != null)
            {
                // Removes the listener that the ElementClick highlight added. Removing a listener
                // that was never added has no effect.
                Button uiElementButton = instance.uiElementCloneOriginal.GetComponent<Button>();
                if (uiElementButton != null)
                {
                    uiElementButton.onClick.RemoveListener(OnHighlightedUIElementClicked);
                }

                // Restores the alpha saved when the highlight hid the original; if no hide
                // happened, the alpha is left as it is.
                CanvasGroup cg = instance.uiElementCloneOriginal.GetComponent<CanvasGroup>();
                if (cg != null && instance.uiElementCloneOriginalAlpha >= 0)
                {
                    cg.alpha = instance.uiElementCloneOriginalAlpha;
                }

                // if a tutorial hides UI, that's it, but if it adds a canvasgroup, we need to remove the added CG after unhiding the UI
                if (instance.uiElementCloneOriginalCanvasGroupWasAdded == true)
                {
                    // The added CanvasGroup is destroyed after its alpha has been restored. Like
                    // the clone, it is removed at the end of the frame.
                    GameObject.Destroy(instance.uiElementCloneOriginal.GetComponent<CanvasGroup>());
                }

                instance.uiElementCloneOriginal = null;
            }

            // control over the overlay is limited to the tutorial that initiates a change (otherwise you
            // might end up fighting with other tutorials), so reset the overlay (since it won't if side-effects)
            // otherwise
            if (overlayOwnerInstance == instance)
            {
                // if we reset immediately, we wind up clobbering any new gameobjects set by the new owner if it's called during the current frame.
                // also, by default it's dumb to clobber the current overlay value when we're done management elements, since the artifacting when
                // the tutorial finishes is pretty obvious.
                resetTutorialOverlay = true;
            }
        }

        /// <summary>
        /// Finds a single object below rootObj by exact name, using RxExtensions.FindRecursive, or
        /// FindRecursiveActive when inactive objects must be skipped. Returns null if there is no
        /// match.
        /// </summary>
        GameObject findUIElementInHierarchy(string elementName, GameObject rootObj, bool allowInactive = false)
        {
            GameObject retVal = null;
            Transform rootTransform = rootObj.transform;
            if (rootTransform != null)
            {
                Transform parsedTransform = null;
                if (allowInactive)
                {
                    parsedTransform = RxExtensions.FindRecursive(rootTransform, elementName);
                }
                else
                {
                    parsedTransform = RxExtensions.FindRecursiveActive(rootTransform, elementName);
                }

                if (parsedTransform != null)
                {
                    retVal = parsedTransform.gameObject;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Walks depth-first, parent before children, adding every match to output. With wildcards,
        /// a name matches when it starts with elementName (a case-sensitive compare over
        /// elementName's length); without them, the names must be equal. For example, "Hero"
        /// matches "Hero" and "HeroPortrait2" but not "MyHero". Inactive objects are skipped unless
        /// allowInactive is set, though their children are still walked.
        /// </summary>
        void findUIElementsInHierarchy(string elementName, GameObject rootObj, List<GameObject> output, bool allowWildcard = true, bool allowInactive = false)
        {
            if (output != null)
            {
                if (allowWildcard)
                {
                    if (string.Compare(rootObj.name, 0, elementName, 0, elementName.Length, false) == 0)
                    {
                        if (allowInactive || rootObj.activeInHierarchy)
                        {
                            output.Add(rootObj);
                        }
                    }
                }
                else
                {
                    if (rootObj.name == elementName)
                    {
                        if (allowInactive || rootObj.activeInHierarchy)
                        {
                            output.Add(rootObj);
                        }
                    }
                }

                int childCount = rootObj.transform.childCount;
                for (int i = 0; i < childCount; ++i)
                {
                    GameObject o = rootObj.transform.GetChild(i).gameObject;
                    findUIElementsInHierarchy(elementName, o, output, allowWildcard, allowInactive);
                }
            }
        }

        /// <summary>
        /// Collects all matches first and then yields them, so callers that stop at the first match
        /// still pay for the full walk.
        /// </summary>
        IEnumerable<GameObject> iterateUIElementInHierarchy(string elementName, GameObject rootObj, bool allowWildcard = true, bool allowInactive = false)
        {
            var matches = new List<GameObject>();
            findUIElementsInHierarchy(elementName, rootObj, matches, allowWildcard, allowInactive);
            foreach (GameObject go in matches)
            {
                yield return go;
            }
            yield break;
        }

        /// <summary>
        /// Searches screens on the stack, then dialogs, then the active scene's active root objects
        /// except ScreenCache, and returns the first hit in that order. With optionalForHeroKey,
        /// only candidates holding a CharacterPortraitContainer for that hero's base name count.
        /// Returns null when nothing matches.
        /// </summary>
        GameObject findUIElementInSceneByName(string elementName, bool allowWildcard = true, bool allowInactive = false, string optionalForHeroKey = null)
        {
            // try for screen stack objects
            GameObject retVal = null;
            foreach (ScreenController onStack in ScreenDirector.Director.ScreensOnStack())
            {
                foreach (GameObject candidate in iterateUIElementInHierarchy(elementName, onStack.gameObject, allowWildcard, allowInactive))
                {
                    if (RxExtensions.IsNullOrEmpty(optionalForHeroKey))
                    {
                        retVal = candidate;
                        break;
                    }
                    else
                    {
                        CharacterPortraitContainer portCont = candidate.GetComponent<CharacterPortraitContainer>();
                        if (portCont != null && portCont.character.baseXMLName == optionalForHeroKey)
                        {
                            retVal = candidate;
                            break;
                        }
                    }
                }
                if (retVal != null)
                {
                    break;
                }
            }

            if (retVal == null)
            {
                // try for dialog objects
                foreach (ScreenDialogController onStack in ScreenDirector.Director.DialogsOnStack())
                {
                    foreach (GameObject candidate in iterateUIElementInHierarchy(elementName, onStack.gameObject, allowWildcard, allowInactive))
                    {
                        if (RxExtensions.IsNullOrEmpty(optionalForHeroKey))
                        {
                            retVal = candidate;
                            break;
                        }
                        else
                        {
                            CharacterPortraitContainer portCont = candidate.GetComponent<CharacterPortraitContainer>();
                            if (portCont != null && portCont.character.baseXMLName == optionalForHeroKey)
                            {
                                retVal = candidate;
                                break;
                            }
                        }
                    }
                    if (retVal != null)
                    {
                        break;
                    }
                }
            }

            if (retVal == null)
            {
                Scene s = SceneManager.GetActiveScene();
                // Comparing with default(Scene) skips the scene pass when no valid active scene is
                // returned.
                if (s != default(Scene))
                {
                    var rootObjects = new List<GameObject>(s.rootCount);
                    s.GetRootGameObjects(rootObjects);
                    foreach (GameObject rootObj in rootObjects)
                    {
                        // Roots named ScreenCache and inactive roots are left out of the
                        // scene-wide pass.
                        if (rootObj.name == "ScreenCache") continue;
                        if (!rootObj.activeInHierarchy) continue;

                        foreach (GameObject candidate in iterateUIElementInHierarchy(elementName, rootObj.gameObject, allowWildcard, allowInactive))
                        {
                            if (RxExtensions.IsNullOrEmpty(optionalForHeroKey))
                            {
                                retVal = candidate;
                                break;
                            }
                            else
                            {
                                CharacterPortraitContainer portCont = candidate.GetComponent<CharacterPortraitContainer>();
                                if (portCont != null && portCont.character.baseXMLName == optionalForHeroKey)
                                {
                                    retVal = candidate;
                                    break;
                                }
                            }
                        }
                        if (retVal != null)
                        {
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Finds a highlight's target. With billboardforhero, it searches every team's spawners for
        /// that hero's billboard and takes the active child named exactly elementID. Failing that,
        /// fromRootElementID picks an exactly named, active root and takes the first prefix match
        /// for elementID below it. Otherwise the whole scene is searched, by prefix unless
        /// exactMatchStr is set, and limited to forHeroKey's portrait when that is given.
        /// </summary>
        private GameObject FindObjectForHighlightUIElement(string elementName, TutorialCommand_HighlightUIElement command)
        {
            bool USE_WILDCARDS = true;
            GameObject elementToFind = null;

            if(!RxExtensions.IsNullOrEmpty(command.billboardforhero) &&
                MissionInstanceVisualizer.currentInstance!=null)
            {
                CharacterBillboard cb = null;
                foreach( Team.TeamType teamType in Enum.GetValues(typeof(Team.TeamType)))
                {
                    int count = MissionInstanceVisualizer.currentInstance.GetSpawnerCountForTeam(teamType);
                    for (int spawner = 0; spawner < count; spawner++)
                    {
                        CharacterBillboard bb = MissionInstanceVisualizer.currentInstance.GetBillboardForCharacterSpawner(teamType, spawner);
                        if (bb != null && bb.getSpawner() != null)
                        {
                            Character character = bb.getCharacter();
                            if (character != null && character.baseXMLName == command.billboardforhero)
                            {
                                cb = bb;
                                break;
                            }
                        }
                    }
                    if (cb != null)
                    {
                        break;
                    }
                }
                if(cb!=null)
                {
                    elementToFind = findUIElementInHierarchy(command.elementID, cb.gameObject);
                }
            }

            if (elementToFind == null)
            {
                if (!RxExtensions.IsNullOrEmpty(command.fromRootElementID))
                {
                    // by providing a root element, explicitly search for it in that element to avoid screen
                    // distinction challenges
                    GameObject uiRoot = findUIElementInSceneByName(command.fromRootElementID, allowWildcard: false, allowInactive: false);
                    if (uiRoot != null)
                    {
                        var matches = new List<GameObject>();
                        findUIElementsInHierarchy(command.elementID, uiRoot, matches, allowWildcard: true, allowInactive: false);
                        if (matches.Count > 0)
                        {
                            elementToFind = matches[0];
                        }
                    }
                }
                else
                {
                    // The comparison is true when exactMatchStr is empty, which enables prefix
                    // matching. Setting exactMatchStr to any value requires an exact name.
                    elementToFind = findUIElementInSceneByName(
                        command.elementID,
                        (RxExtensions.IsNullOrEmpty(command.exactMatchStr) == USE_WILDCARDS),
                        false,                   // don't show inactive elements (unless other code has hidden visible)
                        command.forHeroKey);
                }
            }
            return elementToFind;
        }

        /// <summary>
        /// Ends the overlay owner's highlight when its genericObj carries a Button, removing this
        /// listener from that button first. The owner's genericObj is the tooltip button for
        /// SelectButton highlights and the real element for ElementClick highlights.
        /// </summary>
        public void OnHighlightedUIElementClicked()
        {
            if (overlayOwnerInstance != null)
            {
                if (overlayOwnerInstance.currentBlockingCommand != null)
                {
                    if (overlayOwnerInstance.currentBlockingCommand is TutorialCommand_HighlightUIElement ||
                        overlayOwnerInstance.currentBlockingCommand is TutorialCommand_HighlightEntity)
                    {
                        if (overlayOwnerInstance.genericObj != null)
                        {
                            Button uiElementButton = overlayOwnerInstance.genericObj.GetComponent<Button>();
                            if (uiElementButton != null)
                            {
                                uiElementButton.onClick.RemoveListener(OnHighlightedUIElementClicked);
                                endCurrentBlockingCommand(overlayOwnerInstance);
                            }
                        }
                    }
                }
            }
            else
            {
                // With no overlay owner, every running instance has this listener removed from its
                // genericObj button and its blocking command ended, whatever that command is.
                foreach (TutorialInstance inst in tutorialInstances)
                {
                    // remove listener
                    if (inst.genericObj != null)
                    {
                        Button uiElementButton = inst.genericObj.GetComponent<Button>();
                        if (uiElementButton != null)
                        {
                            uiElementButton.onClick.RemoveListener(OnHighlightedUIElementClicked);
                        }
                    }

                    endCurrentBlockingCommand(inst);
                }
            }
        }

        /// <summary>
        /// Clicking the clone detaches it from the overlay and then replays the click on the
        /// original: first MissionAbilityHUDButton.HandleClick when that component is present, then
        /// the original Button's onClick. That onClick carries OnHighlightedUIElementClicked, which
        /// ends the command. Nothing happens unless the owner is on a HighlightUIElement with a
        /// clone.
        /// </summary>
        public void onUIElementCloneButtonClicked()
        {
            if (overlayOwnerInstance != null &&
                overlayOwnerInstance.currentBlockingCommand != null &&
                overlayOwnerInstance.currentBlockingCommand is TutorialCommand_HighlightUIElement &&
                overlayOwnerInstance.uiElementClone != null)
            {
                // The clone leaves the overlay before the original's handlers run. It is destroyed
                // when the command ends.
                overlayOwnerInstance.uiElementClone.transform.SetParent(null);

                if (overlayOwnerInstance.uiElementCloneOriginal != null)
                {
                    if (overlayOwnerInstance.uiElementCloneOriginal.GetComponent<MissionAbilityHUDButton>() != null)
                    {
                        MissionAbilityHUDButton ahbClick = overlayOwnerInstance.uiElementCloneOriginal.GetComponent<MissionAbilityHUDButton>();
                        ahbClick.HandleClick();
                    }

                    Button uiElementButton = overlayOwnerInstance.uiElementCloneOriginal.GetComponent<Button>();
                    if (uiElementButton)
                    {
                        uiElementButton.onClick.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Ends a ShowTooltip only for the overlay owner, removing this listener from the tooltip
        /// button as it does. A click while the owner is on a different command leaves the listener
        /// attached.
        /// </summary>
        public void OnShowTooltipButtonClicked()
        {
            if (overlayOwnerInstance != null &&
                overlayOwnerInstance.currentBlockingCommand != null &&
                overlayOwnerInstance.currentBlockingCommand is TutorialCommand_ShowTooltip &&
                overlayOwnerInstance.genericObj != null)
            {
                Button uiElementButton = overlayOwnerInstance.genericObj.GetComponent<Button>();
                if (uiElementButton != null)
                {
                    uiElementButton.onClick.RemoveListener(OnShowTooltipButtonClicked);
                    endCurrentBlockingCommand(overlayOwnerInstance);
                }
            }
        }

        /// <summary>
        /// Ends HighlightEntity commands with ElementClick when the tapped character's uniqueID
        /// belongs to one of the highlighted billboards. Every running instance is checked, not
        /// only the overlay owner, and other taps change nothing.
        /// </summary>
        public void OnClickedCharacterEvent(ClickedCharacterMessage evt)
        {
            foreach (TutorialInstance inst in tutorialInstances)
            {
                TutorialCommand_HighlightEntity highlightCmd = inst.currentBlockingCommand as TutorialCommand_HighlightEntity;
                if (highlightCmd != null && highlightCmd.hideCondition == TutorialCommand_HighlightEntity.HideConditionType.ElementClick)
                {
                    Character c = null;

                    if (inst.genericObjs != null)
                    {
                        foreach (GameObject genericObj in inst.genericObjs)
                        {
                            CharacterBillboard billBoard = genericObj.GetComponent<CharacterBillboard>();
                            if (billBoard != null)
                            {
                                Character billBoardChar = billBoard.getCharacter();
                                if (billBoardChar.uniqueID == evt.uniqueID)
                                {
                                    c = billBoardChar;
                                    break;
                                }
                            }
                        }
                    }

                    if (c != null)
                    {
                        endCurrentBlockingCommand(inst);
                    }
                }
            }
        }

        /// <summary>
        /// Ends every Wait whose waitForStoreOfferID equals the ready cell's offer ID. Phase one
        /// never checks this condition; it is handled only here.
        /// </summary>
        void OnOfferCellIsReadyEvent(OfferCellIsReadyEvent evt)
        {            
            RxLog.Log("*** TutorialManager: cell initialized for "+evt.offerID, 
                RxLog.ReportingMethod.LocalOnly);

            foreach (TutorialInstance inst in tutorialInstances)
            {
                TutorialCommand_Wait _waitCommand = inst.currentBlockingCommand as TutorialCommand_Wait;
                if (_waitCommand != null && string.IsNullOrEmpty(_waitCommand.waitForStoreOfferID) == false &&
                    _waitCommand.waitForStoreOfferID == evt.offerID)
                {
                    endCurrentBlockingCommand(inst);
                }
            }
        }

        /// <summary>
        /// Handles rollbacks pushed by the server by removing the listed heroes and equipment from
        /// the local account. No tutorial state is touched.
        /// </summary>
        public void OnTutorialInventoryChangeResponse(Messages.inventory.RxInventory_TutorialInventoryChangeRollbackResponse msg)
        {
            foreach (RxGukey removedHeroID in msg.removedHeroes)
            {
                ClientAccountData.LocalPlayer.removeCharacterByID(removedHeroID);
            }

            foreach (RxGukey removedEquipmentID in msg.removedEquipment)
            {
                ClientAccountData.LocalPlayer.removeEquipmentByID(removedEquipmentID);
            }
        }
    }
}
