/*
 * Carries a character id and a single flag fixed when the step is built or loaded. When fired, it
 * passes the flag to the spawner's setStunned.
 */
using Engine.Network;

/// <summary>
/// Puts a character's model into, or out of, its stunned pose.
/// </summary>
public class EffectSequence_SetStunned : EffectSequence
{
	RxGukey uniqueID;
	bool stunned;

	public EffectSequence_SetStunned(RxGukey uniqueID, bool stunned, float offset = 0f)
		: base(offset, 0f)
	{
		this.uniqueID = uniqueID;
		this.stunned = stunned;
	}

	protected EffectSequence_SetStunned(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		stunned = obj.GetBool("stunned");
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutBool("stunned", stunned);
		return ret;
	}

	public static EffectSequence_SetStunned FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_SetStunned(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		if (spawner != null)
		{
			// Nothing happens for a character with no spawner. The character's stun effects are
			// not touched; only the spawner call is made.
			spawner.setStunned(stunned);
		}
	}
}
