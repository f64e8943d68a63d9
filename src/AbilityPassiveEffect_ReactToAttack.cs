/*
 * Filters attack notifications through a chain of early-return checks and, once one passes, runs a
 * reaction: count events toward a threshold, roll a proc chance, gather targets, spend a use and
 * apply each secondary effect to each target. reactToAttack does the filtering from the attacker's
 * side and hands packet.attacker and packet.initialTarget to trigger. trigger overrides the
 * inherited one so that free attacks and instant counterattacks get special handling. _reactCount
 * is the state shared across calls: it grows on each filtered call and resets only after a
 * reaction goes through.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class AbilityPassiveEffect_ReactToAttack : AbilityPassiveEffect_React
{
    /// <summary>
    /// When true, attacks whose packet has no ability, or whose ability cannot hit enemies, are
    /// ignored; false, the default, accepts them.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute("react_to_attacks_only")]
    public bool reactToAttacksOnly = false;

    /// <summary>
    /// Defaults to true; when false, packets flagged as free attacks are dropped before the phase,
    /// self, crit and kill checks.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute("react_to_freeattacks")]
    public bool reactToFreeAttacks = true;

    public AbilityPassiveEffect_ReactToAttack() : base()
    {
    }

    /// <summary>
    /// Checks run in a fixed order and the first failing one returns without touching any state, so
    /// a rejected attack neither counts toward reactThreshold nor spends a use.
    /// </summary>
    public override void reactToAttack(MissionInstance mission, Character attacker, AttackPacket packet, Ability.AttackPhase attackPhase, AnimationSequenceItem seqItem, AttackRecord attackRecord)
    {
        if ( MissionInstance.verboseAttackDebug )
        {
            RxLog.Log( "AbilityPassiveEffect_ReactToAttack called.  Parent is " + _parent.xmlName + " (" + _parent.uniqueID + ")" );
        }

        if ( !ShouldReact() )
        {
            return;
        }

        if ( reactToAttacksOnly )
        {
            if ( packet.ability == null || !packet.ability.canHitEnemies() )
            {
                return;
            }
        }

        if ( packet.isFreeAttack && !reactToFreeAttacks )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because the this is a freeacttack and reactToFreeAttacks was " + reactToFreeAttacks );
            }
            return;
        }

        // base target check
        if (phaseRestrict != Ability.AttackPhase.Any && phaseRestrict != attackPhase )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because the phaseRestrict was " + phaseRestrict + " but the phase reported was " + attackPhase );
            }
            return;
        }

        // Self-matching here compares uniqueID, not references, and it tests the attacker rather
        // than the hit character, so selfOnly means the parent's own attacks.
        if ( selfOnly && attacker.uniqueID != _parent.uniqueID )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because it is flagged self only and the attacking character was " + attacker.xmlName + " (" + attacker.uniqueID + ")" );
            }
            return;
        }

        if ( excludeSelf && attacker.uniqueID == _parent.uniqueID )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because it is flagged excludeSelf and the killed character was self" );
            }
            return;
        }

        // extra attack check (crits, kills)
        if ( critCount != 0 )
        {
            if ( critCount == -1 && !packet.isCritical )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because critCount is -1 and the attack didn't crit on the original target" );
                }
                return;
            }
            else if ( critCount > 0 && packet.crits < critCount )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because critCount is " + critCount + " and the attack only has a count of " + packet.crits );
                }
                return;
            }
        }

        // Same three modes as critCount, using packet.killedTarget for -1 and packet.kills for a
        // positive count.
        if ( killCount != 0 )
        {
            if ( killCount == -1 && !packet.killedTarget )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because killCount is -1 and the attack didn't kill the original target" );
                }
                return;
            }
            else if ( killCount > 0 && packet.kills < killCount )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because killCount is " + killCount + " and the attack only has a count of " + packet.kills );
                }
                return;
            }
        }

        // The reaction is aimed using the packet's attacker and initial target, not the attacker
        // argument used in the checks above.
        trigger(mission, packet.attacker, packet.initialTarget, packet, seqItem, attackRecord );
    }

    /// <summary>
    /// Each call counts one qualifying event; with reactThreshold 3 the first two calls only raise
    /// _reactCount and the third goes on. If the proc roll fails or no targets are found the count
    /// is not reset, so the next call tries again at once.
    /// </summary>
    protected override void trigger(MissionInstance mission, Character attacker, Character target, AttackPacket packet, AnimationSequenceItem seqItem, AttackRecord attackRecord)
    {
        _reactCount++;
        if ( _reactCount >= reactThreshold )
        {
            float procTotal1 = procTotal( mission, attacker, target, attackRecord );
            // The proc total must exceed the roll: a total of 30 passes on a roll of 29 but fails
            // on a roll of 30.
            float roll = BaseMissionData.rollPercent();
            if ( procTotal1 <= roll )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because proc chance was " + procTotal1 + " and we rolled " + roll );
                }
                return;
            }

            List< Character > targets = getTargets( mission, attacker, target );
            if ( targets.Count == 0 )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because there were no valid targets" );
                }
                return;
            }

            // From here the reaction is committed: the cooldown restarts, one use is spent and the
            // counter resets, even if every effect below is later skipped.
            _parentAbility.cooldownRemaining = _parentAbility.cooldown;

            maxUses--;
            _usesThisTurn ++;
            _reactCount = 0;

            if ( !effects.IsNull() )
            {
                // Records targets that have already had floaty text queued, so each target gets at
                // most one message however many effects reach it.
                Dictionary< RxGukey, bool > effectLog = new Dictionary<RxGukey, bool>();

                foreach ( Character targetChar in targets )
                {
                    foreach ( AbilitySecondaryEffect e in effects )
                    {
                        // Free-attack effects are not applied directly; they roll their own proc,
                        // built from the effect's base proc plus each procMod, and then queue a
                        // special action on the mission.
                        if ( e is AbilitySecondaryEffect_CombatEffect &&
                            ( e as AbilitySecondaryEffect_CombatEffect ).effectType == CombatEffect.EffectType.FreeAttack )
                        {
                            // Skipping here stops a free attack from being queued while the parent
                            // already has a FreeAttacking effect.
                            if ( _parent.hasEffectOfType( CombatEffect.EffectType.FreeAttacking ) )
                            {
                                if ( MissionInstance.verboseAttackDebug )
                                {
                                    RxLog.Log( " aborting free attack because we're already free attacking " );
                                }
                                continue;
                            }
                            
                            float applyProc = e.proc;
                            if ( e.procMods != null )
                            {
                                foreach ( EffectProcMod procMod in e.procMods )
                                {
                                    applyProc += procMod.getAppliedMod( mission, _parent, targetChar, attackRecord );
                                }
                            }
                            
                            if ( applyProc <= BaseMissionData.rollPercent() )
                            {
                                continue;
                            }

                            // With Attacker targetting the queued action carries
                            // packet.initialTarget; with any other targetting it carries no
                            // character.
                            if ( targetting != Ability.Targetting.Attacker )
                            {
                                mission.queueSpecialAction(_parent, BaseMissionData.SpecialActionType.FreeAttack, null, MissionInstance.SpecialActionContainer.INVALID_DATA1, ( e as AbilitySecondaryEffect_CombatEffect ).str1, true, MissionInstance.SpecialActionContainer.INVALID_DATA1, string.Empty );
                            }
                            else
                            {
                                mission.queueSpecialAction(_parent, BaseMissionData.SpecialActionType.FreeAttack, packet.initialTarget, MissionInstance.SpecialActionContainer.INVALID_DATA1, ( e as AbilitySecondaryEffect_CombatEffect ).str1, true, MissionInstance.SpecialActionContainer.INVALID_DATA1, string.Empty );
                            }
                        }
                        else if ( e is AbilitySecondaryEffect_CombatEffect &&
                            ( e as AbilitySecondaryEffect_CombatEffect ).effectType == CombatEffect.EffectType.CounterAttackInstant )
                        {
                            // Instant counterattacks go to the attacker argument rather than the
                            // loop target, and are skipped for free attacks, reflected hits or a
                            // missing packet.
                            if ( packet != null &&
                                !packet.isFreeAttack &&
                                !packet.isReflect )
                            {
                                _parentAbility.applyEffect( mission, e, _parent, attacker, seqItem, attackRecord );
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // Every other secondary effect is applied by the parent ability from
                            // the parent to the current target.
                            _parentAbility.applyEffect( mission, e, _parent, targetChar, seqItem, attackRecord );
                        }

                        // Reached only when the effect was applied or queued; the continue paths
                        // skip both the log entry and the message.
                        if ( !effectLog.ContainsKey( targetChar.uniqueID ) )
                        {
                            effectLog.Add( targetChar.uniqueID, true );

                            // An empty floatyTextStr means no message; otherwise the localized
                            // string appears over the parent with zero delay.
                            if ( floatyTextStr != string.Empty )
                            {
                                seqItem.addEffect( new EffectSequence_FireEvent(
                                    new FloatyTextMessage(_parent, GameDataManager.getLocalizedString(floatyTextStr), FloatyTextManager.FloatyTextType.Status),
                                    0.0f ) );
                            }
                        }
                    }
                }
            }
        }
    }
}
