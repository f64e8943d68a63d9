/*
 * Gates an ability on character progress: stars are compared first, and the level requirement
 * matters only when stars exactly equal UnlockStars.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityActivationRestriction_Unlock : AbilityActivationRestriction
{
    [XmlAttribute("unlock_stars")]
    public int UnlockStars = 1;
    [XmlAttribute("unlock_level")]
    public int UnlockLevel = 1;

    public override bool canActivate(Ability ability, Character c, AbilityActivationRestriction.AreaRestriction area, Team team)
    {
        if (c.stars < UnlockStars)
        {
            if (MissionInstance.verboseAttackDebug)
                RxLog.Log("  aborting because UnlockStars is " + UnlockStars + " but our character has stars " + c.stars);
            return false;
        }
        else if (c.stars == UnlockStars && c.level < UnlockLevel)
        {
            if (MissionInstance.verboseAttackDebug)
                RxLog.Log("  aborting because UnlockStars is " + UnlockStars + " and UnlockLevel is " + UnlockLevel + "  but our character has stars " + c.stars + " and level " + c.level);
            return false;
        }

        return true;
    }
}
