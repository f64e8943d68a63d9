/*
 * Reacts when a combat effect is purged, using the same XML filters as the effect reaction: type
 * include and exclude lists, visual-only status, polarity, self rules and target and attacker team
 * restrictions. Init parses the comma-separated type strings once. reactToEffectPurged then runs
 * the team checks first, the effect-type checks next and the self rules last, before calling the
 * inherited trigger without a packet.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class AbilityPassiveEffect_ReactToEffectPurged : AbilityPassiveEffect_React
{
    /// <summary>
    /// With both polarity flags false polarity is ignored; otherwise the purged effect must have an
    /// enabled polarity.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute("include_positive_effects")]
    public bool includePositiveEffects = false;

    [System.Xml.Serialization.XmlAttributeAttribute("include_negative_effects")]
    public bool includeNegativeEffects = false;

    /// <summary>
    /// When true, only purged types that CombatEffect.isVisualEffect accepts can trigger.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute("include_visual_effects_only")]
    public bool includeVisualEffectsOnly = false;

    [XmlAttributeAttribute("target_team_restrict")]
    public Ability.Targetting targetTeamRestrict = Ability.Targetting.DEBUG_None;

    /// <summary>
    /// Accepts SelfTeam, EnemyTeam or Self; any other value is logged and reset to DEBUG_None at
    /// call time.
    /// </summary>
    [XmlAttributeAttribute("attacker_team_restrict")]
    public Ability.Targetting attackerTeamRestrict = Ability.Targetting.DEBUG_None;

    /// <summary>
    /// Comma-separated XML names of effect types; an empty string disables that filter.
    /// </summary>
    [XmlAttributeAttribute("include_effects")]
    public string includedEffectsStr = string.Empty;

    [XmlAttributeAttribute("exclude_effects")]
    public string excludedEffectsStr = string.Empty;

    /// <summary>
    /// Filled by Init from the strings above; a list left empty filters nothing.
    /// </summary>
    List< CombatEffect.EffectType > includedEffects = new List< CombatEffect.EffectType >();
    List< CombatEffect.EffectType > excludedEffects = new List< CombatEffect.EffectType >();

    public AbilityPassiveEffect_ReactToEffectPurged() : base()
    {
    }

    public override void Init( Character parent, Ability parentAbility )
    {
        base.Init( parent, parentAbility );
        // The Count check keeps repeated Init calls from appending the same types again.
        if ( includedEffectsStr != string.Empty && includedEffects.Count == 0 )
        {
            string [] inclEffectList = includedEffectsStr.Split( ',' );
            foreach ( string e in inclEffectList )
            {
                CombatEffect.EffectType et = CombatEffect.getEffectTypeFromXMLName( e );
                includedEffects.Add( et );
            }
        }

        if ( excludedEffectsStr != string.Empty && excludedEffects.Count == 0 )
        {
            string [] exclEffectList = excludedEffectsStr.Split( ',' );
            foreach ( string e in exclEffectList )
            {
                CombatEffect.EffectType et = CombatEffect.getEffectTypeFromXMLName( e );
                excludedEffects.Add( et );
            }
        }
    }

    public override void reactToEffectPurged(MissionInstance mission, Character attacker, Character target, CombatEffect effect, AnimationSequenceItem seqItem, AttackRecord attackRecord)
    {
        if ( MissionInstance.verboseAttackDebug )
        {
            RxLog.Log( "AbilityPassiveEffect_ReactToEffectPurged called.  Parent is " + _parent.xmlName + " and parent ability is " + _parentAbility.name );
        }

        if ( !ShouldReact() )
        {
            return;
        }

        // Invalid restrictions are corrected in place on the first call, so the error is logged
        // once per instance.
        if ( targetTeamRestrict != Ability.Targetting.DEBUG_None &&
            targetTeamRestrict != Ability.Targetting.SelfTeam &&
            targetTeamRestrict != Ability.Targetting.EnemyTeam )
        {
            RxLog.Error( "AbilityPassiveEffect_ReactToEffectPurged has invalid targetTeamRestrict.  Allowed values are SelfTeam or EnemyTeam only.  Changing to None" );
            targetTeamRestrict = Ability.Targetting.DEBUG_None;
        }

        if ( attackerTeamRestrict != Ability.Targetting.DEBUG_None &&
            attackerTeamRestrict != Ability.Targetting.SelfTeam &&
            attackerTeamRestrict != Ability.Targetting.EnemyTeam &&
            attackerTeamRestrict != Ability.Targetting.Self )
        {
            RxLog.Error( "AbilityPassiveEffect_ReactToEffectPurged has invalid attackerTeamRestrict.  Allowed values are SelfTeam or EnemyTeam or Self only.  Changing to None" );
            attackerTeamRestrict = Ability.Targetting.DEBUG_None;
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

        if ( attacker != null && attackerTeamRestrict != Ability.Targetting.DEBUG_None )
        {
            if ( attackerTeamRestrict == Ability.Targetting.SelfTeam &&
                attacker.teamType != _parent.teamType )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because attackerTeamRestrict is " + attackerTeamRestrict + " but the attacker is team " + attacker.teamType );
                }
                return;
            }
            else if ( attackerTeamRestrict == Ability.Targetting.EnemyTeam &&
                attacker.teamType == _parent.teamType )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because attackerTeamRestrict is " + attackerTeamRestrict + " but the attacker is team " + attacker.teamType );
                }
                return;
            }
            else if ( attackerTeamRestrict == Ability.Targetting.Self &&
                attacker != _parent )
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because attackerTeamRestrict is " + attackerTeamRestrict + " but the attacker is " + attacker );
                }
                return;
            }
        }

        // An empty include list allows every type; a type on both lists is rejected by the
        // exclusion check.
        if ( includedEffects.Count > 0 &&
            !includedEffects.Contains( effect.type ) )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because the effect type was not on the includedEffects list" );
            }
            return;
        }

        if ( excludedEffects.Count > 0 &&
            excludedEffects.Contains( effect.type ) )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because the effect type was in the excludedEffects list" );
            }
            return;
        }
        
        if ( includeVisualEffectsOnly &&
            !CombatEffect.isVisualEffect( effect.type ) )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because the effect type didn't match with includeVisualEffectsOnly" );
            }
            return;
        }
        
        // The empty branches mean a match: with only includePositiveEffects set, a negative effect
        // aborts and a positive one continues.
        if ( includePositiveEffects || includeNegativeEffects )
        {
            if ( includePositiveEffects &&
                CombatEffect.getEffectPolarity( effect.type ) == CombatEffect.EffectPolarity.Positive )
            {
            }
            else if ( includeNegativeEffects &&
                CombatEffect.getEffectPolarity( effect.type ) == CombatEffect.EffectPolarity.Negative )
            {
            }
            else
            {
                if ( MissionInstance.verboseAttackDebug )
                {
                    RxLog.Log( "  aborting because the effect type didn't match with includePositiveEffects or includeNegativeEffects" );
                }
                return;
            }
        }

        // base target check
        if ( selfOnly && target != _parent )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because it is flagged self only but the target is not self" );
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

        // A purge has no AttackPacket, so null is passed along with the caller's attackRecord.
        trigger( mission, attacker, target, null, seqItem, attackRecord );
    }
}
