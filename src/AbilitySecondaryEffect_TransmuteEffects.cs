/*
 * Replaces effects on the target with the outcomes of nested secondary effects. After the shared
 * proc gates, apply collects the target's live purgeable effects that are listed in
 * specific_effects or, when nothing is listed, pass the polarity flags. It then works through the
 * first data1 of them in the target's own order. Each one is finished, zeroed and reported as
 * purged, and then every entry of results is applied once to the target. The nested results are
 * loaded along with this effect, so each one gets the parent ability.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Turns effects on the target into others: up to data1 matching effects (every one when data1 is
/// 0 or below) are purged, and for each one purged the results are applied to the target.
/// </summary>
public class AbilitySecondaryEffect_TransmuteEffects : AbilitySecondaryEffect
{
	[XmlAttribute("include_positive_effects")]
	public bool includePositive = false;
	[XmlAttribute("include_negative_effects")]
	public bool includeNegative = true;
	[XmlAttribute("specific_effects")]
	public string specificEffects = string.Empty;

	[XmlArray(ElementName = "results")]
	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]
	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	public AbilitySecondaryEffect[] TransmuteResults { get; set; }

	/// <summary>
	/// Parsed lazily from specific_effects on the first apply and reused afterwards.
	/// </summary>
	private List<CombatEffect.EffectType> _specificEffectsList = new List<CombatEffect.EffectType>();

	public override void load(Ability ability)
	{
		base.load(ability);
		// Each result receives the same ability, so its own load-time setup runs too.
		if (TransmuteResults != null)
		{
			foreach (AbilitySecondaryEffect result in TransmuteResults)
			{
				result.load(ability);
			}
		}
	}

	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		initPacket(packet);

		float actualChance = 0f;
		if (!checkForProc(mission, attacker, target, packet, out actualChance, seqItem, attackRecord))
		{
			return null;
		}

		if (specificEffects != string.Empty && _specificEffectsList.Count == 0)
		{
			_specificEffectsList = CombatEffect.getEffectTypesFromString(specificEffects);
		}

		List<CombatEffect> transmuted = new List<CombatEffect>();
		foreach (CombatEffect effect in target.effects)
		{
			if (effect.duration <= 0 || !effect.isPurgeable())
			{
				continue;
			}
			CombatEffect.EffectPolarity polarity = CombatEffect.getEffectPolarity(effect.type);
			// A listed type matches regardless of polarity, and the polarity flags only count when
			// nothing is listed.
			if (_specificEffectsList.Contains(effect.type) ||
				(_specificEffectsList.Count == 0 &&
				 ((includePositive && polarity == CombatEffect.EffectPolarity.Positive) || (includeNegative && polarity == CombatEffect.EffectPolarity.Negative))))
			{
				transmuted.Add(effect);
			}
		}

		// For example, data1 1 with three matches purges only the first and applies the results
		// once. data1 0 purges all three and applies the results three times.
		int count = (int)data1;
		if (count <= 0)
		{
			count = transmuted.Count;
		}

		Ability ability = packet.ability;
		for (int i = 0; i < transmuted.Count && i < count; i++)
		{
			CombatEffect purged = transmuted[i];
			purged.finish(mission, seqItem, attackRecord, true);
			purged.duration = 0;
			mission.reportEffectPurged(mission, attacker, target, purged, seqItem, attackRecord);
			target.effectsDirty(mission, seqItem);

			if (TransmuteResults == null)
			{
				continue;
			}
			foreach (AbilitySecondaryEffect result in TransmuteResults)
			{
				// When the packet carries an ability, the result goes through that ability's own
				// applyEffect path.
				if (ability != null)
				{
					ability.applyEffect(mission, result, attacker, target, seqItem, attackRecord);
					continue;
				}

				// Without an ability, a pooled packet is built here and evaluated only when the
				// result procs. It is released to the pool in both cases.
				AttackPacket resultPacket = mission.GetOrCreatePacket(attacker, target, attacker.element, attacker.faction, null, "transmute");
				if (result.apply(attacker, target, resultPacket, mission, seqItem, attackRecord) != null)
				{
					mission.evaluateAttack(attacker, target, resultPacket, seqItem, attackRecord);
				}
				mission.ReleasePacketToPool(resultPacket);
			}
		}
		return null;
	}

	/// <summary>
	/// The AI weight is 10 when the target has any purgeable effect of an included polarity, and 0
	/// otherwise.
	/// </summary>
	protected override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		foreach (CombatEffect effect in target.effects)
		{
			CombatEffect.EffectPolarity polarity = CombatEffect.getEffectPolarity(effect.type);
			if (effect.isPurgeable() && ((includePositive && polarity == CombatEffect.EffectPolarity.Positive) || (includeNegative && polarity == CombatEffect.EffectPolarity.Negative)))
			{
				return 10;
			}
		}
		return 0;
	}
}
