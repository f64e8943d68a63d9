using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// The weight is the chosen character's stat times target_scale, and it multiplies the mod's
/// changes. With damage_mod 1 and the target's hppercentlost at 0.6, power 100 becomes 160.
/// </summary>
public class AbilityBaseDamagerMod_Standard_DamageScaleOnStat : AbilityBaseDamagerMod_Standard
{
    [XmlAttribute("target_char")]
    public string targetChar = "target";
    [XmlAttribute("target_stat")]
    public Character.StatType targetStat = Character.StatType.None;
    [XmlAttribute("target_scale")]
    public float targetScalingFactor = 1f;

    public AbilityBaseDamagerMod_Standard_DamageScaleOnStat()
    {
        useMult = true;
    }

    protected override float evaluateTarget(Character attacker, Character originalTarget, Character target, AttackPacket packet, AttackRecord attackRecord)
    {
        Character targetCharacter = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord.originalTarget);
        return targetCharacter.getStatValue(targetStat, false) * targetScalingFactor;
    }
}
