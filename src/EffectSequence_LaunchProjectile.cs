/*
 * Moves a VFX instance from the controller in a straight line between two character locators, then
 * raises the attacker's animation event named by hitEventToFire. fire resolves both spawners,
 * works out the flight time from distance and speed, and sets duration to it. tick then
 * interpolates the position from elapsed time, and setComplete destroys the instance and raises
 * the event. Start and end points are captured once in fire, so a character that moves during the
 * flight is not followed.
 */
using System;
using Engine.Network;
using UnityEngine;

/// <summary>
/// Flies a projectile from the attacker's spawn locator to the target's locator at its speed. When
/// it lands it raises hitEventToFire as an animation event of the attacker, which lets the hit
/// FX waiting for it play; with nothing to show it lands at once.
/// </summary>
public class EffectSequence_LaunchProjectile : EffectSequence
{
	/// <summary>
	/// A fresh GUID string per instance gives each new projectile its own event name. The JSON
	/// constructor overwrites it with the saved name.
	/// </summary>
	public string hitEventToFire = Guid.NewGuid().ToString();

	RxGukey attackerID;
	RxGukey targetID;
	ProjectileVFXDataBlock projectileData;

	GameObject _projectile;
	Vector3 _from;
	Vector3 _to;
	float _flightTime;

	public EffectSequence_LaunchProjectile(Character attacker, Character target, ProjectileVFXDataBlock projectileData)
		: base(projectileData.delay, 0f)
	{
		attackerID = attacker.uniqueID;
		targetID = target.uniqueID;
		this.projectileData = projectileData;
	}

	protected EffectSequence_LaunchProjectile(JsonObject obj)
		: base(obj)
	{
		attackerID = new RxGukey(obj.GetString("attackerID"));
		targetID = new RxGukey(obj.GetString("targetID"));
		hitEventToFire = obj.GetString("hitEventToFire");
		projectileData = new ProjectileVFXDataBlock();
		projectileData.name = obj.GetString("name", string.Empty);
		projectileData.speed = obj.GetFloat("speed", 10f);
		projectileData.spawnLocator = GeneralUtils.convertToEnum<AbilityHitData.Locator>(obj.GetString("locator", AbilityHitData.Locator.locator_hit.ToString()));
		projectileData.targetLocator = GeneralUtils.convertToEnum<AbilityHitData.Locator>(obj.GetString("targetLocator", AbilityHitData.Locator.locator_hit.ToString()));
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("attackerID", attackerID.ToString());
		ret.PutString("targetID", targetID.ToString());
		ret.PutString("hitEventToFire", hitEventToFire);
		ret.PutString("name", projectileData.name);
		ret.PutFloat("speed", projectileData.speed);
		ret.PutString("locator", projectileData.spawnLocator.ToString());
		ret.PutString("targetLocator", projectileData.targetLocator.ToString());
		return ret;
	}

	public static EffectSequence_LaunchProjectile FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_LaunchProjectile(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController attacker = getSpawner(controller, attackerID);
		CharacterSpawnController target = getSpawner(controller, targetID);
		// Reset before the early return, so a missing character leaves a zero flight time and tick
		// never moves anything.
		_flightTime = 0f;
		if (attacker == null || target == null)
		{
			return;
		}

		_from = attacker.getLocator(projectileData.spawnLocator).transform.position + projectileData.spawnOffset;
		_to = target.getLocator(projectileData.targetLocator).transform.position;
		// A speed of zero or less keeps the flight time at 0, which also makes duration 0.
		// Example: a 5-unit gap at speed 10 gives 0.5 seconds.
		if (projectileData.speed > 0f)
		{
			_flightTime = Vector3.Distance(_from, _to) / projectileData.speed;
		}
		// Duration follows the measured flight, so the step's length matches the time the
		// projectile needs to arrive.
		duration = _flightTime;

		_projectile = controller.getVFXInstance(projectileData.name);
		if (_projectile != null)
		{
			_projectile.transform.position = _from;
			// LookAt points the projectile's forward axis along the flight line, and it keeps that
			// heading for the whole flight.
			_projectile.transform.LookAt(_to);
		}
	}

	public override void tick(float amt, VisualScriptController controller)
	{
		base.tick(amt, controller);
		if (_projectile != null && fired && _flightTime > 0f)
		{
			// Fraction of the flight elapsed since the step's offset. Vector3.Lerp clamps it to
			// 0..1, so a late tick leaves the projectile at _to rather than past it. Example:
			// offset 0.2, elapsed 0.45 and flight 0.5 give 0.5, the midpoint.
			_projectile.transform.position = Vector3.Lerp(_from, _to, (elapsedTime - offset) / _flightTime);
		}
	}

	protected override void setComplete(VisualScriptController controller)
	{
		base.setComplete(controller);
		if (_projectile != null)
		{
			UnityEngine.Object.Destroy(_projectile);
			_projectile = null;
		}
		// Raised after the instance is destroyed and even when no projectile was shown or a
		// character was missing, so the event is never skipped.
		EventManager.fire(new AnimationEventFired(attackerID, hitEventToFire));
	}
}
