using System.Xml.Serialization;

/// <summary>
/// Raises one of its owner's own stats while the ability is active: percentage stats gain perc
/// outright, the others perc times their base value.
/// </summary>
public class AbilityPassiveEffect_StatMod : AbilityPassiveEffect
{
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.None;
	[XmlAttribute("perc")]
	public float perc = 0f;

	public float getStatMod(Character.Stat s)
	{
		if (s.statType != stat || _parentAbility == null || !_parentAbility.active)
		{
			return 0f;
		}

		if (Character.isStatPercentage(stat))
		{
			return perc;
		}
		return s.getBaseValue() * perc;
	}
}
