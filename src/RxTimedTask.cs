using System;
using System.Collections.Generic;
using Engine.Network;
using Messages.task;

/// <summary>
/// A task that runs from a start time to an end time, such as exploring a region or a region's
/// expiry. It is complete once client time reaches the end time.
/// </summary>
public class RxTimedTask : RxTask
{
	protected DateTime _startTime;
	protected DateTime _endTime;

	public RxTimedTask(RxWorldMap_TimedTask task) : base(task)
	{
		_startTime = task.startTime;
		_endTime = task.endTime;
	}

	/// <summary>
	/// Times are Java epoch milliseconds, as in the rest of the saved region JSON.
	/// </summary>
	public RxTimedTask(JsonObject jo) : base(jo)
	{
		_startTime = TimeTools.JavaMillisecondsToDateTime(jo.GetLong("startTime"));
		_endTime = TimeTools.JavaMillisecondsToDateTime(jo.GetLong("endTime"));
	}

	/// <summary>
	/// A task started locally now, ending durationSeconds later; the server's own copy replaces it
	/// when it arrives.
	/// </summary>
	public RxTimedTask(long durationSeconds, List<RxGukey> participantIDs) : base(participantIDs)
	{
		_startTime = ClientTime.CurrentTime();
		_endTime = _startTime.AddSeconds(durationSeconds);
	}

	public override bool IsComplete()
	{
		return ClientTime.CurrentTime() >= _endTime;
	}

	public override void CompleteTask()
	{
		_endTime = ClientTime.CurrentTime();
	}

	public DateTime StartDate()
	{
		return _startTime;
	}

	public DateTime CompleteDate()
	{
		return _endTime;
	}

	/// <summary>
	/// Never negative: a finished task has 0 seconds left.
	/// </summary>
	public float SecondsRemainingOnTask()
	{
		double seconds = (_endTime - ClientTime.CurrentTime()).TotalSeconds;
		return seconds > 0 ? (float)seconds : 0f;
	}
}
