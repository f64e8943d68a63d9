using Engine.Network;
using UnityEngine;

/// <summary>
/// Turns a character's model to face a point of the stage: a team's centre or the stage centre.
/// </summary>
public class EffectSequence_FaceWorldPoint : EffectSequence
{
	RxGukey uniqueID;
	WorldPointSpawnController.WorldPointType point;

	public EffectSequence_FaceWorldPoint(RxGukey uniqueID, WorldPointSpawnController.WorldPointType point, float offset = 0f)
		: base(offset, 0f)
	{
		this.uniqueID = uniqueID;
		this.point = point;
	}

	protected EffectSequence_FaceWorldPoint(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		point = GeneralUtils.convertToEnum<WorldPointSpawnController.WorldPointType>(obj.GetString("point"));
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutString("point", point.ToString());
		return ret;
	}

	public static EffectSequence_FaceWorldPoint FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_FaceWorldPoint(obj);
	}

	/// <summary>
	/// The registered world point of that type, or null when the stage has none.
	/// </summary>
	public static WorldPointSpawnController findWorldPoint(WorldPointSpawnController.WorldPointType point)
	{
		foreach (WorldPointSpawnController wp in Object.FindObjectsOfType<WorldPointSpawnController>())
		{
			if (wp.worldPointType == point)
			{
				return wp;
			}
		}
		return null;
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		WorldPointSpawnController wp = findWorldPoint(point);
		if (spawner != null && wp != null)
		{
			Vector3 target = wp.rootPos;
			target.y = spawner.transform.position.y;
			spawner.transform.LookAt(target);
		}
	}
}
