using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Orders the candidates by a stat, lowest first unless highest_first is set, and keeps the first
/// count of them (all when count is 0 or below).
/// </summary>
public class AbilityTargettingFilter_SortByStatValue : TargettingFilter
{
	[XmlAttribute("stat")]
	public Character.StatType stat = Character.StatType.HPPercent;
	[XmlAttribute("highest_first")]
	public bool highestFirst = false;
	[XmlAttribute("count")]
	public int count = 1;

	public override List<Character> filterTargets(List<Character> possibles, MissionInstance mission, Character parent, bool isAI, Character clickedCharacter = null)
	{
		List<Character> ret = new List<Character>(possibles);
		ret.Sort(delegate(Character p1, Character p2) {
			int order = p1.getStatValue(stat).CompareTo(p2.getStatValue(stat));
			return highestFirst ? -order : order;
		});

		if (count > 0 && ret.Count > count)
		{
			ret.RemoveRange(count, ret.Count - count);
		}
		return ret;
	}
}
