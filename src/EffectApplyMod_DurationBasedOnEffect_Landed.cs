/*
 * Extends the packet's effect duration only when the attack record shows a given effect landed on
 * the chosen character during this attack. The character comes from
 * AbilitySecondaryEffect.getCharacter, and its record entry is found by uniqueID string. A missing
 * record or entry leaves the duration as it is. AI scoring always returns 0.
 */
using UnityEngine;
using System.Xml.Serialization;

public class EffectApplyMod_DurationBasedOnEffect_Landed : EffectApplyMod {
    [XmlAttribute("duration")]
    public int duration = 1;
    [XmlAttribute("target_char")]
    public string targetChar = "target";
    [XmlAttribute("effect")]
    public CombatEffect.EffectType effect = CombatEffect.EffectType.None;

    public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord) {
        if (MissionInstance.verboseAttackDebug) {
            RxLog.Log("EffectMod_DurationBasedOnEffect apply base duration is " + packet.effectDuration);
        }

        if (base.apply(attacker, target, packet, attackRecord) == null) {
            return packet;
        }

        Character checkChar = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord == null ? target : attackRecord.originalTarget);

        HeroAttackEntry entry = attackRecord == null ? null : attackRecord.getEntryFor(checkChar.uniqueID.ToString());
        // Any landed count above zero adds the full duration once, so two landings still add it
        // only once.
        if (entry != null && entry.landedEffectOfTypeCount(effect) > 0) {
            if (MissionInstance.verboseAttackDebug) {
                RxLog.Log("  success, changing duration from " + packet.effectDuration + " to " + (packet.effectDuration + duration));
            }
            packet.effectDuration += duration;
        }

        return packet;
    }

    public override int evaluateTarget(Character attacker, Character target) {
        return 0;
    }
}
