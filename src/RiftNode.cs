/*
 * Adds a battle task and a completion state to a base node. BeginNodeTask moves a NotCompleted
 * node to InProgress with a new RxBattleTask, and CompleteNodeTask either finishes it or returns
 * it to NotCompleted. The occupied-item queries report the current battle's participants.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Engine.Network;
using Messages.node;



public class RiftNode : BaseRiftNode
{	
	#region Constructor
	public RiftNode(RxWorldMap_BaseServerNode node) : base(node)
	{	
	}
	
	public RiftNode(JsonObject jo) : base(jo)
	{
		// base(jo) has already filled the shared fields; nodeState is parsed from its enum name,
		// and a missing or isNull nodeTask leaves no task.
		nodeState = (RxWorldMap_ServerNodeState)System.Enum.Parse(typeof(RxWorldMap_ServerNodeState), jo["nodeState"].ToString());
        JsonObject nodeTaskJson = (JsonObject)jo["nodeTask"];
        nodeTask = (nodeTaskJson == null || nodeTaskJson.GetBool("isNull")) ? null : new RxBattleTask(nodeTaskJson);
		// Mission XML starts cleared; SetMissionXMLString must be called to load it.
		missionXMLString = string.Empty;
		missionXML = null;
		missionFileName = jo.GetString("missionFileName");
	}
	#endregion
	#region public properties
    public RxTask nodeTask {get; protected set;}
	public RxWorldMap_ServerNodeState nodeState {get; protected set;}
	#endregion

	#region public methods
	public override void UpdateNode(JsonObject jo)
	{
		// Unlike the constructor and FromNetMessage, an update keeps any mission XML already
		// loaded.
		base.UpdateNode(jo);
		nodeState = (RxWorldMap_ServerNodeState)System.Enum.Parse(typeof(RxWorldMap_ServerNodeState), jo["nodeState"].ToString());
        JsonObject nodeTaskJson = (JsonObject)jo["nodeTask"];
        nodeTask = (nodeTaskJson == null || nodeTaskJson.GetBool("isNull")) ? null : new RxBattleTask(nodeTaskJson);
		missionFileName = jo.GetString("missionFileName");
	}

	public override void FromNetMessage(RxWorldMap_BaseServerNode baseNode)
	{
		base.FromNetMessage(baseNode);
		// The base fields are copied first, then the state, task and mission file name are taken
		// from the full node message.
		RxWorldMap_ServerNode mapNode = baseNode as RxWorldMap_ServerNode;
		nodeState = mapNode.nodeState;
        nodeTask = mapNode.nodeTask.isNull ? null : new RxBattleTask(mapNode.nodeTask);
		missionFileName = mapNode.missionFileName;
		missionXMLString = string.Empty;
		missionXML = null;
	}
	#endregion
    #region RxTask methods
    public override bool BeginNodeTask(List<RxGukey> participants)
    {
        // Only a node in the NotCompleted state can start a battle, so finished or failed nodes cannot
        // be replayed here.
        if(nodeState == RxWorldMap_ServerNodeState.RiftNodeStateNotCompleted)
        {
            // participants are handed to the battle task, whose GetParticipants feeds the
            // occupied-item queries below.
            nodeTask = new RxBattleTask(participants);
            nodeState = RxWorldMap_ServerNodeState.RiftNodeStateInProgressSubstate;
            return true;
        }
        return false;
    }

    public override void CompleteNodeTask(bool success)
    {
        // Calls made outside InProgress are ignored; a failed battle puts the node back in
        // NotCompleted so BeginNodeTask can start it again.
        if (nodeState == RxWorldMap_ServerNodeState.RiftNodeStateInProgressSubstate)
        {
            nodeTask = null;
            if(success)
            {
                nodeState = RxWorldMap_ServerNodeState.RiftNodeStateFinished;
            }
            else
            {
                nodeState = RxWorldMap_ServerNodeState.RiftNodeStateNotCompleted;
            }
        }
    }
    #endregion

    public override List<RxGukey> GetOccupiedItemIDs(List<RxGukey> ret)
    {
        if (ret == null)
        {
            ret = new List<RxGukey>();
        }

        if (nodeTask != null)
        {
            // Appends to the caller's list, so results from several nodes can be gathered into one
            // list.
            ret.AddRange(nodeTask.GetParticipants());
        }

        return ret;
    }

    public override bool HasOccupiedItems()
    {
        // A task with an empty participant list counts as having no occupied items.
        return (nodeTask != null && nodeTask.GetParticipants().Count > 0);
    }

    public override bool IsItemOccupied(RxGukey itemId)
    {
        bool isOccupied = false;
        if(nodeTask != null)
        {
            isOccupied = nodeTask.GetParticipants().Contains(itemId);
        }

        return isOccupied;
    }
}
