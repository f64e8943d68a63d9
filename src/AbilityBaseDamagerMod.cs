/*
 * Raises a hit's power by adding to packet.initialPower, by an amount set in XML. The abstract
 * base holds the gate attributes read from XML and a proc_mods list, whose element names pick the
 * EffectProcMod subclass to build. Each concrete mod derives from AbilityBaseDamagerMod_Standard
 * and first calls ShouldApplyMod, returning with the packet untouched when it is false. It then
 * adds a bonus: the record's total instant heal, the current power scaled by ability uses, or the
 * current power scaled by a counter taken from the attacker's passives.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Changes a hit of an ability after its base damager has set the power. A mod only acts on the
/// hits after minHitsForProc up to maxHitsForProc, when its proc passes, and when the crit, kill
/// and artifact gates hold.
/// </summary>
public abstract class AbilityBaseDamagerMod
{
	[XmlAttribute("tag")]
	public string tag = string.Empty;
	[XmlAttribute("proc")]
	public float proc = 1f;
	[XmlAttribute("min_hits_for_proc")]
	public int minHitsForProc = 0;
	[XmlAttribute("max_hits_for_proc")]
	public int maxHitsForProc = 1000;
	[XmlAttribute("crit_count")]
	public int critCount = 0; // we only use this if > 0, and then the hit must have crit
	[XmlAttribute("kill_count")]
	public int killCount = 0; // we only use this if > 0, and then the hit must have killed
	[XmlAttribute("artifact_required")]
	public bool artifactRequired = false;
	/// <summary>
	/// The mod is dropped from the ability while fewer upgrades than this are owned.
	/// </summary>
	[XmlAttribute("upgrade_min")]
	public int upgradeMin = 0;

	/// <summary>
	/// Each XmlArrayItem maps one child element name to the EffectProcMod subclass built for it, so
	/// a new subclass needs its own entry here before XML can name it.
	/// </summary>
	[XmlArray(ElementName = "proc_mods"), XmlArrayItem("basedoneffect", typeof(EffectProcMod_BasedOnEffect)), XmlArrayItem("basedonstat", typeof(EffectProcMod_BasedOnStat)),
	XmlArrayItem("basedoneffectcount", typeof(EffectProcMod_BasedOnNumberOfEffects)), XmlArrayItem("scaleonstat", typeof(EffectProcMod_ScaleOnStat)), XmlArrayItem("basedonteammembercount", typeof(EffectProcMod_BasedOnTeamMemberCount)),
	XmlArrayItem("artifact", typeof(EffectProcMod_HasArtifactEquipped)), XmlArrayItem("guardedally", typeof(EffectProcMod_IsGuardedAlly)), XmlArrayItem("immunetoeffect", typeof(EffectProcMod_IsImmuneToEffect)),
	XmlArrayItem("basedontargetting", typeof(EffectProcMod_BasedOnAbilityTargetting)), XmlArrayItem("effectlandedcount", typeof(EffectProcMod_EffectLandedCount)), XmlArrayItem("effectlanded", typeof(EffectProcMod_EffectLanded))]
	public EffectProcMod[] mods { get; set; }

	/// <summary>
	/// Implementations change packet in place and return nothing; seqItem is passed on so that a
	/// counter can be consumed against the current animation step.
	/// </summary>
	public abstract void apply(MissionInstance mission, Character attacker, Character target, int hitNumber, AttackPacket packet, AttackRecord attackRecord, AnimationSequenceItem seqItem);
}

public class AbilityBaseDamagerMod_Standard_BasedOnInstantHealing : AbilityBaseDamagerMod_Standard
{	
	[XmlAttribute("primary_scale")]
	public float primaryScalingFactor = 1f;
		
	public override void apply( MissionInstance mission, Character attacker, Character target, int hitNumber, AttackPacket packet, AttackRecord attackRecord, AnimationSequenceItem seqItem )
	{
		if ( ShouldApplyMod( mission, attacker, target, hitNumber, packet, attackRecord ) == false )
			return;

		// Adds to the power already set rather than replacing it: a total instant heal of 200 with
		// primary_scale 0.5 adds 100.
		float baseDamage = attackRecord.totalInstantHeal * primaryScalingFactor;
		if ( MissionInstance.verboseAttackDebug == true )
			RxLog.Log( "base damager primary uses stat total healing and scale of " + primaryScalingFactor + " resulting in " + baseDamage + " base damage", RxLog.ReportingMethod.LocalOnly, true );
		
		packet.initialPower += baseDamage;
	}
}

public class AbilityBaseDamagerMod_Standard_BasedOnUses : AbilityBaseDamagerMod_Standard
{	
	[XmlAttribute("primary_scale")]
	public float primaryScalingFactor = 1f;
	[XmlAttribute("primary_scale_max")]
	public float primaryScaleMax = 5f;
			
	public override void apply( MissionInstance mission, Character attacker, Character target, int hitNumber, AttackPacket packet, AttackRecord attackRecord, AnimationSequenceItem seqItem )
	{
		if ( ShouldApplyMod( mission, attacker, target, hitNumber, packet, attackRecord ) == false )
			return;

		float baseDamage = 0f;
		// With no ability on the packet the bonus stays 0 and the power is unchanged.
		if ( packet.ability != null )
		{
			// The multiplier grows with uses but is capped at primary_scale_max: with scale 0.5
			// and 3 uses it is 1.5, so 100 power becomes 250; at 20 uses it stops at 5, so 100
			// becomes 600.
			float scale = Mathf.Min( primaryScalingFactor * packet.ability.uses, primaryScaleMax );
			baseDamage = packet.initialPower * scale;
		}
		
		packet.initialPower += baseDamage;
	}
}

public class AbilityBaseDamagerMod_Standard_BasedOnCounter : AbilityBaseDamagerMod_Standard
{	
	[XmlAttribute("counter_type")]
    public string counterType = string.Empty;
	[XmlAttribute("consume_counter")]
    public bool consumeCounter= true;
	[XmlAttribute("primary_scale")]
	public float primaryScalingFactor = 1f;

	public override void apply( MissionInstance mission, Character attacker, Character target, int hitNumber, AttackPacket packet, AttackRecord attackRecord, AnimationSequenceItem seqItem )
	{
		if ( ShouldApplyMod( mission, attacker, target, hitNumber, packet, attackRecord ) == false )
			return;
		
		// Without a counter type no passive can match, so the hit is left as it is.
		if ( counterType.IsNullOrEmpty() )
			return;
		
		int counterValue = 0;
		// An attacker under Amnesia reads no counters, which leaves counterValue and the bonus at
		// 0 and consumes nothing.
		if ( attacker.hasEffectOfType( CombatEffect.EffectType.Amnesia ) == false )
		{
			foreach ( Ability passive in attacker.passives )
			{
				foreach ( AbilityPassiveEffect passiveEffect in passive.passiveEffects )
				{
					if ( passiveEffect is AbilityPassiveEffect_Counter )
					{
						AbilityPassiveEffect_Counter counter = passiveEffect as AbilityPassiveEffect_Counter;
						// The first counter of the wanted type in a passive is read and, when
						// consume_counter is set, consumed; the break then leaves that passive's
						// effect list.
						if ( counter.GetCounterType() == counterType )
						{
							counterValue = counter.GetCounter();
							if ( consumeCounter == true )
								counter.ConsumeCounter( mission, seqItem );
							
							break;
						}
					}
				}
				// A matching counter that reads 0 does not stop the search, so later passives are
				// still checked and their matching counters consumed as well.
				if ( counterValue > 0 )
					break;
			}
		}
		
		// The bonus is a multiple of the current power: 80 power with scale 0.25 and a counter of
		// 3 adds 60, giving 140.
		float bonusDamage = packet.initialPower * primaryScalingFactor * counterValue;			
		packet.initialPower += bonusDamage;
	}
}
