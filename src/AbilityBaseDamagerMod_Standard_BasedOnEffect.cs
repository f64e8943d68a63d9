/*
 * Scores a character by how many of its current effects have the configured type, so with useMult
 * the standard mod's bonuses scale per stack; the character comes from targetChar.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityBaseDamagerMod_Standard_BasedOnEffect : AbilityBaseDamagerMod_Standard
{
    [XmlAttribute("target_char")]
    public string targetChar = "target";
    [XmlAttribute("effect")]
    public CombatEffect.EffectType effect = CombatEffect.EffectType.None;

    protected override float evaluateTarget(Character attacker, Character originalTarget, Character target, AttackPacket packet, AttackRecord attackRecord)
    {
        Character targetCharacter = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord.originalTarget);
        if (!targetCharacter.hasEffectOfType(effect))
            return 0f;

        // Example: three effects of the type give 3, and none gives 0 through the early return.
        int numEffect = 0;
        foreach (var ef in targetCharacter.effects)
        {
            if (ef.type == effect)
                numEffect += 1;
        }

        return numEffect;
    }
}
