/*
 * Looks up the character's spawner when the step fires and starts the named clip there. The step
 * is built with zero duration, and nothing here waits for the clip to end.
 */
using Engine.Network;

/// <summary>
/// Plays an animation on a character's model, at the current playback speed.
/// </summary>
public class EffectSequence_PlayAnimation : EffectSequence
{
	RxGukey uniqueID;
	string animName;

	public EffectSequence_PlayAnimation(RxGukey uniqueID, string animName, float offset = 0f)
		: base(offset, 0f)
	{
		this.uniqueID = uniqueID;
		this.animName = animName;
	}

	protected EffectSequence_PlayAnimation(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		animName = obj.GetString("animName");
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutString("animName", animName);
		return ret;
	}

	public static EffectSequence_PlayAnimation FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_PlayAnimation(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		// A missing character or a null or empty name makes the step do nothing.
		if (spawner != null && !string.IsNullOrEmpty(animName))
		{
			// playbackSpeed is static and read at fire time, so a speed change made before this
			// step fires is picked up.
			spawner.playAnimation(animName, VisualScriptController.playbackSpeed);
		}
	}
}
