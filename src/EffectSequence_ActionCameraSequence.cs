/*
 * Plays a camera sequence as one battle step, and its own tick holds back the base completion
 * while that sequence is still running. The step keeps only unique IDs and the sequence name,
 * which is all ToJson writes and the JSON constructor reads back, so
 * EffectSequence.FactoryFromJson can rebuild it from its class name.
 */
using System.Collections.Generic;
using Engine.Network;
using UnityEngine;

/// <summary>
/// Plays a named action camera sequence on the attacker, the target and the other characters the
/// attack touched, and completes when the camera sequence does. With no action camera on the
/// stage it completes at once.
/// </summary>
public class EffectSequence_ActionCameraSequence : EffectSequence
{
	RxGukey attackerID;
	RxGukey targetID;
	List<RxGukey> otherTargets;
	string sequenceName;

	CameraSequence _cameraSequence;

	public EffectSequence_ActionCameraSequence(Character attacker, Character target, List<RxGukey> otherTargets, string sequenceName, float offset)
		: base(offset, 0f)
	{
		attackerID = attacker.uniqueID;
		targetID = target.uniqueID;
		// A null list becomes empty, so ToJson and playSequence always get a list; a missing JSON
		// array likewise gives an empty list.
		this.otherTargets = otherTargets != null ? otherTargets : new List<RxGukey>();
		this.sequenceName = sequenceName;
	}

	protected EffectSequence_ActionCameraSequence(JsonObject obj)
		: base(obj)
	{
		attackerID = new RxGukey(obj.GetString("attackerID"));
		targetID = new RxGukey(obj.GetString("targetID"));
		sequenceName = obj.GetString("sequenceName");
		otherTargets = new List<RxGukey>();
		foreach (string id in obj.GetStringArray("otherTargets", new string[0]))
		{
			otherTargets.Add(new RxGukey(id));
		}
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("attackerID", attackerID.ToString());
		ret.PutString("targetID", targetID.ToString());
		ret.PutString("sequenceName", sequenceName);
		// Each extra target is written as its ID string, so two targets give a two-element
		// otherTargets array.
		string[] ids = new string[otherTargets.Count];
		for (int i = 0; i < otherTargets.Count; i++)
		{
			ids[i] = otherTargets[i].ToString();
		}
		ret.PutStringArray("otherTargets", ids);
		return ret;
	}

	public static EffectSequence_ActionCameraSequence FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_ActionCameraSequence(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		// With no manager on the stage, _cameraSequence stays null and tick falls straight through
		// to the base completion.
		ActionCameraManager manager = Object.FindObjectOfType<ActionCameraManager>();
		if (manager != null)
		{
			_cameraSequence = manager.playSequence(attackerID, targetID, otherTargets, sequenceName);
		}
	}

	public override void tick(float amt, VisualScriptController controller)
	{
		// While a started camera sequence runs, time is only counted and the base tick, and with
		// it setComplete, is skipped.
		if (fired && _cameraSequence != null && !_cameraSequence.complete)
		{
			elapsedTime += amt;
			return;
		}
		base.tick(amt, controller);
	}
}
