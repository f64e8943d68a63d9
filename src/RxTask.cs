/*
 * Abstract base for tasks that hold a list of participant IDs. It can be built from a task
 * message, a JSON object or an existing list, and each subclass decides completion.
 * ContainsParticipant scans the list linearly with ==.
 */
using System.Collections.Generic;
using Engine.Network;
using Messages.task;

public abstract class RxTask
{
	protected List<RxGukey> _participantIds;

	public abstract bool IsComplete();

	public abstract void CompleteTask();

	public RxTask(RxWorldMap_Task task)
	{
		_participantIds = task.participantIDs;
	}

    public RxTask(JsonObject jo) 
    {
        _participantIds = new List<RxGukey>();
        // If the key is missing, the task ends up with an empty participant list rather than null.
        if(jo.ContainsKey("participantIDs"))
        {
            string[] strArr = jo.GetStringArray("participantIDs");
            foreach(string str in strArr)
            {
                _participantIds.Add(new RxGukey(str));
            }
        }
    }

	public RxTask(List<RxGukey> participantIDs)
	{
		// The caller's list is kept as is, so later changes to it show up here and in
		// GetParticipants.
		_participantIds = participantIDs;
	}

	public bool ContainsParticipant(RxGukey uniqueID)
	{
		foreach (RxGukey participantID in _participantIds)
		{
			if (participantID == uniqueID)
			{
				return true;
			}
		}

		return false;
	}

	public List<RxGukey> GetParticipants()
	{
		return _participantIds;
	}
}
