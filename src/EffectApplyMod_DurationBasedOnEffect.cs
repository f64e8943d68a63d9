/*
 * Extends the packet's effect duration when a chosen character currently has a given combat
 * effect. apply resolves that character through AbilitySecondaryEffect.getCharacter, using the
 * target as the original target when no attack record exists, and adds duration only on a match. A
 * rejected base check returns the packet unchanged. evaluateTarget mirrors the check for the AI.
 */
using UnityEngine;
using System.Xml.Serialization;

public class EffectApplyMod_DurationBasedOnEffect : EffectApplyMod {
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

        if (!checkChar.hasEffectOfType(effect)) {
            if (MissionInstance.verboseAttackDebug) {
                RxLog.Log("   target does not have target effect " + effect);
            }
            return packet;
        } 

        if (MissionInstance.verboseAttackDebug) {
            RxLog.Log("  success, changing duration from " + packet.effectDuration + " to " + (packet.effectDuration + duration));
        }
        packet.effectDuration += duration;
      
		
		return packet;
    }

    public override int evaluateTarget(Character attacker, Character target) {
        Character checkChar = target;
        if (targetChar == "attacker") {
            checkChar = attacker;
        }

        if (!checkChar.hasEffectOfType(effect)) {
            return 0;
        }

        // The score is 15 per unit of added duration, so duration 2 gives 30. Only "attacker"
        // selects the attacker here; any other value checks the target.
        return  15 * duration;
    }
}
