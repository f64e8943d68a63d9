/*
 * Aim mod whose bonus depends on whether a given effect landed on a chosen character during this
 * attack, as kept in the attack record, rather than on effects the character currently holds. Like
 * its sibling, it cancels the aim the parent adds and re-adds it on success. AI scoring always
 * gets 0.
 */
using UnityEngine;
using System.Xml.Serialization;

public class EffectApplyMod_AimBasedOnEffect_Landed : EffectApplyMod_Aim {
    [XmlAttribute("target_char")]
    public string targetChar = "target";
    [XmlAttribute("effect")]
    public CombatEffect.EffectType effect = CombatEffect.EffectType.None;

    public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord) {
        if (MissionInstance.verboseAttackDebug) {
            RxLog.Log("EffectApplyMod_AimBasedOnEffect_Landed apply base aim is " + packet.getStatValue(Character.StatType.Aim));
        }

        // The inherited apply adds aim unconditionally; that aim is taken back here so only the
        // landed check below adds it.
        if (base.apply(attacker, target, packet, attackRecord) == null) {
            return packet;
        }
        packet.addToStatValue(Character.StatType.Aim, -aim);

        Character checkChar = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord == null ? target : attackRecord.originalTarget);

        // Entries are looked up by the character's uniqueID as a string. With no record or no
        // entry, the aim stays cancelled, so the net change is zero.
        HeroAttackEntry entry = attackRecord == null ? null : attackRecord.getEntryFor(checkChar.uniqueID.ToString());
        if (entry != null && entry.landedEffectOfTypeCount(effect) > 0) {
            if (MissionInstance.verboseAttackDebug) {
                RxLog.Log("  success, changing aim from " + packet.getStatValue(Character.StatType.Aim) + " to " + (packet.getStatValue(Character.StatType.Aim) + aim));
            }
            packet.addToStatValue(Character.StatType.Aim, aim);
        }
        return packet;
    }

    public override int evaluateTarget(Character attacker, Character target) {
        return 0;
    }
}
