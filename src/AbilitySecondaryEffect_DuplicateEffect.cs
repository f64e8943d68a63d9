/*
 * Copies live transferable effects onto the target and leaves the source untouched. load and apply
 * both parse specific_effects into a cached type list. matches then uses that list ahead of the
 * polarity flags, and apply clones the first matches in the source's effect order, capped by
 * data1. The work is done directly, so apply always returns null and the mission evaluates no
 * packet.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Copies effects from the source character (source_char, the target by default) onto the target:
/// the listed specific_effects, or the buffs and debuffs chosen by the polarity flags. Up to data1
/// copies are made, every match when data1 is 0 or below.
/// </summary>
public class AbilitySecondaryEffect_DuplicateEffect : AbilitySecondaryEffect
{
	[XmlAttribute("source_char")]
	public string sourceChar = "target";
	[XmlAttribute("include_positive_effects")]
	public bool includePositive = false;
	[XmlAttribute("include_negative_effects")]
	public bool includeNegative = false;
	[XmlAttribute("specific_effects")]
	public string specificEffects = string.Empty;

	/// <summary>
	/// This list is filled on first use and kept. While it is empty, the polarity flags decide what
	/// matches.
	/// </summary>
	private List<CombatEffect.EffectType> _specificEffectsList = new List<CombatEffect.EffectType>();

	public override void load(Ability ability)
	{
		base.load(ability);
		// The count check stops a list that was already parsed from being parsed again.
		if (specificEffects != string.Empty && _specificEffectsList.Count == 0)
		{
			_specificEffectsList = CombatEffect.getEffectTypesFromString(specificEffects);
		}
	}

	private bool matches(CombatEffect effect)
	{
		// Expired or non-transferable effects never match, whatever the other settings are.
		if (effect.duration <= 0 || !effect.isTransferable())
		{
			return false;
		}
		if (_specificEffectsList.Count > 0)
		{
			return _specificEffectsList.Contains(effect.type);
		}
		CombatEffect.EffectPolarity polarity = CombatEffect.getEffectPolarity(effect.type);
		return (includePositive && polarity == CombatEffect.EffectPolarity.Positive) ||
			(includeNegative && polarity == CombatEffect.EffectPolarity.Negative);
	}

	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		initPacket(packet);

		float actualChance = 0f;
		if (!checkForProc(mission, attacker, target, packet, out actualChance, seqItem, attackRecord))
		{
			return null;
		}

		// This repeats the lazy parse, so apply still works while the list is empty.
		if (specificEffects != string.Empty && _specificEffectsList.Count == 0)
		{
			_specificEffectsList = CombatEffect.getEffectTypesFromString(specificEffects);
		}

		Character source = getCharacter(sourceChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target);
		if (source == null)
		{
			return null;
		}

		List<CombatEffect> copies = new List<CombatEffect>();
		foreach (CombatEffect effect in source.effects)
		{
			if (matches(effect))
			{
				copies.Add(effect);
			}
		}

		// For example, data1 2 with four matches copies copies[0] and copies[1], while data1 0
		// copies all four.
		int count = (int)data1;
		if (count <= 0)
		{
			count = copies.Count;
		}

		for (int i = 0; i < copies.Count && i < count; i++)
		{
			CombatEffect clone = copies[i].clone(target);
			// A clone the target rejects is skipped without being started.
			if (clone != null && target.addEffect(mission, attacker, clone, seqItem, attackRecord))
			{
				clone.start(mission, seqItem, attackRecord);
			}
		}

		target.effectsDirty(mission, seqItem);
		return null;
	}
}
