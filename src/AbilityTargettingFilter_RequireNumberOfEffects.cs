/*
 * Filters candidate targets by how many of their live effects match. filterTargets parses
 * specific_effects once into a cached list and then counts matches for each candidate. A listed
 * type is counted on its own, bypassing the visual and polarity checks. A candidate stays when its
 * count lies within the inclusive range from count_min to count_max.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Keeps the candidates carrying between count_min and count_max effects that match: the
/// specific_effects listed, or else those passing the polarity and visual filters.
/// </summary>
public class AbilityTargettingFilter_RequireNumberOfEffects : TargettingFilter
{
	[XmlAttribute("include_positive_effects")]
	public bool includePositive = false;
	[XmlAttribute("include_negative_effects")]
	public bool includeNegative = false;
	[XmlAttribute("include_visual_effects_only")]
	public bool includeVisualEffectsOnly = false;
	[XmlAttribute("specific_effects")]
	public string specificEffects = string.Empty;
	[XmlAttribute("count_min")]
	public int countMin = 1;
	[XmlAttribute("count_max")]
	public int countMax = 100;

	/// <summary>
	/// Cached on the first call. While it is empty, the visual and polarity flags decide.
	/// </summary>
	private List<CombatEffect.EffectType> _specificEffectsList = new List<CombatEffect.EffectType>();

	public override List<Character> filterTargets(List<Character> possibles, MissionInstance mission, Character parent, bool isAI, Character clickedCharacter = null)
	{
		if (specificEffects != string.Empty && _specificEffectsList.Count == 0)
		{
			_specificEffectsList = CombatEffect.getEffectTypesFromString(specificEffects);
		}

		List<Character> ret = new List<Character>();
		foreach (Character c in possibles)
		{
			int count = 0;
			foreach (CombatEffect effect in c.effects)
			{
				// Expired effects never count toward the total.
				if (effect.duration <= 0)
				{
					continue;
				}
				if (_specificEffectsList.Count > 0)
				{
					if (_specificEffectsList.Contains(effect.type))
					{
						count++;
					}
					continue;
				}
				if (includeVisualEffectsOnly && !CombatEffect.isVisualEffect(effect.type))
				{
					continue;
				}
				CombatEffect.EffectPolarity polarity = CombatEffect.getEffectPolarity(effect.type);
				if ((includePositive && polarity == CombatEffect.EffectPolarity.Positive) ||
					(includeNegative && polarity == CombatEffect.EffectPolarity.Negative))
				{
					count++;
				}
			}

			// With the defaults of 1 and 100, a candidate needs at least one matching effect, so a
			// count of 0 drops it.
			if (count >= countMin && count <= countMax)
			{
				ret.Add(c);
			}
		}
		return ret;
	}
}
