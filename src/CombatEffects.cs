/*
 * Implements the concrete combat status effects nested inside CombatEffect: taunt and provoke,
 * heal and damage over time, a resurrection buff, death marks and sentences, cooldown changes,
 * bombs and detonation. Each subclass overrides a few hooks. The constructor fixes the type and
 * sets tickAtFront and exclusive. start runs when the effect is applied, tick runs on each turn,
 * finish runs at the end with a purged flag, characterDied reacts to deaths, clone builds a copy
 * for another character through the shared factory, and evaluateTarget scores a candidate target.
 * An effect ends itself early by setting duration to 0 and calling effectsDirty on the character
 * that holds it. Damage goes through a pooled AttackPacket taken from the mission, filled in,
 * applied with takeDamage (mostly after checkDamage) and then released back to the pool.
 */
using System;
using System.Collections.Generic;

public abstract partial class CombatEffect
{
    private partial class CombatEffect_Taunt : CombatEffect
    {
        /// <summary>
        /// Scores a taunt target for target selection. Cursed characters and characters that
        /// already taunt score 0. Among the rest, only heroes of the defense type score 30. For
        /// example, an uncursed defense hero with no taunt gets 30, and any other hero type gets 0.
        /// </summary>
        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            if(target.hasEffectOfType(EffectType.Cursed))
            {
                return 0;
            }

            if(target.hasEffectOfType(EffectType.Taunt))
            {
                return 0;
            }

            if(target.heroType == global::Character.HeroType.defense)
            {
                return 30;
            }

            return 0;
        }

