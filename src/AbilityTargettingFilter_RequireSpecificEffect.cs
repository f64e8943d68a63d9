using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Keeps the candidates that carry the effect, or with exclude set those that do not.
/// </summary>
public class AbilityTargettingFilter_RequireSpecificEffect : TargettingFilter
{
	[XmlAttribute("effect")]
	public CombatEffect.EffectType effect = CombatEffect.EffectType.None;
	[XmlAttribute("exclude")]
	public bool exclude = false;

	public override List<Character> filterTargets(List<Character> possibles, MissionInstance mission, Character parent, bool isAI, Character clickedCharacter = null)
	{
		List<Character> ret = new List<Character>();
		foreach (Character c in possibles)
		{
			if (c.hasEffectOfType(effect) != exclude)
			{
				ret.Add(c);
			}
		}
		return ret;
	}
}
