/*
 * Runs a story raid: every segment uses one mission file taken from the node-type data for the
 * raid's node key. Only the first MAXIMUM_BATTLES_TO_SIM segments are really simulated, one at a
 * time. Any remaining segments get random results drawn from the simulated win rate and average
 * duration. All results are then sent through the base class.
 */
using Messages.equipment;
using Messages.mission;
using Messages.raid;
using Messages.task;
using System;
using System.Collections.Generic;



public class RxStoryRaidTask : RxRaidTask
{
    private int _totalWins;
    private long _totalDuration;
    private string _missionXMLString;

    private int _maxBattlesToSim = MAXIMUM_BATTLES_TO_SIM;

    public RxStoryRaidTask(RxWorldMap_RaidTask task) : base(task)
    {
    }

    /// <summary>
    /// Answers only for the first segment's node, returning the latest segment in progress at the
    /// reference time (begin &lt; now &lt;= end). Otherwise it returns null.
    /// </summary>
    public override RxWorldMap_RaidTaskSegment GetSegmentForNode(RxGukey nodeID)
    {
        if (_segments[0].nodeID == nodeID)
        {
            DateTime now;
            if (raidState == RxWorldMap_RaidState.Stopped || raidState == RxWorldMap_RaidState.Ended)
            {
                now = _stoppedDate;
            }
            else
            {
                now = ClientTime.CurrentTime();
            }

            for (int n = _segments.Count - 1; n >= 0; n--)
            {
                if (_segments[n].beginDate < now && _segments[n].endDate >= now)
                {
                    return _segments[n];
                }
            }
        }
        return null;
    }

    protected override void PrecomputeRaid()
    {
        _totalWins = 0;
        _totalDuration = 0;

        base.PrecomputeRaid();
    }

    protected override void PrecomputeMissionXMLs()
    {
        CSVDataRow rawNodeData = GameDataManager.nodeTypesData[_nodeKey];

        // The file name comes from the "missionFixed" column of the node-type row for _nodeKey.
        string missionFileName = rawNodeData.GetStringWithDefault("missionFixed");

        GameDataManager.LoadMissionXMLs(new List<string>() { missionFileName }, OnRecievedMissionXML);
    }

    protected override void OnRecievedMissionXML(string missionName, string missionXMLString)
    {
        // A single file is requested, so its XML is stored and battles start at once.
        _missionXMLString = missionXMLString;
        PrecomputeBattles();
    }

    /// <summary>
    /// Unlike the base class, this does not check raidState before simulating or sending.
    /// </summary>
    protected override void PrecomputeBattles()
    {
        while (_nextBattleIndex < _segments.Count && _activeBattles.Count < _maxBattles && _nextBattleIndex < _maxBattlesToSim)
        {
            MissionInstance instance = ClientAccountData.LocalPlayer.MissionManager.SimulateCombat(_characterIDs, _segments[_nextBattleIndex].nodeID, regionID, _nodeKey, _missionXMLString, _attackOrder, OnMissionComplete, _nextBattleIndex == 0);
            _activeBattles.Add(instance);

            _nextBattleIndex++;
        }

        if (_activeBattles.Count == 0)
        {
            if (_nextBattleIndex < _segments.Count && _nextBattleIndex > 0)
            {
                // For example, 5 simulated segments with 3 wins and 500 total duration give a win
                // chance of 0.6 and an average time of 100 for each extrapolated segment.
                float winChance = ((float)_totalWins / _nextBattleIndex);
                long averageTime = _totalDuration / _nextBattleIndex;
                while (_nextBattleIndex < _segments.Count)
                {
                    RxMission_MissionResultInfo resultInfo = new RxMission_MissionResultInfo();
                    if (UnityEngine.Random.value <= winChance)
                    {
                        resultInfo.result = RxMission_MissionResult.Victory;
                    }
                    else
                    {
                        resultInfo.result = RxMission_MissionResult.Defeat;
                    }
                    resultInfo.duration = averageTime;

                    resultInfo.nodeID = _segments[_nextBattleIndex].nodeID;

                    // Extrapolated results carry the default ticket, since no simulation produced
                    // them.
                    resultInfo.ticket = default(RxGukey);
                    _raidResults.Add(resultInfo);
                    _nextBattleIndex++;
                }
            }

            SendRaidResults();
        }
    }

    /// <summary>
    /// Also tallies wins and total duration, which feed the extrapolation in PrecomputeBattles.
    /// </summary>
    protected override void OnMissionComplete(RxMission_MissionResultInfo resultInfo)
    {
        foreach (MissionInstance instance in _activeBattles)
        {
            if (resultInfo.ticket == instance.missionInfo.ticketID)
            {
                _raidResults.Add(resultInfo);
                _activeBattles.Remove(instance);

                if (resultInfo.result == RxMission_MissionResult.Victory)
                {
                    _totalWins++;
                }

                _totalDuration += resultInfo.duration;

                break;
            }
        }

        PrecomputeBattles();
    }
}
