/// <summary>
/// Hides all of the battle HUD, or brings it back.
/// </summary>
public class HideHUDEvent : EventManagerEvent
{
    public bool hide;

    public HideHUDEvent(bool hide)
    {
        this.hide = hide;
        okToIgnoreJson = true;
    }
}
