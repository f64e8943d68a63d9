/// <summary>
/// The character wants to use the ability: the HUD shows it selected and its targets get arrows.
/// </summary>
public class CharacterRequestUseAbilityMessage : EventManagerEvent
{
    public RxGukey uniqueID;
    public int abilityIndexID;

    public CharacterRequestUseAbilityMessage(Character character, Ability ability)
    {
        uniqueID = character.uniqueID;
        abilityIndexID = ability.indexID;
        okToIgnoreJson = true;
    }
}
