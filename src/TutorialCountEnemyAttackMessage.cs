/// <summary>
/// An enemy finished an attack; the tutorial counts these.
/// </summary>
public class TutorialCountEnemyAttackMessage : EventManagerEvent
{
    public Character attacker;

    public TutorialCountEnemyAttackMessage(Character attacker)
    {
        this.attacker = attacker;
        okToIgnoreJson = true;
    }
}
