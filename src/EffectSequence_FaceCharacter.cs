/*
 * Turns a character's model toward another's position at fire time; with zero duration the step
 * completes in the same tick it fires, and nothing turns if either character has no view.
 */
using Engine.Network;
using UnityEngine;

/// <summary>
/// Turns one character's model to face another.
/// </summary>
public class EffectSequence_FaceCharacter : EffectSequence
{
	RxGukey uniqueID;
	RxGukey faceID;

	public EffectSequence_FaceCharacter(RxGukey uniqueID, RxGukey faceID, float offset = 0f)
		: base(offset, 0f)
	{
		this.uniqueID = uniqueID;
		this.faceID = faceID;
	}

	protected EffectSequence_FaceCharacter(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		faceID = new RxGukey(obj.GetString("faceID"));
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutString("faceID", faceID.ToString());
		return ret;
	}

	public static EffectSequence_FaceCharacter FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_FaceCharacter(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		CharacterSpawnController faced = getSpawner(controller, faceID);
		if (spawner != null && faced != null)
		{
			Vector3 point = faced.transform.position;
			// The target point is lowered to the turner's own height so LookAt only rotates around
			// the vertical axis: a turner at y = 0 facing a model at (3, 2, 4) looks at (3, 0, 4).
			point.y = spawner.transform.position.y;
			spawner.transform.LookAt(point);
		}
	}
}
