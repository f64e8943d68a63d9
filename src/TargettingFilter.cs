using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One step of an ability's target selection: takes the candidates left by the steps before and
/// returns those it keeps, seen from parent, the character using the ability. ignore_taunt and
/// ignore_stealth on any filter let the whole ability ignore taunting and stealthed enemies.
/// </summary>
public abstract class TargettingFilter
{
	[XmlAttribute("ignore_taunt")]
	public bool ignoreTaunt = false;
	[XmlAttribute("ignore_stealth")]
	public bool ignoreStealth = false;

	/// <summary>
	/// clickedCharacter is the character the player picked, when the filter runs for a click.
	/// </summary>
	public abstract List<Character> filterTargets(List<Character> possibles, MissionInstance mission, Character parent, bool isAI, Character clickedCharacter = null);
}
