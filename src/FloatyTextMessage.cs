/*
 * Event payload that asks for floating text above one character, identified by that character's
 * unique ID, along with the text, its type and a vertical offset. One constructor builds it from a
 * Character and the other reads it back from JSON. ToJson writes the same four keys the JSON
 * constructor reads, so the two must stay in step.
 */
using System;
using Engine.Network;

/// <summary>
/// A Serializable message representing a floaty text notification
/// </summary>
public class FloatyTextMessage : EventManagerEvent
{
    public RxGukey uniqueID;
    public string text = string.Empty;
    public FloatyTextManager.FloatyTextType floatyTextType;
    public float offset = 0;

    public FloatyTextMessage(Character c, string text, FloatyTextManager.FloatyTextType floatyTextType) : base()
    {
        this.uniqueID = c.uniqueID;
        this.text = text;
        this.floatyTextType = floatyTextType;
    }

    public FloatyTextMessage( JsonObject data )
    {
        uniqueID = new RxGukey( data.GetString("uniqueID") );
        text = data.GetString("text");
        // The type is stored by its enum name, so renaming an enum member breaks reading
        // previously serialized messages.
        floatyTextType = GeneralUtils.convertToEnum<FloatyTextManager.FloatyTextType>( data.GetString("floatyTextType") );
        offset = data.GetFloat("offset");
    }

    /// <summary>
    /// Returns this so that an offset can be chained onto a new message.
    /// </summary>
    public FloatyTextMessage setOffset(float offset)
    {
        this.offset = offset;
        return this;
    }

    public override JsonObject ToJson(JsonObject ret = null)
    {
        // When no target object is given, one is created and named after the runtime type, so
        // subclasses serialize under their own name.
        if (ret == null) { ret = VisualScriptController.createJsonObject(this.GetType().Name); }
        base.ToJson(ret);
        
        ret.PutString("uniqueID", uniqueID.ToString() );
        ret.PutString("text", text);
        ret.PutString("floatyTextType", floatyTextType.ToString());
        ret.PutFloat("offset", offset);

        return ret;
    }
}
