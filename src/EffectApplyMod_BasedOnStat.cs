/*
 * Sets data1 and data2 from a stat of the chosen character, scaled and clamped, then calls
 * applyMods.
 */
using System.Xml.Serialization;
using UnityEngine;

public class EffectApplyMod_BasedOnStat : EffectApplyMod
{
	[XmlAttribute ("target_stat")]
	public Character.StatType targetStat = Character.StatType.None;	
	
	[XmlAttribute ("data1_scale")]
	public float data1Scale;
	
	[XmlAttribute ("data1_min")]
	public float data1Min;
	
	[XmlAttribute ("data1_max")]
	public float data1Max = 1f;
	
	[XmlAttribute ("data2_scale")]
	public float data2Scale;
	
	[XmlAttribute ("data2_min")]
	public float data2Min;
	
	[XmlAttribute ("data2_max")]
	public float data2Max = 1f;
	
	public override AttackPacket apply (Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord)
	{
		if (!checkForProc(attacker, target, packet, attackRecord))
		{
			return packet;
		}
		
		Character c = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target);
		// With no character found, data1 and data2 keep their earlier values, but applyMods still
		// runs.
		if (c != null)
		{
			float val = c.getStatValue(targetStat);
			// Example: a stat value of 80 with data1Scale 0.01 gives 0.8; with 0.02 it gives 1.6,
			// which is clamped to the default maximum of 1.
			data1 = Mathf.Clamp(val*data1Scale, data1Min, data1Max);
			data2 = Mathf.Clamp(val*data2Scale, data2Min, data2Max);
		}
		applyMods(packet);
		return packet;	
	}
}
