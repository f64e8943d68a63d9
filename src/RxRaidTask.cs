/*
 * Runs one raid on the client: it holds the server's raid task and its time-ordered segments, and
 * can simulate the raid's battles locally and report the results. When the raid is Active and not
 * yet precomputed, it filters the participants to heroes the local player owns, loads any missing
 * mission XML, simulates one segment at a time through the mission manager, and sends the
 * collected results back to the server. Each server reply to a precompute, stop or speed-up
 * request is passed into UpdateTask, which refreshes state and notifies listeners. Ending a raid
 * may first need inventory space and a guild leaderboard score. Most time-based queries use the
 * stop date as "now" once the raid is Stopped or Ended.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Replay;
using Messages.currency;
using Messages.equipment;
using Messages.mission;
using Messages.raid;
using Messages.task;
using System;
using System.Collections.Generic;

public class RxRaidTask : RxTask
{
    /// <summary>
    /// Filled in the constructor as separate copies of the start XP and level lists, so changing
    /// them never alters heroStartXPs or heroStartLevels; no code in this class changes them
    /// afterwards.
    /// </summary>
    public List<long> heroLastShownXPs;
    public List<int> heroLastShownLevels;

    public RxGukey regionID { get; protected set; }
    public RxWorldMap_RaidState raidState { get; protected set; }
    /// <summary>
    /// Once the raid is Stopped or Ended, several queries use this as the reference time instead of
    /// the client clock.
    /// </summary>
    protected DateTime _stoppedDate;
    /// <summary>
    /// This is the same list object the server task carried; UpdateTask overwrites fields of these
    /// segment objects in place instead of replacing the list.
    /// </summary>
    protected List<RxWorldMap_RaidTaskSegment> _segments;
    protected int _maxSegments;
    protected string _nodeKey;
    public List<long> heroStartXPs { get; protected set; }
    public List<int> heroStartLevels { get; protected set; }
    public RaidTaskUpdatedDelegate updateDelegate;
    public RaidTaskUpdatedDelegate endRaidDelegate;

    /// <summary>
    /// UpdateTask starts a precompute only in NONE, PrecomputeRaid sets PRECOMPUTING, and a
    /// successful server reply to SendRaidResults sets COMPLETE.
    /// </summary>
    protected PrecomputeState _precomputeState;

    /// <summary>
    /// The divisor in GetPrecomputeProgress never drops below this; the subclasses also use it as
    /// the most segments they actually simulate.
    /// </summary>
    public static readonly int MAXIMUM_BATTLES_TO_SIM = 5;
    /// <summary>
    /// Number of simulations allowed to run at once; with 1, segments are simulated strictly one
    /// after another.
    /// </summary>
    protected int _maxBattles = 1;
    /// <summary>
    /// Maps a mission file name to the nodes waiting for that file. Entries are removed as files
    /// arrive, and an empty map means every needed file is loaded.
    /// </summary>
    protected Dictionary<string, List<BaseRiftNode>> _requiredMissionFiles;
    /// <summary>
    /// Index of the next segment to hand to a simulation; it also counts how many segments have
    /// been dispatched so far.
    /// </summary>
    protected int _nextBattleIndex;
    protected List<MissionInstance> _activeBattles;
    protected List<RxGukey> _characterIDs;
    protected List<int> _attackOrder;

    protected List<RxMission_MissionResultInfo> _raidResults;

    /// <summary>
    /// Cache for GetCurrentSegment. It starts at 0 and only ever increases.
    /// </summary>
    protected int _currentSegment;

    public enum PrecomputeState
    {
        NONE,
        PRECOMPUTING,
        COMPLETE
    }

    public delegate void RaidTaskUpdatedDelegate();

    public RxRaidTask(RxWorldMap_RaidTask task) : base(task)
    {
        this.raidState = task.raidState;

        if(!task.nodeKey.IsNullOrEmpty())
        {
            _nodeKey = task.nodeKey;
        }

        _segments = task.segments;

        this._stoppedDate = task.stoppedDate;
        this._maxSegments = task.maxSegments;

        this.heroStartXPs = task.heroStartXPs;
        this.heroStartLevels = task.heroStartLevels;

        // New lists are made here so that the "last shown" values can change without touching the
        // start values.
        heroLastShownXPs = new List<long>(task.heroStartXPs);
        heroLastShownLevels = new List<int>(task.heroStartLevels);

        this.regionID = task.regionID;

        _attackOrder = task.attackOrder;

        // Only an Active raid is simulated. If the local player is not initialized yet, the
        // precompute waits for PlayerDidLoginMessage.
        if(raidState == RxWorldMap_RaidState.Active)
        {
            _precomputeState = PrecomputeState.NONE;

            //This will probably fail because the player isn't done loading yet, but sometimes not.
            if (ClientAccountData.IsLocalPlayerInitialized)
            {
                PrecomputeRaid();
            }
            else
            {
                EventManager.addListener<PlayerDidLoginMessage>(OnPlayerLoggedIn);
            }
        }
    }

    /// <summary>
    /// Segments are matched by index, so _segments must hold at least as many entries as
    /// task.segments. Updating in place means any code holding a segment object sees the new
    /// result, rewards and dates.
    /// </summary>
    public void UpdateTask(RxWorldMap_RaidTask task)
    {
        this.raidState = task.raidState;

        this._stoppedDate = task.stoppedDate;

        //heroes don't change

        //if segments got updated, they may now have results
        for(int n = 0; n < task.segments.Count; n++)
        {
            _segments[n].nodeID = task.segments[n].nodeID;
            _segments[n].result = task.segments[n].result;
            _segments[n].rewards = task.segments[n].rewards;
            _segments[n].beginDate = task.segments[n].beginDate;
            _segments[n].endDate = task.segments[n].endDate;
            _segments[n].ticket = task.segments[n].ticket;
            _segments[n].lastStage = task.segments[n].lastStage;
        }

        // The NONE check keeps a precompute that is running or finished from starting again when
        // later server updates arrive.
        if(raidState == RxWorldMap_RaidState.Active && _precomputeState == PrecomputeState.NONE)
        {
            //This will probably fail because the player isn't done loading yet, but sometimes not.
            if (ClientAccountData.IsLocalPlayerInitialized)
            {
                PrecomputeRaid();
            }
            else
            {
                EventManager.addListener<PlayerDidLoginMessage>(OnPlayerLoggedIn);
            }
        }

        // Listeners are told after every update, including replies to precompute, stop and
        // speed-up requests.
        if (updateDelegate != null)
        {
            updateDelegate();
        }
    }

    /// <summary>
    /// The listener is removed first so it runs once per subscription. The Active state is checked
    /// again because it may have changed while waiting for login.
    /// </summary>
    protected void OnPlayerLoggedIn(PlayerDidLoginMessage msg)
    {
        EventManager.removeListener<PlayerDidLoginMessage>(OnPlayerLoggedIn);

        if (raidState == RxWorldMap_RaidState.Active)
        {
            PrecomputeRaid();
        }
    }

    /// <summary>
    /// Resets all precompute bookkeeping, then keeps only the participant IDs the local player
    /// actually has as heroes. Control then moves to PrecomputeMissionXMLs.
    /// </summary>
    protected virtual void PrecomputeRaid()
    {
        _precomputeState = PrecomputeState.PRECOMPUTING;

        _raidResults = new List<RxMission_MissionResultInfo>();
        _activeBattles = new List<MissionInstance>();
        _nextBattleIndex = 0;

        _characterIDs = new List<RxGukey>();

        foreach (RxGukey id in _participantIds)
        {
            if (ClientAccountData.LocalPlayer.checkHeroIDExists(id))
            {
                _characterIDs.Add(id);
            }
        }

        PrecomputeMissionXMLs();
    }

    /// <summary>
    /// Groups the nodes whose mission XML is empty by file name, so each file is requested only
    /// once. For example, two segments on nodes that share the unloaded file A, plus one segment
    /// whose node is already loaded, give one key A with two nodes.
    /// </summary>
    protected virtual void PrecomputeMissionXMLs()
    {
        BaseRiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(regionID);

        _requiredMissionFiles = new Dictionary<string, List<BaseRiftNode>>();

        for(int n = 0; n < _segments.Count; n++)
        {
            BaseRiftNode node = region.GetNodeByID(_segments[n].nodeID);
            string fileName = node.missionFileName;

            //For now, take missionXMLString to mean it has been loaded already, but this may need to change with future story changes
            //If nodes get it, we need to make sure they all get it
            if (string.IsNullOrEmpty(node.missionXMLString))
            {
                if (_requiredMissionFiles.ContainsKey(fileName))
                {
                    _requiredMissionFiles[fileName].Add(node);
                }
                else
                {
                    List<BaseRiftNode> nodes = new List<BaseRiftNode>();
                    nodes.Add(node);
                    _requiredMissionFiles[fileName] = nodes;
                }
            }
        }

        // If nothing needs loading, battles start right away in the same call.
        if (_requiredMissionFiles.Count > 0)
        {
            GameDataManager.LoadMissionXMLs(new List<string>(_requiredMissionFiles.Keys), OnRecievedMissionXML);
        }
        else
        {
            PrecomputeBattles();
        }
    }

    /// <summary>
    /// Each arriving file is handed to every node waiting for it. Battles start only when the last
    /// outstanding file arrives and the map becomes empty.
    /// </summary>
    protected virtual void OnRecievedMissionXML(string missionName, string missionXMLString)
    {
        foreach (RiftNode node in _requiredMissionFiles[missionName])
        {
            node.SetMissionXMLString(missionXMLString);
        }

        _requiredMissionFiles.Remove(missionName);

        if (_requiredMissionFiles.Count == 0)
        {
            PrecomputeBattles();
        }
    }

    /// <summary>
    /// Keeps up to _maxBattles simulations running, and each completion calls back here. For
    /// example, with 3 segments and one battle at a time: segment 0 is dispatched; its completion
    /// dispatches 1, then 2; after 2 completes, the loop adds nothing and the active list is empty,
    /// so results are sent. With no segments, an empty result list is sent at once.
    /// </summary>
    protected virtual void PrecomputeBattles()
    {
        if (raidState == RxWorldMap_RaidState.Active)
        {
            BaseRiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(regionID);

            while (_nextBattleIndex < _segments.Count && _activeBattles.Count < _maxBattles)
            {
                BaseRiftNode node = region.GetNodeByID(_segments[_nextBattleIndex].nodeID);
                // The final argument is true only for the first segment.
                MissionInstance instance = ClientAccountData.LocalPlayer.MissionManager.SimulateCombat(_characterIDs, node.nodeID, regionID, node.nodeKey, node.missionXMLString, _attackOrder, OnMissionComplete, _nextBattleIndex == 0);
                _activeBattles.Add(instance);

                _nextBattleIndex++;
            }

            if (_activeBattles.Count == 0)
            {
                SendRaidResults();
            }
        }
    }

    /// <summary>
    /// Results are matched to running simulations by ticket. The loop breaks right after Remove,
    /// because continuing a foreach over a list changed during enumeration would throw. A result
    /// with no matching ticket is dropped, but the next battle is still attempted.
    /// </summary>
    protected virtual void OnMissionComplete(RxMission_MissionResultInfo resultInfo)
    {
        if (raidState == RxWorldMap_RaidState.Active)
        {
            foreach (MissionInstance instance in _activeBattles)
            {
                if (resultInfo.ticket == instance.missionInfo.ticketID)
                {
                    _raidResults.Add(resultInfo);
                    _activeBattles.Remove(instance);
                    break;
                }
            }

            PrecomputeBattles();
        }
    }

    /// <summary>
    /// On success, COMPLETE is set before UpdateTask so the NONE check there cannot restart the
    /// precompute. On failure the state stays PRECOMPUTING, so later updates do not retry
    /// automatically.
    /// </summary>
    protected virtual void SendRaidResults()
    {
        if (raidState == RxWorldMap_RaidState.Active)
        {
            RxWorldMap_RaidCompletePrecomputeRequest request = new RxWorldMap_RaidCompletePrecomputeRequest();
            request.regionID = regionID;
            request.results = _raidResults;

            CommsManager.Instance.RequestServerResponse<RxWorldMap_RaidCompletePrecomputeResponse>(request,
                delegate (bool receivedResponse, RxWorldMap_RaidCompletePrecomputeResponse response)
                {
                    if(receivedResponse)
                    {
                        if(response.success)
                        {
                            _precomputeState = PrecomputeState.COMPLETE;
                            UpdateTask(response.raidTask);
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("RaidTask got a failed RxWorldMap_RaidCompletePrecomputeRequest: " + response.failReasonStr);

                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
                        }
                    }
                    else
                    {
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_serverfailedrespond"));
                    }
                }, false, 10f);
        }
    }

    /// <summary>
    /// An Active raid is never complete. Stopped or Ended raids are always complete. Any other
    /// state becomes complete once the clock reaches the last segment's end date.
    /// </summary>
    public override bool IsComplete()
    {
        return raidState != RxWorldMap_RaidState.Active && (raidState == RxWorldMap_RaidState.Stopped || raidState == RxWorldMap_RaidState.Ended || ClientTime.CurrentTime() >= CompleteDate());
    }

    /// <summary>
    /// Completing the task stops the raid without the tap-shield flag.
    /// </summary>
    public override void CompleteTask()
    {
        StopRaid(false);
    }

    /// <summary>
    /// Does nothing for a completed raid. On success it clears replays of unfinished battles, stops
    /// the region, applies the server's task, ends the raid at once if there is nothing to collect,
    /// and shuts down local simulations.
    /// </summary>
    public void StopRaid(bool tapShield)
	{
		if (!IsComplete())
		{
            RxWorldMap_StopRaidRegionRequest request = new RxWorldMap_StopRaidRegionRequest();

            request.regionID = this.regionID;

            CommsManager.Instance.RequestServerResponse<RxWorldMap_StopRaidRegionResponse>(request,
                delegate (bool receivedResponse, RxWorldMap_StopRaidRegionResponse response)
                {
                    if(receivedResponse)
                    {
                        if(response.success)
                        {
                            DateTime now = ClientTime.CurrentTime();
                            foreach (RxWorldMap_RaidTaskSegment s in _segments)
                            {
                                // A segment with a ticket whose end date is still ahead will not
                                // finish, so its replay entry is removed.
                                if (s.ticket != default(RxGukey) && s.endDate > now)
                                {
                                    ReplayManager.instance.DeleteEntry(s.ticket.ToString());
                                }
                            }

                            BaseRiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(regionID);
                            region.StopRaid();

                            UpdateTask(response.raidTask);

                            // With no victorious finished segment there are no rewards to confirm,
                            // so the raid is ended immediately.
                            if (!HasRewards())
                            {
                                EndRaid();
                            }

                            if (_activeBattles != null && _activeBattles.Count > 0)
                            {
                                foreach (MissionInstance instance in _activeBattles)
                                {
                                    if (!instance.HasShutDown())
                                    {
                                        instance.Shutdown();
                                    }
                                }
                            }
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("RaidTask got a failed RxWorldMap_RaidRegionCancelResponse: " + response.failReasonStr);

                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
                        }
                    }
                    else
                    {
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_serverfailedrespond"));
                    }
                }, tapShield);
        }
	}

    /// <summary>
    /// Acts only on a completed raid. sellInfos names segments whose item rewards are being sold,
    /// so those segments need no inventory slot.
    /// </summary>
    public void EndRaid(List<RxWorldMap_RaidItemSellInfoRecord> sellInfos = null)
    {
        if(IsComplete())
        {
            List<int> sellInfoIndexes = new List<int>();

            if (sellInfos != null)
            {
                for(int n = 0; n < sellInfos.Count; n++)
                {
                    sellInfoIndexes.Add(sellInfos[n].segmentIndex);
                }
            }

            int emptySlotsNeeded = 0;
            // Counts segments that ended before the stop date and carry jewel or equipment rewards
            // not being sold. For example, if segments 0–2 ended before the stop, 1 and 2 have
            // equipment, and sellInfos covers index 2, then one empty slot is needed.
            for (int n = 0; n < _segments.Count; n++)
            {
                if (_segments[n].endDate < _stoppedDate)
                {
                    if (_segments[n].rewards.jewelRewards.Count > 0 || _segments[n].rewards.equipmentRewards.Count > 0)
                    {
                        if (!sellInfoIndexes.Contains(n))
                        {
                            emptySlotsNeeded++;
                        }
                    }
                }
                else
                {
                    // The scan stops at the first segment that had not ended by the stop date,
                    // which relies on the segments being ordered by time.
                    break;
                }
            }

            // When no slots are needed, the capacity check and any purchase are skipped entirely.
            if (emptySlotsNeeded == 0 || RiftNodeController.CheckAndBuyInventoryCapacity(emptySlotsNeeded, _segments))
            {
                RxWorldMap_RaidRegionEndConfirmedRequest req = new RxWorldMap_RaidRegionEndConfirmedRequest();
                req.regionID = this.regionID;

                if(sellInfos != null)
                {
                    req.sellInfos = sellInfos;
                }

                // -1 stays as the score when there is no guild data, because leaderboardID then
                // remains empty.
                long guildConquestScoreBeforeResults = -1;
                string leaderboardID = string.Empty;

                if (ClientAccountData.LocalPlayer.guildData != null)
                {
                    leaderboardID = ClientAccountData.FormatLeaderboardID(ClientAccountData.LocalPlayer.guildData.guildID.ToString(), "guild-leaderboard-temple-progression");
                }

                // The end request is sent only after the leaderboard total arrives, so the
                // recorded score is the one before this raid's results. The waiting shield is held
                // until the callback runs, and the callback reads dataSource.total without
                // checking loadSucceeded.
                if (leaderboardID != string.Empty)
                {
                    // We need the leaderboard data BEFORE we do anything. We'll have to wait for its response. Ugh.
                    ScreenDirector.Director.RequestWaitingShield();
                    ClientAccountData.LocalPlayer.getLeaderboardDataWithCallbacks(leaderboardID, (dataSource, loadSucceeded) =>
                    {
                        ScreenDirector.Director.ReleaseWaitingShield();

                        guildConquestScoreBeforeResults = dataSource.total;
                        actuallyEndRaid(req, guildConquestScoreBeforeResults);
                    });
                }
                else
                {
                    actuallyEndRaid(req, guildConquestScoreBeforeResults);
                }
            }
        }
    }

    /// <summary>
    /// Sends the end confirmation. On success it ends the region's raid, notifies endRaidDelegate,
    /// shuts down any simulations still running, and uses the raid's total currency for the guild
    /// threshold chat check and the floating reward text.
    /// </summary>
    private void actuallyEndRaid(RxWorldMap_RaidRegionEndConfirmedRequest req, long guildConquestScoreBeforeResults)
    {
        CommsManager.Instance.RequestServerResponse<RxWorldMap_RaidRegionEndConfirmedResponse>(req,
            delegate (bool receivedResponse, RxWorldMap_RaidRegionEndConfirmedResponse response)
            {
                if (receivedResponse)
                {
                    if (response.success)
                    {
                        BaseRiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(regionID);
                        region.EndRaid();

                        if (endRaidDelegate != null)
                        {
                            endRaidDelegate();
                        }

                        if (_activeBattles != null && _activeBattles.Count > 0)
                        {
                            foreach (MissionInstance instance in _activeBattles)
                            {
                                if (!instance.HasShutDown())
                                {
                                    instance.Shutdown();
                                }
                            }
                        }

                        List<RxCurrency_Pair> guildCurrenciesAwarded = GetTotalCurrencyAwardedByRaid();

                        MissionInstance.CheckForSendGuildConquestThresholdChatEvent(guildConquestScoreBeforeResults, guildCurrenciesAwarded);

                        FloatyTextManagerReward.instance.factoryCurrency(guildCurrenciesAwarded, "conquest_points");
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("RaidTask got a failed RxWorldMap_RaidRegionEndConfirmedResponse: " + response.failReasonStr);
                    }
                }
                else
                {
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_serverfailedrespond"));
                }
            }, true, 20f);
    }

    public List<RxWorldMap_RaidTaskSegment> GetSegments()
    {
        return _segments;
    }

    public string GetNodeKey()
    {
        return _nodeKey;
    }

    /// <summary>
    /// Searching backwards means that when a node appears in several segments, the latest one is
    /// returned. The result is null if the node is absent.
    /// </summary>
    public virtual RxWorldMap_RaidTaskSegment GetSegmentForNode(RxGukey nodeID)
    {
        //iterate Backwards
        for(int n = _segments.Count - 1; n >= 0; n--)
        {
            if(_segments[n].nodeID == nodeID)
            {
                return _segments[n];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns 1 unless the raid is Active. Otherwise it divides the results collected by the
    /// larger of _maxSegments and 5. For example, with _maxSegments 3 and 2 results, 2/5 = 0.4;
    /// with _maxSegments 8 and 4 results, 4/8 = 0.5. The divisor is at least 5, so it is never
    /// zero.
    /// </summary>
    public float GetPrecomputeProgress()
    {
        float progress = 1;

        if (raidState == RxWorldMap_RaidState.Active)
        {
            int count = 0;

            if(_raidResults != null)
            {
                count = _raidResults.Count;
            }

            progress = (float) count / Math.Max(_maxSegments, MAXIMUM_BATTLES_TO_SIM);
        }

        return progress;
    }

    /// <summary>
    /// Gives the fraction of time elapsed from the first segment's begin to the last segment's end,
    /// clamped to 0–1. For example, with a 10:00 begin, an 11:00 end and 10:15 now, 45 of 60
    /// minutes remain, so 1 - 0.75 = 0.25. It needs at least one segment.
    /// </summary>
    public float GetRaidProgress()
    {
        return 1 - UnityEngine.Mathf.Clamp((float)((CompleteDate() - ClientTime.CurrentTime()).TotalSeconds / (CompleteDate() - _segments[0].beginDate).TotalSeconds), 0, 1);
    }

    /// <summary>
    /// Always false while Active. Otherwise it scans every segment for a Victory that ended
    /// strictly before the reference time.
    /// </summary>
    public bool HasRewards()
    {
        if (raidState != RxWorldMap_RaidState.Active)
        {
            DateTime now;
            if(raidState == RxWorldMap_RaidState.Stopped || raidState == RxWorldMap_RaidState.Ended)
            {
                now = _stoppedDate;
            }
            else
            {
                now = ClientTime.CurrentTime();
            }

            for (int n = 0; n < _segments.Count; n++)
            {
                if (_segments[n].endDate < now && _segments[n].result == RxMission_MissionResult.Victory)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Gives the end date of the last segment, or TimeTools.DEFAULT_TIME when there are no
    /// segments.
    /// </summary>
    public DateTime CompleteDate()
    {
        if(_segments == null || _segments.Count == 0)
        {
            return TimeTools.DEFAULT_TIME;
        }

        return _segments[_segments.Count - 1].endDate;
    }

    public RaidSegmentStatus GetRaidSegmentStatus(RxWorldMap_RaidTaskSegment segment)
    {
        DateTime now;
        if(raidState == RxWorldMap_RaidState.Stopped || raidState == RxWorldMap_RaidState.Ended)
        {
            now = _stoppedDate;
        }
        else
        {
            now = ClientTime.CurrentTime();
        }

        // The boundaries here are exact: a segment ending exactly now is RAIDED, and one beginning
        // exactly now is still UNRAIDED.
        if (segment.endDate <= now)
        {
            return RaidSegmentStatus.RAIDED;
        }
        else if (segment.beginDate < now)
        {
            return RaidSegmentStatus.INPROGRESS;
        }
        else
        {
            return RaidSegmentStatus.UNRAIDED;
        }
    }

    /// <summary>
    /// Charges a per-segment cost from the game definitions (5 if unset) for each segment not yet
    /// finished. For example, 6 segments with the current segment at 2 gives 4 × 5 = 20.
    /// </summary>
    public int GetSpeedUpCost()
    {
        return GameDataManager.gameDefs.GetInt("mission_raid_speed_up_cost", 5) * (_segments.Count - GetCurrentSegment());
    }

    /// <summary>
    /// Shows a confirmation dialog with the cost. The request is sent only when the player
    /// confirms, and a successful reply is applied through UpdateTask.
    /// </summary>
    public void SpeedUpRaid()
    {
        if (!IsComplete())
        {
            string title = GameDataManager.getLocalizedString("worldmap_confirm_purchase_speedup_title");
            string hardCurrencyCurrencyTitlePlural = GameDataManager.currencyData["hard_currency"].GetStringWithDefault("titlePlural");
            string hardCurrencyPlural = GameDataManager.getLocalizedString(hardCurrencyCurrencyTitlePlural);
            string message = GameDataManager.getLocalizedString("worldmap_confirm_purchase_speedup_message", new object[] { GetSpeedUpCost(), hardCurrencyPlural});

            BasicDialogPresenter.PresentDefaultBasicDialog(title, message, delegate(BasicDialogController confirmationDialog) 
            {
                confirmationDialog.onDialogConfirmed.AddListener(
                    delegate 
                    {
                        RxWorldMap_RaidSpeedUpRequest request = new RxWorldMap_RaidSpeedUpRequest();
                        request.regionID = this.regionID;

                        CommsManager.Instance.RequestServerResponse<RxWorldMap_RaidSpeedUpResponse>(request,
                            delegate (bool success, RxWorldMap_RaidSpeedUpResponse response)
                            {
                                if (success)
                                {
                                    if(response.success)
                                    {
                                        UpdateTask(response.raidTask);
                                    }
                                    else
                                    {
                                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_speedup_error"),
                                            GameDataManager.getLocalizedString(response.failReasonStr), null, false);
                                    }
                                }
                                else
                                {
                                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("worldmap_speedup_error"));
                                }
                            }, true);
                    }
                );
            }, true);
        }
    }

    public long TotalHeroXpAquired()
    {
        long totalXp = 0;
        DateTime time;
        if (raidState == RxWorldMap_RaidState.Stopped || raidState == RxWorldMap_RaidState.Ended)
        {
            time = _stoppedDate;
        }
        else
        {
            time = ClientTime.CurrentTime();
        }

        // Adds the hero XP of victorious segments in order and stops at the first segment ending
        // after the reference time. A segment ending exactly at that time is counted.
        for (int n = 0; n < _segments.Count; n++)
        {
            if (_segments[n].endDate > time)
            {
                break;
            }
            else
            {
                if (_segments[n].result == RxMission_MissionResult.Victory)
                {
                    totalXp += _segments[n].rewards.heroXPReward;
                }
            }
        }

        return totalXp;
    }

    public List<RxCurrency_Pair> GetTotalCurrencyAwardedByRaid()
    {
        List<RxCurrency_Pair> currencies = new List<RxCurrency_Pair>();
        DateTime time;
        if (raidState == RxWorldMap_RaidState.Stopped || raidState == RxWorldMap_RaidState.Ended)
        {
            time = _stoppedDate;
        }
        else
        {
            time = ClientTime.CurrentTime();
        }

        // Concatenates each victorious finished segment's currency list without merging equal
        // currencies, so one currency can appear several times.
        for (int n = 0; n < _segments.Count; n++)
        {
            if (_segments[n].endDate > time)
            {
                break;
            }
            else
            {
                if (_segments[n].result == RxMission_MissionResult.Victory)
                {
                    currencies.AddRange(_segments[n].rewards.currencyAwarded);
                }
            }
        }

        return currencies;
    }
    
    /// <summary>
    /// Returns the index of the first segment whose end date is after the reference time, or the
    /// segment count if all have ended. Because the cached index only moves forward, earlier
    /// segments are never checked again.
    /// </summary>
    public int GetCurrentSegment()
    {
        DateTime now;
        if(raidState == RxWorldMap_RaidState.Stopped || raidState == RxWorldMap_RaidState.Ended)
        {
            now = _stoppedDate;
        }
        else
        {
            now = ClientTime.CurrentTime();
        }

        while(_currentSegment < _segments.Count)
        {
            if(_segments[_currentSegment].endDate > now)
            {
                return _currentSegment;
            }
            _currentSegment++;
        }

        return _segments.Count;
    }
}
