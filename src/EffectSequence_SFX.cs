/*
 * Asks the SoundManager singleton to play a sound by path when the step fires. The step carries
 * only the path and has zero duration.
 */
using Engine.Network;

/// <summary>
/// Plays a sound effect by its path.
/// </summary>
public class EffectSequence_SFX : EffectSequence
{
	string path;

	public EffectSequence_SFX(string path, float offset)
		: base(offset, 0f)
	{
		this.path = path;
	}

	protected EffectSequence_SFX(JsonObject obj)
		: base(obj)
	{
		path = obj.GetString("path", string.Empty);
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("path", path);
		return ret;
	}

	public static EffectSequence_SFX FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_SFX(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		// No sound manager, or a null or empty path (the JSON default), makes the step silent
		// instead of calling PlaySFX.
		if (SoundManager.instance != null && !string.IsNullOrEmpty(path))
		{
			SoundManager.instance.PlaySFX(path);
		}
	}
}
