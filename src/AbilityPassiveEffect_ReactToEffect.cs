/*
 * Reacts when a combat effect is applied, letting XML settings narrow which effects count by
 * explicit type lists, visual-only status, polarity, self rules and the teams of the target and
 * the source. Init turns the comma-separated include and exclude strings into lists of effect
 * types. reactToEffect then runs its filters in order and passes anything that survives to the
 * inherited trigger with no packet. Init has to run before reactToEffect, or both type lists stay
 * empty and filter nothing.
 */
using System;
using System.Collections.Generic;

public class AbilityPassiveEffect_ReactToEffect : AbilityPassiveEffect_React
{

    /// <summary>
    /// With both polarity flags false, polarity is not checked; setting one or both limits
    /// reactions to effects of an enabled polarity.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute("include_positive_effects")]
    public bool includePositiveEffects = false;

    [System.Xml.Serialization.XmlAttributeAttribute("include_negative_effects")]
    public bool includeNegativeEffects = false;

    /// <summary>
    /// When true, only effect types that CombatEffect.isVisualEffect accepts can trigger.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute("include_visual_effects_only")]
    public bool includeVisualEffectsOnly = false;

    [System.Xml.Serialization.XmlAttributeAttribute("target_team_restrict")]
    public Ability.Targetting targetTeamRestrict = Ability.Targetting.DEBUG_None;

    /// <summary>
    /// Accepts SelfTeam, EnemyTeam or Self; any other value is reset to DEBUG_None when the
    /// reaction is called.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute("attacker_team_restrict")]
    public Ability.Targetting attackerTeamRestrict = Ability.Targetting.DEBUG_None;

    /// <summary>
    /// Comma-separated XML names of effect types; an empty string leaves the matching list empty,
    /// which turns that filter off.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute("include_effects")]
    public string includedEffectsStr = string.Empty;

    [System.Xml.Serialization.XmlAttributeAttribute("exclude_effects")]
    public string excludedEffectsStr = string.Empty;

    /// <summary>
    /// Parsed forms of the two strings, filled in by Init.
    /// </summary>
    List< CombatEffect.EffectType > _includedEffects = new List< CombatEffect.EffectType >();
    List< CombatEffect.EffectType > _excludedEffects = new List< CombatEffect.EffectType >();

    public AbilityPassiveEffect_ReactToEffect() : base()
    {
    }

    public override void Init(Character parent, Ability parentAbility)
    {
        base.Init( parent, parentAbility );
        // The Count check keeps a second Init call from adding the same types again.
        if ( includedEffectsStr != string.Empty && _includedEffects.Count == 0 )
        {
            // Each piece goes to the lookup exactly as split, so any spaces around the commas are
            // passed along unchanged.
            string [] inclEffectList = includedEffectsStr.Split( ',' );
            foreach ( string e in inclEffectList )
            {
                CombatEffect.EffectType et = CombatEffect.getEffectTypeFromXMLName( e );
                _includedEffects.Add( et );
            }
        }

        if ( excludedEffectsStr != string.Empty && _excludedEffects.Count == 0 )
        {
            string [] exclEffectList = excludedEffectsStr.Split( ',' );
            foreach ( string e in exclEffectList )
            {
                CombatEffect.EffectType et = CombatEffect.getEffectTypeFromXMLName( e );
                _excludedEffects.Add( et );
            }
        }
    }

    public override void reactToEffect(MissionInstance mission, Character attacker, Character target, CombatEffect effect, AnimationSequenceItem seqItem, AttackRecord attackRecord)
    {
        if ( MissionInstance.verboseAttackDebug )
        {
            RxLog.Log( "AbilityPassiveEffect_ReactToEffect called.  Parent is " + _parent.xmlName + " and parent ability is " + _parentAbility.name );
        }

        if ( !ShouldReact() )
        {
            return;
        }

        // Restrictions are checked on every call; an invalid value is logged and replaced, so
        // later calls pass without the error.
        if ( targetTeamRestrict != Ability.Targetting.DEBUG_None &&
            targetTeamRestrict != Ability.Targetting.SelfTeam &&
            targetTeamRestrict != Ability.Targetting.EnemyTeam )
        {
            RxLog.Error( "AbilityPassiveEffect_ReactToEffect has invalid targetTeamRestrict.  Allowed values are SelfTeam or EnemyTeam only.  Changing to None" );
            targetTeamRestrict = Ability.Targetting.DEBUG_None;
        }

        if ( attackerTeamRestrict != Ability.Targetting.DEBUG_None &&
            attackerTeamRestrict != Ability.Targetting.SelfTeam &&
            attackerTeamRestrict != Ability.Targetting.EnemyTeam &&
            attackerTeamRestrict != Ability.Targetting.Self )
        {
            RxLog.Error( "AbilityPassiveEffect_ReactToEffect has invalid attackerTeamRestrict.  Allowed values are SelfTeam or EnemyTeam only or Self.  Changing to None" );
            attackerTeamRestrict = Ability.Targetting.DEBUG_None;
        }

        // An empty include list allows every type; exclusion is checked after inclusion, so a type
        // named on both lists is rejected.
        if ( _includedEffects.Count > 0 &&
            !_includedEffects.Contains( effect.type ) )
        {
            if ( MissionInstance.verboseAttackDebug )
            {
                RxLog.Log( "  aborting because the effect type was not on the includedEffects list" );
            }
            return;
        }

        if ( _excludedEffects.Count > 0 &&
            _excludedEffects.Contains( effect.type ) )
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

        // The empty branches mean a match: with only includeNegativeEffects set, a positive effect
        // falls to the else and aborts while a negative one continues.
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

        // These team checks read target.teamType and attacker.teamType directly, so each
        // restriction needs a character on that side.
        if ( targetTeamRestrict != Ability.Targetting.DEBUG_None )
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

        if ( attackerTeamRestrict != Ability.Targetting.DEBUG_None )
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

        // An applied effect has no AttackPacket, so null is passed and the caller's attackRecord
        // is forwarded.
        trigger(mission, attacker, target, null, seqItem, attackRecord );
    }
}
