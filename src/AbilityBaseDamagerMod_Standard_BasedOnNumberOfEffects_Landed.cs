/*
 * Scores the evaluated character by counting the effect entries this attack landed on it, found
 * through the attack record entry keyed by its unique ID string.
 */
using System.Xml;
using System.Xml.Serialization;

public class AbilityBaseDamagerMod_Standard_BasedOnNumberOfEffects_Landed : AbilityBaseDamagerMod_Standard
{
    [XmlAttribute("include_positive_effects")]
    public bool includePositive = false;
    [XmlAttribute("include_negative_effects")]
    public bool includeNegative = false;
    [XmlAttribute("include_visual_effects_only")]
    public bool includeVisualEffectsOnly = false;
    [XmlAttribute("effect")]
    public CombatEffect.EffectType effect = CombatEffect.EffectType.None;

    protected override float evaluateTarget(Character attacker, Character originalTarget, Character target, AttackPacket packet, AttackRecord attackRecord)
    {
        // This uses the evaluated character directly; there is no targetChar lookup in this class.
        Character targetCharacter = target;
        HeroAttackEntry entry = attackRecord.getEntryFor(targetCharacter.uniqueID.ToString());
        if (entry == null)
            return 0f;

        int count = 0;
        foreach (var effect in entry.effectEntries)
        {
            // Setting an effect type switches to counting exact matches only, and the visual and
            // polarity flags are then ignored.
            if (this.effect != CombatEffect.EffectType.None)
            {
                if (effect.effectType == this.effect)
                    count++;
            }
            else
            {
                if (includeVisualEffectsOnly && !CombatEffect.isVisualEffect(effect.effectType))
                    continue;

                // An entry has only one polarity, so with both flags set it still adds at most 1.
                if (includePositive && CombatEffect.getEffectPolarity(effect.effectType) == CombatEffect.EffectPolarity.Positive)
                    count++;
                if (includeNegative && CombatEffect.getEffectPolarity(effect.effectType) == CombatEffect.EffectPolarity.Negative)
                    count++;
            }
        }

        return count;
    }
}
