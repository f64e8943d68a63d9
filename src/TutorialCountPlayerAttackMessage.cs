/// <summary>
/// A player character finished an attack; the tutorial counts these.
/// </summary>
public class TutorialCountPlayerAttackMessage : EventManagerEvent
{
    public Character attacker;

    public TutorialCountPlayerAttackMessage(Character attacker)
    {
        this.attacker = attacker;
        okToIgnoreJson = true;
    }
}
