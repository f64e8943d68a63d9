/// <summary>
/// An event raised by an action camera's animation.
/// </summary>
public class CameraAnimationEventFired : EventManagerEvent
{
    public string evt;

    public CameraAnimationEventFired(string evt)
    {
        this.evt = evt;
        okToIgnoreJson = true;
    }
}
