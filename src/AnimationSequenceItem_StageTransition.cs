using Engine.Network;

/// <summary>
/// Opens a stage: on its first tick it announces the stage number and mission name, which shows
/// the stage banner; the banner reports the transition complete when it fades.
/// </summary>
public class AnimationSequenceItem_StageTransition : AnimationSequenceItem_WaitForTime
{
    public string missionName;
    public int stage;

    public AnimationSequenceItem_StageTransition(string missionName, int stage) : base(0f)
    {
        this.missionName = missionName;
        this.stage = stage;
    }

    #region JSON Serialization
    protected AnimationSequenceItem_StageTransition(JsonObject obj) : base(obj)
    {
        missionName = obj.GetString("missionName", string.Empty);
        stage = obj.GetInt("stage", 1);
    }

    public override JsonObject ToJson(JsonObject ret = null)
    {
        if(ret == null)
        {
            ret = VisualScriptController.createJsonObject(this.GetType().Name);
        }
        base.ToJson(ret);

        ret.PutString("missionName", missionName);
        ret.PutInt("stage", stage);
        return ret;
    }

    public static new AnimationSequenceItem_StageTransition FactoryFromJson(JsonObject obj)
    {
        return new AnimationSequenceItem_StageTransition(obj);
    }
    #endregion

    public override void activate()
    {
        base.activate();
        EventManager.fire(new StageTransitionBeginMessage(stage, missionName));
    }

    public override string ToString()
    {
        return "AnimationSequenceItem_StageTransition " + stage;
    }
}
