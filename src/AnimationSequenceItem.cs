/*
 * Defines the steps of an animation sequence; each item owns a group of effects and plays it when
 * its trigger fires. The base item never fires. The time item fires once the sequence's elapsed
 * time reaches its marker. The event item fires on a matching event name, character ID and count,
 * or falls back to the time check with VisualScriptController.EVENT_TIMEOUT as a timeout. ToJson
 * overrides each add their own fields to one shared object, and FactoryFromJson dispatches on
 * classIdent.
 */
using Engine.Network;
using System;
using System.Collections.Generic;

public abstract class AnimationSequenceItem
{

    /// <summary>
    /// The effects that activate plays together; addEffect appends to this group.
    /// </summary>
    protected EffectSequenceGroup effectsGroup = new EffectSequenceGroup();

    public AnimationSequenceItem()
    {
        
    }

    #region JSON Serialization
    protected AnimationSequenceItem(JsonObject obj)
    {
        effectsGroup = EffectSequenceGroup.FactoryFromJson(obj.GetJsonObject("effectsGroup"));
    }

    /// <summary>
    /// This supports the template method pattern
    /// </summary>
    /// <param name="ret">The JsonObject that inheriting classes are adding to.</param>
    public virtual JsonObject ToJson(JsonObject ret = null)
    {
        // Subclasses build the object from their type name before calling down, so null arrives
        // here only on a direct base call.
        if (ret == null)
        {
            throw new Exception("cannot pass a null JsonObject to the abstract class AnimationSequenceItem");
        }

        ret.PutJsonObject("effectsGroup", effectsGroup.ToJson());
        return ret;
    }

    public static AnimationSequenceItem FactoryFromJson(JsonObject obj)
    {
        // An unknown classIdent logs an error and returns null.
        switch(obj.GetString("classIdent"))
        {
            case "AnimationSequenceItem_WaitForTime":
                return AnimationSequenceItem_WaitForTime.FactoryFromJson(obj);
            case "AnimationSequenceItem_StageTransition":
                return AnimationSequenceItem_StageTransition.FactoryFromJson(obj);
            case "AnimationSequenceItem_WaitForEvent":
                return AnimationSequenceItem_WaitForEvent.FactoryFromJson(obj);
            default:
                RxLog.Error("failed to FactoryFromJson in AnimationSequenceItem with classIdent " + obj.GetString("classIdent"));
                return null;
        }
    }
    #endregion

    //Not meaningful here; remember you can trigger events without a BP system running; a sequence would just never get out of this state in that case
    public virtual bool activateFromTime(AnimationSequence parent, float elapsedTime)
    {
        return false;
    }

    public virtual bool activateFromEvent(AnimationSequence parent, string eventName, int eventCount, RxGukey charUniqueID)
    {
        return false;
    }

    public virtual void activate()
    {
        // With no running VisualScriptController, the item still reports activation, but its
        // effects are not played.
        if (VisualScriptController.instance != null)
        {
            VisualScriptController.instance.playEffectsGroup(effectsGroup);
        }
    }

    public void addEffect(EffectSequence eff)
    {
        effectsGroup.effects.Add(eff);
    }
}

//this rolls elapsedTime from the time context
public class AnimationSequenceItem_WaitForTime : AnimationSequenceItem
{
    /// <summary>
    /// The time on the parent sequence's clock at which this item fires. The test is &gt;=, so a
    /// marker of 0 fires on the first tick.
    /// </summary>
    public float elapsedTimeMarker;

    public AnimationSequenceItem_WaitForTime(float time = 0f)
    {
        elapsedTimeMarker = time;
    }

    #region JSON Serialization
    protected AnimationSequenceItem_WaitForTime(JsonObject obj) : base(obj)
    {
        elapsedTimeMarker = obj.GetFloatWithDefault("elapsedTimeMarker", 0f);
    }

