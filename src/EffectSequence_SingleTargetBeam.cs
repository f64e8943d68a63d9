/*
 * Places one VFX instance at the attacker's locator, aims it at the target's locator, and
 * stretches it along its local z axis to the distance between them. The instance stays still for
 * the step's duration and is destroyed on completion. Both end points are captured once in fire,
 * so characters that move during the beam are not tracked.
 */
using Engine.Network;
using UnityEngine;

/// <summary>
/// Stretches a beam from the attacker's spawn locator to the target's locator for the beam's
/// duration.
/// </summary>
public class EffectSequence_SingleTargetBeam : EffectSequence
{
	RxGukey attackerID;
	RxGukey targetID;
	BeamVFXDataBlock beamData;

	GameObject _beam;

	public EffectSequence_SingleTargetBeam(Character attacker, Character target, BeamVFXDataBlock beamData)
		: base(beamData.delay, beamData.duration)
	{
		attackerID = attacker.uniqueID;
		targetID = target.uniqueID;
		this.beamData = beamData;
	}

	protected EffectSequence_SingleTargetBeam(JsonObject obj)
		: base(obj)
	{
		attackerID = new RxGukey(obj.GetString("attackerID"));
		targetID = new RxGukey(obj.GetString("targetID"));
		beamData = new BeamVFXDataBlock();
		beamData.name = obj.GetString("name", string.Empty);
		beamData.spawnLocator = GeneralUtils.convertToEnum<AbilityHitData.Locator>(obj.GetString("locator", AbilityHitData.Locator.locator_hit.ToString()));
		beamData.targetLocator = GeneralUtils.convertToEnum<AbilityHitData.Locator>(obj.GetString("targetLocator", AbilityHitData.Locator.locator_hit.ToString()));
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("attackerID", attackerID.ToString());
		ret.PutString("targetID", targetID.ToString());
		ret.PutString("name", beamData.name);
		ret.PutString("locator", beamData.spawnLocator.ToString());
		ret.PutString("targetLocator", beamData.targetLocator.ToString());
		return ret;
	}

	public static EffectSequence_SingleTargetBeam FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_SingleTargetBeam(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController attacker = getSpawner(controller, attackerID);
		CharacterSpawnController target = getSpawner(controller, targetID);
		if (attacker == null || target == null)
		{
			return;
		}

		// spawnOffset is added in world space to the start only; the end is the target locator's
		// position unchanged.
		Vector3 from = attacker.getLocator(beamData.spawnLocator).transform.position + beamData.spawnOffset;
		Vector3 to = target.getLocator(beamData.targetLocator).transform.position;
		_beam = controller.getVFXInstance(beamData.name);
		if (_beam != null)
		{
			_beam.transform.position = from;
			// LookAt turns the local z axis toward the target, which is the axis the next lines
			// stretch.
			_beam.transform.LookAt(to);
			Vector3 scale = _beam.transform.localScale;
			// A beam model one unit long along z therefore reaches the target. Example: from
			// (0,1,0) to (0,1,4) sets the z scale to 4, while the x and y scale keep their prefab
			// values.
			scale.z = Vector3.Distance(from, to);
			_beam.transform.localScale = scale;
		}
	}

	protected override void setComplete(VisualScriptController controller)
	{
		base.setComplete(controller);
		if (_beam != null)
		{
			// Runs only when fire found both characters and got an instance; otherwise _beam is
			// still null.
			Object.Destroy(_beam);
			_beam = null;
		}
	}
}
