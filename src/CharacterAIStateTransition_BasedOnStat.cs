using System.Xml.Serialization;

/// <summary>
/// Fires when the character's stat compares to value, e.g. hppercent lt 0.5.
/// </summary>
public class CharacterAIStateTransition_BasedOnStat : CharacterAIStateTransition
{
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.HPPercent;

	protected override bool check(MissionInstance mission, CharacterAIState state, Character parent)
	{
		return Ability.DoCompare(compare, parent.getStatValue(stat), value);
	}
}
