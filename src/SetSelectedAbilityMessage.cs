/// <summary>
/// Selects an ability on the ability HUD as if its button was clicked.
/// </summary>
public class SetSelectedAbilityMessage : EventManagerEvent
{
    public Ability ability;

    public SetSelectedAbilityMessage(Ability ability)
    {
        this.ability = ability;
        okToIgnoreJson = true;
    }
}
