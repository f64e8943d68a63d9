/*
 * Aim mod whose bonus counts only when a chosen character currently has a given combat effect.
 * apply reuses the parent's gate, cancels the aim the parent added, and adds it back only if the
 * check succeeds. evaluateTarget gives the AI a matching score.
 */
using UnityEngine;
using System.Xml.Serialization;

public class EffectApplyMod_AimBasedOnEffect : EffectApplyMod_Aim {
    [XmlAttribute("target_char")]
    public string targetChar = "target";
    [XmlAttribute("effect")]
    public CombatEffect.EffectType effect = CombatEffect.EffectType.None;



    public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord) {
        // base.apply here is EffectApplyMod_Aim.apply, which adds aim unconditionally; that aim
        // is taken back here so only the effect check below adds it.
        if (base.apply(attacker, target, packet, attackRecord) == null) {
            return packet;
        }
        packet.addToStatValue(Character.StatType.Aim, -aim);

        // With no attack record, the current target also stands in as the original target.
        Character checkChar = AbilitySecondaryEffect.getCharacter(targetChar, attacker, target, attackRecord == null ? target : attackRecord.originalTarget);

        if (!checkChar.hasEffectOfType(effect)) {
            return packet;
        }

        packet.addToStatValue(Character.StatType.Aim, aim);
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

        // The score is aim times 100, so aim 0.25 gives 25. Unlike apply, only "attacker" selects
        // the attacker here; any other value checks the target.
        return (int)(100 * aim);
    }
}
