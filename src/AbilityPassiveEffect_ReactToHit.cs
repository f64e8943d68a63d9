/*
 * Reacts when a character is hit, passing phase, self, crit and kill filters and rejecting
 * reflected damage before calling the inherited trigger with the packet's attacker and the hit
 * character.
 */
using System.Xml.Serialization;

public class AbilityPassiveEffect_ReactToHit : AbilityPassiveEffect_React
{
    public AbilityPassiveEffect_ReactToHit() : base()
    {
    }

    /// <summary>
    /// Filters run in order and the first failure returns; packet is read for crits, kills and
    /// isReflect, so it has to be supplied.
    /// </summary>
    public override void reactToHit(MissionInstance mission, Character target, AttackPacket packet, Ability.AttackPhase attackPhase, AnimationSequenceItem seqItem, AttackRecord attackRecord)
    {
        if ( !ShouldReact() )
        {
            return;
        }

        // base target check
        if (phaseRestrict != Ability.AttackPhase.Any && phaseRestrict != attackPhase)
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because the phaseRestrict was " + phaseRestrict + " but the phase reported was " + attackPhase );
            }
            return;
        }

        if ( selfOnly && target != _parent )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because it is flagged self only but the hit character was " + target.xmlName );
            }
            return;
        }

        if ( excludeSelf && target == _parent )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because it is flagged excludeSelf and the killed character was self" );
            }
            return;
        }

        // extra attack check (crits, kills)
        if ( critCount != 0 && packet.crits < critCount )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because critCount is " + critCount + " and the attack only has a count of " + packet.crits );
            }
            return;
        }

        // The same rule applies to kills, comparing packet.kills with killCount.
        if ( killCount != 0 && packet.kills < killCount )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because killCount is " + killCount + " and the attack only has a count of " + packet.kills );
            }
            return;
        }

        // Reflected hits never trigger, even after every other filter has passed.
        if ( packet.isReflect )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because the hit was caused by Reflected damage" );
            }
            return;
        }

        trigger( mission, packet.attacker, target, packet, seqItem, attackRecord );
    }
}
