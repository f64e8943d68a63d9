/*
 * The constructor reads the optional effect list once. filter removes in place each character for
 * which hasDebuff finds no qualifying effect. hasDebuff checks each effect the character carries,
 * passing over spent ones and any whose polarity is not negative.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the characters carrying a debuff: any harmful effect, or with an effect list given
/// ("mustHaveDebuff|effect1,effect2") one of those.
/// </summary>
public class CharacterFilter_MustHaveDebuff : CharacterFilter
{
    List<CombatEffect.EffectType> effectTypes = new List<CombatEffect.EffectType>();

    public CharacterFilter_MustHaveDebuff(string effects)
    {
        // Without a list effectTypes stays empty, which hasDebuff reads as "any negative effect
        // will do".
        if (!string.IsNullOrEmpty(effects))
        {
            effectTypes = CombatEffect.getEffectTypesFromString(effects);
        }
    }

    public override void filter(List<Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {
            if (!hasDebuff(characters[i]))
            {
                characters.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    bool hasDebuff(Character c)
    {
        foreach (CombatEffect effect in c.effects)
        {
            // An effect at duration 0 or below does not count, even when its polarity is negative.
            if (effect.duration <= 0 || CombatEffect.getEffectPolarity(effect.type) != CombatEffect.EffectPolarity.Negative)
            {
                continue;
            }
            if (effectTypes.Count == 0 || effectTypes.Contains(effect.type))
            {
                return true;
            }
        }
        return false;
    }
}
