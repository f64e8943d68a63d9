using System.Xml.Serialization;

/// <summary>
/// Fires when the number of living characters on the character's team (with team "enemy", on the
/// opposing team) compares to value; the character itself counts among its allies.
/// </summary>
public class CharacterAIStateTransition_BasedOnLivingAllyCount : CharacterAIStateTransition
{
	[XmlAttribute("team")]
	public string team = "ally";

	protected override bool check(MissionInstance mission, CharacterAIState state, Character parent)
	{
		Team.TeamType teamType = parent.teamType;
		if (team == "enemy")
		{
			teamType = MissionInfo.opposingTeam(parent.teamType);
		}
		return Ability.DoCompare(compare, mission.getCharactersFromTeam(teamType, false, true).Count, value);
	}
}
