/*
 * Two buff-removal effects. BuffSteal moves up to num random transferable positive effects from
 * target to attacker: it clones each one onto the attacker and zeroes the original's duration.
 * BuffStrip ends up to num random purgeable positive effects outright, optionally limited to a
 * comma list of effect names. Both gather candidates into a separate list, draw from it without
 * repeats, report each removal to the mission and mark the characters dirty.
 */
using System;
using System.Collections.Generic;

using Random = UnityEngine.Random;


public abstract partial class CombatEffect
{
	// BUFF STEAL
	// ************

	private class CombatEffect_BuffSteal : CombatEffect
	{
		private int num = 1;
		
		
		public CombatEffect_BuffSteal(Character target, Character attacker, int num) : base(target, attacker, EffectType.BuffSteal, 0, false, false)
		{
			this.attacker = attacker;
			this.num = num;
		}
		
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			
			// Candidates sit in their own list, so picks can be removed without altering
			// target.effects during the draw.
			List<CombatEffect>	purgeableEffects		= new List<CombatEffect>();
			
			foreach (CombatEffect effect in target.effects)
			{
				if (effect.isTransferable() && getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Positive)
				{
					purgeableEffects.Add(effect);
				}
			}
			
			// Stops at whichever runs out first: with 3 candidates and num 2, two distinct effects
			// move and one stays.
			while (purgeableEffects.Count > 0 && num > 0)
			{
				num--;
				
				int 				whichEffect;
				CombatEffect		purgedEffect;
				CombatEffect		clonedEffect;
				
				// Unity's integer Random.Range excludes the upper bound, so the index is always
				// valid.
				whichEffect = Random.Range(0, purgeableEffects.Count);
				
				purgedEffect = purgeableEffects[whichEffect];
				purgeableEffects.RemoveAt(whichEffect);
				
				clonedEffect = purgedEffect.clone(attacker);
				if (attacker.addEffect(mission, attacker, clonedEffect, seqItem, attackRecord))
				{
					clonedEffect.start(mission, seqItem, attackRecord);
				}

				clonedEffect.fresh = true;

				// The original is ended by zeroing its duration, not by removing it from
				// target.effects here.
				purgedEffect.duration = 0;
				mission.reportEffectPurged(mission, attacker, target, purgedEffect, seqItem, attackRecord);

				if (attackRecord != null)
				{
					attackRecord.lastEffectPurgedTransferredOrStolen = clonedEffect;
				}
			}

			// Both sides changed, so both characters are marked dirty once, after the loop.
			attacker.effectsDirty(mission, seqItem);
			target.effectsDirty(mission, seqItem);
		}
		
		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}
		
		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			foreach (CombatEffect effect in target.effects)
			{
				if (effect.isTransferable() && getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Positive)
				{
					return 10;
				}
			}
			
			return 0;
		}
	}


	// BUFF STRIP -- Removes "num" buffs (random), and calls appropriate removal functions
	// *************************************
	private partial class CombatEffect_BuffStrip : CombatEffect
	{
		private					int			num = 1;
		private					string		str1 = string.Empty;
		
		
		public CombatEffect_BuffStrip(Character target, Character attacker, int num, string str1) : base(target, attacker, EffectType.BuffStrip, 0, false, false)
		{
			this.num = num;
			
			// Wraps the filter in commas, so "A,B" becomes ",A,B," and the Contains check in start
			// matches whole names, never substrings.
			if (str1 != string.Empty)
			{
				if (str1.Substring(0, 1) != ",")
				{
					str1 = "," + str1;
				}
				
				if (!str1.EndsWith(","))
				{
					str1 += ",";
				}
			}
			
			this.str1 = str1;
		}
		
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			
			List<CombatEffect>	purgeableEffects		= new List<CombatEffect>();
			
			foreach (CombatEffect effect in target.effects)
			{
				if (effect.isPurgeable() && getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Positive)
				{
					// An empty str1 means no filter. Otherwise the effect's XML name must appear
					// between commas in str1.
					if ((string.Empty != str1) && (!str1.Contains(("," + CombatEffect._effectTypeToXMLName[effect.type] + ","))))
					{
						continue;
					}
					
					purgeableEffects.Add(effect);
				}
			}
			
			while (purgeableEffects.Count > 0 && num > 0)
			{
				num--;
				
				int whichEffect;
				
				whichEffect = Random.Range(0, purgeableEffects.Count);
				
				purgeableEffects[whichEffect].duration = 0;
				// Unlike BuffSteal, the stripped effect's finish is called directly here.
				purgeableEffects[whichEffect].finish(mission, seqItem, attackRecord, true);

				mission.reportEffectPurged(mission, attacker, target, purgeableEffects[whichEffect], seqItem, attackRecord);

				if (attackRecord != null)
				{
					attackRecord.addEffectToHero(target, CombatEffect.EffectType.PurgedBuff, 1f);
					attackRecord.lastEffectPurgedTransferredOrStolen = purgeableEffects[whichEffect];
				}

				// RemoveAt comes last because the lines above still read the entry at whichEffect.
				purgeableEffects.RemoveAt(whichEffect);
			}
			
			spawnVFXOn(target, genericBuffEffectVFX, seqItem);
			
			target.effectsDirty(mission, seqItem);
		}
		
		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}
	}
}
