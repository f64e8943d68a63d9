/// <summary>
/// Lets an ability activate only when the acting character is the leader, and logs the refusal
/// under verbose attack debugging.
/// </summary>
public class AbilityActivationRestriction_Leader : AbilityActivationRestriction
{
    public override bool canActivate(Ability ability, Character c, AreaRestriction area, Team team)
    {
        if (!c.leader)
        {
            if (MissionInstance.verboseAttackDebug)
            {
                RxLog.Log("  aborting because our character is not the leader");
            }
            return false;
        }

        return true;
    }
}
