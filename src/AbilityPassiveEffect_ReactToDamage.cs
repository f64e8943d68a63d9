/*
 * Runs the inherited reaction when a character takes damage, after optional team, self-only and
 * exclude-self filters. It builds its own AttackRecord, because the damage hook receives none.
 */
using System.Xml.Serialization;

public class AbilityPassiveEffect_ReactToDamage : AbilityPassiveEffect_React
{
    [System.Xml.Serialization.XmlAttributeAttribute("target_team_restrict")]
    public Ability.Targetting targetTeamRestrict = Ability.Targetting.DEBUG_None;

    public AbilityPassiveEffect_ReactToDamage() : base()
    {
    }

    public override void takeDamage(MissionInstance mission, Character target, AttackPacket packet, AnimationSequenceItem seqItem)
    {
        // Nothing below runs unless ShouldReact allows it, so neither the restriction check nor
        // the trigger happens while it returns false.
        if ( !ShouldReact() )
        {
            return;
        }

        // An unsupported targetTeamRestrict is logged and overwritten with DEBUG_None on the first
        // call, so the field stays cleared for every later call.
        if ( targetTeamRestrict != Ability.Targetting.DEBUG_None &&
            targetTeamRestrict != Ability.Targetting.SelfTeam &&
            targetTeamRestrict != Ability.Targetting.EnemyTeam )
        {
            RxLog.Error( "AbilityPassiveEffect_ReactToEffectPurged has invalid targetTeamRestrict.  Allowed values are SelfTeam or EnemyTeam only.  Changing to None" );
            targetTeamRestrict = Ability.Targetting.DEBUG_None;
        }

        // base target check
        if ( target != null && targetTeamRestrict != Ability.Targetting.DEBUG_None )
        {
            if ( targetTeamRestrict == Ability.Targetting.SelfTeam &&
                target.teamType != _parent.teamType )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because targetTeamRestrict is " + targetTeamRestrict + " but the target is team " + target.teamType );
                }
                return;
            }
            else if ( targetTeamRestrict == Ability.Targetting.EnemyTeam &&
                target.teamType == _parent.teamType )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because targetTeamRestrict is " + targetTeamRestrict + " but the target is team " + target.teamType );
                }
                return;
            }
        }

        // These compare the target reference with the parent, unlike the uniqueID comparison used
        // for attacks.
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

        // The record names packet.attacker first and the parent third, with null between; packet
        // has to be non-null here since its attacker is read.
        AttackRecord attackRecord = new AttackRecord( packet.attacker, null, _parent );

        trigger( mission, packet.attacker, target, packet, seqItem, attackRecord );
    }
}
