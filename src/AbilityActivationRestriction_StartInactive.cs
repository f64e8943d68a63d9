/*
 * A restriction that refuses every activation request, whatever character, area or team is passed
 * in.
 */
using System.Xml.Serialization;

public class AbilityActivationRestriction_StartInactive : AbilityActivationRestriction
{
    public override bool canActivate(Ability ability, Character c, AbilityActivationRestriction.AreaRestriction area, Team team)
    {
        return false;
    }
}
