using Engine.Network;

/// <summary>
/// Sent when a stage is won and the next one is about to load.
/// </summary>
public class StageCompleteMessage : EventManagerEvent
{
    public StageCompleteMessage() { }

    public override JsonObject ToJson(JsonObject ret = null)
    {
        if (ret == null) { ret = VisualScriptController.createJsonObject(this.GetType().Name); }
        return base.ToJson(ret);
    }
}
