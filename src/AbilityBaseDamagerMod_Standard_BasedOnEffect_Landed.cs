/*
 * Scores a character by how many effects of the configured type this attack landed on it, read
 * from the attack record entry keyed by its unique ID string.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityBaseDamagerMod_Standard_BasedOnEffect_Landed : AbilityBaseDamagerMod_Standard
{
    [XmlAttribute("target_char")]
    public string targetChar = "target";
    [XmlAttribute("effect")]
    public CombatEffect.EffectType effect = CombatEffect.EffectType.None;

    protected override float evaluateTarget(Character attacker, Character originalTarget, Character target, AttackPacket packet, AttackRecord attackRecord)
    {
        // Unlike its siblings, this passes the originalTarget parameter rather than
        // attackRecord.originalTarget.
        Character targetCharacter = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, originalTarget);

        // did we land the effect?
        if (attackRecord.getEntryFor(targetCharacter.uniqueID.ToString()) == null)
            return 0f;
        return attackRecord.getEntryFor(targetCharacter.uniqueID.ToString()).landedEffectOfTypeCount(effect);
    }
}
