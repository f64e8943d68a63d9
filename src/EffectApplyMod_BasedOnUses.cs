/*
 * Sets data1 and data2 from the uses count of the packet's ability, scaled and clamped, then calls
 * applyMods.
 */
using System.Xml.Serialization;
using UnityEngine;

public class EffectApplyMod_BasedOnUses : EffectApplyMod
{	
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
				
		// Without an ability, nothing is applied. Example: 3 uses with data1Scale 0.2 give 0.6; 10
		// uses give 2, which is clamped to 1.
		if (packet.ability != null)
		{
			data1 = Mathf.Clamp(packet.ability.uses*data1Scale, data1Min, data1Max);
			data2 = Mathf.Clamp(packet.ability.uses*data2Scale, data2Min, data2Max);
				
			applyMods(packet);
		}
		return packet;
	}
}
