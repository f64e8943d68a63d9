/*
 * The constructor reads the effect list once. filter removes in place each character for which
 * hasEffectOfType reports none of the listed effects.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the characters carrying one of the listed effects ("mustHaveEffect|effect1,effect2").
/// </summary>
public class CharacterFilter_MustHaveEffect : CharacterFilter
{
    List<CombatEffect.EffectType> effectTypes = new List<CombatEffect.EffectType>();

    public CharacterFilter_MustHaveEffect(string effects)
    {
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
            // Unlike the buff and debuff filters, this check has no duration or polarity test of
            // its own; hasEffectOfType alone decides.
            if (!characters[i].hasEffectOfType(effectTypes))
            {
                characters.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }
}
