/*
 * Drops the stealthed enemies of parent from the candidates, but leaves all of them in place when
 * no living, unstealthed enemy is among them.
 */
using System.Collections.Generic;

/// <summary>
/// Drops the stealthed enemies of parent, unless every living enemy is stealthed, in which case
/// they all stay targettable.
/// </summary>
public class TargettingFilter_RemoveStealthedEnemies : TargettingFilter
{
	public override List<Character> filterTargets(List<Character> possibles, MissionInstance mission, Character parent, bool isAI, Character clickedCharacter = null)
	{
		bool anyVisibleEnemy = false;
		foreach (Character c in possibles)
		{
			if (!c.dead && !Character.IsSameTeam(c.teamType, parent.teamType) && !c.hasEffectOfType(CombatEffect.EffectType.Stealth))
			{
				anyVisibleEnemy = true;
				break;
			}
		}

		// An empty list, a list of allies only, or one whose living enemies are all stealthed
		// returns an unchanged copy.
		if (!anyVisibleEnemy)
		{
			return new List<Character>(possibles);
		}

		List<Character> ret = new List<Character>();
		foreach (Character c in possibles)
		{
			// Allies are kept even when stealthed.
			if (!Character.IsSameTeam(c.teamType, parent.teamType) && c.hasEffectOfType(CombatEffect.EffectType.Stealth))
			{
				if (clickedCharacter == c && MissionInstance.verboseAttackDebug)
				{
					RxLog.Log("  " + c.xmlName + " is stealthed and cannot be targetted");
				}
				continue;
			}
			ret.Add(c);
		}
		return ret;
	}
}
