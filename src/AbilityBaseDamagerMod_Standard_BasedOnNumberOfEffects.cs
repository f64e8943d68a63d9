/*
 * Scores a character by counting its non-persistent effects. Each effect named in specificEffects,
 * or matching an enabled polarity, adds countMult to a starting baseCount, and the result feeds
 * the standard mod's multiplier.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class AbilityBaseDamagerMod_Standard_BasedOnNumberOfEffects : AbilityBaseDamagerMod_Standard
{
    [XmlAttribute("include_positive_effects")]
    public bool includePositive = false;
    [XmlAttribute("include_negative_effects")]
    public bool includeNegative = false;
    [XmlAttribute("include_visual_effects_only")]
    public bool includeVisualEffectsOnly = false;
    [XmlAttribute("base_count")]
    public float baseCount = 0;
    [XmlAttribute("count_min")]
    public float countMin = 0;
    [XmlAttribute("target_char")]
    public string targetChar = "target";
    [XmlAttribute("specific_effects")]
    public string specificEffects = string.Empty;
    [XmlAttribute("count_mult")]
    public float countMult = 1f;
    [XmlAttribute("count_max")]
    public float countMax = 100f;

    /// <summary>
    /// Parsed lazily from specificEffects on the first call that finds the list empty, then reused
    /// for the life of this instance.
    /// </summary>
    private List<CombatEffect.EffectType> _specificEffectsList = new List<CombatEffect.EffectType>();

    protected override float evaluateTarget(Character attacker, Character originalTarget, Character target, AttackPacket packet, AttackRecord attackRecord)
    {
        if (specificEffects != string.Empty &&
            _specificEffectsList.Count == 0)
        {
            // Names are split on commas only and passed as they stand, so spaces around a name
            // stay part of it.
            string[] xmlNames = specificEffects.Split(new char[] { ',' });
            foreach (string xmlName in xmlNames)
            {
                var effect = CombatEffect.getEffectTypeFromXMLName(xmlName);
                _specificEffectsList.Add(effect);
            }
        }

        // A nonzero baseCount makes the result positive even when no effects match.
        float count = baseCount;

        Character targetCharacter = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord.originalTarget);
        foreach (var effect in targetCharacter.effects)
        {
            if (effect.persistent)
                continue;

            // A named effect is counted before the visual-only filter runs, so it counts even when
            // it is not visual.
            if (_specificEffectsList.Contains(effect.type))
            {
                count += countMult;
            }
            else if (includeVisualEffectsOnly && !CombatEffect.isVisualEffect(effect.type))
            {
                continue;
            }
            else if (includePositive && CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Positive)
            {
                count += countMult;
            }
            else if (includeNegative && CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Negative)
            {
                count += countMult;
            }
        }

        // Example: baseCount 1 and countMult 0.5, with includeNegative set and two negative
        // effects, give 1 + 0.5 + 0.5 = 2.
        return count;
    }
}
