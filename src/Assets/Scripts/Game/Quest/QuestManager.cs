/*
 * Keeps the client's copy of every quest definition and one QuestInstance per definition, keyed by
 * quest key. The constructor builds all instances in NotStarted and subscribes to server status
 * and reset messages. PlayerDidLogin then consumes an initial status, either passed to the
 * constructor or fetched from the server, and only that sets isReady. After that, server status
 * messages, local objective scoring, reward claims, syncs and resets change instance states, and
 * each of these paths ends by calling cacheQuestsPerState, which rebuilds the per-state counts and
 * lists read by the cached getters. Client-type quests are scored locally up to
 * ClientSideCompleted; syncing them marks them Rewarded and then reports their keys to the server.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Tutorial;
using Messages.debug;
using Messages.quest;
using UnityEngine;

namespace Assets.Scripts.Game.Quest
{
    public class QuestManager
    {
        /// <summary>
        /// Starts empty. OnQuestInstanceStatusMessage fills it only while it is still empty, so the
        /// first non-empty flow ID received stays. checkQuestPrereqs and
        /// QuestBelongsToPlayersTutorialFlow use it to filter quests by flow.
        /// </summary>
        public string introTutorialFlowID { get; private set; }

        private Dictionary<string, QuestInfo> questDefinitions = new Dictionary<string, QuestInfo>();
        /// <summary>
        /// Holds the same keys as questDefinitions, because the constructor creates one instance
        /// per definition.
        /// </summary>
        private Dictionary<string, QuestInstance> questInstances = new Dictionary<string, QuestInstance>();

        /// <summary>
        /// Goes up by one for each newly active instance in status messages and returns to zero
        /// only through ClearNewlyActiveQuestCount.
        /// </summary>
        private int newlyActiveQuestsCount;
        /// <summary>
        /// Only assigned while false, so once a status message reports true it never goes back to
        /// false.
        /// </summary>
        private bool introTutorialsCompleted;

        /// <summary>
        /// Both caches are rebuilt from questInstances by cacheQuestsPerState and include every
        /// instance, live or not.
        /// </summary>
        private Dictionary<QuestInstanceState, int> questCountPerState = new Dictionary<QuestInstanceState, int>(new QuestInstanceStateComparer());
        private Dictionary<QuestInstanceState, List<QuestInstance>> questsPerState = new Dictionary<QuestInstanceState, List<QuestInstance>>(new QuestInstanceStateComparer());

        /// <summary>
        /// Overwritten from every status message; they are not counted locally.
        /// </summary>
        private int dailyQuestsCount;
        private int dailyQuestsCompletedCount;

        /// <summary>
        /// Becomes true only inside ConsumeQuestInstanceStatusMessage, after the initial status has
        /// been applied and the caches built.
        /// </summary>
        private bool isReady = false;
        /// <summary>
        /// Holds the initial status until it is consumed, then is set back to null.
        /// </summary>
        private RxQuest_QuestInstanceStatusMessage _initializationStatusMessage = null;

        public delegate void OnQuestRewardsClaimedCallback( QuestInstance instance, 
                                                            Messages.reward.RxReward_RewardDefinition rewards );

        public QuestManager(RxQuest_QuestInstanceStatusMessage questStatus = null)
        {
            RxLog.Log( "** QuestManager starting up", RxLog.ReportingMethod.LocalOnly );
            // When a status is supplied here, PlayerDidLogin applies it directly instead of asking
            // the server.
            _initializationStatusMessage = questStatus;
            introTutorialFlowID = string.Empty;

             // Populate definitions from GameDataManager
            foreach (string key in GameDataManager.questData.Keys)
            {
                var questRow = GameDataManager.questData[key];
                QuestInfo qInfo = new QuestInfo(questRow);
                // Dictionary.Add throws if two rows produce the same questKey.
                questDefinitions.Add(qInfo.questKey, qInfo);
            }

            // Create instances for each definition
            foreach (string qKey in questDefinitions.Keys)
            {
                var qInfo = questDefinitions[qKey];
                QuestInstance qInst = new QuestInstance(qInfo);
                // Every quest begins NotStarted; the server status received later replaces this
                // for the quests it lists.
                qInst.state = QuestInstanceState.NotStarted;
                questInstances[qKey] = qInst;
            }

            CommsManager.Instance.AddServerMessageListener<RxQuest_QuestInstanceStatusMessage>( OnQuestInstanceStatusMessage );
            CommsManager.Instance.AddServerMessageListener<RxQuest_QuestResetMessage>( OnQuestResetMessage );
        }

        public void PlayerDidLogin()
        {
            // No initial status was supplied, so one is requested; client-side quests are excluded
            // from that request.
            if (_initializationStatusMessage == null)
            {
                RxQuest_QuestInstancesRequest request = new RxQuest_QuestInstancesRequest() { includeClientSideQuests = false };

                CommsManager.Instance.RequestServerResponse<RxQuest_QuestInstancesResponse>(request, 
                    new CommsManagerNetMessageResponse<RxQuest_QuestInstancesResponse>( ( success, response ) =>
                {
                    if (success && response.success)
                    {
                        _initializationStatusMessage = response.status;
                        // Runs inside the response callback, so isReady stays false until the
                        // server answers.
                        ConsumeQuestInstanceStatusMessage();
                    }
                    else
                    {
                        // On failure the status stays null and isReady stays false; the dialog is
                        // the only reaction.
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog("Couldn't sync quest data: " + (success ? "received response" : "didn't receive response"));
                    }
                } ) );
            }
            else
            {
                ConsumeQuestInstanceStatusMessage();
            }
            
        }

        void ConsumeQuestInstanceStatusMessage()
        {
            if (_initializationStatusMessage != null)
            {
                foreach (var questInstMsg in _initializationStatusMessage.activeInstances)
                {
                    // Keys the client does not know make updateLocalQuestInstance return false;
                    // they are logged, and the definition check below then skips the story event
                    // for them.
                    bool stateWasUpdated = updateLocalQuestInstance(questInstMsg);
                    if (stateWasUpdated == false)
                    {
                        RxLog.Error("** QuestManager.PlayerDidLogin(): error updating quest instance from server.  Data on server is probably not in sync with client.  Quest = " + questInstMsg.questKey, RxLog.ReportingMethod.LocalOnly);
                    }

                    if (questDefinitions.ContainsKey(questInstMsg.questKey) &&
                         questDefinitions[questInstMsg.questKey].IsStoryQuest())
                    {
                        EventManager.fire( new UpdatedStoryQuestEvent( questInstances[questInstMsg.questKey] ) );
                    }
                }
                // These two loops skip a key unknown to the client, logging a warning.
                foreach (var questKey in _initializationStatusMessage.completedInstances)
                {
                    if (!(questDefinitions.ContainsKey(questKey) && questInstances.ContainsKey(questKey)))
                    {
                        RxLog.Warning("Missing completed quest data for quest " + questKey, RxLog.ReportingMethod.LocalOnly);
                        continue;
                    }

                    // Completed and rewarded quests get a full objective count, so their progress
                    // reads as finished, for example 5 of 5.
                    questInstances[questKey].objectiveCount = questInstances[questKey].questInfo.questQuantity;
                    questInstances[questKey].state = QuestInstanceState.Completed;

                    if ( questDefinitions[ questKey ].IsStoryQuest() ) {
                        EventManager.fire( new UpdatedStoryQuestEvent( questInstances[ questKey ] ) );
                    }
                }
                foreach (var questKey in _initializationStatusMessage.rewardedInstances)
                {
                    if (!(questDefinitions.ContainsKey(questKey) && questInstances.ContainsKey(questKey)))
                    {
                        RxLog.Warning("Missing rewarded quest data for quest " + questKey, RxLog.ReportingMethod.LocalOnly);
                        continue;
                    }

                    questInstances[questKey].objectiveCount = questInstances[questKey].questInfo.questQuantity;
                    questInstances[questKey].state = QuestInstanceState.Rewarded;

                    if ( questDefinitions[ questKey ].IsStoryQuest() ) {
                        EventManager.fire( new UpdatedStoryQuestEvent( questInstances[ questKey ] ) );
                    }
                }

                // The cache is rebuilt before isReady is set, and the status is dropped
                // afterwards, so a second call only logs the warning below.
                cacheQuestsPerState();
                isReady = true;
                
                _initializationStatusMessage = null;
            }
            else
            {
                RxLog.Warning("Asked to consume a quest instance status message but we didnt have one.");
            }
        }

        public bool IsReady() {
        	return isReady;
        }

        public QuestInstance GetQuestInstanceForKey(string questKey)
        {
            QuestInstance ret = null;
            // Returns null for an unknown key instead of throwing.
            if (questInstances.ContainsKey(questKey))
            {
                ret = questInstances[questKey];
            }
            return ret;
        }

        public QuestInfo GetQuestInfoForKey(string questKey)
        {
            QuestInfo ret = null;
            if (questDefinitions.ContainsKey(questKey))
            {
                ret = questDefinitions[questKey];
            }
            return ret;
        }


        public QuestInstanceState GetStateForQuest(string questKey)
        {
            if (questInstances.ContainsKey(questKey))
            {
                QuestInstance inst = questInstances[questKey];
                return inst.state;
            }
            // Invalid is the answer for a key that has no instance.
            return QuestInstanceState.Invalid;
        }

        public bool GetLiveStateForQuest(string questKey)
        {
            if (questInstances.ContainsKey(questKey))
            {
                QuestInstance inst = questInstances[questKey];
                return inst.questInfo.isLive;
            }
            return false;
        }


        public void SetClientQuestComplete(string questKey)
        {
            // Only client quests change state. Unknown keys and non-client quests are ignored, but
            // the cache is still rebuilt.
            if (questInstances.ContainsKey(questKey))
            {
                QuestInstance inst = questInstances[questKey];
                if (inst.questInfo.IsClientQuest())
                {
                    inst.state = QuestInstanceState.ClientSideCompleted;
                }
            }

            cacheQuestsPerState();
        }

        public bool IntroTutorialsCompleted()
        {
            // The FORCE_NO_TUTORIAL build flag makes this true regardless of the server status.
            return introTutorialsCompleted || BuildConfig.GetBoolConfigValue("FORCE_NO_TUTORIAL");
        }

        /**
         * if checkPrereqs then it verifies attempted active quests outside the cache and updates tracking counts
         */
        public List<QuestInstance> GetQuestsWithState(QuestInstanceState state, bool checkPrereqs = true)
        {
            // Only live quests are considered. A quest whose state matches is included, subject to
            // checkQuestPrereqs when checkPrereqs is set. When Active is requested, NotStarted
            // quests that pass their prereqs are also promoted to Active and included, and
            // NewlyActive quests are included without a prereq check. With checkPrereqs false,
            // NotStarted quests are never promoted. For example, asking for Active with a live
            // NotStarted quest whose prereqs pass turns that quest Active for good and returns it.
            List<QuestInstance> ret = new List<QuestInstance>();
            foreach (string k in questInstances.Keys)
            {
                QuestInstance qInst = questInstances[k];
                if (qInst.questInfo.isLive)
                {
                    bool includeInResults = false;
                    if (qInst.state == state)
                    {
                        includeInResults = true;
                        if (checkPrereqs)
                        {
                            includeInResults = checkQuestPrereqs(qInst);
                        }
                    }    
                    else if (qInst.state == QuestInstanceState.NotStarted && state == QuestInstanceState.Active)
                    {
                        if (checkPrereqs)
                        {
                            includeInResults = checkQuestPrereqs(qInst);
                            if (includeInResults)
                            {
                                // This promotion changes the stored state, not just the result
                                // list.
                                qInst.state = QuestInstanceState.Active;
                            }
                        }
                    }
                    else if (qInst.state == QuestInstanceState.NewlyActive && state == QuestInstanceState.Active)
                    {
                        includeInResults = true;
                    }

                    if (includeInResults)
                    {
                        ret.Add(qInst);
                    }
                }
            }

            // Rebuilt because promotions above may have moved quests out of NotStarted.
            cacheQuestsPerState();
            return ret;
        }

        public int GetNewlyActiveQuestCount()
        {
            return newlyActiveQuestsCount;
        }

        public void ClearNewlyActiveQuestCount()
        {
            newlyActiveQuestsCount = 0;
        }

        public int GetDailyQuestsCount()
        {
            return dailyQuestsCount;
        }

        public int GetDailyQuestsCompletedCount()
        {
            return dailyQuestsCompletedCount;
        }

        public void CheckAndScoreLocalObjective(RxQuest_ObjectiveType objective, string argument0 = null, string argument1 = null, string argument2 = null)
        {
            bool shouldSyncStateToServer = false;

            foreach (string k in questInstances.Keys)
            {
                QuestInstance qInst = questInstances[k];
                // Only quests of type "client" are scored on the device; the server tracks the
                // others.
                if (qInst.questInfo.questType == "client")
                {
                    if (objective != qInst.questInfo.questObjective)
                    {
                        continue;
                    }

                    if (!qInst.questInfo.isLive)
                    {
                        continue;
                    }

                    // Quests that are not started or are already finished do not score.
                    if (qInst.state != QuestInstanceState.Active && qInst.state != QuestInstanceState.NewlyActive)
                    {
                        continue;
                    }

                    if (!qInst.questInfo.IsActiveForTimespan())
                    {
                        continue;
                    }

                    bool argumentsMatch = false;
                    // An empty lower-cased argument, or "all" or "true", matches any call with
                    // this objective.
                    if (qInst.questInfo.questArgumentLower.IsNullOrEmpty() ||
                         qInst.questInfo.questArgumentLower == "all" ||
                         qInst.questInfo.questArgumentLower == "true")
                    {
                        argumentsMatch = true;
                    }
                    else
                    {
                        // Otherwise the call matches if any one of the quest's split arguments
                        // matches.
                        foreach( string questArg in qInst.questInfo.questArgumentsSplit )
                        {
                            if (!string.IsNullOrEmpty( questArg ) )
                            {
                                bool foundArgToUse = false;

                                // For StartMissionStage each quest argument reads "world:mission",
                                // and the mission defaults to 1 when there is no second part. For
                                // example, "w2:3" matches argument0 "w2" with argument1 "3", while
                                // a bare "w2" matches only argument1 "1". argument1 must be a
                                // numeric string here, or int.Parse throws.
                                if (objective == RxQuest_ObjectiveType.StartMissionStage)
                                {
                                    // hard coding arg 0 to world key and arg 1 to mission, to match with quest data
                                    var worldArgs = questArg.Split( ':' );
                                    // Split returns at least one element, so for this objective
                                    // foundArgToUse is always set and the plain argument0
                                    // comparison below is skipped.
                                    if(worldArgs.Length > 0)
                                    {
                                        foundArgToUse = true;
                                        var qWorldArg = worldArgs[ 0 ];
                                        var qMissionArg = 1;
                                        if(worldArgs.Length == 2)
                                            qMissionArg = int.Parse( worldArgs[ 1 ] );

                                        var objWorldArg = argument0;
                                        var objMissionArg = int.Parse( argument1 );

                                        if( objWorldArg == qWorldArg && objMissionArg == qMissionArg )
                                            argumentsMatch = true;
                                    }
                                }

                                // For every other objective, argument0 must equal the quest
                                // argument exactly.
                                if(!foundArgToUse && !argument0.IsNullOrEmpty() && argument0 == questArg)
                                {
                                    foundArgToUse = true;
                                    argumentsMatch = true;
                                }

                                // Stops at the first matching argument. A StartMissionStage
                                // argument that does not match sets foundArgToUse but not
                                // argumentsMatch, so the loop tries the next one.
                                if ( foundArgToUse && argumentsMatch )
                                    break;
                            }
                        }
                    }

                    if (argumentsMatch)
                    {
                        // Each matching call adds one. With questQuantity 3, the third matching
                        // call marks the quest ClientSideCompleted.
                        qInst.objectiveCount++;
                        if (qInst.objectiveCount >= qInst.questInfo.questQuantity)
                        {
                            qInst.state = QuestInstanceState.ClientSideCompleted;

                            if (!qInst.questInfo.tutorialOnComplete.IsNullOrEmpty())
                            {
                                // The completion tutorial plays unless the quest is an intro
                                // tutorial and the intro tutorials are already done.
                                if( qInst.questInfo.isIntroTutorial == false || introTutorialsCompleted == false)
                                    TutorialManager.Instance.PlayTutorial(qInst.questInfo.tutorialOnComplete, true, qInst.questInfo.questKey);
                            }

                            // Only quests flagged syncClientState trigger a sync, and one sync
                            // covers all of them after the loop.
                            if (qInst.questInfo.syncClientState)
                            {
                                shouldSyncStateToServer = true;
                            }
                        }
                    }
                }
            }

            cacheQuestsPerState();

            if (shouldSyncStateToServer)
            {
                // The sync sends every client quest that is in ClientSideCompleted, including ones
                // set by SetClientQuestComplete or scored earlier without the sync flag.
                SyncLocalClientSideQuestStateToServer();
            }
        }

        //  Give the player rewards for a quest, and reset the state so they can't syphon xp/credits/stars indefinitely
        public void ClaimQuestRewards(QuestInstance inst, OnQuestRewardsClaimedCallback callback)
        {
            // Only Completed quests can be claimed. For any other state the callback is called at
            // once with null rewards and no request is made.
            if (inst.state == QuestInstanceState.Completed)
            {
                // The state becomes Rewarded before the request is sent, so a repeated claim finds
                // it no longer Completed. The failure branch below only shows a dialog and leaves
                // the state as it is.
                inst.state = QuestInstanceState.Rewarded;
                RxQuest_CompletedQuestRewardsRequest request = new RxQuest_CompletedQuestRewardsRequest();
                request.questKey = inst.questInfo.questKey;
                CommsManager.Instance.RequestServerResponse<RxQuest_CompletedQuestRewardsResponse>(request, 
                    new CommsManagerNetMessageResponse<RxQuest_CompletedQuestRewardsResponse>((receivedResponse, response) => 
                {
                    if (receivedResponse && response.success)
                    {
                        CommsManager.Instance.ReceiveForwardedServerMessage(response.status);
                        // The event and the callback fire only after the server confirms, and
                        // after its returned status has been passed to CommsManager.
                        EventManager.fire(new QuestRewardsClaimedEvent(inst));

                        if (callback != null) {
                            callback(inst, response.rewards);
                        }
                    }
                    else
                    {
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                    }
                }));

                // Runs right after the request is sent and before the response, so the cache
                // already shows the quest as Rewarded.
                cacheQuestsPerState();
            }
            else
            {
                if (callback != null)
                {
                    callback(inst, null);
                }
            }
        }


        /** returns true if a request was made to sync to the server, irrespective of what the response was */
        public bool SyncLocalClientSideQuestStateToServer(TutorialCommandBase tutorialCommandToUnblock = null)
        {
            // Every client-type quest in ClientSideCompleted is marked Rewarded and added to one
            // request before anything is sent.
            RxQuest_ClientSideQuestCompletedRequest csRequest = new RxQuest_ClientSideQuestCompletedRequest();

            bool didRequestSync = false;
            foreach (string k in questInstances.Keys)
            {
                QuestInstance qInst = questInstances[k];
                if (qInst.questInfo.questType != "client")
                {
                    continue;
                }

                if (qInst.state == QuestInstanceState.ClientSideCompleted)
                {
                    qInst.state = QuestInstanceState.Rewarded;
                    csRequest.questKeys.Add(qInst.questInfo.questKey);
                }
            }

            // With no such quests, no request is made, the method returns false, and the tutorial
            // command is left untouched.
            if (csRequest.questKeys.Count > 0)
            {
                didRequestSync = true;

                CommsManager.Instance.RequestServerResponse<RxQuest_ClientSideQuestCompletedResponse>(csRequest, 
                    new CommsManagerNetMessageResponse<RxQuest_ClientSideQuestCompletedResponse>((receivedResponse, response) =>
                {
                    // When no response arrives, a generic error dialog is shown and the tutorial
                    // command stays blocked.
                    if (!receivedResponse)
                    {
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                    }
                    else if (!response.success)
                    {
                        RxLog.Log("  fail reason: " + response.failReasonStr, RxLog.ReportingMethod.LocalOnly);
                        // When the server rejects the request, confirming the dialog unblocks the
                        // tutorial command with true and cancelling it forces a logout.
                        BasicDialogPresenter.PresentDefaultBasicDialog("missionend_cant_send_results", "connection_error_please_try_again",
                            (dialogController) =>
                            {
                                dialogController.onDialogConfirmed.AddListener((dialog) =>
                                {
                                    if (tutorialCommandToUnblock != null)
                                    {
                                        tutorialCommandToUnblock.Unblock(true);
                                    }
                                });
                                dialogController.onDialogCancelled.AddListener((dialog) =>
                                {
                                    LoginManager.Instance.ForceLogout();
                                });
                            }, true,
						"missionend_reattmpt_results_confirm", "connection_error_logout", true, false, false);
                    }
                    else
                    {
                        if (tutorialCommandToUnblock != null)
                        {
                            // On success the tutorial command is unblocked with false, then the
                            // returned status is passed to CommsManager.
                            tutorialCommandToUnblock.Unblock(false);
                        }

                        CommsManager.Instance.ReceiveForwardedServerMessage(response.status);
                    }
                }));
            }

            cacheQuestsPerState();

            return didRequestSync;
        }


        public void OnQuestInstanceStatusMessage(RxQuest_QuestInstanceStatusMessage msg)
        {
            // Only read while still false; see introTutorialsCompleted.
            if (introTutorialsCompleted == false)
            {
                introTutorialsCompleted = msg.introTutorialStatus.introTutorialCompleted;

                //  Check for just completed and fire events, but don't fire if the player just logged in 'cause it would have happened long ago
                if(msg.introTutorialStatus.isStatusAtLogin == false && introTutorialsCompleted == true)
                {
                    EventManager.fire(new IntroTutorialCompletedEvent());
                    AdSDKManager.TrackTutorialCompleteEvent();
                }
            }

            if( introTutorialFlowID.IsNullOrEmpty() )
            {
                // Set only while still empty. An empty value in the message leaves it empty for
                // the next message to fill.
                introTutorialFlowID = msg.introTutorialStatus.tutorialFlowID;
            }

            dailyQuestsCount = msg.dailyQuestCounts.dailyQuestsCount;
            dailyQuestsCompletedCount = msg.dailyQuestCounts.dailyQuestsCompletedCount;

            foreach (RxQuest_QuestInstance inst in msg.activeInstances)
            {
                // Keys without both a definition and an instance are skipped, with a warning,
                // before any update.
                if (!(questDefinitions.ContainsKey(inst.questKey) && questInstances.ContainsKey(inst.questKey)))
                {
                    RxLog.Warning("Missing active quest data for quest " + inst.questKey, RxLog.ReportingMethod.LocalOnly);
                    continue;
                }

                bool stateWasUpdated = updateLocalQuestInstance(inst);
                if (stateWasUpdated == false)
                {
                    RxLog.Error("** QuestManager.OnQuestInstanceStatusMessage(): error updating quest instance from server.", RxLog.ReportingMethod.LocalOnly);
                }

                // For each newly active quest: count it, fire the story event for story quests,
                // play its activation tutorial while the intro tutorials are unfinished, and queue
                // its intro conversation unless this is the login snapshot.
                if (inst.newlyActive)
                {
                    newlyActiveQuestsCount++;

                    if (questDefinitions[inst.questKey].IsStoryQuest())
                    {
                        EventManager.fire(new NewlyActiveQuestEvent(questInstances[inst.questKey]));
                    }
                    
                    if (!questDefinitions[inst.questKey].tutorialOnActivate.IsNullOrEmpty() && introTutorialsCompleted == false)
                    {
                        TutorialManager.Instance.PlayTutorial(questDefinitions[inst.questKey].tutorialOnActivate, true, inst.questKey);
                    }

                    if( questDefinitions[inst.questKey].autoShowIntroConvo && !msg.introTutorialStatus.isStatusAtLogin)
                    {
                        ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif( new AutoShowStoryConvoEvent( questDefinitions[ inst.questKey ].questIntroConvo, questInstances[ inst.questKey ] ));
                    }
                }

                // autoshow quest story?
                if (!inst.hasSeenStory && questDefinitions[inst.questKey].autoShowQuestInfo)
                {
                    var qInst = questInstances[ inst.questKey ];
                    ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif( new AutoShowStoryDialogEvent( qInst ) );
                }
            }

            foreach (string questKey in msg.completedInstances)
            {
                if (!(questDefinitions.ContainsKey(questKey) && questInstances.ContainsKey(questKey)))
                {
                    RxLog.Warning("Missing completed quest data for quest " + questKey, RxLog.ReportingMethod.LocalOnly);
                    continue;
                }

                questInstances[questKey].objectiveCount = questInstances[questKey].questInfo.questQuantity;
                questInstances[questKey].state = QuestInstanceState.Completed;

                if ( questDefinitions[ questKey ].IsStoryQuest())
                {
                   EventManager.fire( new UpdatedStoryQuestEvent( questInstances[ questKey ] ) );
                }

                if ( questDefinitions[ questKey ].autoShowQuestInfo ) {
                    var qInst = questInstances[ questKey ];
                    // The completed-quest dialog is queued with allowCancel false.
                    ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif( new AutoShowStoryDialogEvent( qInst, false ) );
                }

                if ( GameDataManager.questAchievementData.ContainsKey(questKey) )
                {
                    // Completed and rewarded quests that appear in questAchievementData report
                    // their achievement at 100 percent progress.
                    RumbleGPGServices.Instance.ReportAchievementProgress( GameDataManager.questAchievementData[questKey].GetStringWithDefault( "GPGAchievementID", string.Empty ), 100f );
                }
            }
            foreach (string questKey in msg.rewardedInstances)
            {
                if (!(questDefinitions.ContainsKey(questKey) && questInstances.ContainsKey(questKey)))
                {
                    RxLog.Warning("Missing rewarded quest data for quest " + questKey, RxLog.ReportingMethod.LocalOnly);
                    continue;
                }

                questInstances[questKey].objectiveCount = questInstances[questKey].questInfo.questQuantity;
                questInstances[questKey].state = QuestInstanceState.Rewarded;

                if ( questDefinitions[ questKey ].IsStoryQuest())
                {
                   EventManager.fire( new UpdatedStoryQuestEvent( questInstances[ questKey ] ) );
                }

                if ( GameDataManager.questAchievementData.ContainsKey(questKey) )
                {
                    RumbleGPGServices.Instance.ReportAchievementProgress( GameDataManager.questAchievementData[questKey].GetStringWithDefault( "GPGAchievementID", string.Empty ), 100f );
                }
            }

            cacheQuestsPerState();
        }

        public void OnDailyQuestResetMessage(RxQuest_DailyQuestResetMessage msg)
        {
            // Every "daily" quest goes back to NotStarted with a zero count; GetQuestsWithState
            // can later promote them again.
            foreach (KeyValuePair<string, QuestInstance> kvp in questInstances)
            {
                if (kvp.Value.questInfo.questType == "daily")
                {
                    kvp.Value.state = QuestInstanceState.NotStarted;
                    kvp.Value.objectiveCount = 0;
                }
            }

            cacheQuestsPerState();
        }

        public void OnQuestResetMessage(RxQuest_QuestResetMessage msg)
        {
            // Keys that are not known locally are ignored.
            foreach (string questKey in msg.questKeys)
            {
                if (questInstances.ContainsKey(questKey))
                {
                    questInstances[questKey].objectiveCount = 0;
                    questInstances[questKey].state = QuestInstanceState.NotStarted;
                }
            }
            cacheQuestsPerState();
        }

        public void DebugResetQuests()
        {
            RxDebug_ResetQuestsRequest req = new RxDebug_ResetQuestsRequest();

            // The callback does not check success, so the local reset happens even if the server
            // call failed. Each quest becomes NewlyActive if checkQuestPrereqs passes and
            // NotStarted otherwise. The prereq checks run in dictionary order and see the already
            // reset states of quests visited earlier in the loop.
            CommsManager.Instance.RequestServerResponse<RxDebug_ResetQuestsResponse>(req, 
                new CommsManagerNetMessageResponse<RxDebug_ResetQuestsResponse>((success, response) =>
            {

                // dont persist this since player may already be at a later state
                bool questTutorialShown = false;
                foreach (KeyValuePair<string, QuestInstance> kvp in questInstances)
                {
                    kvp.Value.objectiveCount = 0;
                    if (checkQuestPrereqs(kvp.Value))
                    {
                        kvp.Value.state = QuestInstanceState.NewlyActive;
                    }
                    else
                    {
                        kvp.Value.state = QuestInstanceState.NotStarted;
                    }

                    // Only the first activation tutorial found in the loop is played.
                    if (!questTutorialShown && !kvp.Value.questInfo.tutorialOnActivate.IsNullOrEmpty() && introTutorialsCompleted == false)
                    {
                        TutorialManager.Instance.PlayTutorial(kvp.Value.questInfo.tutorialOnActivate, false, kvp.Value.questInfo.questKey);
                        questTutorialShown = true;
                    }
                }

                cacheQuestsPerState();

            }));
        }

        bool updateLocalQuestInstance(RxQuest_QuestInstance serverInst)
        {
            bool stateWasUpdated = false;

            if (questInstances.ContainsKey(serverInst.questKey))
            {
                stateWasUpdated = true;

                QuestInstance clientInst = questInstances[serverInst.questKey];
                // Server status codes: "c" means Completed; "r" means Rewarded and plays the
                // completion tutorial for non-client quests, under the same intro-tutorial rule as
                // scoring; "I" means NotStarted with a zero count; a numeric string is the
                // objective count, with NewlyActive or Active depending on the flag; anything else
                // means Invalid. For example, "2" with newlyActive false gives a count of 2 and
                // the Active state.
                if (serverInst.questStatus == "c")
                {
                    clientInst.state = QuestInstanceState.Completed;
                }
                else if (serverInst.questStatus == "r")
                {
                    clientInst.state = QuestInstanceState.Rewarded;

                    if (!clientInst.questInfo.tutorialOnComplete.IsNullOrEmpty() && clientInst.questInfo.questType != "client")
                    {
                        if( !clientInst.questInfo.isIntroTutorial || !introTutorialsCompleted)
                            TutorialManager.Instance.PlayTutorial(clientInst.questInfo.tutorialOnComplete, true, clientInst.questInfo.questKey);
                    }
                }
                else if (serverInst.questStatus == "I")
                {
                    clientInst.state = QuestInstanceState.NotStarted;
                    clientInst.objectiveCount = 0;
                }
                else
                {
                    int odc = -1;
                    if (Int32.TryParse(serverInst.questStatus, out odc))
                    {
                        clientInst.objectiveCount = odc;
                        if (serverInst.newlyActive)
                        {
                            clientInst.state = QuestInstanceState.NewlyActive;
                        }
                        else
                        {
                            clientInst.state = QuestInstanceState.Active;
                        }
                    }
                    else
                    {
                        clientInst.state = QuestInstanceState.Invalid;
                        clientInst.objectiveCount = 0;
                    }
                }

                // Both flags are copied whatever the status code was.
                clientInst.newlyActive = serverInst.newlyActive;
                clientInst.hasSeenStory = serverInst.hasSeenStory;
            }

            // False only when the key has no local instance.
            return stateWasUpdated;
        }

        bool checkQuestPrereqs(QuestInstance inst)
        {
            // A quest passes when all of these hold: it is live, it is within its timespan, the
            // account level is at least prereqAccountLevel, every listed prereq quest is Rewarded,
            // and its flow ID matches the player's when both are set. Each check runs only while
            // ret is still true, but the prereq loop keeps going after a failure.
            bool ret = true;

            if (ret && !inst.questInfo.isLive)
            {
                ret = false;
            }

            if (ret && !inst.questInfo.IsActiveForTimespan())
            {
                ret = false;
            }

            if (ret && ClientAccountData.LocalPlayer.AccountLevel < inst.questInfo.prereqAccountLevel)
            {
                ret = false;
            }

            if (ret && !string.IsNullOrEmpty(inst.questInfo.prereqQuestComplete))
            {
                // Backslashes and spaces are removed before the split; for example "q1, q2"
                // becomes "q1" and "q2", and both must be Rewarded.
                string prereqQcClean = inst.questInfo.prereqQuestComplete.Replace( @"\", string.Empty).Replace(" ",string.Empty);
                string[] prereqQCList = prereqQcClean.Split(new char[] { ',' });
                foreach (string prereqQC in prereqQCList)
                {
                    if (questInstances.ContainsKey(prereqQC))
                    {
                        QuestInstance prereqInst = questInstances[prereqQC];
                        if (prereqInst.state != QuestInstanceState.Rewarded)
                        {
                            ret = false;
                        }
                    }
                    else
                    {
                        // A prereq key that is unknown is logged and keeps this quest from passing
                        // as long as the key stays missing.
                        Debug.LogError("Prereq for quest " + inst.questInfo.questKey + " does not exist: " + prereqQC);
                        ret = false;
                    }
                }
            }

            // The flow filter applies only when both the player's flow ID and the quest's flow ID
            // are non-empty.
            if(ret && !introTutorialFlowID.IsNullOrEmpty() && !inst.questInfo.tutorialFlowID.IsNullOrEmpty() && inst.questInfo.tutorialFlowID != introTutorialFlowID )
            {
                ret = false;
            }

            return ret;
        }

        void cacheQuestsPerState()
        {
            // The lists are cleared in place rather than replaced, so any list already returned by
            // GetQuestsWithStateCached picks up the new contents. A state that no longer has
            // quests keeps an empty list.
            questCountPerState.Clear();

            foreach(var listKvp in questsPerState)
            {
                listKvp.Value.Clear();
            }

            foreach(var questInst in questInstances.Values)
            {
                var state = questInst.state;
                int count = 0;

                if(questCountPerState.ContainsKey(state))
                {
                    count = questCountPerState[state];
                }

                count++;

                // Example: three quests in Active give questCountPerState[Active] = 3 after the
                // loop.
                questCountPerState[state] = count;

                if(!questsPerState.ContainsKey(state))
                {
                    questsPerState[state] = new List<QuestInstance>();
                }

                questsPerState[state].Add(questInst);

            }
        }

        public int GetQuestCountForState(QuestInstanceState state)
        {
            int ret = 0;
            // States with no quests give 0.
            if( questCountPerState.ContainsKey(state) )
            {
                ret = questCountPerState[state];
            }

            return ret;
        }

        /// <summary>
        /// Returns the live cached list itself, which the next cacheQuestsPerState refills. Unlike
        /// GetQuestsWithState, it does not filter by isLive or prereqs. A missing state gets an
        /// empty list that is stored in the cache.
        /// </summary>
        public List<QuestInstance> GetQuestsWithStateCached(QuestInstanceState state)
        {
            if(!questsPerState.ContainsKey(state))
            {
                questsPerState[state] = new List<QuestInstance>();
            }

            return questsPerState[state];
        }

        /// <summary>
        /// Without a player flow ID, a quest belongs if it has no flow or its flow is "legacy".
        /// With one, it belongs if it has no flow or the same flow. The key must exist, because the
        /// indexer throws otherwise.
        /// </summary>
        public bool QuestBelongsToPlayersTutorialFlow( string questkey )
        {
            if( introTutorialFlowID.IsNullOrEmpty() )
            {
                return questInstances[questkey].questInfo.tutorialFlowID.IsNullOrEmpty() || questInstances[questkey].questInfo.tutorialFlowID.Equals( "legacy" );
            }
            else
            {
                if( questInstances[questkey].questInfo.tutorialFlowID.IsNullOrEmpty() )
                {
                    return true;
                }
                else
                {
                    return questInstances[questkey].questInfo.tutorialFlowID.Equals( introTutorialFlowID );
                }
            }
        }

    }

    /// <summary>
    /// Fired for story quests whenever a status update changes their state.
    /// </summary>
    public class UpdatedStoryQuestEvent : EventManagerEvent
    {
        public QuestInstance questInstance;
        public UpdatedStoryQuestEvent( QuestInstance inst )
        {
            this.questInstance = inst;
        }
    }
    /// <summary>
    /// Fired by OnQuestInstanceStatusMessage when a story quest becomes newly active.
    /// </summary>
    public class NewlyActiveQuestEvent : EventManagerEvent
    {
        public QuestInstance questInstance;
        public NewlyActiveQuestEvent(QuestInstance inst)
        {
            this.questInstance = inst;
        }
    }
    /// <summary>
    /// Fired only after the server confirms a reward claim.
    /// </summary>
    public class QuestRewardsClaimedEvent : EventManagerEvent
    {
        public QuestInstance questInstance;
        public QuestRewardsClaimedEvent(QuestInstance inst)
        {
            this.questInstance = inst;
        }
    }

    public class AutoShowStoryDialogEvent : EventManagerEvent
    {
        public QuestInstance questInstance;
        public bool allowCancel = true;
        /// <summary>
        /// allowCancel defaults to true; the completed-quest path passes false.
        /// </summary>
        public AutoShowStoryDialogEvent(QuestInstance inst, bool allowCancel = true)
        {
            this.questInstance = inst;
            this.allowCancel = allowCancel;
        }
    }

    public class AutoShowStoryConvoEvent : EventManagerEvent
    {
        public QuestInstance questContext;
        public string convoID;
        /// <summary>
        /// convoID comes from the quest's questIntroConvo, and the quest is passed as the context.
        /// </summary>
        public AutoShowStoryConvoEvent( string convoID, QuestInstance context = null ) {
            this.convoID = convoID;
            this.questContext = context;
        }
    }
}
