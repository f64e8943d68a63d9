/*
 * Wraps an EventManagerEvent in a zero-duration effect sequence that starts at the given offset,
 * so firing the sequence sends the event through EventManager; the JSON constructor and ToJson
 * write and read the event under the "msg" key.
 */
using Engine.Network;
using UnityEngine;

public class EffectSequence_FireEvent : EffectSequence
{
    EventManagerEvent msg;

    public EffectSequence_FireEvent(EventManagerEvent msg, float offset = 0.0f)
        : base(offset, 0.0f)
    {
        this.msg = msg;
    }

    protected EffectSequence_FireEvent(JsonObject obj)
        : base(obj)
    {
        msg = EventManagerEvent.FactoryFromJson(obj.GetJsonObject("msg"));
    }

    public override JsonObject ToJson(JsonObject ret = null)
    {
        if (ret == null)
            ret = VisualScriptController.createJsonObject(this.GetType().Name);

        base.ToJson(ret);

        JsonObject eventManagerEventJson = msg.ToJson();
        // If the event cannot serialize itself, the whole sequence returns null instead of an
        // object without "msg".
        if (eventManagerEventJson != null)
            ret.PutJsonObject("msg", eventManagerEventJson);
        else
            return null;

        return ret;
    }

    public static EffectSequence_FireEvent FactoryFromJson(JsonObject obj)
    {
        return new EffectSequence_FireEvent(obj);
    }

    public override void fire(VisualScriptController controller)
    {
        base.fire(controller);
        EventManager.fire(msg);
    }

}
