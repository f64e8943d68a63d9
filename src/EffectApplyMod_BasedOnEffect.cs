/*
 * Applies the mod's changes when the character chosen by targetChar currently carries an effect of
 * the configured type.
 */
using System.Xml.Serialization;

public class EffectApplyMod_BasedOnEffect : EffectApplyMod
{
	[XmlAttribute ("effect")]
	public CombatEffect.EffectType effect = CombatEffect.EffectType.None;
	
	public override AttackPacket apply (Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord)
	{
		if (MissionInstance.verboseAttackDebug)
		{ 
			RxLog.Log("EffectMod_DurationBasedOnEffect apply base duration is " + packet.effectDuration);
		}
	
		if (!checkForProc(attacker, target, packet, attackRecord))
		{
			return packet;
		}
		
		// Without an attack record, the target itself is passed as the original target.
		Character c = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target);
		
		if (c == null || !c.hasEffectOfType(effect))
		{
			if (MissionInstance.verboseAttackDebug && c != null)
			{
				RxLog.Log("   target does not have target effect " + effect);
			}		
			return packet;
		}
		
		if (MissionInstance.verboseAttackDebug)
		{
			RxLog.Log("  success, changing duration from " + packet.effectDuration + " to " + (packet.effectDuration + duration));
		}
			
		applyMods(packet);
		return packet;
	}
	
	/// <summary>
	/// Scores 15 per point of duration, so a duration of 2 gives 30. It only separates "attacker"
	/// from everything else; any other targetChar value scores the target.
	/// </summary>
	public override int evaluateTarget (Character attacker, Character target)
	{
		Character c = target;
		if (targetChar == "attacker")
		{
			c = attacker;
		}
		
		if (c == null || !c.hasEffectOfType(effect))
		{
			return 0;
		}
		
		return 15*duration;
	}
}
