/*
 * Applies the mod's changes when the attack record shows at least one effect of the configured
 * type landed on the character chosen by targetChar.
 */
using System.Xml.Serialization;
using UnityEngine;

public class EffectApplyMod_BasedOnEffectLanded : EffectApplyMod
{
	[XmlAttribute ("effect")]
	public CombatEffect.EffectType effect = CombatEffect.EffectType.None;
	
	public override AttackPacket apply (Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord)
	{
		if (MissionInstance.verboseAttackDebug)
		{ 
			RxLog.Log("EffectMod_BasedOnEffect apply base duration is " + packet.effectDuration);
		}
		if (!checkForProc(attacker, target, packet, attackRecord))
		{
			return packet;
		}
		
		Character c = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target);
		
		if (c != null && attackRecord != null)
		{
			// The landed-effect lookup needs an attack record, so the mod is skipped without one.
			HeroAttackEntry entry = attackRecord.getEntryFor(c.uniqueID.ToString());
			if (entry != null)
			{
				if (entry.landedEffectOfTypeCount(effect) > 0)
				{
					applyMods(packet);
				}
			}
		}
		return packet;
	}
	
	public override int evaluateTarget (Character attacker, Character target)
	{
		return 0;
	}
}
