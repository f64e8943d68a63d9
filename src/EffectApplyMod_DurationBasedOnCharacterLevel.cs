/*
 * Adds duration to the packet's effect duration when the attacker's level is at least minLevel.
 * For example, minLevel 10 and duration 2 give +2 at level 12 and nothing at level 9. A rejected
 * base check returns the packet unchanged.
 */
using UnityEngine;
using System.Xml.Serialization;

public class EffectApplyMod_DurationBasedOnCharacterLevel : EffectApplyMod {
    [XmlAttribute("duration")]
    public int duration = 1;
    [XmlAttribute("min_level")]
    public int minLevel = 1;
	
	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord) {
        if (base.apply(attacker, target, packet, attackRecord) == null) {
            return packet;
        }

        if (attacker.level >= minLevel) {
            packet.effectDuration += duration;
        }

        return packet;
    }
}
