/*
 * Adds extra hits to an ability's standard base damager. The XML hits value is added to that
 * damager's hit count, and the display name is a localized string formatted with the count. Any
 * other damager type is left unchanged, and a warning naming the owning character's xmlName is
 * logged.
 */
using Engine.Network;
using System.Collections.Generic;
using System.Xml.Serialization;

public class AbilityUpgrade_DamagerHits : AbilityUpgrade
{
    [XmlAttribute("hits")]
    public int hits = 1;

    public AbilityUpgrade_DamagerHits()
    {
    }

    public override string getName()
    {
        string key = "ability_upgrade_name_damager_hits";
        // A non-empty description replaces the default localization key, but hits is still passed
        // as the format argument.
        if (this.description != "")
        {
            key = this.description;
        }
        return GameDataManager.getLocalizedString(key, new object[]
        {
            this.hits
        });
    }

    public override void apply(Ability ability)
    {
        if (!(ability.baseDamager is AbilityBaseDamager_Standard))
        {
            RxLog.Warning("AbilityUpgrade_DamagerHits cannot be applied to base damagers that are not AbilityBaseDamager_Standard ", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
            {
                {
                    "character",
                    ability.parent.xmlName
                }
            });
        }
        else
        {
            AbilityBaseDamager_Standard standardDamager = ability.baseDamager as AbilityBaseDamager_Standard;
            // The change is additive: a damager with 1 hit and an upgrade with hits=2 ends at 3,
            // and applying the upgrade twice adds 4.
            standardDamager.hits += this.hits;
        }
    }

    protected override void processEffects(List<AbilitySecondaryEffect> secondaries)
    {
    }
}
