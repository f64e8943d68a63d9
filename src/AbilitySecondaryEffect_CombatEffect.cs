/*
 * Turns a secondary ability effect into a combat-effect attack packet and scores targets for the
 * AI. apply resets the packet with initPacket, passes it through each apply mod in order, then
 * asks checkForProc whether the effect fires. Only a successful proc stamps the effect type,
 * data1, str1 and the rolled chance onto the packet. evaluateTarget builds a temporary
 * CombatEffect from the same fields and lets it score the target.
 */
using UnityEngine;
using System.Xml.Serialization;

public class AbilitySecondaryEffect_CombatEffect : AbilitySecondaryEffect {
    [XmlAttribute("effect")]
    public CombatEffect.EffectType effectType = CombatEffect.EffectType.None;

	public override AttackPacket apply(Character attacker, Character target, AttackPacket packet, MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord) {
        if (MissionInstance.verboseAttackDebug) {
            RxLog.Log("secondary effect apply to target " + target.xmlName + " with effect " + effectType);
        }

        initPacket(packet);
        if (applyMods != null) {
            foreach (EffectApplyMod mod in applyMods) {
                // A mod may hand back a new packet; a null mod or a null result keeps the previous
                // packet, so one rejecting mod never ends the chain.
                packet = mod?.apply(attacker, target, packet, attackRecord) ?? packet;  
            }
        }

        float actualChance = 0f;

        // The mods run first because checkForProc receives the packet they modified; a failed proc
        // returns null instead of the packet.
        if (!checkForProc(mission, attacker, target, packet, out actualChance, seqItem, attackRecord)) {
            return null;
        }

        if (MissionInstance.verboseAttackDebug) {
            RxLog.Log("  proc was successful");
        }

        packet.effectType = effectType;
        packet.effectData = data1;
        packet.effectStr = str1;
        packet.actualProcChance = actualChance;
        return packet;
    }

    override protected int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission) {
        CombatEffect effect = CombatEffect.factory(attacker, target, effectType, duration, false, data1, str1);
        int rtn = effect.evaluateTarget(attacker, target, parentAbility, mission);
        if (MissionInstance.verboseAIDebug) {
            RxLog.Log("standard effect evaluateTarget for " + effectType + " returned " + rtn);
        }
        return rtn;
    }

    public override bool canTargetDead() {
        return CombatEffect.canTargetDead(effectType);
    }

    public override bool useAimBlock() {
        return !CombatEffect.isPositiveEffect(effectType);
    }
}
