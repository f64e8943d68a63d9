/*
 * Models a mine node that is captured in battle and then yields rewards over time. mineState goes
 * from OwnedByEnemy to InProgress when BeginNodeTask starts a battle, then to OwnedByPlayer or
 * back to OwnedByEnemy in CompleteNodeTask. The number of yields is the time between the last
 * collection and the last moment the mine was owned, capped by the mine region's expiration task,
 * divided by a per-level yield time. Defenders and battle participants count as occupied items.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Text;
using Engine.Network;
using Messages.node;
using Messages.mine;

public class MineNode : RiftNode
{	
	#region Constructor
	/// <summary>
	/// The base constructor calls FromNetMessage, which dispatches to this class's override and
	/// fills the mine fields from the message.
	/// </summary>
	public MineNode(RxWorldMap_ServerMineNode node) : base(node)
	{

	}

    public MineNode(JsonObject jo) : base(jo)
    {
        // RiftNode's JSON constructor has already parsed nodeState, nodeTask and missionFileName.
        // Here mineState is parsed from its enum name and captureTime from Java epoch
        // milliseconds.
        mineState = (RxWorldMap_ServerMineNodeState)Enum.Parse(typeof(RxWorldMap_ServerMineNodeState), jo["mineState"].ToString());
		_captureTime = TimeTools.JavaMillisecondsToDateTime(jo.GetLong("captureTime"));
        JsonObject raidedTaskJson = (JsonObject)jo["raidedTask"];
        // A missing raidedTask, or one flagged isNull, leaves raidedTask null.
        raidedTask = (raidedTaskJson == null || raidedTaskJson.GetBool("isNull")) ? null : new RxTimedTask(raidedTaskJson);
		defenderIDs = new List<RxGukey>();
        if (jo.ContainsKey("defenders"))
        {
            foreach (string defenderId in jo.GetStringArray("defenders"))
            {
                defenderIDs.Add(new RxGukey(defenderId));
            }
        }
        
        if(jo.ContainsKey("lastCollectionTime"))
        {
			_lastCollectionTime = TimeTools.JavaMillisecondsToDateTime(jo.GetLong("lastCollectionTime"));
		}
        else
        {
            // javaStartDate marks a mine that has never been collected, which
            // SecondsSinceLastCollection treats as zero elapsed time.
            _lastCollectionTime = TimeTools.javaStartDate;
        }
	}
	#endregion
	#region Raiding
	public RxTimedTask raidedTask;
	#endregion
	#region public params
	public RxWorldMap_ServerMineNodeState mineState {get; protected set;}
	public List<RxGukey> defenderIDs = new List<RxGukey>();	
    private DateTime _lastCollectionTime = TimeTools.DEFAULT_TIME;
	#endregion
	#region public methods
	public override void UpdateNode(JsonObject jo)
	{
		// Re-reads every mine field the JSON constructor reads, replacing defenderIDs with a new
		// list rather than merging into it.
		base.UpdateNode(jo);

		mineState = (RxWorldMap_ServerMineNodeState)Enum.Parse(typeof(RxWorldMap_ServerMineNodeState), jo["mineState"].ToString());
		_captureTime = TimeTools.JavaMillisecondsToDateTime(jo.GetLong("captureTime"));
		JsonObject raidedTaskJson = (JsonObject)jo["raidedTask"];
		raidedTask = (raidedTaskJson == null || raidedTaskJson.GetBool("isNull")) ? null : new RxTimedTask(raidedTaskJson);
		defenderIDs = new List<RxGukey>();
        if (jo.ContainsKey("defenders"))
        {
            foreach (string defenderId in jo.GetStringArray("defenders"))
            {
                defenderIDs.Add(new RxGukey(defenderId));
            }
        }
		
		if(jo.ContainsKey("lastCollectionTime"))
        {
			_lastCollectionTime = TimeTools.JavaMillisecondsToDateTime(jo.GetLong("lastCollectionTime"));
		}
        else
        {
            _lastCollectionTime = TimeTools.javaStartDate;
        }
	}

    public override bool BeginNodeTask(List<RxGukey> participants)
    {
        // A battle can only start against an enemy-owned mine. Only mineState moves to InProgress;
        // the inherited nodeState is left as it is.
        if(mineState == RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByEnemy)
        {
            nodeTask = new RxBattleTask(participants);
            mineState = RxWorldMap_ServerMineNodeState.MineNodeStateInProgressSubstate;
            return true;
        }
        return false;
    }

    public override void CompleteNodeTask(bool success)
    {
        if (mineState == RxWorldMap_ServerMineNodeState.MineNodeStateInProgressSubstate)
        {
            // Winning makes the mine the player's; losing returns it to the enemy so another
            // battle can start.
            if (success)
            {
                mineState = RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByPlayer;
            }
            else
            {
                mineState = RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByEnemy;
            }
            nodeTask = null;
        }
    }

    public void CollectRewards(DateTime lastCollectionTime)
    {
        // Resets the start of the yield window, so NumberOfYields counts again from the given
        // time.
        _lastCollectionTime = lastCollectionTime;
    }

	public override void FromNetMessage(RxWorldMap_BaseServerNode baseNode)
	{
		RxWorldMap_ServerMineNode mapNode = baseNode as RxWorldMap_ServerMineNode;
		mineState = mapNode.mineState;
		defenderIDs = mapNode.defenders;
		raidedTask = mapNode.raidedTask.isNull ? null : new RxTimedTask(mapNode.raidedTask);
		_captureTime = mapNode.captureTime;
		_lastCollectionTime = mapNode.lastCollectionTime;
	}

	protected DateTime GetLastTimeOwnedDate()
	{
		DateTime lastTimeOwned = TimeTools.javaStartDate;

		if(mineState == RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByPlayer)
		{
			lastTimeOwned = ClientTime.CurrentTime();
		}
		else if(mineState == RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByEnemy)
		{
			// An enemy-owned mine returns its capture time directly, skipping the expiration
			// checks below.
			return _captureTime;
		}

		MineRegion mineRegion = ClientAccountData.LocalPlayer.worldMap.GetMineRegion();
		if(mineRegion.expirationTask != null)
		{
			// Caps the owned time at the end of the expiration task: owned now at 12:00 with
			// expiration running 10:00 to 11:00 gives 11:00. An expiration that starts after the
			// owned time, or having no expiration task at all, gives the javaStartDate sentinel.
			if(mineRegion.expirationTask.CompleteDate() < lastTimeOwned)
			{
				lastTimeOwned = mineRegion.expirationTask.CompleteDate();
			}
			else if(mineRegion.expirationTask.StartDate() > lastTimeOwned)
			{
				lastTimeOwned = TimeTools.javaStartDate;
			}
		}
		else
		{
			lastTimeOwned = TimeTools.javaStartDate;
		}

		return lastTimeOwned;
	}

    private DateTime _captureTime = TimeTools.DEFAULT_TIME;
	protected int SecondsSinceLastCollection()
    {
        int secondsSinceLastCollect = 0;
		if(_lastCollectionTime != TimeTools.javaStartDate)
        {
			MineRegion mineRegion = ClientAccountData.LocalPlayer.worldMap.GetMineRegion();
			// Elapsed time only counts when the expiration task started at or before the last
			// collection.
			if(mineRegion.expirationTask != null && mineRegion.expirationTask.StartDate() <= _lastCollectionTime)
			{
				DateTime lastTimeOwned = GetLastTimeOwnedDate();

				if(lastTimeOwned != TimeTools.javaStartDate)
				{
           	 		secondsSinceLastCollect = (int)(lastTimeOwned.Subtract(_lastCollectionTime).TotalSeconds);
				}
			}
        }
		
		// Negative differences are clamped to 0; e.g. a last collection at 10:00 and a last owned
		// time of 10:25 give 1500 seconds.
		return Mathf.Max(secondsSinceLastCollect, 0);
    }

	/// <summary>
	/// Cache for NextYieldTimeString: the string is only rebuilt when the elapsed seconds differ
	/// from the cached value by at least one.
	/// </summary>
	float _lastSecondsSinceLastCollection = 0;
	string _lastYieldTimeString;

	public string NextYieldTimeString()
	{
		string yieldTimeString = string.Empty;

		if(mineState == RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByPlayer)
        {
            int yieldTime = YieldTime();
            float secondsForNext = SecondsSinceLastCollection();
			if(Math.Abs(_lastSecondsSinceLastCollection - secondsForNext) >= 1f)
			{            
	            // Time left in the current yield period: with yieldTime 600 and 1500 seconds
	            // elapsed, 1500 % 600 = 300, so 300 seconds remain.
	            yieldTimeString = string.Empty + TimeTools.GetPrettyStringForSeconds(yieldTime - secondsForNext % yieldTime);
				_lastYieldTimeString = yieldTimeString;
				_lastSecondsSinceLastCollection = secondsForNext;
			}
			else
			{
				yieldTimeString = _lastYieldTimeString;
			}
        }
		return yieldTimeString;
	}
	
	public int NumberOfYields()
	{
		// Integer division counts whole periods only: 1500 seconds with a 600-second yield time
		// gives 2.
		return SecondsSinceLastCollection() / YieldTime();
	}
	
	protected int YieldTime()
	{
		// The table holds minutes, default 10, so the result is in seconds, e.g. 600.
		return MineData().GetIntWithDefault("yieldTime", 10) * 60;
	}
	
	protected virtual CSVDataRow MineData()
	{
		return GameDataManager.minesData[nodeLevel];
	}

	public override string NodeTitle()
	{
		string nodeTitleID = NodeData()["title"].ToString();
		string mineTitle = GameDataManager.getLocalizedString(nodeTitleID);
		StringBuilder sb = new StringBuilder(mineTitle + (nodeTask != null ? " (Battling)" : string.Empty));
        // Every state other than OwnedByPlayer, including a battle in progress, is shown as owned
        // by the enemy.
        if (mineState == RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByPlayer)
		{
            sb.Append("\nOwned by you");
			int yieldTime = YieldTime();
			sb.Append("\nNext Yield In: " + TimeTools.GetPrettyStringForSeconds(yieldTime - SecondsSinceLastCollection() % yieldTime));
		}
        else
		{
			sb.Append("\nOwned by enemy");
		}
		
		if(NumberOfYields() > 0)
		{
			sb.Append("\nClaim Rewards!");
		}		
		return sb.ToString();
	}

	public override bool IsItemOccupied (RxGukey itemId)
	{
        // Defenders are checked first; battle participants are only checked when the item is not a
        // defender.
        bool isOccupied = defenderIDs.Contains(itemId);
        if(isOccupied)
        {

        }
        else if (nodeTask != null)
        {
            bool isParticipant = nodeTask.GetParticipants().Contains(itemId);
            isOccupied = isParticipant;
            
        }

        return isOccupied;
	}

    public override List<RxGukey> GetOccupiedItemIDs(List<RxGukey> ret)
    {
        if (ret == null)
        {
            ret = new List<RxGukey>();
        }
        // Appends to the caller's list, so an item that is both a defender and a participant
        // appears twice.
        ret.AddRange(defenderIDs);
        if (nodeTask != null)
        {
            ret.AddRange(nodeTask.GetParticipants());
        }

        return ret;
    }

    public override int TargetPowerScore()
    {
        return MineData().GetIntWithDefault("mineCapturingTargetPowerScore", 0);
    }

	public override bool IsRaidable()
	{
		return false;
	}

    public static float DefenseRatingForPowerScore(int teamRating, int targetRating)
    {
		float multiplier = GameDataManager.gameDefs.GetFloat("mine_capturing_ceiling");
		// The team rating as a fraction of the target times the mine_capturing_ceiling factor,
		// clamped to 0..1: team 800, target 1000 and factor 1.25 give 800 / 1250 = 0.64.
		float rating = Mathf.Clamp(teamRating / (targetRating * multiplier), 0, 1);

		return rating;
    }

    public override bool HasOccupiedItems()
    {
        // Counts defenders only; battle participants are not included here.
        return defenderIDs.Count > 0;
    }
	#endregion
}
