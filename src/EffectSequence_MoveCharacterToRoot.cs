/*
 * Slides a character's spawner transform linearly from wherever it stands at fire time to its
 * rootPos. On completion it snaps both position and rotation to the root values. Only the model's
 * transform moves; no character data is changed.
 */
using Engine.Network;
using UnityEngine;

/// <summary>
/// Runs a character's model back to its spawn point over duration seconds.
/// </summary>
public class EffectSequence_MoveCharacterToRoot : EffectSequence
{
	/// <summary>
	/// Set by the caller after the parameterless constructor, which takes no arguments and builds
	/// the step with zero offset and duration.
	/// </summary>
	public RxGukey charToMove;

	Vector3 _from;
	CharacterSpawnController _spawner;

	public EffectSequence_MoveCharacterToRoot()
		: base(0f, 0f)
	{
	}

	protected EffectSequence_MoveCharacterToRoot(JsonObject obj)
		: base(obj)
	{
		charToMove = new RxGukey(obj.GetString("charToMove"));
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("charToMove", charToMove.ToString());
		return ret;
	}

	public static EffectSequence_MoveCharacterToRoot FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_MoveCharacterToRoot(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		_spawner = getSpawner(controller, charToMove);
		if (_spawner != null)
		{
			_from = _spawner.transform.position;
		}
	}

	public override void tick(float amt, VisualScriptController controller)
	{
		base.tick(amt, controller);
		if (_spawner != null && fired)
		{
			// A zero or negative duration jumps straight to the root (t = 1). Example: duration
			// 0.5, offset 0.2 and elapsed 0.45 give t = 0.5, halfway.
			float t = duration > 0 ? (elapsedTime - offset) / duration : 1f;
			_spawner.transform.position = Vector3.Lerp(_from, _spawner.rootPos, t);
		}
	}

	protected override void setComplete(VisualScriptController controller)
	{
		if (_spawner != null)
		{
			// Snapping here gives the exact root pose even if the last tick stopped short of t =
			// 1. It runs before base.setComplete.
			_spawner.transform.position = _spawner.rootPos;
			_spawner.transform.rotation = _spawner.rootRot;
		}
		base.setComplete(controller);
	}
}
