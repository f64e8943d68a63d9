/*
 * Applies the mod's changes only after a passing proc check, and only when a non-null attacker's
 * level is at least minLevel, which defaults to 1.
 */
using System.Xml.Serialization;

public class EffectApplyMod_BasedOnCharacterLevel : EffectApplyMod
{
	[XmlAttribute ("min_level")]
	public int minLevel = 1;
	
	public override AttackPacket apply (Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord)
	{
		if (!checkForProc(attacker, target, packet, attackRecord))
		{
			return packet;
		}
		
		if (attacker != null && attacker.level >= minLevel)
		{		
	        applyMods(packet);
		}
		
		return packet;
	}
}
