using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Fires its effects on its targets the first time in a mission that its owner's HP falls to
/// threshold (a share of maximum HP) or below after taking damage.
/// </summary>
public class AbilityPassiveEffect_HealthThreshold : AbilityPassiveEffect
{
	[XmlAttribute("threshold")]
	public float threshold = 0.5f;

	[XmlArray(ElementName = "effects")]
	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]
	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	[XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	[XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
	[XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] effects { get; set; }

	/// <summary>
	/// Cleared in missionBegin, so the effects fire at most once per mission.
	/// </summary>
	private bool _triggered = false;

	public override bool missionBegin(MissionInstance mission, AnimationSequenceItem seqItem)
	{
		_triggered = false;
		return true;
	}

	public override void takeDamage(MissionInstance mission, Character target, AttackPacket packet, AnimationSequenceItem seqItem)
	{
		// Only damage to the owner counts. Nothing runs after triggering, while the ability is
		// inactive, or with no effects or no sequence item.
		if (target != _parent || _triggered || !_parentAbility.active || effects == null || seqItem == null)
		{
			return;
		}
		// A dead owner never triggers. HPPercent must be at or below threshold: with 0.5, 50% HP
		// fires and 51% does not.
		if (_parent.hp <= 0 || _parent.getStatValue(Character.StatType.HPPercent) > threshold)
		{
			return;
		}
		// A proc of 1 or more always passes; below that, it fires only when the roll comes in
		// under proc.
		if (proc < 1f && proc <= BaseMissionData.rollPercent())
		{
			return;
		}

		// Set before the effects run, so any takeDamage reached while they apply returns early.
		_triggered = true;
		AttackRecord attackRecord = new AttackRecord(packet.attacker, null, _parent);
		List<Character> targets = getTargets(mission, packet.attacker, _parent);
		foreach (Character character in targets)
		{
			foreach (AbilitySecondaryEffect effect in effects)
			{
				_parentAbility.applyEffect(mission, effect, _parent, character, seqItem, attackRecord);
			}
		}
	}
}
