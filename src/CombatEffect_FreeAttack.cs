using System;
using UnityEngine;

using Random = UnityEngine.Random;


public abstract partial class CombatEffect
{
	// FREE ATTACK
	// ***********

	private class CombatEffect_FreeAttack : CombatEffect
	{
		private bool onSameTarget;
		private bool allowAttackShift;
		
		//used in the queue, sets the likelihood of a free attack occurring
		private float procChance = 1f;

		//allows override of the ability used for the free attack,
		// if passed empty string in XML, we'll just use the character's basic attack
		private string abilityOverride = String.Empty;
		
		
		/// <summary>
		/// procChance comes from data1, and str2 may contain "sameTarget" and/or "allowAttackShift"
		/// as substrings.
		/// </summary>
		public CombatEffect_FreeAttack(Character target, 
										Character attacker, 
										int duration,
										float procChance,
										string str1,
										string str2) : base(target, attacker, EffectType.FreeAttack, duration, false, false)
		{
			this.procChance = procChance;
			// An empty str1 leaves abilityOverride empty, which means the character's basic attack
			// is used.
			if (str1 != String.Empty && str1.Length > 0)
			{
				abilityOverride = str1;
			}
			onSameTarget = str2.Contains("sameTarget");
			allowAttackShift = str2.Contains("allowAttackShift");
		}


		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			if (Random.value > procChance)
			{
				duration = 0;
				return;
			}

			//queue up the free attack!
			string options = String.Empty;
			if (allowAttackShift)
			{
				options = "allowAttackShift";
			}

			if (onSameTarget)
			{
				// The free attack is queued for this effect's target, not for the attacker, and
				// aimed back at the attack's original target.
				mission.queueSpecialAction(target, BaseMissionData.SpecialActionType.FreeAttack, attackRecord.originalTarget, -1000000, abilityOverride, true, -1000000, options);
			}
			else
			{
				// A null target leaves the choice of whom to hit to the queued action.
				mission.queueSpecialAction(target, BaseMissionData.SpecialActionType.FreeAttack, null, -1000000, abilityOverride, true, -1000000, options);
			}

			//Do Not Attach a VFX!!
			//Do Not Attach a Duration! We need to remove it before the sequence flight actually runs and play the animation. Poof.
			duration = 0;
		}

		public override CombatEffect clone(Character newTarget)
		{
			// Returns null, so this effect is never copied when effects are stolen or transferred.
			return null;
		}
		
		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			// The AI score scales with the proc chance; for example, 0.5 gives 50.
			return (int)(100f * procChance);
		}
	}

}