        /// <summary>
        /// A critical roll is not carried over for taunts.
        /// </summary>
        public override bool isCriticalTransferable()
        {
            return false;
        }
    }

    public class CombatEffect_Provoke : CombatEffect
    {
        /// <summary>
        /// The character that applied the provoke. It starts as the attacker, is replaced when
        /// another provoke is merged in, and ends the effect when that character dies.
        /// </summary>
        public global::Character provoker;

        /// <summary>
        /// str1 is accepted only to match the factory's parameter list; the constructor does not
        /// read it.
        /// </summary>
        public CombatEffect_Provoke(global::Character target, global::Character attacker, bool critical, int duration, bool caresAboutDisenchant, string str1)
            : base(target, attacker, EffectType.Provoke, duration, critical, caresAboutDisenchant)
        {
            provoker = attacker;
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);
            // The provoke visual is attached at the hit locator of the provoked character.
            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_PROVOKE, AbilityHitData.Locator.locator_hit), seqItem);
        }

        /// <summary>
        /// Ties the provoke's lifetime to its source. When the provoker dies, the duration drops to
        /// 0 and the holder is marked dirty, so the provoke lapses without waiting for its turns to
        /// run out.
        /// </summary>
        public override void characterDied(MissionInstance mission, global::Character deceased, global::Character killer, AnimationSequenceItem seqItem)
        {
            if(deceased == provoker)
            {
                duration = 0;//kill self
                target.effectsDirty(mission, seqItem);
            }
        }

        /// <summary>
        /// When a second provoke of the same type reaches this holder, the newest source takes over
        /// as provoker before the base class decides whether to allow the effect. As a result, the
        /// death of the earlier provoker no longer ends it. This cast needs effects of type Provoke
        /// to be CombatEffect_Provoke instances.
        /// </summary>
        public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
        {
            if(effect.type == type)
            {
                provoker = (effect as CombatEffect_Provoke).provoker;
            }
            return base.allowEffect(mission, effect, seqItem);
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            // The provoker is passed as the attacker, so the copy stays bound to the same source
            // and characterDied keeps working on the new holder.
            return factory(provoker, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }
    }

    private class CombatEffect_HealOverTime : CombatEffect
    {

        /// <summary>
        /// Fraction of the holder's HP stat healed on each tick, for example 0.05 for 5%.
        /// </summary>
        private float healPerc = 0f;

        public CombatEffect_HealOverTime(global::Character target, global::Character attacker, bool critical, int duration, float healPerc, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.HealOverTime, duration, critical, caresAboutDisenchant)
        {
            // Marked non-exclusive and set to tick at the front of the turn.
            exclusive = false;
            tickAtFront = true;
            this.healPerc = healPerc;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);
            spawnVFXOn(target, genericBuffEffectVFX, seqItem);
        }

        //this is not tied to a character's DoT
        public override void tick(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            base.tick(mission, seqItem);

            // Heal amount = HP stat × healPerc. For example, with an HP stat of 2000 and healPerc
            // 0.05, the tick requests 100 healing.
            float healToDo = target.getStatValue(global::Character.StatType.HP, false, false);
            healToDo *= healPerc;

            if(MissionInstance.verboseAttackDebug)
                RxLog.Log("HoT tick, healing " + healToDo + " to " + target.xmlName);

            // checkHealing may lower or cancel the requested amount. Only a positive result is
            // applied and shown with the quick-heal visual.
            healToDo = target.checkHealing(mission, healToDo, seqItem);

            if(healToDo > 0)
            {
                target.healDamage(healToDo, seqItem);
                spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_QUICK_HEAL, AbilityHitData.Locator.locator_characterRoot), seqItem);
            }
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            // No attacker is kept. The copy carries healPerc through the factory's float slot.
            return factory(null, newTarget, type, duration, critical, healPerc, string.Empty, caresAboutDisenchant, 0f, string.Empty);
        }

        /// <summary>
        /// Gives high priority to badly hurt targets. Below 50% HP the score is 1000 plus the
        /// missing percentage: at 25% HP it is 1000 + (int)(100 × 0.75) = 1075. Between 50% and 80%
        /// the score is 10, and above that it is 0. Cursed or heal-blocked targets score 0 because
        /// the heal would be wasted.
        /// </summary>
        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            if(target.hasEffectOfType(EffectType.Cursed) || target.hasEffectOfType(EffectType.HealBlock))
            {
                return 0;
            }

            if(target.getStatValue(global::Character.StatType.HPPercent, false, false) < 0.5f)
            {
                return 1000 + (int)(100f * (1f - target.getStatValue(global::Character.StatType.HPPercent, false, false)));
            }

            if(target.getStatValue(global::Character.StatType.HPPercent, false, false) < 0.8f)
            {
                return 10;
            }

            return 0;
        }
    }

    private class CombatEffect_PhoenixBuff : CombatEffect
    {

        /// <summary>
        /// Fraction of the HP stat restored right after a resurrection.
        /// </summary>
        private float resHealPerc = 0f;
        /// <summary>
        /// Fraction of the HP stat healed on each regular tick.
        /// </summary>
        private float healPerc = 0f;
        /// <summary>
        /// Multiplier used for both the tick heal and the resurrection heal when the effect was
        /// applied as a critical.
        /// </summary>
        private const float HEAL_CRIT_MULT = 1.5f;

        public CombatEffect_PhoenixBuff(global::Character target, global::Character attacker, bool critical, int duration, float healPerc, float resHealPerc, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.PhoenixBuff, duration, critical, caresAboutDisenchant)
        {
            exclusive = false;
            tickAtFront = true;
            this.resHealPerc = resHealPerc;
            this.healPerc = healPerc;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);
            spawnVFXOn(target, genericBuffEffectVFX, seqItem);
        }

        //this is not tied to a character's DoT
        public override void tick(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            base.tick(mission, seqItem);



            // Same formula as the heal over time, plus the critical bonus. For example, HP stat
            // 2000 × 0.05 = 100, and a critical raises it to 150 before checkHealing runs.
            float healToDo = target.getStatValue(global::Character.StatType.HP, false, false);
            healToDo *= healPerc;
            if(critical)
            {
                healToDo *= HEAL_CRIT_MULT;
            }

            if(MissionInstance.verboseAttackDebug)
                RxLog.Log("PhoenixBuff tick, healing " + healToDo + " to " + target.xmlName);

            healToDo = target.checkHealing(mission, healToDo, seqItem);

            if(healToDo > 0)
            {
                target.healDamage(healToDo, seqItem);
                spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_QUICK_HEAL, AbilityHitData.Locator.locator_characterRoot), seqItem);
            }
        }

        /// <summary>
        /// Brings the holder back when it dies, but only if target.resurrectable is still true.
        /// DeathSentence clears that flag on a critical. The floaty text and the resurrection
        /// sequence are queued first, then the character is resurrected. After that it is healed by
        /// HP stat × resHealPerc (× 1.5 on a critical), filtered by checkHealing. For example, 2000
        /// × 0.3 = 600, or 900 on a critical.
        /// </summary>
        public override void characterDied(MissionInstance mission, global::Character deceased, global::Character killer, AnimationSequenceItem seqItem)
        {
            if(deceased == target && target.resurrectable)
            {
                seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("resurrection_floaty_text"), FloatyTextManager.FloatyTextType.Status)));
                seqItem.addEffect(new EffectSequence_ResurrectCharacter(target, 0.1f));

                // The same character is used as both sides of the attack record passed to
                // resurrect.
                AttackRecord record = new AttackRecord(target, null, target);
                target.resurrect(mission, seqItem, record);
                spawnVFXOn(target, VisualScriptController.defaultRespawnVFX, seqItem);

                float healToDo = target.getStatValue(global::Character.StatType.HP, false, false) * resHealPerc;
                if(critical)
                {
                    healToDo *= HEAL_CRIT_MULT;
                }
                healToDo = target.checkHealing(mission, healToDo, seqItem);

                if(healToDo > 0)
                {
                    target.healDamage(healToDo, seqItem, true);
                }
            }
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            // resHealPerc goes through the factory's second float slot, so both fractions survive
            // the copy.
            return factory(null, newTarget, type, duration, critical, healPerc, string.Empty, caresAboutDisenchant, resHealPerc, string.Empty);
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            // Also scores 0 when SoulCut is present, on top of the Cursed and HealBlock checks
            // used for the plain heal over time. The scoring below matches that heal over time.
            if(target.hasEffectOfType(EffectType.Cursed) || target.hasEffectOfType(EffectType.HealBlock) || target.hasEffectOfType(EffectType.SoulCut))
            {
                return 0;
            }

            if(target.getStatValue(global::Character.StatType.HPPercent, false, false) < 0.5f)
            {
                return 1000 + (int)(100f * (1f - target.getStatValue(global::Character.StatType.HPPercent, false, false)));
            }

            if(target.getStatValue(global::Character.StatType.HPPercent, false, false) < 0.8f)
            {
                return 10;
            }

            return 0;
        }
    }


    /// <summary>
    /// Helper effect whose only job is to place a DeathMark, with at most one per team. It returns
    /// 0 from evaluateTarget and null from clone, so it is never chosen or copied.
    /// </summary>
    private class CombatEffect_DeathMarkCheck : CombatEffect
    {

        public CombatEffect_DeathMarkCheck(global::Character target, global::Character attacker, bool critical, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.DeathMarkCheck, duration, critical, caresAboutDisenchant)
        {
            tickAtFront = false;
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            return null;
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            return 0;
        }

        /// <summary>
        /// Runs once and expires at once, because its duration is set to 0. If any ally already
        /// carries a DeathMark, nothing happens. Otherwise the mark is moved to a taunting ally if
        /// there is one. With several taunters, the last one in the team list wins. The new
        /// DeathMark has duration 100, is added to the chosen character and is started right away.
        /// </summary>
        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            duration = 0;

            global::Character tauntingAlly = null;

            List<global::Character> allies = mission.getCharactersFromTeam(target.teamType, false, true);
            foreach(global::Character ally in allies)
            {
                if(ally.hasEffectOfType(EffectType.DeathMark))
                {
                    return;
                }

                if(ally.hasEffectOfType(EffectType.Taunt))
                {
                    tauntingAlly = ally;
                }
            }

            if(tauntingAlly != null)
            {
                // This overwrites this effect's own target field, so the addEffect and start calls
                // below work on the taunter.
                target = tauntingAlly;
            }

            CombatEffect deathMark = factory(attacker, target, EffectType.DeathMark, 100, false, 0f, string.Empty, false, 0f, string.Empty);
            target.addEffect(mission, attacker, deathMark, seqItem, attackRecord);
            deathMark.start(mission, seqItem, attackRecord);
        }
    }



    /// <summary>
    /// Effect that kills its holder when it ends naturally. Purging removes it without killing
    /// anyone.
    /// </summary>
    private class CombatEffect_DeathSentence : CombatEffect
    {
        public CombatEffect_DeathSentence(global::Character target, global::Character attacker, bool critical, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.DeathSentence, duration, critical, caresAboutDisenchant)
        {
            tickAtFront = true;
        }

        //must return a new effect, because one effect cannot be added in two places
        public override CombatEffect clone(global::Character newTarget)
        {
            return factory(null, newTarget, type, duration, critical, 0f, string.Empty, false, 0f, string.Empty);
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            return 1;
        }

        /// <summary>
        /// The purged flag is checked first, so cleansing the sentence never kills. On a critical,
        /// resurrectable is set to false before killCharacter runs. Any later check of that flag,
        /// such as PhoenixBuff.characterDied, then sees false and does not bring the character
        /// back.
        /// </summary>
        public override void finish(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord, bool purged = false)
        {
            if(purged)
            {
                return;
            }

            if(critical)
            {
                target.resurrectable = false;
            }
            seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("combat_death_sentence"), FloatyTextManager.FloatyTextType.Status)));
            mission.killCharacter(target, null, seqItem, attackRecord);
        }

        public override bool isCriticalTransferable()
        {
            // Unlike most effects here, a critical death sentence can pass its critical status on.
            return true;
        }
    }

    /// <summary>
    /// Death mark kept unique per team by start, and passed on to a guarding defender by tick.
    /// </summary>
    private class CombatEffect_DeathMark : CombatEffect
    {
        public CombatEffect_DeathMark(global::Character target, global::Character attacker, bool critical, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.DeathMark, duration, critical, caresAboutDisenchant)
        {
            tickAtFront = false;
            exclusive = false;
        }

        //must return a new effect, because one effect cannot be added in two places
        public override CombatEffect clone(global::Character newTarget)
        {
            // The copy always has caresAboutDisenchant set to false and no attacker.
            return factory(null, newTarget, type, duration, critical, 0f, string.Empty, false, 0f, string.Empty);
        }

        //this needs to be overridden so that when an ally resurrects, they dont inherit the deathmark and kill themselves back
        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            return 0;
        }

        //this will make "guarded by" a complete-def. Guarded by an effect is usually fatal.
        public override void tick(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            base.tick(mission, seqItem);

            if(target.hasEffectOfType(EffectType.Guarded))
            {
                CombatEffect_Guarded_Base guard = target.getEffectOfType(EffectType.Guarded) as CombatEffect_Guarded_Base;

                CombatEffect brokenDeathMarkEffect = clone(guard.defender);
                guard.defender.effects.Add(brokenDeathMarkEffect);
                guard.defender.effectsDirty(mission, seqItem);

                this.duration = 0;
                target.effectsDirty(mission, seqItem);
            }
        }

        /// <summary>
        /// Every other DeathMark on the holder's team, on any ally, is set to duration 0. Only
        /// allies whose list changed get effectsDirty. The foundSelf flag is set only when a
        /// different mark was found. This start does not call base.start.
        /// </summary>
        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            //kill any other deathmarks on team
            List<global::Character> allies = mission.getCharactersFromTeam(target.teamType, false, true);
            foreach(global::Character ally in allies)
            {
                bool foundSelf = false;
                foreach(CombatEffect ce in ally.effects)
                {
                    if(ce.type == EffectType.DeathMark && ce != this)
                    {
                        ce.duration = 0;
                        foundSelf = true;
                    }
                }
                if(foundSelf)
                    ally.effectsDirty(mission, seqItem);
            }
        }
    }

    private class CombatEffect_DamageOverTime : CombatEffect
    {
        /// <summary>
        /// Fraction of the holder's HP stat dealt on each tick. The 0.05 starting value is always
        /// replaced by the constructor argument.
        /// </summary>
        private float damagePerc = 0.05f;

        public CombatEffect_DamageOverTime(global::Character target, global::Character attacker, bool critical, int duration, float damagePerc, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.DamageOverTime, duration, critical, caresAboutDisenchant)
        {
            tickAtFront = true;
            exclusive = false;
            this.damagePerc = damagePerc;
        }

        //this is not tied to a character's DoT
        public override void tick(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            base.tick(mission, seqItem);
            // Damage = HP stat × damagePerc. For example, 2000 × 0.05 = 100. The packet has the
            // holder as both source and target, with no element or faction. It is tagged
            // DamageOverTime, adjusted by checkDamage, applied by takeDamage, and then handed back
            // to the pool. It must not be touched after release.
            float dmgToDo = target.getStatValue(global::Character.StatType.HP, false, false);
            dmgToDo *= damagePerc;

            if(MissionInstance.verboseAttackDebug)
                RxLog.Log("DoT tick, doing " + dmgToDo + " dmg to " + target.xmlName);

            AttackPacket packet = mission.GetOrCreatePacket(target, target, Character.Element.None, Character.Faction.None, null, "dot tick");
            packet.damageSource = EffectType.DamageOverTime;
            packet.actualDamageDealt = dmgToDo;
            target.checkDamage(mission, packet, seqItem);
            target.takeDamage(mission, packet, seqItem);
            mission.ReleasePacketToPool(packet);
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            // The factory's float slot gets 0f here.
            return factory(null, newTarget, type, duration, critical, 0f, string.Empty, caresAboutDisenchant, 0f, string.Empty);
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            // Invincible or immune targets score 0, and every other target scores 10.
            if(target.hasEffectOfType(EffectType.Invincibility) || target.hasEffectOfType(EffectType.Immunity))
            {
                return 0;
            }

            return 10;
        }
    }

    private class CombatEffect_Silence : CombatEffect
    {
        public CombatEffect_Silence(global::Character target, global::Character attacker, bool critical, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.Silence, duration, critical, caresAboutDisenchant)
        {
            // Set to tick at the end of the turn rather than the front.
            tickAtFront = false;
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            return factory(null, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }
    }

    private class CombatEffect_Confused : CombatEffect
    {

        public CombatEffect_Confused(global::Character target, global::Character attacker, bool critical, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.Confuse, duration, critical, caresAboutDisenchant)
        {
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);
            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_CONFUSE, AbilityHitData.Locator.locator_hit), seqItem);
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            return factory(null, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }

        /// <summary>
        /// Immune targets score 0. Targets that are already confused score -20, which ranks them
        /// below a neutral target. All others score 10.
        /// </summary>
        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            if(target.hasEffectOfType(EffectType.Immunity))
            {
                return 0;
            }

            if(target.hasEffectOfType(EffectType.Confuse))
            {
                return -20;
            }

            return 10;
        }
    }

    private class CombatEffect_FocusPoint : CombatEffect
    {
        /// <summary>
        /// The data1 argument becomes the base duration.
        /// </summary>
        public CombatEffect_FocusPoint(global::Character target, global::Character attacker, bool critical, int data1, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.FocusPoint, data1, critical, caresAboutDisenchant)
        {
            exclusive = false;
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            // The current holder becomes the attacker of the copy.
            var clone = (CombatEffect_FocusPoint)factory(target, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
            return clone;
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            // This checks the attacker, not the target: a cursed caster scores 0 for focus points.
            if(attacker.hasEffectOfType(EffectType.Cursed))
            {
                return 0;
            }
            return 10;
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }
    }

    private class CombatEffect_ComboPoint : CombatEffect
    {
        public CombatEffect_ComboPoint(global::Character target, global::Character attacker, bool critical, int data1, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.ComboPoint, data1, critical, caresAboutDisenchant)
        {
            // Non-exclusive, like the focus point.
            exclusive = false;
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            var clone = (CombatEffect_ComboPoint)factory(target, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
            return clone;
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            // Combo points are never picked through target scoring.
            return 0;
        }
    }

    private class CombatEffect_CooldownDecrease : CombatEffect
    {
        /// <summary>
        /// Number of turns taken off each matching cooldown. It is set from data1.
        /// </summary>
        private int mod = 1;
        /// <summary>
        /// When this stays empty, every ability is affected; otherwise only the ability whose
        /// aiName matches.
        /// </summary>
        private string targetAbility = string.Empty;

        /// <summary>
        /// Instant effect that is never critical and never cares about disenchant. A null or empty
        /// str1 keeps the all-abilities mode.
        /// </summary>
        public CombatEffect_CooldownDecrease(global::Character target, global::Character attacker, int data1, string str1)
            : base(target, attacker, EffectType.CooldownDecrease, INSTANT_DURATION, false, false)
        {
            mod = data1;
            if(str1 != null && str1 != string.Empty)
                targetAbility = str1;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);

            bool wasAbilityFound = false;

            // For each ability that matches the name filter, allows cooldown reduction and has a
            // positive cooldown, cooldownRemaining is lowered by mod and clamped at 0. For
            // example, 1 remaining with mod 3 gives -2, which is clamped to 0.
            foreach(Ability ability in target.abilities)
            {
                if(targetAbility != string.Empty)
                {
                    if(ability.aiName != targetAbility)
                        continue;
                }

                if(!ability.allowsCooldownReduction)
                    continue;

                if(ability.cooldown > 0)
                {
                    ability.cooldownRemaining -= mod;
                    if(ability.cooldownRemaining < 0)
                    {
                        ability.cooldownRemaining = 0;
                    }
                    // The flag is set for any eligible ability, even one whose cooldown was
                    // already 0, so the floaty text may appear with no visible change.
                    wasAbilityFound = true;
                }
            }

            if(wasAbilityFound)
            {
                seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("combat_cooldown_decreased"), FloatyTextManager.FloatyTextType.Status)));
            }
        }

        /// <summary>
        /// Instant effects are not kept on a character, so no copy is made.
        /// </summary>
        public override CombatEffect clone(global::Character newTarget)
        {
            //not a real effect
            return null;
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            // Only cursed targets are skipped; every other target scores 10.
            if(target.hasEffectOfType(EffectType.Cursed))
            {
                return 0;
            }
            return 10;
        }
    }

    private class CombatEffect_CooldownIncrease : CombatEffect
    {
        /// <summary>
        /// Number of turns added to each matching cooldown, taken from data1.
        /// </summary>
        private int mod = 1;
        private string targetAbility = string.Empty;

        public CombatEffect_CooldownIncrease(global::Character target, global::Character attacker, int data1, string str1, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.CooldownIncrease, INSTANT_DURATION, false, caresAboutDisenchant)
        {
            mod = data1;
            if(str1 != null && str1 != string.Empty)
                targetAbility = str1;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);

            bool wasAbilityFound = false;

            // This loop skips the allowsCooldownReduction check, so every matching ability with a
            // positive cooldown is delayed. The added value has no upper clamp: 2 remaining plus
            // mod 1 gives 3, even if that is above the ability's base cooldown.
            foreach(Ability ability in target.abilities)
            {
                if(targetAbility != string.Empty)
                {
                    if(ability.aiName != targetAbility)
                        continue;
                }

                if(ability.cooldown > 0)
                {
                    ability.cooldownRemaining += mod;
                    wasAbilityFound = true;
                }
            }

            if(wasAbilityFound)
            {
                seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("combat_cooldown_increased"), FloatyTextManager.FloatyTextType.Status)));
            }
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            //not a real effect
            return null;
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }
    }

    private class CombatEffect_CooldownReset : CombatEffect
    {
        /// <summary>
        /// When this stays empty, every eligible ability is reset; otherwise only the one with a
        /// matching aiName.
        /// </summary>
        private string targetAbility = string.Empty;

        /// <summary>
        /// data1 is accepted but not stored.
        /// </summary>
        public CombatEffect_CooldownReset(global::Character target, global::Character attacker, int data1, string str1, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.CooldownReset, INSTANT_DURATION, false, caresAboutDisenchant)
        {
            if(str1 != null && str1 != string.Empty)
                targetAbility = str1;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);

            bool wasAbilityFound = false;

            // Each matching ability that allows cooldown reduction and has a positive cooldown
            // gets cooldownRemaining set back to its full cooldown. For example, cooldown 4 with 1
            // remaining becomes 4 remaining.
            foreach(Ability ability in target.abilities)
            {
                if(targetAbility != string.Empty)
                {
                    if(ability.aiName != targetAbility)
                        continue;
                }

                if(!ability.allowsCooldownReduction)
                    continue;

                if(ability.cooldown > 0)
                {
                    ability.cooldownRemaining = ability.cooldown;
                    wasAbilityFound = true;
                }
            }

            // The floaty text only shows when the reset was not aimed at a single named ability.
            if(wasAbilityFound && targetAbility.IsNullOrEmpty())
            {
                seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("combat_cooldown_reset"), FloatyTextManager.FloatyTextType.Status)));
            }
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            //not a real effect
            return null;
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }
    }

    private class CombatEffect_Amnesia : CombatEffect
    {
        public CombatEffect_Amnesia(global::Character target, global::Character attacker, bool critical, int duration)
            : base(target, attacker, EffectType.Amnesia, duration, critical, false)
        {
        }

        //must return a new effect, because one effect cannot be added in two places
        public override CombatEffect clone(global::Character newTarget)
        {
            // The copy is always non-critical, and the current holder becomes its attacker.
            var clone = (CombatEffect_Amnesia)factory(target, newTarget, type, duration, false, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
            return clone;
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            // Characters without passives score 0; all others fall through to the shared debuff
            // scoring.
            if(target.passives.Count == 0)
            {
                return 0;
            }

            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }

    }

    private class CombatEffect_Bomb : CombatEffect
    {
        /// <summary>
        /// Base damage dealt when the bomb goes off. It is scaled in finish before being applied.
        /// </summary>
        private float damageToDo = 0f;

        public CombatEffect_Bomb(global::Character target, global::Character attacker, bool critical, int duration, float data, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.Bomb, duration, critical, caresAboutDisenchant)
        {
            damageToDo = data;
            // Non-exclusive, so the code treats several bombs on one holder as separate effects,
            // as BombDet's loop expects.
            tickAtFront = true;
            exclusive = false;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);
            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_BOMB, AbilityHitData.Locator.locator_hit), seqItem);
        }

        /// <summary>
        /// Explodes on natural expiry or when BombDet calls it, but not when purged. Damage =
        /// damageToDo × attacker AllDamage × max(1 − target DamageReduction, 0) × element modifier
        /// × critical bonus × armor modifier. For example, 1000 × 1.2 × (1 − 0.25) = 900 before the
        /// element and armor factors.
        /// </summary>
        public override void finish(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord, bool purged = false)
        {
            if(purged)
            {
                return;
            }

            AttackPacket packet = mission.GetOrCreatePacket(attacker, target, Character.Element.None, Character.Faction.None, null, "bomb finish");
            packet.actualDamageDealt = damageToDo;
            packet.actualDamageDealt *= attacker.getStatValue(global::Character.StatType.AllDamage, false, false);

            // Math.Max keeps the factor at 0 or above, so a reduction over 100% zeroes the hit
            // instead of turning it into healing.
            packet.actualDamageDealt *= Math.Max(1f - target.getStatValue(global::Character.StatType.DamageReduction, false, false), 0f);

            // The packet was created with Element.None, so the element modifier depends on how
            // compareElement treats None against the target's element.
            global::Character.ElementCompare factionComparison = global::Character.compareElement(packet.element, target.element);
            if(factionComparison == global::Character.ElementCompare.Disadvantage)
            {
                packet.actualDamageDealt *= 1 + attacker.GetElementDisadvantageDamageMod();
            }
            else if(factionComparison == global::Character.ElementCompare.Advantage)
            {
                packet.actualDamageDealt *= 1 + attacker.GetElementAdvantageDamageMod();
            }

            if(MissionInstance.verboseAttackDebug)
                RxLog.Log("bomb initial actual damage " + damageToDo + "  factor comp " + factionComparison + "  actual damage " + packet.actualDamageDealt);

            if(critical)
            {
                // The configured critical bonus is stored as a percentage. For example, a value of
                // 50 becomes 0.5, and damage is multiplied by 1.5. The packet is only flagged as
                // critical when the bonus is positive.
                float bonus = GameDataManager.effectsData["bombDebuff_damagePerc_crit"] / 100f;
                if(bonus > 0)
                {
                    packet.actualDamageDealt *= (1 + bonus);
                    packet.isCritical = true;
                }

                // A critical bomb also queues a one-turn stun, even when the damage bonus is 0.
                // queueAddEffect is used instead of adding the stun right away.
                CombatEffect stun = factory(attacker, target, EffectType.Stun, 1, false, 0, string.Empty, false, 0, string.Empty);
                target.queueAddEffect(stun);
            }

            // Armor is reduced by the packet's ArmorPenetration stat before the multiplier is
            // worked out.
            float armorDamageMod = mission.getArmorDamageMod(target, packet.getStatValue(global::Character.StatType.ArmorPenetration));
            packet.actualDamageDealt *= armorDamageMod;

            if(MissionInstance.verboseAttackDebug)
            {
                RxLog.Log("   bomb target armor (before armorPen) is: " + target.getStatValue(global::Character.StatType.Armor, false, false) + " so mult is " + armorDamageMod);
                RxLog.Log("   bomb damage is now " + packet.actualDamageDealt);
            }

            packet.damageSource = EffectType.Bomb;
            target.checkDamage(mission, packet, seqItem);
            target.takeDamage(mission, packet, seqItem);
            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_SMALL_EXPLOSION, AbilityHitData.Locator.locator_hit), seqItem);
            mission.ReleasePacketToPool(packet);
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            // damageToDo is carried through the float slot, and the current holder becomes the
            // attacker of the copy.
            var clone = (CombatEffect_Bomb)factory(target, newTarget, type, duration, critical, damageToDo, string.Empty, caresAboutDisenchant, 0, string.Empty);
            return clone;
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }
    }

    private class CombatEffect_BombDet : CombatEffect
    {
        public CombatEffect_BombDet(global::Character target, global::Character attacker, float data, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.BombDet, INSTANT_DURATION, false, caresAboutDisenchant)
        {
        }

        /// <summary>
        /// Sets off every bomb on the target at once. Bombs are first gathered into a separate
        /// list, so their finish calls, which deal damage, run outside the foreach over
        /// target.effects. Changing a List while enumerating it throws InvalidOperationException.
        /// Each bomb is finished with purged false and then given duration 0. effectsDirty is
        /// called once, and only if at least one bomb was found.
        /// </summary>
        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);

            List<CombatEffect> filteredEffectsTemp = new List<CombatEffect>();
            bool hasBomb = false;
            foreach(CombatEffect effect in target.effects)
            {
                if(effect.type == EffectType.Bomb)
                {
                    filteredEffectsTemp.Add(effect);
                }
            }

            foreach(CombatEffect effect in filteredEffectsTemp)
            {
                effect.finish(mission, seqItem, attackRecord);
                effect.duration = 0;
                hasBomb = true;
            }

            if(hasBomb)
            {
                target.effectsDirty(mission, seqItem);
            }
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            //not a real effect
            return null;
        }

        /// <summary>
        /// Targets that carry a bomb score 1000, and all others score 0, so the detonator is
        /// strongly aimed at bombed characters.
        /// </summary>
        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            if(target.hasEffectOfType(EffectType.Bomb))
            {
                return 1000;
            }

            return 0;
        }
    }

    private class CombatEffect_Detonation : CombatEffect
    {
        /// <summary>
        /// Power multiplier for the blast on each enemy, taken from the constructor's data
        /// argument.
        /// </summary>
        public float data1 = 1f;

        public CombatEffect_Detonation(global::Character target, global::Character attacker, bool critical, int duration, float data)
            : base(target, attacker, EffectType.Detonation, duration, critical, false)
        {
            tickAtFront = true;
            exclusive = false;
            this.attacker = attacker;
            this.data1 = data;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);
            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_BOMB, AbilityHitData.Locator.locator_hit), seqItem);
        }

        /// <summary>
        /// Does nothing when purged or when the holder is already dead or at 0 HP. Otherwise each
        /// character on the opposing team takes holder Power × data1, using the holder's element
        /// and faction. For example, Power 500 × 1.5 = 750 per enemy.
        /// </summary>
        public override void finish(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord, bool purged = false)
        {
            if(purged)
            {
                return;
            }
            if(target.dead || target.hp <= 0)
            {
                return;
            }

            List<global::Character> enemies = mission.getCharactersFromTeam(MissionInfo.opposingTeam(target.teamType), false, true);
            foreach(global::Character enemy in enemies)
            {
                AttackPacket packet = mission.GetOrCreatePacket(target, enemy, target.element, target.faction, null, "detonate bombpacket");
                packet.actualDamageDealt = target.getStatValue(global::Character.StatType.Power, false, false) * data1;
                packet.damageSource = EffectType.Detonation;
                enemy.checkDamage(mission, packet, seqItem);
                enemy.takeDamage(mission, packet, seqItem);
                spawnVFXOn(enemy, getBaseVFXWithName(BASE_VFX_SMALL_EXPLOSION, AbilityHitData.Locator.locator_hit), seqItem);
                mission.ReleasePacketToPool(packet);
            }

            //the detonator kills themselves with recoil
            AttackPacket selfDestructPacket = mission.GetOrCreatePacket(attacker, target, attacker.element, attacker.faction, null, "detonate killpacket");
            selfDestructPacket.actualDamageDealt = target.getStatValue(global::Character.StatType.HP, false, false) * 10f;
            selfDestructPacket.damageSource = EffectType.Detonation;
            target.takeDamage(mission, selfDestructPacket, seqItem);
            mission.ReleasePacketToPool(selfDestructPacket);
        }

        public override CombatEffect clone(global::Character newTarget)
        {
            // data1 is kept, caresAboutDisenchant is forced to false, and the current holder
            // becomes the attacker of the copy.
            var clone = (CombatEffect_Detonation)factory(target, newTarget, type, duration, critical, data1, string.Empty, false, 0, string.Empty);
            return clone;
        }

        public override int evaluateTarget(global::Character attacker, global::Character target, Ability parentAbility, MissionInstance mission)
        {
            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }
    }

    private partial class CombatEffect_Rally : CombatEffect
    {
        /// <summary>
        /// Integer payload from the factory, stored for use elsewhere in this partial class.
        /// </summary>
        private int data1;

        /// <summary>
        /// Instant, non-critical effect that ignores disenchant. Both the attacker and data1 are
        /// stored at construction.
        /// </summary>
        public CombatEffect_Rally(global::Character target, global::Character attacker, int data1)
            : base(target, attacker, EffectType.Rally, INSTANT_DURATION, false, false)
        {
            this.data1 = data1;
            this.attacker = attacker;
        }
    }

}
