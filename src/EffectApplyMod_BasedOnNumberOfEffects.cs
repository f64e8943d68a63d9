/*
 * Counts the effects the chosen character currently carries, turns the count into data1 and data2
 * by scaling and clamping, then calls applyMods. Persistent effects are never counted. Specific
 * types are parsed from specificEffects once, on the first apply that passes the proc check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class EffectApplyMod_BasedOnNumberOfEffects : EffectApplyMod
{
	[XmlAttribute ("include_positive_effects")]
	public bool includePositive;
	
	[XmlAttribute ("include_negative_effects")]
	public bool includeNegative;
	
	[XmlAttribute ("include_visual_effects_only")]
	public bool includeVisualEffectsOnly;

	[XmlAttribute ("specific_effects")]
	public string specificEffects = string.Empty;
	
	List<CombatEffect.EffectType> _specificEffectsList = new List<CombatEffect.EffectType>();
	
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
	
	[XmlAttribute ("base_count")]
	public float baseCount;

	[XmlAttribute ("count_mult")]
	public float countMult = 1f;	
	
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
		
		if (specificEffects != string.Empty && _specificEffectsList.Count == 0)
		{
			string[] specificEffectsSplit = specificEffects.Split(',');
			
			foreach(string e in specificEffectsSplit)
			{
				CombatEffect.EffectType type = CombatEffect.getEffectTypeFromXMLName(e);
				_specificEffectsList.Add(type);
			}
		}
		
				
		Character c = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target);	
		
		if (c == null)
		{
			return packet;
		}
		
		// Once a character is found, applyMods runs even if nothing is counted, with data derived
		// from baseCount alone.
		float count = baseCount;
		foreach(CombatEffect effect in c.effects)
		{
			// Persistent effects are skipped before any other test, so listing one in
			// specificEffects does not make it count.
			if (effect.persistent)
				continue;
			
			// Listed types are counted before the visual and polarity filters.
			if (_specificEffectsList.Contains(effect.type))
			{
				count += countMult;
				continue;
			}
			
			if (includeVisualEffectsOnly && !CombatEffect.isVisualEffect(effect.type))
			{
				continue;
			}
			
			if (CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Positive && includePositive)
			{
				count += countMult;
			}
			else if (CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Negative && includeNegative)
			{
				count += countMult;
			}	
				
		}
				
		// Example: baseCount 1, countMult 0.5, includePositive set and three non-persistent
		// positive effects give 2.5; with data1Scale 0.2, data1 is 0.5, and with data1Scale 1 it
		// would clamp to the default maximum of 1.
		data1 = Mathf.Clamp(count*data1Scale, data1Min, data1Max);
		data2 = Mathf.Clamp(count*data2Scale, data2Min, data2Max);
			
		applyMods(packet);
		return packet;
	}
	
	public override int evaluateTarget (Character attacker, Character target)
	{
		return 0;
	}
}
