using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Keeps the candidates whose AI name is in the comma-separated ainame list, such as the parts
/// of a boss.
/// </summary>
public class AbilityTargettingFilter_ByAIName : TargettingFilter
{
	[XmlAttribute("ainame")]
	public string aiNames = string.Empty;

	public override List<Character> filterTargets(List<Character> possibles, MissionInstance mission, Character parent, bool isAI, Character clickedCharacter = null)
	{
		string names = "," + aiNames + ",";
		List<Character> ret = new List<Character>();
		foreach (Character c in possibles)
		{
			if (c.aiName != string.Empty && names.Contains("," + c.aiName + ","))
			{
				ret.Add(c);
			}
		}
		return ret;
	}
}
