/*
 * Runs a temple raid. Mission XML is loaded per node, as in the base class, but only the first
 * MAXIMUM_BATTLES_TO_SIM segments are simulated. The remaining segments get random outcomes
 * weighted by the simulated rates of victories and timeouts, then all results are sent together.
 */
using Messages.mission;
using Messages.raid;
using Messages.task;
using System;
using System.Collections.Generic;

public class RxTempleRaidTask : RxRaidTask
{
    private int _totalWins;
    private int _totalTimeOut;
    private long _totalDuration;

    private int _maxBattlesToSim = MAXIMUM_BATTLES_TO_SIM;

    public RxTempleRaidTask(RxWorldMap_RaidTask task) : base(task)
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
        _totalTimeOut = 0;
        _totalDuration = 0;

        base.PrecomputeRaid();
    }

    /// <summary>
    /// Unlike the base class, this does not check raidState. Simulation stops at the cap or at the
    /// segment count, whichever comes first.
    /// </summary>
    protected override void PrecomputeBattles()
    {
        BaseRiftRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(regionID);

        while (_nextBattleIndex < _segments.Count && _activeBattles.Count < _maxBattles && _nextBattleIndex < _maxBattlesToSim)
        {
            BaseRiftNode node = region.GetNodeByID(_segments[_nextBattleIndex].nodeID);
            MissionInstance instance = ClientAccountData.LocalPlayer.MissionManager.SimulateCombat(_characterIDs, node.nodeID, regionID, node.nodeKey, node.missionXMLString, _attackOrder, OnMissionComplete, _nextBattleIndex == 0);
            _activeBattles.Add(instance);

            _nextBattleIndex++;
        }

        if (_activeBattles.Count == 0)
        {
            if (_nextBattleIndex < _segments.Count && _nextBattleIndex > 0)
            {
                float winChance = ((float)_totalWins / _nextBattleIndex);
                // The thresholds stack: for example, 5 simulated segments with 2 wins and 1
                // timeout give winChance 0.4 and timeoutChance 0.6. A roll of 0.5 then gives
                // Timeout, and a roll of 0.7 gives Defeat.
                float timeoutChance = winChance + ((float)_totalTimeOut / _nextBattleIndex);
                long averageTime = _totalDuration / _nextBattleIndex;
                while (_nextBattleIndex < _segments.Count)
                {
                    RxMission_MissionResultInfo resultInfo = new RxMission_MissionResultInfo();
                    float value = UnityEngine.Random.value;
                    if (value <= winChance)
                    {
                        resultInfo.result = RxMission_MissionResult.Victory;
                    }
                    else if (value <= timeoutChance)
                    {
                        resultInfo.result = RxMission_MissionResult.Timeout;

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
    /// Counts wins, timeouts and total duration for each matched result. The break right after
    /// Remove stops enumeration of the changed list.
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
                else if (resultInfo.result == RxMission_MissionResult.Timeout)
                {
                    _totalTimeOut++;
                }

                _totalDuration += resultInfo.duration;

                break;
            }
        }

        PrecomputeBattles();
    }
}
