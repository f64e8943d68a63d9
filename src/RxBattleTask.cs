using System.Collections.Generic;
using Engine.Network;
using Messages.task;

/// <summary>
/// A node battle. It is complete once the battle's result is in, whether won or lost.
/// </summary>
public class RxBattleTask : RxTask
{
	public bool battleCompleted;
	public bool isVictory;

	public RxBattleTask(RxWorldMap_BattleTask task) : base(task)
	{
		battleCompleted = task.battleCompleted;
		isVictory = task.isVictory;
	}

	public RxBattleTask(JsonObject jo) : base(jo)
	{
		battleCompleted = jo.GetBool("battleCompleted");
		isVictory = jo.GetBool("isVictory");
	}

	/// <summary>
	/// A battle begun locally, not yet fought.
	/// </summary>
	public RxBattleTask(List<RxGukey> participantIDs) : base(participantIDs)
	{
	}

	public override bool IsComplete()
	{
		return battleCompleted;
	}

	public override void CompleteTask()
	{
		battleCompleted = true;
	}
}
