using System.Collections.Generic;

/// <summary>
/// While any living enemy of parent taunts (and is neither stunned nor asleep), only the taunting
/// enemies stay among the enemies; allies are kept as they are.
/// </summary>
public class TargettingFilter_EnemiesTaunting : TargettingFilter
{
	public override List<Character> filterTargets(List<Character> possibles, MissionInstance mission, Character parent, bool isAI, Character clickedCharacter = null)
	{
		bool anyTaunting = false;
		foreach (Character c in possibles)
		{
			if (isTaunting(c, parent))
			{
				anyTaunting = true;
				break;
			}
		}

		if (!anyTaunting)
		{
			return new List<Character>(possibles);
		}

		List<Character> ret = new List<Character>();
		foreach (Character c in possibles)
		{
			if (Character.IsSameTeam(c.teamType, parent.teamType) || isTaunting(c, parent))
			{
				ret.Add(c);
			}
			else if (clickedCharacter == c && MissionInstance.verboseAttackDebug)
			{
				RxLog.Log("  " + c.xmlName + " cannot be targetted while an enemy taunts");
			}
		}
		return ret;
	}

	private static bool isTaunting(Character c, Character parent)
	{
		return !c.dead && !Character.IsSameTeam(c.teamType, parent.teamType) &&
			c.hasEffectOfType(CombatEffect.EffectType.Taunt) &&
			!c.hasEffectOfType(CombatEffect.EffectType.Stun) &&
			!c.hasEffectOfType(CombatEffect.EffectType.Sleep);
	}
}
