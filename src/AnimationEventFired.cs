/// <summary>
/// An event raised by a character's animation (or by a landing projectile), such as "hit" or
/// "animComplete", with the character it belongs to.
/// </summary>
public class AnimationEventFired : EventManagerEvent
{
    public RxGukey uniqueID;
    public string evt;

    public AnimationEventFired(RxGukey uniqueID, string evt)
    {
        this.uniqueID = uniqueID;
        this.evt = evt;
        okToIgnoreJson = true;
    }
}
