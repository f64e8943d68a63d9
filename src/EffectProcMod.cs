/*
 * Computes values, each configured by XML fields, that modify a proc. Callers use getAppliedMod,
 * which skips check and yields 0 when disenchant_sensitive is set and the attacker has Amnesia.
 * Most subclasses' check first returns 0 when a crit or kill gate is set and the record has no
 * crit or kill. They then usually resolve a character from target_char through
 * AbilitySecondaryEffect.getCharacter and return mod when a condition holds, or a value scaled by
 * a count or a stat. evaluateTarget scores a candidate as a whole number without an attack record,
 * and several subclasses leave that score at 0.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public abstract class EffectProcMod
{
	[XmlAttribute("mod")]
	public float mod = 0; // We use this as a bonus toward whatever we roll
	
	[XmlAttribute("use_mult")]
	public bool useMult = true; // Count modded by counted effects

	[XmlAttribute("crit_count")]
	public int critCount = 0; // we only use this if > 0, and then the attack must have crit at least once
	[XmlAttribute("kill_count")]
	public int killCount = 0; // we only use this if > 0, and then the attack must have killed at least once
	[XmlAttribute("disenchant_sensitive")]
	public bool disenchantSensitive = false; // If this is a cooldown or buff or something, we need to fail the check if the mod owner has Amnesia
	
	[XmlAttribute("tag")]
	public string tag = string.Empty;
	
    public abstract float check(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord);

	/// <summary>
	/// A null attacker cannot carry Amnesia, so check still runs for it; a skipped check gives 0,
	/// the same as a failed condition.
	/// </summary>
	public float getAppliedMod(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord)
	{
		float newMod = 0f;
		if (attacker == null || !attacker.hasEffectOfType(CombatEffect.EffectType.Amnesia) || !disenchantSensitive)
		{
			newMod = check(mission, attacker, target, attackRecord);
		}


		return newMod;
	}
		
	/// <summary>
	/// Scores a candidate target without an attack record; this base version scores every target as
	/// 0.
	/// </summary>
	public virtual int	evaluateTarget( Character attacker, Character target )
	{
		return 0;
	}
}

public class EffectProcMod_IsGuardedAlly : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = "target";
	
	public override float check( MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord )
	{
		// The crit and kill gates read the record only when their counts are above 0, and require
		// at least one crit or kill rather than that many.
		if ( critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			RxLog.Log( "  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			RxLog.Log( "  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}

		// Without an attack record, the hit's own target stands in as the original target when
		// target_char is resolved.
		Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target );
		if ( finalTarget != null )
		{
			// A GuardedSynergy effect is looked up before a plain Guarded one, and the mod applies
			// only when that guard's defender is the attacker itself.
			CombatEffect effect = finalTarget.getEffectOfType( CombatEffect.EffectType.GuardedSynergy );
			if ( effect == null )
				effect = finalTarget.getEffectOfType( CombatEffect.EffectType.Guarded );
			
			if ( effect == null )
				return 0;
			
			if ( (effect as CombatEffect.CombatEffect_Guarded_Base).defender == attacker )
				return this.mod;
		}
		
		return 0;
	}
}

public class EffectProcMod_IsImmuneToEffect : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = "target";
	[XmlAttribute("effect")]
    public CombatEffect.EffectType effectType = CombatEffect.EffectType.None;
	
	public override float check( MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord )
	{
		if ( critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			RxLog.Log( "  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			RxLog.Log( "  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}

		Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target );
		if ( finalTarget != null )
		{
			// Returns mod at the first passive immunity effect whose list holds the configured
			// effect type; an immunity effect with a null list is passed over.
			foreach ( CombatEffect effect in finalTarget.effects )
			{
				if ( effect.type == CombatEffect.EffectType.PassiveImmunityToSpecificEffects )
				{
					CombatEffect.CombatEffect_ImmunityToEffectTypes immunityEffect = effect as CombatEffect.CombatEffect_ImmunityToEffectTypes;
					if ( immunityEffect.immuneTypes != null && immunityEffect.immuneTypes.Contains( this.effectType ) )
						return this.mod;
				}
			}		
		}
		
		return 0;
	}
}

public class EffectProcMod_BasedOnEffect : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = "target";
	[XmlAttribute("effect")]
    public CombatEffect.EffectType effect = CombatEffect.EffectType.None;

	public override float check( MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord )
	{
		if ( critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			RxLog.Log( "  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			RxLog.Log( "  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}

		Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target );
		// A missing character and a character without the effect both give 0, but the debug line
		// is written only in the second case.
		if ( finalTarget == null || finalTarget.hasEffectOfType( effect ) == false )
		{
			if ( MissionInstance.verboseAttackDebug && finalTarget != null )
				RxLog.Log( "   target " + finalTarget.xmlName + " does not have target effect " + effect, RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}
		
		return this.mod;
	}
	
	
	public override int	evaluateTarget( Character attacker, Character target )
	{
		// Unlike check, this does not call getCharacter: a target_char of "attacker" scores the
		// attacker, and any other value scores the target.
		Character evalTarget = target;
		if ( targetChar == "attacker" )
			evalTarget = attacker;

		if ( evalTarget == null || evalTarget.hasEffectOfType( effect ) == false )
			return 0;
		
		// The score is mod times 100, cut toward zero, so a mod of 0.257 scores 25.
		return (int)(this.mod * 100);
	}
}


public class EffectProcMod_HasArtifactEquipped : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = "target";
	
	public override float check( MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord )
	{
		if ( critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			RxLog.Log( "  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			RxLog.Log( "  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}

		Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target );
		if ( finalTarget == null || finalTarget.artifactEquipped == false )
			return 0;
		
		return this.mod;
	}
	

	public override int	evaluateTarget( Character attacker, Character target )
	{
		return 0;
	}
}



public class EffectProcMod_BasedOnTeamMemberCount : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = "attacker";
	
	[XmlAttribute("min_count")]
	public int minCount = 10; // must have at least this many team members
	[XmlAttribute("max_count")]
	public int maxCount = -1; // must have at most this many team members
		
	public override float check(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord)
	{
		if (critCount > 0 && attackRecord.totalCrits() <= 0)
		{
			RxLog.Log("  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true);
			return 0;
		}
		if (killCount > 0 && attackRecord.totalKills() <= 0)
		{
			RxLog.Log("  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true);
			return 0;
		}

		Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target );
		if (finalTarget == null)
			return 0;
		
		bool do_mod = true;
		// The team counted is that of the resolved character, which by default is the attacker.
		List<Character> allies = mission.getCharactersFromTeam( finalTarget.teamType, false, true );
		// min_count takes effect only below 10, so its default of 10 leaves the lower bound off;
		// max_count takes effect only above 0, so its default of -1 leaves the upper bound off.
		// With min_count 3 and 2 allies, or max_count 4 and 5 allies, the result is 0.
		if (minCount < 10 && allies.Count < minCount)
		{
			do_mod = false;
		}
		if (maxCount > 0 && allies.Count > maxCount)
		{ 
			do_mod = false;
		}
		if (!do_mod)
		{
			return 0;
		}
		
		return this.mod;
	}
}


public class EffectProcMod_BasedOnNumberOfEffects : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = "target";
	[XmlAttribute("specific_effects")]
    public string specificEffects = string.Empty;
	[XmlAttribute("include_positive_effects")]
    public bool includePositive = false;
	[XmlAttribute("include_negative_effects")]
    public bool includeNegative = false;
	[XmlAttribute("include_visual_effects_only")]
    public bool includeVisualEffectsOnly = false;
	
	[XmlAttribute("count_mult")]
	public float countMult = 1; // For each effect, multiply by this
	[XmlAttribute("base_count")]
	public float baseCount = 0; // Start at this count
	
	[XmlAttribute("count_min")]
	public float countMin = 0;
	[XmlAttribute("count_max")]
	public float countMax = 100f;
	
	/// <summary>
	/// Effect types parsed from specific_effects; the list is filled on first use and reused by
	/// every later call on this instance, so a later change to specific_effects is not picked up
	/// once the list has entries.
	/// </summary>
	List<CombatEffect.EffectType> _specificEffectsList = new List<CombatEffect.EffectType>();
	
	protected float getMultForTarget(Character attacker, Character target, AttackRecord attackRecord )
	{
		// When specific_effects is empty the list stays empty and no effect counts as specific.
		if ( specificEffects != string.Empty && _specificEffectsList.Count == 0 )
		{
			string[] effectNames = specificEffects.Split(',');
			foreach ( string effectName in effectNames )
			{
				CombatEffect.EffectType specificEffect = CombatEffect.getEffectTypeFromXMLName( effectName );
				_specificEffectsList.Add( specificEffect );
			}
		}
		
		float count = baseCount;
		Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target );
		// With no character, base_count is returned without the clamp.
		if ( finalTarget == null )
			return count;
		foreach ( CombatEffect effect in finalTarget.effects )
		{
			// Persistent effects are never counted.
			if ( effect.persistent == true )
				continue;

			// A listed effect adds count_mult and skips the polarity checks, so it is counted once
			// even if its polarity is also included; include_visual_effects_only does not filter
			// listed effects.
			if ( _specificEffectsList.Contains( effect.type ) )
			{
				count += countMult;
				continue;
			}
			
			if ( includeVisualEffectsOnly && !CombatEffect.isVisualEffect(effect.type) )
				continue;
				
			// An effect whose polarity is neither positive nor negative adds nothing here.
			if ( CombatEffect.getEffectPolarity( effect.type ) == CombatEffect.EffectPolarity.Positive && includePositive == true )
            {
                count += countMult;
            }
			else if ( CombatEffect.getEffectPolarity( effect.type ) == CombatEffect.EffectPolarity.Negative && includeNegative == true )
			{
                count += countMult; 				
			}
		}
		
		// Example: base_count 0, count_mult 1 and three non-persistent negative effects with
		// include_negative_effects set give 3, which stays within count_min 0 and count_max 100;
		// with mod 0.1, check then returns 0.3.
		count = Mathf.Clamp( count, countMin, countMax );
		return count;
	}
	
	
	public override float check(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord)
	{
		if ( critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			RxLog.Log( "  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			RxLog.Log( "  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}

		float finalMod = getMultForTarget( attacker, target, attackRecord );
		return this.mod * finalMod;
	}
	
	
	public override int	evaluateTarget( Character attacker, Character target )
	{
		// With a null record, getCharacter is given the candidate target itself as the original
		// target.
		float finalMod = getMultForTarget( attacker, target, null );
		return (int)(this.mod * finalMod * 100);
	}
}


public class EffectProcMod_EffectLandedCount : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = string.Empty;

	[XmlAttribute("include_allies")]
    public bool includeAllies = false;
	[XmlAttribute("include_enemies")]
    public bool includeEnemies = true;
	[XmlAttribute("include_positive_effects")]
    public bool includePositive = false;
	[XmlAttribute("include_negative_effects")]
    public bool includeNegative = false;
	[XmlAttribute("include_visual_effects_only")]
    public bool includeVisualEffectsOnly = false;

	[XmlAttribute("effect")]
    public CombatEffect.EffectType targetEffect = CombatEffect.EffectType.None;

	public override float check(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord)
	{		
		if ( critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			RxLog.Log( "  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			RxLog.Log( "  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}
		
		// With target_char set, the result is mod times the number of effects landed on that one
		// character, and use_mult is not consulted.
		if ( targetChar != string.Empty )
		{
			Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target );
			if ( finalTarget == null )
				return 0;
			
			return this.mod * AbilitySecondaryEffect.countEffectsOnCharacter_Landed( finalTarget, attackRecord, this.targetEffect, includePositive, includeNegative, includeVisualEffectsOnly );
		}

		// With target_char empty, the default, landed effects are summed over every hero entry in
		// the record. Allies are those on the attacker's team and enemies are the rest, so each
		// hero is counted at most once.
		int landedCount = 0;
		foreach ( HeroAttackEntry entry in attackRecord.heroEntries.Values )
    	{
			if ( includeAllies == true && entry.hero.teamType == attacker.teamType )
			{
				landedCount += AbilitySecondaryEffect.countEffectsOnCharacter_Landed( entry.hero, attackRecord, this.targetEffect, includePositive, includeNegative, includeVisualEffectsOnly );
			}
			if ( includeEnemies == true && entry.hero.teamType != attacker.teamType )
			{
				landedCount += AbilitySecondaryEffect.countEffectsOnCharacter_Landed( entry.hero, attackRecord, this.targetEffect, includePositive, includeNegative, includeVisualEffectsOnly );
			}
		}
		
		if ( landedCount == 0 )
			return 0;

		// With mod 0.05 and 4 landed effects, use_mult gives 0.2; without it the result is the
		// flat 0.05.
		if (useMult)
		{
			return this.mod * landedCount;
		}
		return this.mod;
	}
	
	
	public override int	evaluateTarget( Character attacker, Character target )
	{
		return 0;
	}
}

public class EffectProcMod_EffectLanded : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = "target";
	[XmlAttribute("effect")]
    public CombatEffect.EffectType targetEffect = CombatEffect.EffectType.None;
	
	public override float check(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord)
	{
		if ( critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			RxLog.Log( "  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			RxLog.Log( "  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}
		
		if ( targetChar != string.Empty )
		{
			Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target );
			if ( finalTarget == null )
				return 0;
			
			// Entries are looked up by the character's uniqueID as a string, and a character with
			// no entry in the record gives 0.
			HeroAttackEntry entry = attackRecord.getEntryFor( finalTarget.uniqueID.ToString() );
			if ( entry != null && entry.landedEffectOfTypeCount( this.targetEffect ) > 0 )
				return this.mod;
		}
		else
		{
			// With target_char empty, one landed effect of the type anywhere in the record is
			// enough.
			if ( attackRecord.landedEffectOfTypeCount( this.targetEffect ) > 0 )
				return this.mod;
		}
		
		return 0;
	}
	
	
	public override int	evaluateTarget( Character attacker, Character target )
	{
		return 0;
	}
}


public class EffectProcMod_ScaleOnStat : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = "target";
	[XmlAttribute("target_stat")]
    public Character.StatType targetStat = Character.StatType.None;
	[XmlAttribute("target_scale")]
    public float targetScalingFactor = 1f;
	
	public override float check(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord)
	{
		if ( critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			RxLog.Log( "  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			RxLog.Log( "  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}
		
		Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target );
		if ( finalTarget == null )
			return 0;

		// The result ignores mod and is the stat scaled directly: a stat of 40 with target_scale
		// 0.01 gives 0.4.
		float statValue = finalTarget.getStatValue( targetStat, false, false );
		float finalMod = statValue * targetScalingFactor;

		return finalMod;
	}

	public override int	evaluateTarget( Character attacker, Character target )
	{
		return 0;
	}	
}


public class EffectProcMod_BasedOnStat : EffectProcMod
{
	[XmlAttribute("target_char")]
	public string targetChar = "target";
	[XmlAttribute("target_stat")]
    public Character.StatType targetStat = Character.StatType.None;
	[XmlAttribute("target_scale")]
    public float targetScalingFactor = 1f;
	
	[XmlAttribute("threshold_compare")]
    public Ability.Compare thresholdCompare = Ability.Compare.LessThanOrEqual;
	[XmlAttribute("threshold_char")]
	public string thresholdChar = "target";
	[XmlAttribute("threshold_stat")]
    public Character.StatType thresholdStat = Character.StatType.None;
	[XmlAttribute("threshold_scale")]
    public float thresholdScalingFactor = 1f;
	/// <summary>
	/// The default of -1000000 means no fixed value, and the threshold then comes from
	/// threshold_char's threshold_stat; any other value is compared against directly.
	/// </summary>
	[XmlAttribute("abs")]
    public float absoluteValue = -1000000f;
		
	
	protected bool checkThresholdOnTarget( Character attacker, Character target, AttackRecord attackRecord )
	{
		Character finalTarget = AbilitySecondaryEffect.getCharacter( targetChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target);
		// A character that cannot be resolved fails the threshold, and so does a threshold
		// character that cannot be resolved.
		if ( finalTarget == null )
			return false;
		float myStat = finalTarget.getStatValue( targetStat, false, false ) * targetScalingFactor;		
		float otherStat = absoluteValue;
		if (absoluteValue == -1000000f)
		{
			Character finalThreshold = AbilitySecondaryEffect.getCharacter( thresholdChar, attacker, target, attackRecord != null ? attackRecord.originalTarget : target);
			if ( finalThreshold == null )
				return false;
			otherStat = finalThreshold.getStatValue( thresholdStat, false, false ) * thresholdScalingFactor;
		}
		
		// Both sides are scaled before the compare, and DoCompare gets the target value first and
		// the threshold second.
		if ( Ability.DoCompare( thresholdCompare, myStat, otherStat ) == false )
		{
			if ( MissionInstance.verboseAttackDebug == true )
				RxLog.Log( "EffectProcMod_BasedOnStat aborting because threshold was " + thresholdCompare + " but the value was not (" + myStat + " compared to " + otherStat + ")", RxLog.ReportingMethod.LocalOnly, true );
			return false;
		}
		
		return true;
	}
	
	public override float check(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord)
	{
		if ( critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			RxLog.Log( "  critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}		
		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			RxLog.Log( "  killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return 0;
		}

		// The target is pre-resolved here, but the threshold check is given the real target and
		// resolves target_char and threshold_char itself.
		Character finalTarget = target;
		if ( targetChar == "attacker" )
			finalTarget = attacker;

		// Success returns the flat mod; the stat values only decide whether it applies.
		if ( this.checkThresholdOnTarget( attacker, target, attackRecord ) == true )
		{
			if ( MissionInstance.verboseAttackDebug == true )
				RxLog.Log( "EffectProcMod_BasedOnStat success, applying mod", RxLog.ReportingMethod.LocalOnly, true );
			return this.mod;
		}

		return 0f;
	}
	
	
	public override int	evaluateTarget( Character attacker, Character target )
	{
		// Without a record, the candidate target serves as the original target when characters are
		// resolved; a pass scores mod times 100, cut toward zero.
		if ( this.checkThresholdOnTarget( attacker, target, null ) == true )
			return (int)(this.mod * 100);
		
		return 0;
	}
}


/// <summary>
/// This class keeps the base evaluateTarget, so every target it scores gets 0.
/// </summary>
public class EffectProcMod_BasedOnAbilityTargetting : EffectProcMod
{
	[XmlAttribute("ability_target_types")]
	public string abilityTargetTypesString = string.Empty;

	/// <summary>
	/// Targetting types parsed from ability_target_types on the first call and kept for the life of
	/// this instance.
	/// </summary>
	List<Ability.Targetting> _abilityTargetTypes = new List<Ability.Targetting>();
    
	public override float check(MissionInstance mission, Character attacker, Character target, AttackRecord attackRecord)
	{
		// The list is parsed only while it is empty, so once it has entries it is never rebuilt.
		if ( this._abilityTargetTypes.Count == 0 )
		{
			string[] abilityTargetTypeNames = abilityTargetTypesString.Split(',');
			foreach ( string abilityTargetTypeName in abilityTargetTypeNames )
			{
				Ability.Targetting targetType = Ability.getTargettingTypeFromXMLName( abilityTargetTypeName );
				_abilityTargetTypes.Add( targetType );
			}
		}
		
		float retVal = 0f;
		// Without a record or a base ability the result is 0.
		if ( attackRecord != null && attackRecord.baseAbility != null )
		{
			// Only standard filters are compared; the result is mod when any of them uses a listed
			// targetting type, and 0 otherwise.
			foreach ( TargettingFilter filter in attackRecord.baseAbility.targettingFilters )
			{
				if ( filter is TargettingFilter_Standard )
				{
					if ( _abilityTargetTypes.Contains( (filter as TargettingFilter_Standard).filter ) )
						retVal = this.mod;
				}
			}
		}
        
		return retVal;
	}
}
