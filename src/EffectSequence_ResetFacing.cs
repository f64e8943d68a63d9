/*
 * Sets the spawner's rotation to its stored rootRot when the step fires. Position is left alone,
 * unlike the move-to-root step, which restores both.
 */
using Engine.Network;

/// <summary>
/// Turns a character's model back the way it stood at its spawn point.
/// </summary>
public class EffectSequence_ResetFacing : EffectSequence
{
	RxGukey uniqueID;

	public EffectSequence_ResetFacing(RxGukey uniqueID, float offset = 0f)
		: base(offset, 0f)
	{
		this.uniqueID = uniqueID;
	}

	protected EffectSequence_ResetFacing(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		return ret;
	}

	public static EffectSequence_ResetFacing FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_ResetFacing(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		if (spawner != null)
		{
			// Applied at once with no turning over time; a missing character leaves the step
			// without effect.
			spawner.transform.rotation = spawner.rootRot;
		}
	}
}
