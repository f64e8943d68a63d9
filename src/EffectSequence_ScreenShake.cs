/*
 * Sends a ScreenShakeMessage through EventManager when the step fires; the shake itself is left to
 * whatever handles that message.
 */
using Engine.Network;

/// <summary>
/// Shakes the camera with the given intensity for duration seconds.
/// </summary>
public class EffectSequence_ScreenShake : EffectSequence
{
	float intensity;

	public EffectSequence_ScreenShake(float offset, float duration, float intensity)
		: base(offset, duration)
	{
		this.intensity = intensity;
	}

	protected EffectSequence_ScreenShake(JsonObject obj)
		: base(obj)
	{
		intensity = obj.GetFloat("intensity", 0.5f);
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutFloat("intensity", intensity);
		return ret;
	}

	public static EffectSequence_ScreenShake FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_ScreenShake(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		// The same duration drives both the step's own timing and the shake length in the message.
		// A missing JSON intensity gives 0.5.
		EventManager.fire(new ScreenShakeMessage(duration, intensity));
	}
}
