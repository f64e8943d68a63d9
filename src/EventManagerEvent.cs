using Engine.Network;

/// <summary>
/// Base for events that are rebuilt from JSON. The "classIdent" field picks the subclass.
/// </summary>
public abstract class EventManagerEvent
{
    protected EventManagerEvent()
    {
        
    }

    /// <summary>
    /// To be internal use only and don't call directly
    /// --- DEVELOPER NOTE-----
    /// You can ignore instead of following it by calling this method but you must set this bool to true beforehand
    /// if you want to avoid the automated throwing of a local exception. You will want to use this option for
    /// things like RxNetServerConnectionIdOnly that don't have JSON representations (they are really just meta-data).
    /// </summary>
    public virtual JsonObject ToJson(JsonObject ret = null)
    {
        // The base adds no fields. A null ret logs an error unless okToIgnoreJson is set, and null
        // is returned either way.
        if (ret == null && !this.okToIgnoreJson)
        {
            RxLog.Error("cannot pass a null JsonObject to ToJson of abstract class EventManagerEvent " + this, RxLog.ReportingMethod.LocalOnly, true);
        }
        return ret;
    }
    
    protected bool okToIgnoreJson;
    
    public static EventManagerEvent FactoryFromJson(JsonObject obj)
    {
        // A missing or unknown classIdent logs an error and returns null, so callers must check
        // for null.
        string classIdent = obj.GetString("classIdent");
        switch (classIdent)
        {
            case "FloatyTextMessage":
                return new FloatyTextMessage(obj);
            
            case "StageCompleteMessage":
                // Built without reading obj.
                return new StageCompleteMessage();
            
            case "SimpleAbilityUsedMessage":
                return new SimpleAbilityUsedMessage(obj);
            
        }
        RxLog.Error("failed to FactoryFromJson in EventManagerEvent with classIdent " + classIdent, RxLog.ReportingMethod.LocalOnly, true);
        return null;
    }
}
