/// <summary>
/// Lets an ability activate only when the acting character has its artifact equipped, and logs the
/// refusal when verbose attack debugging is on.
/// </summary>
public class AbilityActivationRestriction_Artifact : AbilityActivationRestriction
{
    public override bool canActivate(Ability ability, Character c, AbilityActivationRestriction.AreaRestriction area, Team team)
    {
        if (!c.artifactEquipped)
        {
            if (MissionInstance.verboseAttackDebug)
            {
                RxLog.Log("  aborting because our character does not have their artifact equipped");
            }
            return false;
        }

        return true;
    }
}
