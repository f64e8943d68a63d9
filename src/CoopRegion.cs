/*
 * Client-side model of a cooperative dungeon region, plus static helpers that create, join and
 * launch its multiplayer battles. Server region messages arrive through the constructor or
 * UpdateRegion, which refresh the floor counts and the coop task; JSON node lists are built or
 * merged into CoopNode objects. A session is either created by AttemptToCreateCoopGame or joined
 * by AttemptToJoinCoopGame. Both push the launch screen and, on a successful launch, call
 * BeginBattleStatic, whose server reply reaches BeginCoopMission on the region held in the local
 * player's world map. ReadyToStart is the callback given to the coop task so that the game-started
 * event fires and the waiting shield is released.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Matrix;
using Messages.coop;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class CoopRegion : DailyRegion
{
    /// <summary>
    /// Current coop task, or null when the server reports none. UpdateCoopTask, BeginCoopMission
    /// and EndCoopMission set it, and CheckForReplay reads it.
    /// </summary>
    public RxCoopTask coopTask { get; private set; }
    /// <summary>
    /// Number of floors the player has defeated. It drives which node indices IsNodePlayable
    /// accepts.
    /// </summary>
    public int _floorsDefeated
    {
        get;
        private set;
    }
    public int _floorsAttempted
    {
        get;
        private set;
    }

    /// <summary>
    /// The base constructor runs first. The floor counts and coop task are then read from the same
    /// coop-specific message.
    /// </summary>
    public CoopRegion(Messages.region.RxWorldMap_CoopRegion region) :
        base(region)
    {
        RefreshFloorsAttemptedDefeated(region.floorsAttempted, region.floorsDefeated);
        // UpdateCoopTask already assigns this.coopTask and returns that same reference, so this
        // assignment leaves the value unchanged.
        coopTask = UpdateCoopTask(region.coopTask);
    }

    public void RefreshFloorsAttemptedDefeated(int attempted, int defeated)
    {
        _floorsAttempted = attempted;
        _floorsDefeated = defeated;
    }

    /// <summary>
    /// Expects a RxWorldMap_CoopRegion message. The "as" cast gives null for any other type, and
    /// the next statements read its fields directly.
    /// </summary>
    public override void UpdateRegion(Messages.region.RxWorldMap_BaseServerRegion region)
    {
        base.UpdateRegion(region);
        var rgn = region as Messages.region.RxWorldMap_CoopRegion;

        RefreshFloorsAttemptedDefeated(rgn.floorsAttempted, rgn.floorsDefeated);
        coopTask = UpdateCoopTask(rgn.coopTask);
    }

    /// <summary>
    /// Keeps coopTask in step with the server message. A non-null message creates a task with no
    /// start callback when none exists, or updates the existing instance in place so every holder
    /// of that object sees the change. A null message drops the task. Returns the resulting task,
    /// or null.
    /// </summary>
    protected virtual RxCoopTask UpdateCoopTask(RxCoop_CoopTask coopTask)
    {
        if (!coopTask.isNull)
        {
            if (this.coopTask == null)
            {
                this.coopTask = new RxCoopTask(coopTask, null);
            }
            else
            {
                this.coopTask.UpdateTask(coopTask);
            }
        }
        else if (this.coopTask != null)
        {
            this.coopTask = null;
        }

        return this.coopTask;
    }

    /// <summary>
    /// Appends one CoopNode per entry of the "nodes" array. If the key is missing or the array is
    /// null, nothing is added.
    /// </summary>
    protected override void LoadNodesFromJson(JsonObject nodesJson)
    {
        if (nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null)
        {
            foreach (JsonObject jsonObject in nodesJson.GetJsonArray("nodes"))
            {
                _nodes.Add(new CoopNode(jsonObject));
            }
        }
    }

    /// <summary>
    /// Rebuilds the node list in the order the JSON gives. A node whose nodeID already exists is
    /// updated and reused as the same object, a new ID gets a fresh CoopNode, and IDs missing from
    /// the JSON are dropped. Without a "nodes" array, the list stays untouched.
    /// </summary>
    protected override void UpdateNodesFromJson(JsonObject nodesJson)
    {
        if (nodesJson.ContainsKey("nodes") && nodesJson.GetJsonArray("nodes") != null)
        {
            var newNodes = new List<BaseRiftNode>();
            foreach (JsonObject nodeLayout in nodesJson.GetJsonArray("nodes"))
            {
                var key = new RxGukey(nodeLayout.GetString("nodeID"));
                if (!_nodes.ContainsNodeWithID(key))
                {
                    newNodes.Add(new CoopNode(nodeLayout));
                }
                else
                {
                    var node = _nodes.GetNodeWithID(key);
                    node.UpdateNode(nodeLayout);
                    newNodes.Add(node);
                }
            }
            // Clearing the old list before replacing it also empties that list for any code that
            // still holds a reference to it.
            _nodes.Clear();
            _nodes = newNodes;
        }
    }

    /// <summary>
    /// Marks the region as raiding and creates the task with ReadyToStart as its callback. The
    /// callback is how the game-started event and the shield release happen once the task is ready.
    /// BeginBattleStatic calls this after the server accepts the begin request.
    /// </summary>
    public void BeginCoopMission(RxCoop_CoopTask newCoopTask)
    {
        if (raidTask != null)
        {
            RxLog.Warning("Begin raid task: previous raid task exists", RxLog.ReportingMethod.LocalAndRemote, true, null);
        }
        regionState = Messages.region.RxWorldMap_ServerRegionState.RiftRegionRaiding;
        coopTask = new RxCoopTask(newCoopTask, ReadyToStart);
    }
    /// <summary>
    /// Fires the coop start event, then releases the waiting shield only if one is active.
    /// CheckForReplay requests that shield before restarting a replay.
    /// </summary>
    public static void ReadyToStart()
    {
        EventManager.fire(new CoopDungeonGameOfficiallyStarted());
        if (ScreenDirector.Director.IsWaitingShieldActive)
        {
            ScreenDirector.Director.ReleaseWaitingShield();
        }
    }


    /// <summary>
    /// With no task, this only logs a warning and leaves regionState unchanged. Otherwise the
    /// region moves to the rewards-claimed state and the task is dropped.
    /// </summary>
    public void EndCoopMission()
    {
        if (coopTask == null)
        {
            RxLog.Warning("EndCoopMission: missing coop task", RxLog.ReportingMethod.LocalAndRemote, true, null);
            return;
        }

        regionState = Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed;
        coopTask = null;
    }

    public override List<Difficulty> GetDifficulties()
    {
        // Coop does not have difficulties
        return null;
    }

    public override void SetRegionLevel(int level)
    {
        if (level != this.regionLevel)
        {
            this.regionLevel = level;
        }
    }

    /// <summary>
    /// Ignores nodeKey. Every coop node costs the game-defs value "coop_dungeon_energy_cost", or 2
    /// when that entry is absent.
    /// </summary>
    public override int EnergyCostForNodeKey(string nodeKey)
    {
        return GameDataManager.gameDefs.GetInt("coop_dungeon_energy_cost", 2);
    }

    /// <summary>
    /// Compares the node's position in _nodes with GetHighestPlayableNodeIndex. For example, with 3
    /// floors defeated, the nodes at indices 0 through 3 are playable and index 4 is not.
    /// </summary>
    public override bool IsNodePlayable(RxGukey nodeID)
    {
        //we want to add 1, because completing all defeated means we can play the next one
        var progressIndex = this._nodes.FindIndex((n) => n.nodeID == nodeID);
        var isPlayable = progressIndex <= GetHighestPlayableNodeIndex();
        return isPlayable;
    }
    /// <summary>
    /// Evaluates to _floorsDefeated. That is the index of the first undefeated node, one past
    /// GetHighestDefeatedNodeIndex.
    /// </summary>
    public int GetHighestPlayableNodeIndex()
    {
        return this._floorsDefeated - 1 + 1;
    }
    /// <summary>
    /// Index of the last defeated node. It is -1 when no floor has been defeated.
    /// </summary>
    public int GetHighestDefeatedNodeIndex()
    {
        return this._floorsDefeated - 1;
    }
    /// <summary>
    /// Evaluates to _floorsAttempted.
    /// </summary>
    public int GetFloorsAttempted()
    {
        return this._floorsAttempted - 1 + 1;
    }

    public override bool IsAlwaysActive()
    {
        return GameDataManager.dailyRegionsData[regionKey].GetBoolWithDefault("alwaysActive", false);
    }

    public override string GetCurrencyOverride()
    {
        return GameDataManager.dailyRegionsData[regionKey].GetStringWithDefault("currency_override", string.Empty);
    }

    /// <summary>
    /// Schedule entry for a coop dungeon, built from one CSV row by CoopDungeonDataFromRow.
    /// </summary>
    public class CoopDungeonData
    {
        public string id;
        public List<string> timespanKeys;

        public CSVDataRow row;

        /// <summary>
        /// Returns the single timespan key that contains the current client time, or null if none
        /// does. SingleOrDefault throws if more than one key matches at the same moment.
        /// </summary>
        public string GetCurrentTimespanKey()
        {
            return timespanKeys.SingleOrDefault((e) => GameDataManager.IsTimeWithinTimespan(ClientTime.CurrentTime(), e));
        }

        /// <summary>
        /// Returns the first key, in list order, for which GetNextTimespanStart gives something
        /// other than DateTime.MaxValue, or null if there is none.
        /// </summary>
        public string GetNextActiveTimespanKey()
        {
            return timespanKeys.FirstOrDefault((e) => GameDataManager.GetNextTimespanStart(ClientTime.CurrentTime(), e) != System.DateTime.MaxValue);
        }
    }

    /// <summary>
    /// Lazily builds the set of screen keys that CheckValidScreen accepts, and keeps it in the
    /// static backing field below.
    /// </summary>
    private static HashSet<string> _allowedCoopScreens
    {
        get
        {
            if(__allowedCoopScreens.IsNull())
            {
                __allowedCoopScreens = new HashSet<string>
                {
                    "WorldMap",
                    "Outpost",
                    "GuildMain"
                };
            }

            return __allowedCoopScreens;
        }
    }

    private static HashSet<string> __allowedCoopScreens;

    /// <summary>
    /// Asks the server to join the session led by senderKey. On a successful reply it pushes the
    /// launch screen, initialised with the session state and its mission XML. Every failure path
    /// shows a dialog: no response, a server refusal, a failed launch, or an unknown region or
    /// node.
    /// </summary>
    public static void AttemptToJoinCoopGame(RxGukey senderKey)
    {
        var req = new Messages.multiplayer.RxMultiplayer_JoinMultiplayerWithLeaderRequest();
        req.leaderGukey = senderKey;
        CommsManager.Instance.RequestServerResponse(
            req,
            new CommsManagerNetMessageResponse<Messages.multiplayer.RxMultiplayer_MultiplayerSessionReadyResponse>(
                (receivedResponse, resp) =>
                {
                    if (receivedResponse)
                    {
                        if(resp.success)
                        {
                            ScreenDirector.Director.PushScreenWithKey("MissionLaunchCoop2VBoss", (controller) =>
                            {
                                var controllerComplete = (MissionLaunch2VBossScreenController)controller;

                                // The launch callback rebuilds context from the session metadata.
                                // regionKey and nodeKey come from the metadata, are resolved
                                // against the local world map, and then are passed to
                                // BeginBattleStatic.
                                controllerComplete.Initialize(resp.state, resp.state.missionXML,
                                // check response
                                (missionLaunchSuccess, missionLaunchResponse) =>
                                {

                                    if (missionLaunchSuccess)
                                    {
                                        // get region and node
                                        string rk = missionLaunchResponse.metaData.GetString("regionKey");
                                        string nk = missionLaunchResponse.metaData.GetString("nodeKey");


                                        var coopRegion = ClientAccountData.LocalPlayer.worldMap.GetCoopRegionForKey(rk);
                                        // A region key that the local world map cannot resolve
                                        // ends the flow with a logged error and a dialog, and no
                                        // battle begins.
                                        if (coopRegion == null)
                                        {
                                            RxLog.Error("No region for Coop Battle", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
                                            { { "regionKey", rk } });

                                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("coop_dungeon_err_cant_find_region"), true);
                                            return;
                                        }
                                        var node = coopRegion.GetNodeForKey(nk);
                                        if (node == null)
                                        {
                                            RxLog.Error("No node for Coop Battle", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
                                            { { "nodeKey", nk } });

                                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("coop_dungeon_err_cant_find_node"), true);
                                            return;
                                        }


                                        BeginBattleStatic(missionLaunchResponse, coopRegion, node as CoopNode);
                                    }
                                    else
                                    {
                                        // display the error
                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("coop_dungeon_err_fail_mission_launch", missionLaunchResponse.confirmFailReasonStr), true);
                                        RxLog.Error("CoopNodeVis got a failed mission launch:" + missionLaunchResponse.confirmFailReasonStr);
                                    }

                                }, resp.state.metaData);


                            });
                        }
                        else
                        {
                             BasicDialogPresenter.PresentDefaultBasicDialog("label_error",
                                 GameDataManager.getLocalizedString(resp.failReasonStr),
                                 null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false);
                        }
                    }
                    else
                    {
                      BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("coop_dungeon_err_no_resp_from_mp_server"), true);
                    }
                }), requestsTapShield: true, timeout: 10f);
    }

    /// <summary>
    /// Creates a "2vb" multiplayer session for the given node. The metadata carries the region key,
    /// the node key and a fresh random chat room key. On success the launch screen is pushed and a
    /// multiplayer invite with the difficulty is posted to guild chat.
    /// </summary>
    public static void AttemptToCreateCoopGame(CoopRegion _activeRegion, CoopNode _activeNode, int _currentDifficulty)
    {
        var metaData = new JsonObject();
        metaData.PutString("regionKey", _activeRegion.regionKey);
        metaData.PutString("nodeKey", _activeNode.nodeKey);
        metaData.PutString("chatRoomKey", RxGukey.NewRandom().ToString());

        Messages.multiplayer.RxMultiplayer_StartMultiplayerRequest req = new Messages.multiplayer.RxMultiplayer_StartMultiplayerRequest();
        req.gameType = "2vb";
        req.metaData = metaData.ToString();
        req.missionXML = _activeNode.missionFileName;

        CommsManager.Instance.RequestServerResponse(
            req,
            new CommsManagerNetMessageResponse<Messages.multiplayer.RxMultiplayer_MultiplayerSessionReadyResponse>(
                (receivedResponse, resp) =>
                {
                    if (receivedResponse)
                    {
                        if (resp.success)
                        {
                            ScreenDirector.Director.PushScreenWithKey("MissionLaunchCoop2VBoss", (controller) =>
                            {
                                var controllerComplete = (MissionLaunch2VBossScreenController)controller;

                                // Unlike the join path, the mission XML and metadata come from the
                                // request just built, and the battle begins with the region and
                                // node passed in rather than looked up.
                                controllerComplete.Initialize(resp.state, req.missionXML,
                                // check response
                                (missionLaunchSuccess, missionLaunchResponse) =>
                                {

                                    if (missionLaunchSuccess)
                                    {
                                        BeginBattleStatic(missionLaunchResponse, _activeRegion, _activeNode);
                                    }
                                    else
                                    {
                                        // display the error
                                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("coop_dungeon_err_fail_mission_launch", missionLaunchResponse.confirmFailReasonStr), true);
                                        RxLog.Error("CoopNodeVis got a failed mission launch:" + missionLaunchResponse.confirmFailReasonStr);
                                    }

                                }, req.metaData);


                            });

                            // The invite is sent as soon as the push is requested, independent of
                            // when the screen callback later runs.
                            ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(
                                    ChatSpecialEvent.FactorySpecialEventForMultiplayerInvite(
                                        ClientAccountData.LocalPlayer.AccountName,
                                        ClientAccountData.LocalPlayer.NorlarioGukey.ToString(),
                                        _currentDifficulty)
                                    );
                        }
                        else if (resp.failReasonStr == "multiplayer_err_disabled_by_dynamic_config")
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("multiplayer_err_disabled_by_dynamic_config_title"),
                                GameDataManager.getLocalizedString("multiplayer_err_disabled_by_dynamic_config_msg"),
                                null, false,
                                "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false);
                        }
                        else
                        {
                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage(resp.failReasonStr), true);
                        }
                    }
                    else
                    {
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("coop_dungeon_err_no_resp_from_mp_server"), true);
                    }
                }), requestsTapShield: true, timeout: 10f);
    }

    /// <summary>
    /// Sends the begin request built from the launch screen's choices: airship, heroes, leader and
    /// ally teams. On success, the region stored in the local world map, looked up again by ID,
    /// enters BeginCoopMission.
    /// </summary>
    public static void BeginBattleStatic(CoopLaunchScreenResult missionLaunchResponse, CoopRegion _activeRegion, CoopNode _activeNode)
    {
        CommsManager.Instance.RequestServerResponse(
           new RxCoop_BeginCoopRequest()
           {
               regionID = _activeRegion.regionID,
               nodeID = _activeNode.nodeID,
               airshipID = missionLaunchResponse.selectedAirshipID,
               characterIDs = missionLaunchResponse.selectedHeroIDs,
               leaderID = missionLaunchResponse.leaderKey,
               teams = missionLaunchResponse.allyTeams
           },
           new CommsManagerNetMessageResponse<RxCoop_BeginCoopResponse>((receivedResponse, response) =>
           {
               if (receivedResponse)
               {
                   if (response.success)
                   {
                       DebugOverlayX.DOXManager.AddTextToType(DebugOverlayX.DOXType.coop, "begin battle", isRepeating: true, setup: new DebugOverlayX.DOXManager.TextSetup()
                       {
                           rect = new UnityEngine.Rect(0, 0, 500, 500),
                           textSize = 10,
                           fadeOutTime = 10
                       });

                       // update client data
                       CoopRegion _coopRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_activeRegion.regionID) as CoopRegion;
                       _coopRegion.BeginCoopMission(response.coopTask);

                   }
                   else
                   {
                       RxLog.Error("WorldMapScreenController got a failed RxMission_BeginNodeMissionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
                        {{"failReasonStr", response.failReasonStr }}
                       );
                       BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage(response.failReasonStr), true);
                   }
               }
               else
               {
                   BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("coop_dungeon_err_no_resp_from_mp_server"), true);
               }
           }), requestsTapShield: true, timeout: 10);
    }

    /// <summary>
    /// Scans regions in order and handles only the first one whose task is in ReplayCompleted. It
    /// returns true as soon as the restart dialog is shown, before the player answers. Confirming
    /// pops the dialog, raises the waiting shield and restarts the replay, with ReadyToStart later
    /// releasing the shield.
    /// </summary>
    public static bool CheckForReplay(List<CoopRegion> regions)
    {
        foreach(var region in regions)
        {
            if(region.coopTask != null &&
                region.coopTask.GetCoopState() == RxCoop_CoopState.ReplayCompleted)
            {
                var title = "restart_coop_replay_title";
                var mainText = "restart_coop_replay_msg";

                BasicDialogPresenter.PresentDefaultBasicDialog(title, mainText, 
                    (controller) => {
                        controller.onDialogConfirmed.AddListener((screenDialog) =>
                        {
                            ScreenDirector.Director.PopDialog();

                            ScreenDirector.Director.RequestWaitingShield(true);
                            region.coopTask.OnRestartReplay(ReadyToStart);
                        });
                                                
                    },
                    false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Coop counts as unlocked only when the story region named in game defs exists and its
    /// completed difficulties include the difficulty named in game defs. The locked dialog appears
    /// only when the check fails and showDialog is true.
    /// </summary>
    public static bool CheckForStoryUnlock(bool showDialog = true)
    {
        var unlockStoryKey = "coop_dungeon_unlockedStoryKey";
        var unlockStoryDiffKey = "coop_dungeon_unlockedStoryDiff";

        bool unlocked = false;
        StoryRegion readStory = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(GameDataManager.gameDefs.GetString(unlockStoryKey));
        if (readStory != null)
        {
            if (readStory.completedDifficulties.Contains(GameDataManager.gameDefs.GetString(unlockStoryDiffKey)))
                unlocked = true;
        }

        if (!unlocked && showDialog)
        {
            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_coop_locked_title"),
                GameDataManager.getLocalizedString("worldmap_coop_locked_desc"),
                 null,
                     false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false);
        }

        return unlocked;
    }

    /// <summary>
    /// forceValid short-circuits the check, so the current screen is not read at all. Otherwise the
    /// current screen key must be in the allowed set, or an error dialog is shown.
    /// </summary>
    public static bool CheckValidScreen(bool forceValid = false)
    {
        var validScreen = forceValid || _allowedCoopScreens.Contains(ScreenDirector.Director.currentScreen.ScreenKey);
        if(!validScreen)
        {
            BasicDialogPresenter.PresentDefaultBasicCloseDialog("label_error", "coop_dungeon_cannot_enter_from_this_screen_msg", null,
                false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false);
        }
        return validScreen;
    }

    public static void SendMultiplayerRoomStatusChange(int nPlayers)
    {
        // The player count is appended to a fixed prefix. For example, 3 gives
        // "multiplayer_room_status_change_players_is_now_3".
        var msg = "multiplayer_room_status_change_players_is_now_" + nPlayers;
        ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(
                   ChatSpecialEvent.FactorySpecialEventForMultiplayerRoomStatus(
                       ClientAccountData.LocalPlayer.AccountName,
                       ClientAccountData.LocalPlayer.NorlarioGukey.ToString(),
                       nPlayers,
                       msg
                       )
                );
    }

    /// <summary>
    /// Returns the first coop dungeon row, in the dictionary's enumeration order, that has a
    /// timespan active now. If none has, it returns false with ret set to null.
    /// </summary>
    public static bool TryGetCurrentCoopDungeonData(out CoopDungeonData ret)
    {
        foreach(var row in GameDataManager.coopDungeonData.Values)
        {
            var cur = CoopDungeonDataFromRow(row);
            if(!cur.GetCurrentTimespanKey().IsNullOrEmpty())
            {
                ret = cur;
                return true;
            }
        }

        ret = null;
        return false;
    }

    /// <summary>
    /// Same scan as TryGetCurrentCoopDungeonData, but a row qualifies when GetNextActiveTimespanKey
    /// finds any key.
    /// </summary>
    public static bool TryGetNextCoopDungeonData(out CoopDungeonData ret)
    {
        foreach (var row in GameDataManager.coopDungeonData.Values)
        {
            var cur = CoopDungeonDataFromRow(row);
            if (!cur.GetNextActiveTimespanKey().IsNullOrEmpty())
            {
                ret = cur;
                return true;
            }
        }

        ret = null;
        return false;
    }

    /// <summary>
    /// Splits "timespans" on commas with no trimming. For example, "a,b" gives ["a", "b"], while
    /// "a, b" gives ["a", " b"].
    /// </summary>
    public static CoopDungeonData CoopDungeonDataFromRow(CSVDataRow row)
    {
        var ret = new CoopDungeonData()
        {
            id = row.GetStringWithDefault("id"),
            timespanKeys = new List<string>(row.GetStringWithDefault("timespans").Split(',')),
            row = row
        };

        return ret;
    }
}
