/*
 * Holds values set in XML that are added onto an AttackPacket's effect fields when an attack's
 * proc passes. apply runs checkForProc first and returns null when it fails; otherwise applyMods
 * writes into the same packet, which is then returned. Subclasses can override the check, the
 * writes or the target scoring, and the base scoring gives every target 0.
 */
using UnityEngine;
using System.Xml.Serialization;

public class EffectApplyMod
{
	[XmlAttribute("proc")]
	public float proc = 1f;
	
	[XmlAttribute("data1")]
	public float data1 = 0;
	[XmlAttribute("data2")]
	public float data2 = 0;
	
	[XmlAttribute("duration")]
	public int duration = 0;
	[XmlAttribute("aim")]
	public float aim = 0;
	
	[XmlAttribute("crit_count")]
	public int critCount = 0; // we only use this if > 0, and then the attack must have crit at least once
	[XmlAttribute("kill_count")]
	public int killCount = 0; // we only use this if > 0, and then the attack must have killed at least once
	[XmlAttribute("force_crit")]
	public bool forceCrit = false;

	[XmlAttribute("str1")]
	public string str1 = "";
	[XmlAttribute("str2")]
	public string str2 = "";

	[XmlAttribute("tag")]
	public string tag = string.Empty;

	[XmlAttribute("target_char")]
	public string targetChar = "target";
	
	/// <summary>
	/// The crit and kill gates read the attack record only when their counts are above 0, so a
	/// record is needed just in those cases; they require at least one crit or kill, not critCount
	/// or killCount of them.
	/// </summary>
	protected virtual bool checkForProc( Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord )
	{
		if ( this.critCount > 0 && attackRecord.totalCrits() <= 0 ) 
		{
			if ( MissionInstance.verboseAttackDebug == true )
				RxLog.Log( "  aborting because critCount is " + critCount + " but the attack only critted " + attackRecord.totalCrits() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return false;
		}		
		if ( killCount > 0 && attackRecord.totalKills() <= 0 ) 
		{
			if ( MissionInstance.verboseAttackDebug == true )
				RxLog.Log( "  aborting because killCount is " + killCount + " but the attack only critted " + attackRecord.totalKills() + " times", RxLog.ReportingMethod.LocalOnly, true );
			return false;
		}
		
		// A proc of 1 or more always passes; below that, the hit fails when the roll is at or
		// above proc, so with proc 0.3 a roll of 0.3 fails and a roll of 0.29 passes.
		if ( this.proc < 1 && proc <= BaseMissionData.rollPercent() )
		{
			return false;
		}
		return true;
	}
	

	public virtual AttackPacket apply( Character attacker, Character target, AttackPacket packet, AttackRecord attackRecord )
	{
		// A null return tells the caller the mod did not proc; on success the caller gets back the
		// same packet it passed in.
		if ( checkForProc( attacker, target, packet, attackRecord ) == false )
			return null;

		applyMods( packet );
		
		return packet;
	}
	
	protected virtual AttackPacket applyMods( AttackPacket packet )
	{
		// Numeric effect values add onto what earlier mods wrote, but effectForceCrit is
		// overwritten, so a later mod with force_crit false clears a force set before it.
		packet.effectData += this.data1;
		packet.effectData2 += this.data2;
		packet.effectForceCrit = this.forceCrit;
		packet.effectDuration += this.duration;
		
		// Aim is added to the packet only when it is non-zero.
		if ( aim != 0 )
			packet.addToStatValue( Character.StatType.Aim, aim );
			
		if ( str1 != string.Empty )
			packet.effectStr = packet.effectStr + "," + str1;
		// str2 is joined to any earlier value with a comma, and no leading comma is written while
		// effectStr2 is still empty.
		if ( str2 != string.Empty )
		{
			if ( packet.effectStr2 == string.Empty )
				packet.effectStr2 = str2;
			else
				packet.effectStr2 = packet.effectStr2 + "," + str2;
		}
		
		return packet;
	}
	
	public virtual int	evaluateTarget( Character attacker, Character target )
	{
		return 0;
	}	
}
