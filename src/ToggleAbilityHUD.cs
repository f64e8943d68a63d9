/// <summary>
/// Shows or hides the ability HUD.
/// </summary>
public class ToggleAbilityHUD : EventManagerEvent
{
    public bool show;

    public ToggleAbilityHUD(bool show)
    {
        this.show = show;
        okToIgnoreJson = true;
    }
}
