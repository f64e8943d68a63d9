using System.Xml.Serialization;

/// <summary>
/// Passes only in the kind of battle named by area; "all" passes everywhere.
/// </summary>
public class AbilityActivationRestriction_Area : AbilityActivationRestriction
{
    [XmlAttribute("area")]
    public AreaRestriction area = AreaRestriction.All;

    public override bool canActivate(Ability ability, Character c, AbilityActivationRestriction.AreaRestriction area, Team team)
    {
        if (this.area != AreaRestriction.All && this.area != area)
        {
            if (MissionInstance.verboseAttackDebug)
                RxLog.Log("  aborting because the ability is restricted to " + this.area + " but the battle is " + area);
            return false;
        }

        return true;
    }
}
