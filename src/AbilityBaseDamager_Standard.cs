/*
 * Sets an attack packet's starting power from the attacker's primary stat times
 * primaryScalingFactor, plus an optional secondary term from the attacker or target that a root
 * stat may multiply. It then adds armor penetration and copies the damage source and aoe onto the
 * packet.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityBaseDamager_Standard : AbilityBaseDamager
{
    [XmlAttribute("primary_stat")]
    public Character.StatType primaryStat;
    [XmlAttribute("primary_scale")]
    public float primaryScalingFactor = 1.0f;

    [XmlAttribute("secondary_stat_source")]
    public string secondaryStatSource = "attacker";
    [XmlAttribute("secondary_stat")]
    public Character.StatType secondaryStat = Character.StatType.None;
    [XmlAttribute("secondary_scale")]
    public float secondaryScalingFactor = 0f;
    [XmlAttribute("secondary_stat_root_source")]
    public string secondaryStatRootSource = "attacker";
    [XmlAttribute("secondary_stat_root")]
    public Character.StatType secondaryRootStat = Character.StatType.None;

    [XmlAttribute("armor_penetration")]
    public float armorPenetration = 0f;

    [XmlAttribute("damage_source")]
    public CombatEffect.EffectType damageSource = CombatEffect.EffectType.None;

    public override void apply(Character attacker, Character target, AttackPacket packet)
    {
        float basePower = attacker.getStatValue(primaryStat, false) * primaryScalingFactor;
        if (MissionInstance.verboseAttackDebug)
        {
            RxLog.Log("base damager primary uses stat " + primaryStat + " and scale of " + primaryScalingFactor + " resulting in " + basePower + " base damage");
        }

        // The secondary term needs both a stat and a positive scale; any source text other than
        // "target" reads the attacker.
        if (secondaryStat != Character.StatType.None && secondaryScalingFactor > 0f)
        {
            float secondaryPowerAdd = 0f;
            if (secondaryStatSource != "target")
                secondaryPowerAdd += attacker.getStatValue(secondaryStat, false) * secondaryScalingFactor;
            else
                secondaryPowerAdd += target.getStatValue(secondaryStat, false) * secondaryScalingFactor;

            if (MissionInstance.verboseAttackDebug)
            {
                RxLog.Log("base damager secondary uses target of " + secondaryStatSource + " with stat " + secondaryStat + " and scale of " + secondaryScalingFactor + " resulting in " + secondaryPowerAdd + " base damage");
            }

            // The root stat multiplies only the secondary term. Example: primary 200 at scale 1
            // and a target secondary of 1000 at 0.05 give 50, a root value of 2 makes it 100, so
            // basePower is 300.
            if (secondaryRootStat != Character.StatType.None)
            {
                if (secondaryStatRootSource != "target")
                    secondaryPowerAdd *= attacker.getStatValue(secondaryRootStat, false);
                else
                    secondaryPowerAdd *= target.getStatValue(secondaryRootStat, false);
            }

            basePower += secondaryPowerAdd;
        }

        // This assigns rather than adds, replacing any earlier initialPower, so a damageMod from
        // the standard mod must run after this to keep its effect.
        packet.initialPower = basePower;

        packet.addToStatValue(Character.StatType.ArmorPenetration, armorPenetration);

        if (damageSource != CombatEffect.EffectType.None)
        {
            packet.damageSource = damageSource;
        }

        // This writes both true and false, so an aoe flag set on the packet before this call is
        // overwritten.
        packet.aoe = aoe == 1;
    }
}
