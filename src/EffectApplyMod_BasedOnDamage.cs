using System.Xml.Serialization;
using UnityEngine;

public class EffectApplyMod_BasedOnDamage : EffectApplyMod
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
		if (!checkForProc(attacker, target, packet, attackRecord) || attackRecord == null)
		{
			return packet;
		}
				
		// Without an attackRecord the mod is skipped above. With 200 total damage and scale
		// 0.002, data1 is 0.4 within the default range of 0 to 1.
		data1 = Mathf.Clamp(attackRecord.totalDamage*data1Scale, data1Min, data1Max);
		data2 = Mathf.Clamp(attackRecord.totalDamage*data2Scale, data2Min, data2Max);
			
		applyMods(packet);
		return packet;
	}
}
