/*
 * Moves one character's model toward another as a timed step. fire fixes the start and end points
 * and starts the run animation, each tick then places the model along that line, and setComplete
 * snaps it to the end and plays the follow-up animation. If either character has no view, the step
 * still times out but moves and animates nothing.
 */
using Engine.Network;
using UnityEngine;

/// <summary>
/// Runs a character's model up to another: it covers approachPerc of the way from its spawn point
/// to the other's over RUN_TIME seconds, then plays the ability's animation there.
/// </summary>
public class EffectSequence_ApproachTarget : EffectSequence
{
	public const float RUN_TIME = 0.3f;

	/// <summary>
	/// The constructor does not set these two IDs; fire looks both up, so they need values before
	/// then.
	/// </summary>
	public RxGukey charToMove;
	public RxGukey destinationCharacter;
	public float approachPerc = 1f;
	string animAfterApproach;

	Vector3 _from;
	Vector3 _to;
	CharacterSpawnController _spawner;

	public EffectSequence_ApproachTarget(string animAfterApproach, float offset = 0f)
		: base(offset, RUN_TIME)
	{
		this.animAfterApproach = animAfterApproach;
	}

	protected EffectSequence_ApproachTarget(JsonObject obj)
		: base(obj)
	{
		charToMove = new RxGukey(obj.GetString("charToMove"));
		destinationCharacter = new RxGukey(obj.GetString("destinationCharacter"));
		approachPerc = obj.GetFloat("approachPerc", 1f);
		animAfterApproach = obj.GetString("anim", string.Empty);
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("charToMove", charToMove.ToString());
		ret.PutString("destinationCharacter", destinationCharacter.ToString());
		ret.PutFloat("approachPerc", approachPerc);
		ret.PutString("anim", animAfterApproach);
		return ret;
	}

	public static EffectSequence_ApproachTarget FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_ApproachTarget(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		_spawner = getSpawner(controller, charToMove);
		CharacterSpawnController destination = getSpawner(controller, destinationCharacter);
		if (_spawner == null || destination == null)
		{
			_spawner = null;
			return;
		}

		_from = _spawner.rootPos;
		// Example: root points (0,0,0) and (10,0,0) with approachPerc 0.8 give _to = (8,0,0),
		// stopping short of the other character.
		_to = Vector3.Lerp(_spawner.rootPos, destination.rootPos, approachPerc);
		_spawner.playAnimation("run");
	}

	public override void tick(float amt, VisualScriptController controller)
	{
		base.tick(amt, controller);
		if (_spawner != null && fired)
		{
			// Progress through the run: offset 0, duration 0.3 and elapsedTime 0.15 give t = 0.5,
			// halfway; a zero duration read from JSON gives t = 1 rather than a division by zero.
			float t = duration > 0 ? (elapsedTime - offset) / duration : 1f;
			_spawner.transform.position = Vector3.Lerp(_from, _to, t);
		}
	}

	protected override void setComplete(VisualScriptController controller)
	{
		if (_spawner != null)
		{
			_spawner.transform.position = _to;
			if (!string.IsNullOrEmpty(animAfterApproach))
			{
				_spawner.playAnimation(animAfterApproach, VisualScriptController.playbackSpeed);
			}
		}
		base.setComplete(controller);
	}
}
