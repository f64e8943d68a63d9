/// <summary>
/// Hands an animation group to the visualizer to be played.
/// </summary>
public class PlayVisualScriptMessage : EventManagerEvent
{
    public AnimationSequenceGroup group;

    public PlayVisualScriptMessage(AnimationSequenceGroup group)
    {
        this.group = group;
        okToIgnoreJson = true;
    }
}
