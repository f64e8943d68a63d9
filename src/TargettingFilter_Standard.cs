using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Keeps the candidates on the side the filter names, seen from the ability's user: Self only the
/// user, SelfTeam its team, AllNotMe everyone but the user, the enemy and target kinds the
/// opposing team, All everyone. Dead candidates are dropped unless include_dead is set.
/// </summary>
public class TargettingFilter_Standard : TargettingFilter
{
	[XmlAttribute("filter")]
	public Ability.Targetting filter = Ability.Targetting.Enemy;
	[XmlAttribute("include_dead")]
	public bool includeDead = false;

	public override List<Character> filterTargets(List<Character> possibles, MissionInstance mission, Character parent, bool isAI, Character clickedCharacter = null)
	{
		List<Character> ret = new List<Character>();
		foreach (Character c in possibles)
		{
			if (c.dead && !includeDead)
			{
				continue;
			}
			if (keeps(c, parent))
			{
				ret.Add(c);
			}
		}
		return ret;
	}

	private bool keeps(Character c, Character parent)
	{
		bool sameTeam = Character.IsSameTeam(c.teamType, parent.teamType);
		switch (filter)
		{
			case Ability.Targetting.All:
				return true;
			case Ability.Targetting.AllNotMe:
				return c != parent;
			case Ability.Targetting.Self:
			case Ability.Targetting.Attacker:
				return c == parent;
			case Ability.Targetting.SelfTeam:
			case Ability.Targetting.AttackerTeam:
				return sameTeam;
			case Ability.Targetting.AttackerTeamNotAttacker:
				return sameTeam && c != parent;
			case Ability.Targetting.Enemy:
			case Ability.Targetting.EnemyTeam:
			case Ability.Targetting.Target:
			case Ability.Targetting.TargetTeam:
			case Ability.Targetting.TargetTeamNotTarget:
			case Ability.Targetting.LastTargetStruck:
			case Ability.Targetting.LastEnemyStruck:
				return !sameTeam;
			default:
				return false;
		}
	}
}
