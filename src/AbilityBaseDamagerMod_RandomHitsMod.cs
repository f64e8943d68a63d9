/*
 * Declares a damager mod type whose apply leaves the attacker, target and attack packet untouched.
 */
using System.Xml.Serialization;

public class AbilityBaseDamagerMod_RandomHitsMod : AbilityBaseDamagerMod
{
    public override void apply(MissionInstance mission, Character attacker, Character target, int hitNumber, AttackPacket packet, AttackRecord attackRecord, AnimationSequenceItem seqItem)
    {
    }
}
