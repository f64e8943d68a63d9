/// <summary>
/// Dims the lights for a timed effect: fire raises DimLightsEvent(true) after the base fire, and
/// setComplete raises DimLightsEvent(false) after the base completion, so each run sends a dim and
/// then a restore.
/// </summary>
public class EffectSequence_DimLights : EffectSequence
{
    public EffectSequence_DimLights(float delay, float duration)
        : base(delay, duration)
    {}

    /// <summary>
    /// Only the block's delay and duration reach the sequence.
    /// </summary>
    public static EffectSequence factoryFromData(RxGukey attackerUniqueID, RxGukey targetUniqueID, LightDimBlock fxData)
    {
        return new EffectSequence_DimLights(fxData.delay, fxData.duration);
    }

    public override Engine.Network.JsonObject ToJson(Engine.Network.JsonObject ret = null)
    {
        if (ret == null)
            ret = VisualScriptController.createJsonObject(this.GetType().Name);

        base.ToJson(ret);

        return ret;
    }

    public override void fire(VisualScriptController controller)
    {
        base.fire(controller);
        EventManager.fire(new DimLightsEvent(true));
    }

    protected override void setComplete(VisualScriptController controller)
    {
        base.setComplete(controller);
        EventManager.fire(new DimLightsEvent(false));
    }
}
