/*
 * Counts the effects that landed on the chosen character during this attack, turns the count into
 * data1 and data2 by scaling and clamping, then calls applyMods. Specific types are parsed from
 * specificEffects on the first apply that passes the proc check and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class EffectApplyMod_BasedOnEffectLandedCount : EffectApplyMod
{
	[XmlAttribute ("include_positive_effects")]
	public bool includePositive;
	
	[XmlAttribute ("include_negative_effects")]
	public bool includeNegative;
	
	[XmlAttribute ("include_visual_effects_only")]
	public bool includeVisualEffectsOnly;

	[XmlAttribute ("specific_effects")]
	public string specificEffects = string.Empty;
	
	/// <summary>
	/// Not serialized. It stays empty when specificEffects is empty, and once filled it is not
	/// parsed again even if specificEffects changes.
	/// </summary>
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
			// Split does no trimming, so "a, b" passes " b", with its leading space, to
			// getEffectTypeFromXMLName.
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
		
		// A null attackRecord is treated as having no entry. With no entry for the character, nothing is
		// applied and data1 and data2 keep their earlier values.
		HeroAttackEntry entry = attackRecord != null ? attackRecord.getEntryFor(c.uniqueID.ToString()) : null;
		if (entry != null)
		{
			float count = baseCount;
			foreach(EffectEntry effect in entry.effectEntries)
			{
				// An entry counts as landed only when its roll is below its proc chance; a roll of
				// 0.5 against a chance of 0.5 is skipped.
				if (effect.rolled >= effect.baseProcChance)
				{
					continue;
				}
				
				// Listed types are counted before the visual and polarity filters, so they count
				// even when those filters would drop them.
				if (_specificEffectsList.Contains(effect.effectType))
				{
					count += countMult;
					continue;
				}
				
				if (includeVisualEffectsOnly && !CombatEffect.isVisualEffect(effect.effectType))
				{
					continue;
				}
				
				// Effects whose polarity is neither positive nor negative are never counted by the
				// two flags.
				if (CombatEffect.getEffectPolarity(effect.effectType) == CombatEffect.EffectPolarity.Positive && includePositive)
				{
					count += countMult;
				}
				else if (CombatEffect.getEffectPolarity(effect.effectType) == CombatEffect.EffectPolarity.Negative && includeNegative)
				{
					count += countMult;
				}	
					
			}
					
			// Example: baseCount 0, countMult 1, includeNegative set, two landed negative effects
			// and one missed one give a count of 2; with data1Scale 0.25, data1 is 0.5, inside the
			// default range of 0 to 1.
			data1 = Mathf.Clamp(count*data1Scale, data1Min, data1Max);
			data2 = Mathf.Clamp(count*data2Scale, data2Min, data2Max);
				
			applyMods(packet);
		}
		return packet;
	}
	
	public override int evaluateTarget (Character attacker, Character target)
	{
		return 0;
	}
}
