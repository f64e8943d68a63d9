/*
 * Moves negative effects from one character onto another directly, without handing a packet back
 * to the mission. apply first runs the shared crit, kill, aim and proc gates. It then resolves the
 * source through getCharacter, gathers the source's live transferable debuffs, and moves randomly
 * chosen ones by cloning each onto the target and zeroing the original.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Moves up to data1 transferable debuffs from the source character (the attacker unless
/// source_char names another) onto the target, at random; with data1 at 0 or below every one
/// moves. The debuffs leave the source as purged.
/// </summary>
public class AbilitySecondaryEffect_DebuffTransfer : AbilitySecondaryEffect
{
	[XmlAttribute("source_char")]
	public string sourceChar = "attacker";

	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
	{
		initPacket(packet);

		float actualChance = 0f;
		if (!checkForProc(mission, attacker, target, packet, out actualChance, seqItem, attackRecord))
		{
			return null;
		}

		// With no attack record, the original target falls back to the target itself.
		Character source = getCharacter(sourceChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target);
		// A source that is also the target would move debuffs back onto their owner, so nothing
		// happens.
		if (source == null || source == target)
		{
			return null;
		}

		List<CombatEffect> debuffs = new List<CombatEffect>();
		foreach (CombatEffect effect in source.effects)
		{
			if (effect.duration > 0 && effect.isTransferable() && CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Negative)
			{
				debuffs.Add(effect);
			}
		}

		// For example, data1 2.7 truncates to 2, so with five debuffs two random ones move.
		int count = (int)data1;
		if (count <= 0)
		{
			count = debuffs.Count;
		}

		// Each pick is removed from the list, so no debuff is moved twice.
		while (debuffs.Count > 0 && count > 0)
		{
			count--;
			int which = UnityEngine.Random.Range(0, debuffs.Count);
			CombatEffect moved = debuffs[which];
			debuffs.RemoveAt(which);

			CombatEffect clone = moved.clone(target);
			if (clone != null && target.addEffect(mission, attacker, clone, seqItem, attackRecord))
			{
				clone.start(mission, seqItem, attackRecord);
				if (attackRecord != null)
				{
					attackRecord.lastEffectPurgedTransferredOrStolen = clone;
				}
			}

			// The source loses the debuff and it is reported as purged even when the target did
			// not accept the copy.
			moved.duration = 0;
			mission.reportEffectPurged(mission, attacker, source, moved, seqItem, attackRecord);
		}

		source.effectsDirty(mission, seqItem);
		target.effectsDirty(mission, seqItem);
		return null;
	}

	/// <summary>
	/// The AI weight is 10 against an enemy when the attacker carries any transferable debuff, and
	/// 0 otherwise.
	/// </summary>
	protected override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
	{
		if (Character.IsSameTeam(attacker.teamType, target.teamType))
		{
			return 0;
		}
		foreach (CombatEffect effect in attacker.effects)
		{
			if (effect.isTransferable() && CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Negative)
			{
				return 10;
			}
		}
		return 0;
	}
}