    public override JsonObject ToJson(JsonObject ret = null)
    {
        if(ret == null)
        {
            ret = VisualScriptController.createJsonObject(this.GetType().Name);
        }
        base.ToJson(ret);

        ret.PutIfNotDefault("elapsedTimeMarker", elapsedTimeMarker, ret.PutFloat);
        return ret;
    }

    public static new AnimationSequenceItem_WaitForTime FactoryFromJson(JsonObject obj)
    {
        return new AnimationSequenceItem_WaitForTime(obj);
    }
    #endregion

    public override bool activateFromTime(AnimationSequence parent, float elapsedTime)
    {
        if (elapsedTime >= elapsedTimeMarker)
        {
            activate();
            return true;
        }

        return false;
    }

    public override string ToString()
    {
        return "AnimationSequenceItem_WaitForTime " + elapsedTimeMarker;
    }
}

/// <summary>
/// The inherited time marker serves only as a timeout. The constructor sets it to EVENT_TIMEOUT, so
/// the item ends either on its event or when the sequence's clock reaches the timeout.
/// </summary>
public class AnimationSequenceItem_WaitForEvent : AnimationSequenceItem_WaitForTime
{
    public string eventNameMarker;
    public int eventCountThreshold;
    public RxGukey uniqueID = new RxGukey();    // in some cases, we may have to run a specific animation sequence group on a specific character, this allows us to register events with that character specifically

    public AnimationSequenceItem_WaitForEvent(string eventName, RxGukey uniqueID, int eventCount = 0) : base(VisualScriptController.EVENT_TIMEOUT)
    {
        eventNameMarker = eventName;
        // Compared with the group's running count for this event name: a threshold of 3 fires on
        // the third occurrence. The default 0 and a threshold of 1 both accept the first
        // occurrence.
        eventCountThreshold = eventCount;
        this.uniqueID = uniqueID;
    }

    #region JSON Serialization
    protected AnimationSequenceItem_WaitForEvent(JsonObject obj) : base(obj)
    {
        eventNameMarker = obj.GetString("eventNameMarker");
        eventCountThreshold = obj.GetInt("eventCountThreshold");
        // ToJson always writes these three keys, while the time marker is left out when it is
        // zero.
        uniqueID = new RxGukey(obj.GetString("uniqueID"));
    }

    public override JsonObject ToJson(JsonObject ret = null)
    {
        if(ret == null)
        {
            ret = VisualScriptController.createJsonObject(this.GetType().Name);
        }
        base.ToJson(ret);
        ret.PutString("eventNameMarker", eventNameMarker);
        ret.PutInt("eventCountThreshold", eventCountThreshold);
        ret.PutString("uniqueID", uniqueID.ToString());
        return ret;
    }

    public static new AnimationSequenceItem_WaitForEvent FactoryFromJson(JsonObject obj)
    {
        return new AnimationSequenceItem_WaitForEvent(obj);
    }
    #endregion

    public override bool activateFromEvent(AnimationSequence parent, string eventName, int eventCount, RxGukey charUniqueID)
    {
        // A default uniqueID matches only events raised with a default character ID.
        if(uniqueID != charUniqueID) // don't even listen for this event if its not related to the character we're running on
        {
            return false;
        }

        if (eventNameMarker == eventName && eventCountThreshold <= eventCount)
        {
            activate();
            return true;
        }

        return false;
    }

    public override bool activateFromTime(AnimationSequence parent, float elapsedTime)
    {
        // this just enforces that wait for event is time bound by VisualScriptController.EVENT_TIMEOUT
        if (base.activateFromTime(parent, elapsedTime))
        {
            // A timeout still counts as completion. The base check has already called activate, so
            // the item's effects play even though the event never came.
            RxLog.Warning("WaitForEvent item timed out", RxLog.ReportingMethod.LocalOnly, new Dictionary<string, string> { { "eventName", eventNameMarker }, { "uniqueID", uniqueID.ToString() }, { "count", eventCountThreshold.ToString() } });
            return true;
        }

        return false;
    }

    public override string ToString()
    {
        return "AnimationSequenceItem_WaitForEvent " + eventNameMarker + " " + eventCountThreshold;
    }
}
