/*
 * Apply mod that adds a fixed aim amount, 1.0 by default, to the packet's Aim stat once the base
 * check passes; a null from the base is passed on as null.
 */
using UnityEngine;
using System.Xml.Serialization;

public class EffectApplyMod_Aim : EffectApplyMod {
    [XmlAttribute("aim")]
    public float aim = 1.0f;

    public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord) {
        if (base.apply(attacker, target, packet, attackRecord) == null) {
            return null;
        }

        packet.addToStatValue(Character.StatType.Aim, aim);

        return packet;
    }
}
