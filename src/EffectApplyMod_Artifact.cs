/*
 * Applies the mod's changes only when the proc check passes and the character chosen by targetChar
 * has an artifact equipped.
 */
using System.Xml.Serialization;

public class EffectApplyMod_Artifact : EffectApplyMod
{
	public override AttackPacket apply (Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord)
	{
		if (!checkForProc(attacker, target, packet, attackRecord))
		{
			return packet;
		}
		Character c = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target);
		
		if (c == null || !c.artifactEquipped)
		{
			// A null character returns quietly; the log line is only for a found character without
			// an artifact.
			if (MissionInstance.verboseAttackDebug && c != null)
			{
				RxLog.Log("   target does not have an artifact equipped");
			}		
			return packet;
		}	
			
		applyMods(packet);
		return packet;
	}
	
	public override int evaluateTarget (Character attacker, Character target)
	{
		return 0;
	}
}
