/*
 * Status effects that block, redirect, return or gate combat damage and healing, and that stop
 * turns, are built here, each as an override of CombatEffect hooks. The hooks are start, tick,
 * checkDamage, takeDamage, checkHealing, allowEffect, characterDied, finish and evaluateTarget.
 * Guarding works as a linked pair: a Guarded effect on the protected character holds the defender,
 * and a matching Guarding effect on the defender holds the protected character. Each half ends the
 * other through duration and effectsDirty when it finishes, dies or is replaced. Packets made for
 * redirected or returned damage carry isReflect, so the guard and reflect handlers skip them
 * instead of handling them again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract partial class CombatEffect
{
    private partial class CombatEffect_Immutable : CombatEffect
    {
        public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
        {
            // Only positive damage is zeroed, so a packet whose actualDamageDealt is zero or
            // negative passes through unchanged.
            if (packet.actualDamageDealt > 0)
            {
                packet.actualDamageDealt = 0;
            }
        }
        public override CombatEffect clone(Character newTarget)
        {
            // The copy gets a null attacker and zero data, so it keeps only the type, duration,
            // critical flag and disenchant setting.
            return CombatEffect.factory(null, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }
        /// <summary>
        /// A score of zero gives the targeting logic no reason to pick anyone for this effect.
        /// </summary>
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            return 0;
        }
    }

    private class CombatEffect_Invincibility : CombatEffect
    {
        public CombatEffect_Invincibility(Character target, Character attacker, bool critical, int duration)
            : base(target, attacker, EffectType.Invincibility, duration, critical, false)
        {
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);

            // The bubble VFX is spawned only after base.start has run.
            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_BUBBLE_SHIELD, AbilityHitData.Locator.locator_characterRoot), seqItem);
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }

        /// <summary>
        /// Same rule as the immutable effect: positive damage becomes zero and values at or below
        /// zero are left alone.
        /// </summary>
        public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
        {
            if (packet.actualDamageDealt > 0)
            {
                packet.actualDamageDealt = 0;
            }
        }
        public override CombatEffect clone(Character newTarget)
        {
            return CombatEffect.factory(null, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }
        /// <summary>
        /// Already invincible scores 0 so the effect isn't stacked; a taunting target, which draws
        /// attacks, scores 30; anyone else scores 10.
        /// </summary>
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(EffectType.Invincibility))
                return 0;
            if (target.hasEffectOfType(EffectType.Taunt))
                return 30;
            return 10;
        }
    }
    /// <summary>
    /// Guard that lasts a set number of absorbed hits rather than a set number of turns;
    /// redirection itself comes from the base class.
    /// </summary>
    private class CombatEffect_Guarded_Hits : CombatEffect_Guarded_Base
    {
        /// <summary>
        /// Remaining charges, parsed from the string argument; it is only counted down in
        /// checkDamage.
        /// </summary>
        private int hits;

        public CombatEffect_Guarded_Hits(Character target, Character attacker, bool critical, Character defender, int duration, float data, string str, bool caresAboutDisenchant)
            : base(target, attacker, critical, defender, duration, caresAboutDisenchant)
        {
            // int.Parse throws a FormatException if str isn't a plain integer, so the data for
            // this effect must supply a number such as "3".
            hits = int.Parse(str);
        }

        /// <summary>
        /// Only hits whose damage the base redirect took over use up a charge. When the count
        /// hits zero, the guard ends.
        /// </summary>
        public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
        {
            // The damage is recorded before the base call because the base redirect sets
            // actualDamageDealt to zero, and the check below compares the two values.
            float amt = packet.actualDamageDealt;
            base.checkDamage(mission, packet, seqItem);
            // Damage under 1 is still zeroed by the base without being redirected, and it still
            // spends a charge here because the amount was above zero and is now zero.
            if (amt <= 0 || packet.actualDamageDealt > 0)
                return;
            hits--;
            // With hits = 3, the third absorbed hit takes the count to 0 and the duration is set
            // to 0, ending the guard.
            if (hits <= 0)
                duration = 0;
        }

        /// <summary>
        /// Cursed targets score 0. Any target below 50% HP, including those below 20%, scores 1000;
        /// healthier targets score 0.
        /// </summary>
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(EffectType.Cursed))
                return 0;

            if (target.getStatValue(Character.StatType.HPPercent) < 0.2f)
                return 1000;

            if (target.getStatValue(Character.StatType.HPPercent) < 0.5f)
                return 1000;

            return 0;
        }
    }

    /// <summary>
    /// Guard variant whose Guarding half on the defender also carries a stat-sharing modifier and
    /// stat name.
    /// </summary>
    private class CombatEffect_GuardedSynergy : CombatEffect_Guarded_Base
    {
        /// <summary>
        /// Multiplier passed on to the Guarding effect, where getStatMod scales one of the guarded
        /// character's stats by it.
        /// </summary>
        private float mod;
        private string statTypeStr = string.Empty;
        public CombatEffect_GuardedSynergy(Character target, Character attacker, bool critical, Character defender, int duration, float data, string str1, bool caresAboutDisenchant)
            : base(target, attacker, critical, defender, duration, caresAboutDisenchant)
        {
            mod = data;
            statTypeStr = str1;
        }

        /// <summary>
        /// Matches the base version step for step, except that the Guarding effect is built with
        /// mod and statTypeStr so the defender gets the stat share.
        /// </summary>
        protected override void applyGuardingBuff(MissionInstance mission, AnimationSequenceItem seqItem)
        {

            if (duration <= 0)
                return;

            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_SHIELD, AbilityHitData.Locator.locator_characterRoot), seqItem);
            // Before the new link is added, any Guarding on the defender that already points at
            // this target is ended, so the defender holds one live link per guarded character.
            for (int i = 0; i < defender.effects.Count; i++)
			{
                if (defender.effects[i].type == CombatEffect.EffectType.Guarding)
                {
                    Character other = (defender.effects[i] as CombatEffect_Guarding).guarded;
                    if (other == target)
                    {
                        defender.effects[i].duration = 0;
                    }
                }
            }
            CombatEffect newBuff = CombatEffect.factory(target, defender, EffectType.Guarding, duration, false, mod, statTypeStr, false);
            defender.effects.Add(newBuff);
            defender.effectsDirty(mission, seqItem);
        }
    }

    /// <summary>
    /// Guarded half of a guard pair: sits on the protected character and sends the damage it would
    /// take to the defender.
    /// </summary>
    public class CombatEffect_Guarded_Base : CombatEffect
    {
        /// <summary>
        /// The defender that takes the redirected damage and carries the matching Guarding effect.
        /// </summary>
        public Character defender;

        public CombatEffect_Guarded_Base(Character target, Character attacker, bool critical, Character defender, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.Guarded, duration, critical, caresAboutDisenchant)
        {
            this.defender = defender;
        }

        /// <summary>
        /// Called at the end of start. It does nothing once the duration is zero, so an effect that
        /// start has already cancelled never creates the defender half.
        /// </summary>
        protected virtual void applyGuardingBuff(MissionInstance mission, AnimationSequenceItem seqItem)
        {

            if (duration <= 0)
                return;

            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_SHIELD, AbilityHitData.Locator.locator_characterRoot), seqItem);
            // Each Guarding effect on the defender is cast to CombatEffect_Guarding, so every
            // effect of that type must be that class or the guarded lookup fails on null.
            for (int i = 0; i < defender.effects.Count; i++)
            {
                if (defender.effects[i].type == CombatEffect.EffectType.Guarding)
                {
                    Character other = (defender.effects[i] as CombatEffect_Guarding).guarded;
                    if (other == target)
                    {
                        defender.effects[i].duration = 0;
                    }
                }
            }
            // The Guarding half gets the same duration as this effect, so in the normal case both
            // halves run out together.
            CombatEffect newBuff = factory(target, defender, EffectType.Guarding, duration, false, 0, string.Empty, false);
            defender.effects.Add(newBuff);
            // effectsDirty is called after the list is changed so the defender's effect state
            // reflects the new link.
            defender.effectsDirty(mission, seqItem);
        }

        /// <summary>
        /// Ends every Guarding link on the defender that points at this target, but calls
        /// effectsDirty only when at least one was found.
        /// </summary>
        protected virtual void removeGuardingBuff(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            bool removed = false;
            for (int i = 0; i < defender.effects.Count; i++)
            {
                if (defender.effects[i].type == EffectType.Guarding)
                {
                    Character other = (defender.effects[i] as CombatEffect_Guarding).guarded;
                    if (other == target)
                    {
                        defender.effects[i].duration = 0;
                        removed = true;
                    }
                }
            }
            if (removed)
            {
                defender.effectsDirty(mission, seqItem);
            }
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);

            // A character can't guard itself, so the effect ends at once and no Guarding half is
            // created.
            if (defender == target)
            {
                duration = 0;
                return;
            }

            // An existing DeathMark on the target is ticked once when the guard starts.
            if (target.hasEffectOfType(EffectType.DeathMark))
            {
                target.getEffectOfType(EffectType.DeathMark).tick(mission, seqItem);
            }

            // A character that is already guarding someone can't also be guarded; the effect ends
            // before applyGuardingBuff, so no link forms.
            if (target.hasEffectOfType(EffectType.Guarding))
            {
                duration = 0;
                target.effectsDirty(mission, seqItem);
                return;
            }

            applyGuardingBuff(mission, seqItem);
        }

        public override void finish(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord, bool purged = false)
        {
            // The duration is zeroed first so that, when the partner's finish looks for this
            // effect, it already reads as ended.
            duration = 0;
            if (defender != null && !defender.dead)
            {
                // Only the first live link to this target is ended, and the method returns right
                // away. This avoids changing the defender's list any further while the foreach is
                // still iterating it.
                foreach (CombatEffect effect in defender.effects)
                {
                    if (effect.type == EffectType.Guarding)
                    {
                        CombatEffect_Guarding ceGuarding = effect as CombatEffect_Guarding;
                        // The duration > 0 check skips a partner link that has already ended, so a
                        // finish triggered by the Guarding side doesn't mark it again.
                        if (ceGuarding.guarded == target && ceGuarding.duration > 0)
                        {
                            ceGuarding.duration = 0;
                            defender.effectsDirty(mission, seqItem);
                            return;
                        }
                    }
                }
            }
        }

        public override void characterDied(MissionInstance mission, Character deceased, Character killer, AnimationSequenceItem seqItem)
        {
            // When the defender dies the guard ends; deaths of other characters are ignored.
            if (deceased == defender)
            {
                duration = 0;
                target.effectsDirty(mission, seqItem);
            }
        }

        public override void tick(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            // The dead check runs before base.tick so the base sees a zero duration in the same
            // tick.
            if (defender.dead || target.dead)
            {
                duration = 0;
            }
            base.tick(mission, seqItem);
        }

        public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
        {
            // Damage already redirected or reflected is marked isReflect and is never redirected
            // again, which stops redirection chains between guards.
            if (packet.isReflect)
                return;
            if (defender == null || target == null)
                return;

            // A stunned or sleeping defender can't cover: the target takes the hit normally and
            // the guard stays in place.
            if (defender.hasEffectOfType(CombatEffect.EffectType.Stun) || defender.hasEffectOfType(CombatEffect.EffectType.Sleep))
            {
                return;
            }

            // Damage the defender deals to its own ward is not redirected back to the defender.
            if (packet.attacker == defender)
                return;

            if (defender.dead || target.dead)
            {
                if (MissionInstance.verboseAttackDebug)
                {
                    RxLog.Log("  removing guard because either the defender or the target is dead");
                }
                duration = 0;
                return;
            }

            if (duration <= 0)
                return;

            // All of the damage moves: with 250 incoming, the target's packet drops to 0 and a new
            // 250 packet goes to the defender.
            float amt = packet.actualDamageDealt;
            packet.actualDamageDealt -= amt;
            if (packet.actualDamageDealt < 0) packet.actualDamageDealt = 0;

            // Amounts under 1 are still absorbed from the target's packet but no packet is sent to
            // the defender.
            if (amt < 1)
                return;

            // The new packet comes from the pool with no element or faction, so the defender takes
            // the raw amount, not a recalculation of the original hit.
            AttackPacket newPacket = mission.GetOrCreatePacket(packet.attacker, defender, Character.Element.None, Character.Faction.None, null, "guard checkdamage");
            newPacket.actualDamageDealt = amt;
            newPacket.isReflect = true;
            // The defender's own checkDamage runs before takeDamage, so its effects, such as
            // evasion or invincibility, can still cut the redirected amount.
            defender.checkDamage(mission, newPacket, seqItem);
            defender.takeDamage(mission, newPacket, seqItem);
            // The packet is returned to the pool once it has been used, because it came from
            // GetOrCreatePacket.
            mission.ReleasePacketToPool(newPacket);
        }

        /// <summary>
        /// Returns null: a guard pair is tied to one defender and one target, so it isn't copied to
        /// a new target.
        /// </summary>
        public override CombatEffect clone(Character newTarget)
        {
            return null;
        }
        /// <summary>
        /// Scores how useful a guard is on a target. Guarding characters get -1000, and targets
        /// already protected by curse, invincibility or a DeathShield lasting more than one turn
        /// get 0. Bosses get 10000. For others, 200 - HP/100 favours low-HP targets: 5000 HP gives
        /// 150, 25000 HP gives -50.
        /// </summary>
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(EffectType.Guarding))
                return -1000;
            if (target.hasEffectOfType(EffectType.Cursed))
                return 0;
            if (target.hasEffectOfType(EffectType.Invincibility))
                return 0;
            if (target.hasEffectOfType(EffectType.DeathShield) && target.getEffectOfType(EffectType.DeathShield).duration > 1)
                return 0;
            if (target.boss)
                return 10000;
            // Any non-boss below 30% HP scores 1000, even a support; only healthier supports reach
            // the 8 or 1 branch.
            if (target.getStatValue(Character.StatType.HPPercent) < 0.3f)
                return 1000;
            if (target.heroType == Character.HeroType.support)
            {
                if (target.getStatValue(Character.StatType.HPPercent) < 0.5f)
                    return 8;
                return 1;
            }
            return 200 - (int)(target.getStatValue(Character.StatType.HP) / 100);
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }

        /// <summary>
        /// A new Guarded effect from the same defender replaces this one: this effect ends and its
        /// Guarding link is removed before the base decides whether to accept the newcomer.
        /// </summary>
        public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
        {
            if (effect.type == type)
            {
                // The cast assumes any effect of this type derives from CombatEffect_Guarded_Base;
                // otherwise reading defender fails on null.
                Character battle = (effect as CombatEffect_Guarded_Base).defender;
                if (defender == battle)
                {
                    duration = 0;
                    removeGuardingBuff(mission, seqItem);
                    target.effectsDirty(mission, seqItem);
                }
            }
            return base.allowEffect(mission, effect, seqItem);
        }
    }

    /// <summary>
    /// Defender half of a guard pair: sits on the defender, points back at the guarded character
    /// and can share one of that character's stats.
    /// </summary>
    public class CombatEffect_Guarding : CombatEffect
    {
        public Character guarded;
        float mod;
        /// <summary>
        /// Starts as None. In that case getStatMod always returns 0 and the guard adds no stat
        /// bonus.
        /// </summary>
        Character.StatType statType = Character.StatType.None;

        public CombatEffect_Guarding(Character target, Character attacker, bool critical, Character guarded, int duration, float data, string str1, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.Guarding, duration, critical, caresAboutDisenchant)
        {
            this.guarded = guarded;
            mod = data;
            // The stat to share is parsed from str1 by Character.statTypeFromString.
            statType = Character.statTypeFromString(str1);
        }

        public override void characterDied(MissionInstance mission, Character deceased, Character killer, AnimationSequenceItem seqItem)
        {
            if (deceased == guarded)
            {
                duration = 0;
                target.effectsDirty(mission, seqItem);
            }
        }

        /// <summary>
        /// Returns a bonus only for the configured stat, equal to the guarded character's current
        /// value times mod. For example, a guarded value of 400 with mod 0.25 returns 100. A
        /// missing or dead guarded character returns 0.
        /// </summary>
        public override float getStatMod(Character.Stat stat)
        {
            if (statType == Character.StatType.None || guarded == null || guarded.dead)
                return 0;
            if (stat.statType != statType)
                return 0;

            return guarded.getStatValue(statType) * mod;
        }

        public override void finish(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord, bool purged = false)
        {
            // Mirrors the Guarded side's finish. This side zeroes itself, then ends the guarded
            // character's Guarded effect only if it is still live.
            duration = 0;
            if (guarded != null && !guarded.dead)
            {
                // getEffectOfType returns a single Guarded effect, which may be one from a
                // different defender if the guarded character has several.
                CombatEffect effect = guarded.getEffectOfType(EffectType.Guarded);
                if (effect != null && effect.duration > 0)
                {
                    effect.duration = 0;
                    guarded.effectsDirty(mission, seqItem);
                }
            }
        }

        public override void tick(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            // The link also ends when the guarded character no longer has any Guarded effect,
            // which covers the Guarded side ending without reaching this finish.
            if (guarded.dead || target.dead || !guarded.hasEffectOfType(EffectType.Guarded))
            {
                duration = 0;
            }

            base.tick(mission, seqItem);
        }

        public override CombatEffect clone(Character newTarget)
        {
            return null;
        }
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            return 0;
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }
    }

    /// <summary>
    /// Effect that cancels direct hits charge by charge and blocks most negative effects while it
    /// lasts.
    /// </summary>
    private class CombatEffect_Evasion : CombatEffect
    {
        public CombatEffect_Evasion(Character target, Character attacker, bool critical, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.Evasion, duration, critical, caresAboutDisenchant)
        {
        }

        public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
        {
            // Negative effects are refused outright, except BuffSteal and BuffStrip, which are
            // passed to the base check.
            if (getEffectPolarity(effect.type) == EffectPolarity.Negative)
            {
                switch (effect.type)
                {
                    case EffectType.BuffSteal:
                    case EffectType.BuffStrip:
                        break;
                    default:
                        return false;
                }
            }
            return base.allowEffect(mission, effect, seqItem);
        }

        public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
        {
            // Damage over time and bombs get past evasion and don't use up a charge.
            if (packet.damageSource == EffectType.DamageOverTime || packet.damageSource == EffectType.Bomb)
                return;
            // Every other packet, even one with zero damage, uses up one point of duration. A
            // duration of 2 therefore cancels the next two hits and then ends.
            if (duration > 0)
            {
                duration--;
                packet.actualDamageDealt = 0;
                target.effectsDirty(mission, seqItem);
            }
        }

        public override CombatEffect clone(Character newTarget)
        {
            return CombatEffect.factory(null, newTarget, EffectType.Evasion, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(EffectType.Cursed))
                return 0;

            if (target.getStatValue(Character.StatType.HPPercent) < 0.2f)
                return 1000;

            if (target.getStatValue(Character.StatType.HPPercent) < 0.5f)
                return 1000;
            return 0;
        }
    }

    /// <summary>
    /// Boss version of evasion with the same blocking rules under its own effect type.
    /// </summary>
    private class CombatEffect_EvasionBoss : CombatEffect_Evasion
    {
        public CombatEffect_EvasionBoss(Character target, Character attacker, bool critical, int duration, bool caresAboutDisenchant)
            : base(target, attacker, critical, duration, caresAboutDisenchant)
        {
            // The type is overwritten after the base constructor has set it to Evasion, so checks
            // against EffectType.EvasionBoss find this effect.
            type = EffectType.EvasionBoss;
        }

        public override CombatEffect clone(Character newTarget)
        {
            // Unlike the base evasion clone, the copy always gets caresAboutDisenchant false.
            return CombatEffect.factory(null, newTarget, EffectType.EvasionBoss, duration, critical, 0, string.Empty, false, 0, string.Empty);
        }
    }

    /// <summary>
    /// Display-only effect: no damage hook, an empty tick, and its own stacking rule.
    /// </summary>
    public class CombatEffect_CounterDisplay : CombatEffect
    {
        public CombatEffect_CounterDisplay(Character target, Character attacker, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.CounterDisplay, duration, false, caresAboutDisenchant)
        {
        }
        /// <summary>
        /// Replaces the base check completely. A second effect of the same type is refused only
        /// when this one is exclusive, and every other effect is allowed.
        /// </summary>
        public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
        {
            if (exclusive && effect.type == type)
                return false;
            return true;
        }

        /// <summary>
        /// Empty and without base.tick, so this effect's own tick never changes its duration.
        /// </summary>
        public override void tick(MissionInstance mission, AnimationSequenceItem seqItem)
        {
        }

        public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
        {
        }

        public override CombatEffect clone(Character newTarget)
        {
            return CombatEffect.factory(null, newTarget, EffectType.CounterDisplay, duration, false, 0, string.Empty, false, 0, string.Empty);
        }
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(EffectType.Cursed))
                return 0;
            return 1000;
        }
    }

    /// <summary>
    /// Retaliation effect: when the target is hit by someone other than the defender, the defender
    /// gets a queued Revenge action against the attacker.
    /// </summary>
    public class CombatEffect_Revenge : CombatEffect
    {
        public Character defender;

        public CombatEffect_Revenge(Character target, Character attacker, bool critical, Character defender, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.Revenge, duration, critical, caresAboutDisenchant)
        {
            this.defender = defender;
            // Not exclusive, unlike the default, so other effects can sit alongside it.
            exclusive = false;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);

            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_SHIELD, AbilityHitData.Locator.locator_characterRoot), seqItem);
        }

        public override void characterDied(MissionInstance mission, Character deceased, Character killer, AnimationSequenceItem seqItem)
        {
            if (deceased == defender)
            {
                duration = 0;
                target.effectsDirty(mission, seqItem);
            }
        }

        public override void tick(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            if (defender.dead || target.dead)
            {
                duration = 0;
            }
            base.tick(mission, seqItem);
        }

        public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
        {
            if (packet.isReflect)
                return;
            if (defender == null || target == null)
                return;
            // Reflected damage, damage over time and bombs don't trigger revenge; only direct hits
            // do.
            if (packet.damageSource == EffectType.Reflect || packet.damageSource == EffectType.DamageOverTime || packet.damageSource == EffectType.Bomb)
                return;

            // Self-inflicted damage and hits from the defender itself don't trigger a
            // counterattack.
            if (packet.attacker == target)
                return;

            if (packet.attacker == defender)
                return;

            if (defender.dead || target.dead)
            {
                if (MissionInstance.verboseAttackDebug)
                {
                    RxLog.Log("  removing guard because either the defender or the target is dead");
                }
                duration = 0;
                return;
            }

            if (duration <= 0)
                return;

            // Only queues the action; the mission runs it later. The large negative values are
            // passed as given.
            mission.queueSpecialAction(defender, BaseMissionData.SpecialActionType.Revenge, packet.attacker, -1000000f, string.Empty, true, -1000000f, string.Empty);
        }

        public override CombatEffect clone(Character newTarget)
        {
            return null;
        }
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.boss)
                return 10000;
            // A target that already has Revenge naming this attacker as its defender scores -1000,
            // so the same link isn't placed twice.
            CombatEffect_Revenge ceRevenge = target.getEffectOfType(EffectType.Revenge) as CombatEffect_Revenge;
            if (ceRevenge != null && ceRevenge.defender == attacker)
                return -1000;
            if (target.hasEffectOfType(EffectType.Cursed))
                return -5;
            if (target.hasEffectOfType(EffectType.Stealth))
                return -5;
            if (target.hasEffectOfType(EffectType.Taunt))
                return 30;
            if (target.heroType == Character.HeroType.support)
                return 1;
            return 0;
        }
        public override bool isCriticalTransferable()
        {
            return false;
        }

        /// <summary>
        /// Any incoming effect from the same attacker, whatever its type, is merged into this one.
        /// The longer duration is kept and the newcomer is zeroed: durations 2 and 3 leave this
        /// effect at 3 and the new one at 0.
        /// </summary>
        public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
        {
            if (effect.attacker == attacker)
            {
                duration = Mathf.Max(effect.duration, duration);
                effect.duration = 0;
            }
            return base.allowEffect(mission, effect, seqItem);
        }
    }

    /// <summary>
    /// Sends a share of each damage packet the target takes back to its attacker.
    /// </summary>
    private class CombatEffect_Reflect : CombatEffect
    {
        /// <summary>
        /// Fraction of the damage taken that is sent back; 0.3 returns 30%.
        /// </summary>
        private float mult;
        public CombatEffect_Reflect(Character target, Character attacker, bool critical, EffectType type, int duration, float data, bool caresAboutDisenchant)
            : base(target, attacker, type, duration, critical, caresAboutDisenchant)
        {
            if (MissionInstance.verboseAttackDebug)
            {
                RxLog.Log("reflecting mod " + data);
            }
            this.attacker = attacker;
            // A zero data value means the percentage comes from effectsData under the reflect key,
            // with "_crit" appended for critical casts, divided by 100. A stored 30 gives 0.3.
            if (data == 0)
            {
                string str = "reflectBuff_reflectPerc";
                if (critical)
                    str += "_crit";
                mult = (float)GameDataManager.effectsData[str] / 100;
            }
            else
            {
                mult = data;
            }
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);

            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_SHIELD, AbilityHitData.Locator.locator_characterRoot), seqItem);
        }

        /// <summary>
        /// Runs in takeDamage, not checkDamage, so it works on the damage left after the target's
        /// checkDamage pass.
        /// </summary>
        public override void takeDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
        {
            // Reflected damage is never reflected again, so two reflecting characters don't bounce
            // a hit back and forth.
            if (packet.isReflect)
            {
                if (MissionInstance.verboseAttackDebug)
                {
                    RxLog.Log("not reflecting because the damage was already reflected");
                }
                return;
            }

            // With 200 damage and mult 0.3, 60 goes back; anything below 1 after scaling is
            // dropped.
            float amt = packet.actualDamageDealt * mult;

            if (MissionInstance.verboseAttackDebug)
            {
                RxLog.Log("reflecting " + amt + " dmg  " + packet.actualDamageDealt + " " + mult);
            }
            if (amt < 1)
                return;

            // The reflected packet goes from the target to the original attacker, is marked with
            // the Reflect source and isReflect, and is released to the pool after the attacker's
            // checkDamage and takeDamage.
            AttackPacket newPacket = mission.GetOrCreatePacket(target, packet.attacker, Character.Element.None, Character.Faction.None, null, "CombatEffect_Reflect");
            newPacket.actualDamageDealt = amt;
            newPacket.isReflect = true;
            newPacket.damageSource = EffectType.Reflect;
            packet.attacker.checkDamage(mission, newPacket, seqItem);
            packet.attacker.takeDamage(mission, newPacket, seqItem);
            mission.ReleasePacketToPool(newPacket);
        }

        public override CombatEffect clone(Character newTarget)
        {
            // The copy keeps the attacker and the resolved mult, so it doesn't look up effectsData
            // again.
            return CombatEffect.factory(attacker, newTarget, type, duration, critical, mult, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(EffectType.Cursed))
                return 0;
            return 10;
        }
    }

    /// <summary>
    /// One-shot effect that applies a random selection from a comma-separated list of effect names
    /// and then ends itself.
    /// </summary>
    private class CombatEffect_RandomEffect : CombatEffect
    {
        private string effectNameList;
        private int numToApply;
        public CombatEffect_RandomEffect(Character target, Character attacker, EffectType type, int duration, float data, string str1, bool caresAboutDisenchant)
            : base(target, attacker, type, duration, false, caresAboutDisenchant)
        {
            this.attacker = attacker;
            effectNameList = str1;
            // The float data is truncated to a count, so 2.9 applies two effects.
            numToApply = (int)data;
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);

            // Names are split on commas with no trimming, so each entry must match a key of
            // _XMLNameToEffectType exactly; a name that isn't a key throws KeyNotFoundException.
            List<string> nameList = new List<string>(effectNameList.Split(','));
            // Picks without replacement, so no effect is chosen twice. The loop stops when the
            // count is used up or the list runs out: "A,B,C" with a count of 5 applies all three.
            while (numToApply > 0 && nameList.GetCount() > 0)
            {
                int choice = Random.Range(0, nameList.Count);
                string str = nameList[choice];
                nameList.RemoveAt(choice);
                if (MissionInstance.verboseAttackDebug)
                {
                    RxLog.Log("CombatEffect_RandomEffect choosing " + str);
                }

                EffectType eType = _XMLNameToEffectType[str];
                CombatEffect newEffect = CombatEffect.factory(attacker, target, eType, duration, false, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
                // Each chosen effect is started only if the target's addEffect accepts it, but a
                // refused pick still uses up one of the count.
                if (target.addEffect(mission, attacker, newEffect, seqItem, attackRecord))
                    newEffect.start(mission, seqItem, attackRecord);
                numToApply--;
            }
            // The wrapper has done its work once the picks are applied, so it ends in the same
            // start call.
            duration = 0;
            target.effectsDirty(mission, seqItem);
        }

        public override CombatEffect clone(Character newTarget)
        {
            return null;
        }
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }
    }

    /// <summary>
    /// Healing reduction effect, stored under the HealBlock type.
    /// </summary>
    private class CombatEffect_HealDebuff : CombatEffect
    {
        float mod;
        public CombatEffect_HealDebuff(Character target, Character attacker, bool critical, int duration, float mod, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.HealBlock, duration, critical, caresAboutDisenchant)
        {
            // Keeps the fraction of healing that still gets through: a reduction of 0.4 is stored
            // as 0.6.
            this.mod = 1 - mod;
        }

        /// <summary>
        /// Only positive amounts are scaled; 100 healing becomes 60 with the example above, and
        /// zero or negative amounts pass through.
        /// </summary>
        public override float checkHealing(MissionInstance mission, float amt, AnimationSequenceItem seqItem)
        {
            if (amt > 0)
                return amt * mod;
            return amt;
        }

        public override CombatEffect clone(Character newTarget)
        {
            return CombatEffect.factory(null, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            // Scoring favours targets that need healing most: below 20% HP scores 1000, below 50%
            // scores 100 and above 90% scores 0. Immune targets and those already heal-blocked
            // score 0.
            if (target.hasEffectOfType(EffectType.Immunity) || target.hasEffectOfType(EffectType.HealBlock))
                return 0;

            if (target.getStatValue(Character.StatType.HPPercent) < 0.2f)
                return 1000;

            if (target.getStatValue(Character.StatType.HPPercent) < 0.5f)
                return 100;

            if (target.getStatValue(Character.StatType.HPPercent) > 0.9f)
                return 0;

            return 1;
        }
        public override bool isCriticalTransferable()
        {
            return false;
        }
    }

    /// <summary>
    /// Disable that stops turns until the target takes a direct hit.
    /// </summary>
    private class CombatEffect_Sleep : CombatEffect
    {
        public CombatEffect_Sleep(Character target, Character attacker, bool critical, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.Sleep, duration, critical, caresAboutDisenchant)
        {
        }

        public override bool turnAllowed(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            return false;
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }

        /// <summary>
        /// Queues the stunned pose and the stunned flag on the animation sequence; the effect
        /// reuses the stun visuals but uses its own sleep VFX.
        /// </summary>
        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);
            EffectSequence_PlayAnimation newPlayAnimation = new EffectSequence_PlayAnimation(target.uniqueID, "stunned", 0.1f);
            seqItem.addEffect(newPlayAnimation);
            EffectSequence_SetStunned refSetStunned = new EffectSequence_SetStunned(target.uniqueID, true, 0.1f);
            seqItem.addEffect(refSetStunned);
            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_SLEEP, AbilityHitData.Locator.locator_characterRoot), seqItem);
        }

        /// <summary>
        /// Any packet other than damage over time or sleep-sourced damage wakes the target, even
        /// one whose damage is zero.
        /// </summary>
        public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
        {
            if (packet.damageSource == EffectType.DamageOverTime)
                return;
            if (packet.damageSource == EffectType.Sleep)
                return;
            // Returns to idle at once and clears the stunned flag at 0.11, just after the 0.1 used
            // when falling asleep.
            EffectSequence_PlayAnimation newPlayAnimation = new EffectSequence_PlayAnimation(target.uniqueID, "idle", 0);
            seqItem.addEffect(newPlayAnimation);
            EffectSequence_SetStunned refSetStunned = new EffectSequence_SetStunned(target.uniqueID, false, 0.11f);
            seqItem.addEffect(refSetStunned);
            duration = 0;
            target.effectsDirty(mission, seqItem);
        }

        public override CombatEffect clone(Character newTarget)
        {
            return CombatEffect.factory(null, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(EffectType.Sleep))
                return -5;
            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }
    }

    /// <summary>
    /// Instant effect that makes an already-dead target impossible to resurrect.
    /// </summary>
    private class CombatEffect_SoulCut : CombatEffect
    {
        public CombatEffect_SoulCut(Character target, Character attacker, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.SoulCut, INSTANT_DURATION, false, caresAboutDisenchant)
        {
        }

        /// <summary>
        /// Doesn't call base.start. It acts only when checkDisenchantRules passes and the target is
        /// already dead, and then queues an HP display update to zero.
        /// </summary>
        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            if (!checkDisenchantRules())
                return;
            if (target.dead == true)
            {
                target.resurrectable = false;
                seqItem.addEffect(new EffectSequence_UpdateHP(target, 0, 0));
            }
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }

        public override bool turnAllowed(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            return false;
        }

        public override CombatEffect clone(Character newTarget)
        {
            return null;
        }
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            return 0;
        }
    }

    /// <summary>
    /// Disable that stops turns for its duration; unlike sleep, damage doesn't end it.
    /// </summary>
    private class CombatEffect_Stun : CombatEffect
    {
        public CombatEffect_Stun(Character target, Character attacker, bool critical, int duration, bool caresAboutDisenchant)
            : base(target, attacker, EffectType.Stun, duration, critical, caresAboutDisenchant)
        {
        }

        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);
            EffectSequence_PlayAnimation newPlayAnimation = new EffectSequence_PlayAnimation(target.uniqueID, "stunned", 0.1f);
            seqItem.addEffect(newPlayAnimation);
            EffectSequence_SetStunned refSetStunned = new EffectSequence_SetStunned(target.uniqueID, true, 0.1f);
            seqItem.addEffect(refSetStunned);
            // Stun VFX attaches at the hit locator rather than the character root used by sleep.
            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_STUN, AbilityHitData.Locator.locator_hit), seqItem);
        }

        public override bool isCriticalTransferable()
        {
            return false;
        }

        public override bool turnAllowed(MissionInstance mission, AnimationSequenceItem seqItem)
        {
            return false;
        }

        public override CombatEffect clone(Character newTarget)
        {
            return CombatEffect.factory(null, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }
        /// <summary>
        /// A target already stunned scores -5 so the stun isn't stacked; otherwise the shared
        /// debuff scoring applies.
        /// </summary>
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(EffectType.Stun))
                return -5;
            return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
        }
    }

    private partial class CombatEffect_Taunt : CombatEffect
    {
        public CombatEffect_Taunt(Character target, Character attacker, bool critical, int duration)
            : base(target, attacker, EffectType.Taunt, duration, critical, false)
        {
        }

        /// <summary>
        /// Taunting removes any Stealth on the target, because a hidden character can't draw
        /// attacks.
        /// </summary>
        public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
        {
            base.start(mission, seqItem, attackRecord);
            if (target.hasEffectOfType(EffectType.Stealth))
            {
                CombatEffect effect = target.getEffectOfType(EffectType.Stealth);
                effect.duration = 0;
                target.effectsDirty(mission, seqItem);
            }

            spawnVFXOn(target, getBaseVFXWithName(BASE_VFX_TAUNT, AbilityHitData.Locator.locator_hit), seqItem);
        }

        public override CombatEffect clone(Character newTarget)
        {
            return CombatEffect.factory(null, newTarget, type, duration, critical, 0, string.Empty, caresAboutDisenchant, 0, string.Empty);
        }
    }
}
