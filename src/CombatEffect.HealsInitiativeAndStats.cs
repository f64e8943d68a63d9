
/*
 * Defines the nested combat effects that heal, rally allies, purge or lengthen other effects,
 * shift turn initiative, and change stats directly or by stacks. Each effect is built with its
 * tuning values, and its start method then acts on the target, often by reading or changing the
 * target's effects list and finishing with effectsDirty. Ongoing effects answer the target's stat,
 * healing and initiative queries through getStatMod, getStatMult, checkHealing and checkInit
 * overrides. evaluateTarget gives a priority score for how useful the effect would be on a target,
 * with 0 marking a target not worth choosing. Stacking effects merge a newly added copy of
 * themselves in allowEffect and zero that copy's duration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract partial class CombatEffect
{
	#region effects

	private partial class CombatEffect_Rally : CombatEffect
	{
		/// <summary>
		/// Makes one ally use its first ability on a chosen enemy. When the effect lands on an
		/// enemy, the ally is picked at random from the attacker's team. When it lands on a
		/// teammate, that teammate is the ally.
		/// </summary>
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			Character ally = null;
			Character actualTarget = null;

			if (target.teamType != attacker.teamType)
			{
				// The team list is copied so that removing the attacker and ineligible allies
				// leaves the mission's own list untouched.
				List<Character> list = new List<Character>(mission.getCharactersFromTeam(attacker.teamType));
				list.Remove(attacker);

				// remove any fighters who already have specal orders (ie fleeing or buffing)
				for (int i = 0; i < list.Count; )
				{
					if (mission.specialActionForCharacter(list[i]) != BaseMissionData.SpecialActionType.None)
					{
						list.RemoveAt(i);
					}
					else if (list[i].hasEffectOfType(EffectType.Stun) || list[i].hasEffectOfType(EffectType.Sleep) || list[i].hasEffectOfType(EffectType.Confuse))
					{
						// remove anyone who's supposed to be doing something else, like sleeping or marching into a wall blindly
						list.RemoveAt(i);
					}
					else
						i++;
				}

				// choose an ally
				if (list.Count > 0)
				{
					// Random.Range with int arguments excludes the upper bound, so every index
					// from 0 to Count-1 can be picked.
					ally = list[UnityEngine.Random.Range(0, list.Count)];
				}

				// choose a target to attack
				if (data1 != 0)
				{
					// data1 picks the victim. 0 keeps the original target, 2 picks randomly among
					// the target's teammates other than the target, and any other nonzero value
					// picks randomly from the whole target team.
					List<Character> list2 = mission.getCharactersFromTeam(target.teamType);
					if (data1 == 2)
					{
						// they should attack a different character than the original target
						list2.Remove(target);
					}
					if (list2.Count > 0)
					{
						// choose at random
						actualTarget = list2[UnityEngine.Random.Range(0, list2.Count)];
					}
				}
				else
				{
					// attack the character originally targeted (the rogue)
					actualTarget = target;
				}
			}
			else
			{
				// the ally is the target... we need to pick random target for this character
				ally = target;

				// A teammate that is stunned, asleep or confused, or that already has a special
				// action, ends the rally with nothing queued.
				if (ally.hasEffectOfType(EffectType.Stun) || ally.hasEffectOfType(EffectType.Sleep) || ally.hasEffectOfType(EffectType.Confuse))
				{
                    // this character can't be rallied... bail
                    return;
				}
				else if (mission.specialActionForCharacter(ally) != BaseMissionData.SpecialActionType.None)
				{
					// this character already has a different special action queued
					return;
				}

				// choose a target randomly from the opposing team
				List<Character> enemies = mission.getCharactersFromTeam(MissionInfo.opposingTeam(attacker.teamType));
				if (enemies.Count > 0)
				{
					actualTarget = enemies[UnityEngine.Random.Range(0, enemies.Count)];
				}
			}

			// Either pick can come up empty, for example when every other ally is ineligible or
			// the chosen team has no characters left. In that case nothing is queued and only the
			// debug log reports it.
			if (actualTarget == null || ally == null)
			{
				// no eligibe targets for rally... the enemies all died already
				if (MissionInstance.verboseAttackDebug)
				{
					UnityEngine.Debug.Log("rally failed because actualTarget was null (" + (actualTarget == null) + ")  or ally was null (" + (ally == null).ToString() + ") or target died");
				}
			}
			else
			{
				// queue the ally's attack
				if (MissionInstance.verboseAttackDebug)
				{
					UnityEngine.Debug.Log("rally is causing ally " + ally.xmlName + "  to attack " + actualTarget.xmlName);
				}
				// The eligibility checks above skip any character whose specialActionForCharacter
				// is not None. This Noop entry is queued for the ally before its first ability is
				// used on actualTarget.
				mission.queueSpecialAction(ally, BaseMissionData.SpecialActionType.Noop, ally, -1000000f, string.Empty, true);
				mission.useAbilityOnTarget(ally.abilities[0], ally, actualTarget);
			}
		}


		public override CombatEffect clone(Character newTarget)
		{
			return null;
        }

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            // Cursed targets score 0. Every other target scores a flat 10.
            if (target.hasEffectOfType(CombatEffect.EffectType.Cursed))
                return 0;
            
            return 10;
        }
	}

	/// <summary>
	/// Removes up to count negative effects from the target, chosen at random, optionally limited
	/// to the effect types named in str1.
	/// </summary>
	private class CombatEffect_Purify : CombatEffect
	{
		private int count;
		private string str1 = string.Empty;

		public CombatEffect_Purify(Character target, Character attacker, int count, string str1)
			: base(target, attacker, CombatEffect.EffectType.Purify, INSTANT_DURATION)
		{
			this.count = count;
			// The filter is wrapped in commas so that Contains matches whole names only. For
			// example, "a,b" becomes ",a,b," and is then searched for ",a,".
			if (str1 != string.Empty)
			{
				if (str1.Substring(0, 1) != ",")
					str1 = "," + str1;

				if (!str1.EndsWith(","))
					str1 += ",";
			}
			this.str1 = str1;
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			// build a list of the negative effects
			List<CombatEffect> negativeEffects = new List<CombatEffect>();
			foreach (CombatEffect effect in target.effects)
			{
				// Only negative effects that report themselves purgeable are candidates. An effect
				// whose type has no XML name is never excluded by the str1 filter.
				if (CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Negative && effect.isPurgeable())
				{
					if (str1 != string.Empty)
					{
						if (CombatEffect._effectTypeToXMLName.ContainsKey(effect.type) &&
							!str1.Contains("," + CombatEffect._effectTypeToXMLName[effect.type] + ","))
						{
							continue;
						}
					}

					negativeEffects.Add(effect);
				}
			}

			// remove effects at random
			for (int cur = 0; cur < this.count; cur++)
			{
				// Stops early once the candidates run out, so a count larger than the number of
				// debuffs simply purges them all.
				if (negativeEffects.Count <= 0)
					break;
				
				int index = UnityEngine.Random.Range(0, negativeEffects.Count);
				CombatEffect combatEffect = negativeEffects[index];
				// The effect is finished with purged set to true and its duration zeroed, so it is
				// treated as expired rather than merely ended.
				combatEffect.finish(mission, seqItem, attackRecord,true);
				combatEffect.duration = 0;

				// record the purge for the reporter
				mission.reportEffectPurged(mission, attacker, target, combatEffect, seqItem, attackRecord);
				
				// The pick is dropped from the local list so that the same effect cannot be purged
				// twice in one start.
				negativeEffects.RemoveAt(index);

				// record the purge for later mastery tracking
				if (attackRecord != null)
					attackRecord.addEffectToHero(target, CombatEffect.EffectType.PurgedDebuff);
				
			}

			spawnVFXOn(target, CombatEffect.genericBuffEffectVFX, seqItem);
			// effectsDirty runs once after all removals, and the buff VFX plays even when nothing
			// was purged.
			target.effectsDirty(mission, seqItem);
		}


		public override CombatEffect clone(Character newTarget)
		{
			return null;
        }

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(CombatEffect.EffectType.Cursed))
                return 0;
            // The score rises with the number of debuffs, counting every negative effect whether
            // or not it is purgeable. For example, three debuffs give 13, and no debuffs give 0.
            if (target.effects.Count == 0)      
                return 0; 

            int negEffects = 0;
            foreach (CombatEffect ce in target.effects)
            {
                if (CombatEffect.getEffectPolarity(ce.type) == EffectPolarity.Negative)
                    negEffects++;
            }

            if (negEffects > 0)
                return 10 + negEffects;
            return 0;
        }
	}

	/// <summary>
	/// Adds a fixed number of turns to the target's debuffs, optionally filtered by the names in
	/// str1 and capped at numberOfDebuffsToExtend.
	/// </summary>
	private class CombatEffect_AlterDebuffDuration : CombatEffect
	{
		/// <summary>
		/// This field hides the inherited duration inside this class. Here duration is the amount
		/// added to each debuff, while the effect itself is created with INSTANT_DURATION.
		/// </summary>
		private int duration;
		private string str1 = string.Empty;

		// extend all debuffs if this is 0
		private int numberOfDebuffsToExtend = EXTEND_ALL_DEBUFFS;
		/// <summary>
		/// A cap of 0 means every matching debuff is extended.
		/// </summary>
		private static int EXTEND_ALL_DEBUFFS = 0;

		public CombatEffect_AlterDebuffDuration(Character target, Character attacker, EffectType type, int duration, string str1, int numberOfDebuffsToExtend)
			: base(target, attacker, type, INSTANT_DURATION)
		{
			this.duration = duration;
			this.numberOfDebuffsToExtend = numberOfDebuffsToExtend;
			if (str1 != string.Empty)
			{
				if (str1.Substring(0, 1) != ",")
					str1 = "," + str1;

				if (!str1.EndsWith(","))
					str1 += ",";
			}
			this.str1 = str1;
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			int count = 0;
			// Example with a cap of 2 and effects [debuff, buff, debuff, debuff]: the first two
			// debuffs each gain duration, the buff is passed over, and the loop breaks on the
			// fourth entry.
			foreach (CombatEffect effect in target.effects)
			{
				// EXTEND_ALL_DEBUFFS (0) means no cap. count only rises on debuffs that were
				// extended; buffs and filtered debuffs leave it alone.
				if (numberOfDebuffsToExtend == EXTEND_ALL_DEBUFFS || count < numberOfDebuffsToExtend)
				{
					if (CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Negative)
					{
						if (str1 != string.Empty)
						{
							if (CombatEffect._effectTypeToXMLName.ContainsKey(effect.type) &&
								!str1.Contains("," + CombatEffect._effectTypeToXMLName[effect.type] + ","))
							{
								// A filtered-out debuff is skipped before count is incremented, so
								// it does not use up any of the cap.
								continue;
							}
						}

						effect.duration += duration;
						count++;
					}
				}
				else
				{
					// we've met the extend debuff cap
					break;
				}

			}

			spawnVFXOn(target, CombatEffect.genericBuffEffectVFX, seqItem);
			target.effectsDirty(mission, seqItem);
		}


		public override CombatEffect clone(Character newTarget)
		{
			return null;

		}
        /// <summary>
        /// Scores 10 if the target has at least one negative effect, filtered or not, and 0
        /// otherwise.
        /// </summary>
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            foreach (CombatEffect ce in target.effects)
            {
                if (CombatEffect.getEffectPolarity(ce.type) == EffectPolarity.Negative)
                    return 10;
            }
            return 0;
        }
	}

	/// <summary>
	/// Adds count turns to every positive effect on the target, or only to those named in the
	/// comma-wrapped str1 filter. There is no cap.
	/// </summary>
	private class CombatEffect_AlterBuffDuration : CombatEffect
	{
		private int count;
		private string str1 = string.Empty;

		public CombatEffect_AlterBuffDuration(Character target, Character attacker, EffectType type, int count, string str1)
			: base(target, attacker, type, INSTANT_DURATION)
		{
			this.count = count;
			if (str1 != string.Empty)
			{
				if (str1.Substring(0, 1) != ",")
					str1 = "," + str1;

				if (!str1.EndsWith(","))
					str1 += ",";
			}
			this.str1 = str1;
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			foreach (CombatEffect effect in target.effects)
			{
				if (CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Positive)
				{
					if (str1 != string.Empty)
					{
						// This lookup indexes _effectTypeToXMLName directly, without the
						// ContainsKey check the debuff versions use.
						if (!str1.Contains("," + CombatEffect._effectTypeToXMLName[effect.type] + ","))
						{
							continue;
						}
					}

					effect.duration += count;
				}
			}

			spawnVFXOn(target, CombatEffect.genericBuffEffectVFX, seqItem);
			target.effectsDirty(mission, seqItem);
        }


		public override CombatEffect clone(Character newTarget)
		{
			return null;

        }
        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            foreach (CombatEffect ce in target.effects)
            {
                if (CombatEffect.getEffectPolarity(ce.type) == EffectPolarity.Positive)
                    return 10;
            }
            return 0;
        }
    }

	/// <summary>
	/// A lasting effect that scales the target's initiative gain through checkInit.
	/// </summary>
	private class CombatEffect_InitiativeMod : CombatEffect
	{
		private float mod;

		public CombatEffect_InitiativeMod(Character target, Character attacker, bool critical, EffectType effectType, int duration, float mod, bool caresAboutDisenchant)
			: base(target, attacker, effectType, duration, critical, caresAboutDisenchant)
		{
			this.mod = mod;
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			// The buff VFX is shown only for a positive mod.
			if (mod > 0f)
			{
				spawnVFXOn(target, CombatEffect.genericBuffEffectVFX, seqItem); 
			}
		}


		public override float checkInit(MissionInstance mission, float amt, AnimationSequenceItem seqItem)
		{
			// Multiplies the incoming amount. For example, a mod of 1.5 turns an amount of 20 into
			// 30, and a mod of 0.5 halves it.
			return amt * mod;
		}


		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, 0f,  string.Empty, caresAboutDisenchant, 0f, string.Empty);
		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(CombatEffect.EffectType.Cursed))
                return 0;
            
            return 10;
        }
	}

	/// <summary>
	/// A lasting effect that raises healing received by a fractional mod.
	/// </summary>
	private class CombatEffect_HealBuff : CombatEffect
	{
		private float mod;

		public CombatEffect_HealBuff(Character target, Character attacker, bool critical, int duration, float mod, bool caresAboutDisenchant)
			: base(target, attacker, CombatEffect.EffectType.HealBuff, duration, critical, caresAboutDisenchant)
		{
			this.mod = mod;
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			spawnVFXOn(target, CombatEffect.genericBuffEffectVFX, seqItem);
		}


		public override float checkHealing(MissionInstance mission, float amt, AnimationSequenceItem seqItem)
		{
			// Returns amt * (1 + mod). A mod of 0.25 turns 100 healing into 125, and a negative
			// mod reduces healing instead.
			return amt + (amt * mod);
		}

		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, 0f,  string.Empty, caresAboutDisenchant, 0f, string.Empty);
		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(CombatEffect.EffectType.Cursed))
                return 0;
            
            return 10;
        }
    }

	/// <summary>
	/// Heals the target once. Healing beyond what the target can take may be turned into a shield
	/// or an initiative boost.
	/// </summary>
	private class CombatEffect_InstantHeal : CombatEffect
	{
		private float mod;
		private bool canCrit = true;
		private float overHealMult;
		private string overHealType = string.Empty;

		public CombatEffect_InstantHeal(Character target, Character attacker, float mod, string str1, float overHealMult, string overHealType)
			: base(target, attacker, CombatEffect.EffectType.InstantHeal, INSTANT_DURATION)
		{
			this.mod = mod;
			// Any str1 containing the substring "nocrit" disables critical heals.
			if (str1.Contains("nocrit"))
				canCrit = false;
			this.overHealMult = overHealMult;
			this.overHealType = overHealType;
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			// apply healing boost stat
			mod *= attacker.getStatValue(Character.StatType.HealingOutputBoost);

			// boost it on crit
			bool isCrit = false;
			// A crit happens when the attacker's Crit stat exceeds the rolled percentage.
			if (canCrit && attacker.getStatValue(Character.StatType.Crit) > BaseMissionData.rollPercent())
			{
				isCrit = true;
				mod *= attacker.getStatValue(Character.StatType.Amp);
			}

			// apply healing reduction effects if necessary
			mod = target.checkHealing(mission, mod, seqItem);

			// heal damage and take note of any overhealing
			if (mod > 0f)
			{
				// healDamage returns the integer amount actually healed, which can be less than
				// mod when the target is near full health.
				int healingAmount = target.healDamage(mod, seqItem, true, isCrit);

				// record this healing in the attack record
				attackRecord.addToTotalInstantHealed(target, (int)mod);

				// handle overhealing
				if (healingAmount < (int)mod && overHealMult > 0f)
				{
					// Example: mod 120 and 80 actually healed gives an overheal of 40.
					float overhealAmount = mod - healingAmount;

					if (overHealType == "shield")
					{
						// With overHealMult 0.5, an overheal of 40 becomes a 20-point Shield
						// created with a duration of 2.
						int shieldAmount = (int)(overhealAmount * overHealMult);
						CombatEffect shield = CombatEffect.factory(attacker, target, CombatEffect.EffectType.Shield, 2, false, shieldAmount, string.Empty, false);
						target.addEffect(mission, attacker, shield, seqItem, attackRecord);
						target.effectsDirty(mission, seqItem);
					}
					else if (overHealType == "init")
					{
						// The overheal is taken as a fraction of the target's HP stat and scaled
						// by overHealMult. For example, 40 / 200 * 1 = 0.2, which becomes the
						// InitiativeBuff value.
						float initAmount = (overhealAmount / target.getStatValue(Character.StatType.HP)) * overHealMult;
						CombatEffect initBoost = CombatEffect.factory(attacker, target, CombatEffect.EffectType.InitiativeBuff, CombatEffect.INSTANT_DURATION, false, initAmount);
						target.addEffect(mission, attacker, initBoost, seqItem, attackRecord);
						// The instant initiative effect is started right away, after addEffect.
						initBoost.start(mission, seqItem, attackRecord);
					}
				}
			}
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;

		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            // Heal-blocked targets score 0. Otherwise, below 20% HP scores 1000, below 50% scores
            // 100, above 90% scores 0, and anything in between scores 10. For example, 30% HP
            // gives 100.
            if (target.hasEffectOfType(CombatEffect.EffectType.HealBlock))
                return 0;

            if (target.getStatValue(Character.StatType.HPPercent) < 0.2f)
                return 1000;
            if (target.getStatValue(Character.StatType.HPPercent) < 0.5f)
                return 100;
            if (target.getStatValue(Character.StatType.HPPercent) > 0.9f)
                return 0;

            return 10;
        }
    }

	/// <summary>
	/// Pushes the target's initiative once, measured in multiples of TURN_GO_THRESHOLD, or forces a
	/// gained or lost turn at the extremes.
	/// </summary>
	private class CombatEffect_InstantInitiativeMod : CombatEffect
	{
		private float mod;

		public CombatEffect_InstantInitiativeMod(Character target, Character attacker, CombatEffect.EffectType type, bool critical, float mod)
			: base(target, attacker, type, CombatEffect.INSTANT_DURATION, critical)
		{
			// enforce maximums
			if (mod > 100f)
				this.mod = CombatEffect.FORCED_TURN_INITIATIVE;
			else if (mod < -100f)
				this.mod = CombatEffect.FORCED_TURN_LOST_INITIATIVE;
			else
				this.mod = mod;

			// The shared vertical-lines VFX is attached only on devices that are not low quality.
			if (!VelmeTix.IsLowQualityDevice())
			{
				VFXDataBlock dBlock = new VFXDataBlock();
				dBlock.delay = 0f;
				dBlock.duration = 1.0f;
				dBlock.spawnLocator = AbilityHitData.Locator.locator_characterRoot;
				dBlock.name = CombatEffect.SHARED_VFX_VERT_LINES;
				this.defaultVFX = dBlock;
			}
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			if (MissionInstance.verboseAttackDebug)
			{
				RxLog.Log("start for CombatEffect_InstantInitiativeMod " + this.mod, RxLog.ReportingMethod.LocalOnly, true, null);
			}

			// A mod of at least half FORCED_TURN_INITIATIVE sets initiative straight to that
			// constant. A mod at or below half FORCED_TURN_LOST_INITIATIVE sets it to 0.
			if (this.mod >= (CombatEffect.FORCED_TURN_INITIATIVE / 2))
			{
				target.setStatBaseValue(Character.StatType.Initiative, FORCED_TURN_INITIATIVE);
			}
			else if (this.mod <= (FORCED_TURN_LOST_INITIATIVE / 2))
			{
				target.setStatBaseValue(Character.StatType.Initiative, 0f);
			}
			else
			{
				if (critical)
					mod *= 1f + (GameDataManager.effectsData["initMod_crit_mod"] / 100f);

				float initiative = this.target.getStatValue(Character.StatType.Initiative);

				// A mod of 0.5 adds half of TURN_GO_THRESHOLD to the current initiative. The
				// result is floored at 0, so large negative mods cannot make it negative.
				initiative += MissionInstance.TURN_GO_THRESHOLD * mod;
				if (initiative < 0f) initiative = 0f;

				target.setStatBaseValue(Character.StatType.Initiative, initiative);

				if (MissionInstance.verboseAttackDebug)
				{
					RxLog.Log("setting init for " + target.xmlName + " to " + target.getStatValue(Character.StatType.Initiative), RxLog.ReportingMethod.LocalOnly, true, null);
				}
			}

			// The attack-order update is queued on every path, so the turn order display reflects
			// the new initiative.
			seqItem.addEffect(new EffectSequence_UpdateAttackOrder(target));
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;

		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(CombatEffect.EffectType.Cursed))
                return 0;

            // Characters below half of the go threshold score 1000, those below the threshold
            // score 10, and those already at or past it score 0.
            if (target.getStatValue(Character.StatType.Initiative) < MissionInstance.TURN_GO_THRESHOLD / 2)
                return 1000;
            if (target.getStatValue(Character.StatType.Initiative) < MissionInstance.TURN_GO_THRESHOLD)
                return 10;

            return 0;
        }
    }

	/// <summary>
	/// Changes the target's initiative once by a percentage of its current value, rather than by
	/// threshold units.
	/// </summary>
	private class CombatEffect_InstantInitiativeModPerc : CombatEffect
	{
		private float mod;

		public CombatEffect_InstantInitiativeModPerc(Character target, Character attacker, CombatEffect.EffectType type, float mod)
			: base(target, attacker, type, CombatEffect.INSTANT_DURATION)
		{
			// enforce maximums
			this.mod = Mathf.Clamp(mod, -1f, 2f);

			if (!VelmeTix.IsLowQualityDevice())
			{
				VFXDataBlock dBlock = new VFXDataBlock();
				dBlock.delay = 0f;
				dBlock.duration = 1.0f;
				dBlock.spawnLocator = AbilityHitData.Locator.locator_characterRoot;
				dBlock.name = CombatEffect.SHARED_VFX_VERT_LINES;
				this.defaultVFX = dBlock;
			}
		}
		
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			if (MissionInstance.verboseAttackDebug)
			{
				RxLog.Log("start for CombatEffect_InstantInitiativeModPerc " + this.mod, RxLog.ReportingMethod.LocalOnly, true, null);
			}

			float initiative = this.target.getStatValue(Character.StatType.Initiative);

			// Example: initiative 40 with a mod of 0.25 becomes 50. With a mod of -0.5 it becomes
			// 20.
			initiative += (initiative * mod);
			if (initiative < 0f) initiative = 0f;

			target.setStatBaseValue(Character.StatType.Initiative, initiative);

			if (MissionInstance.verboseAttackDebug)
			{
				RxLog.Log("setting init for " + target.xmlName + " to " + target.getStatValue(Character.StatType.Initiative), RxLog.ReportingMethod.LocalOnly, true, null);
			}

			seqItem.addEffect(new EffectSequence_UpdateAttackOrder(target));
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;

		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(CombatEffect.EffectType.Cursed))
                return 0;

            if (target.getStatValue(Character.StatType.Initiative) < MissionInstance.TURN_GO_THRESHOLD / 2)
                return 1000;
            if (target.getStatValue(Character.StatType.Initiative) < MissionInstance.TURN_GO_THRESHOLD)
                return 10;

            return 0;
        }
    }

	/// <summary>
	/// A Stealth stat modifier that also changes the character's material. It breaks once every
	/// character on the target's team is stealthed.
	/// </summary>
	public class CombatEffect_Stealth : CombatEffect_StatMod
	{
		public CombatEffect_Stealth(Character target, Character attacker, bool critical, int duration)
			: base(target, attacker, critical, CombatEffect.EffectType.Stealth, duration, 10f, Character.StatType.Stealth)
		{
		}

		/// <summary>
		/// Counts the stealthed characters on the target's team. If all of them are stealthed, this
		/// effect ends at once. An empty team list also meets the condition, since 0 &gt;= 0.
		/// </summary>
		void checkForBreak(MissionInstance mission, AnimationSequenceItem seqItem)
		{
			List<Character> chars = mission.getCharactersFromTeam(target.teamType);
			int stealthCount = 0;
			foreach (Character ch in chars)
			{
				if (ch.hasEffectOfType(CombatEffect.EffectType.Stealth))
					stealthCount++;
			}

			// Because duration is set to 0 before finish runs, a later start or characterDied will
			// not break the effect a second time.
			if (this.duration > 0 && stealthCount >= chars.Count)
			{
                this.duration = 0;
                if (!target.dead)
                {
                    // The revealed floaty text appears only for a living target. finish and
                    // effectsDirty run either way.
                    seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("revealed_floaty_text"), FloatyTextManager.FloatyTextType.Status)));
                }
				this.finish(mission, seqItem, null, false);
				target.effectsDirty(mission, seqItem);
			}
		}

		/// <summary>
		/// base.start is not called here, so this start only checks for a break and applies the
		/// stealth material.
		/// </summary>
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			checkForBreak(mission, seqItem);
			if (this.duration > 0)
			{
				MaterialVFXDataBlock mdBlock = new MaterialVFXDataBlock();
				mdBlock.name = "character_stealth_mat";
				// revertOnComplete is false, so the stealth material stays on until finish queues
				// the reverting swap.
				mdBlock.revertOnComplete = false;
				seqItem.addEffect(new EffectSequence_VFX_MaterialSwap(target.uniqueID, mdBlock));
			}
		}

		public override void stageBegin(MissionInstance mission, int stageNum, AbilityActivationRestriction.AreaRestriction area, AnimationSequenceItem seqItem)
		{
			base.stageBegin(mission, stageNum, area, seqItem);
			// The check and the material are reapplied at each stage start, since team make-up can
			// change between stages.
			start(mission, seqItem, null);
		}

		public override void finish(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord, bool purged = false)
		{
			// finish only queues a material swap with an empty name and revertOnComplete set,
			// returning the character to its normal look. It does not call base.finish.
			MaterialVFXDataBlock mdBlock = new MaterialVFXDataBlock();
			mdBlock.duration = 0f;
			mdBlock.delay = 0f;
			mdBlock.name = string.Empty;
			mdBlock.revertOnComplete = true;

			seqItem.addEffect(new EffectSequence_VFX_MaterialSwap(target.uniqueID, mdBlock));
		}

		public override void characterDied(MissionInstance mission, Character deceased, Character killer, AnimationSequenceItem seqItem)
		{
			// A death shrinks the team list, which can leave every remaining member stealthed and
			// so trigger the break.
			this.checkForBreak(mission, seqItem);
		}

		/// <summary>
		/// This override replaces the inherited stat handling. It gives only a CritResist bonus,
		/// taken as a percentage from effects data (for example, 25 becomes 0.25), and returns 0
		/// for every other stat.
		/// </summary>
		public override float getStatMod(Character.Stat stat)
		{
			if (stat.statType == Character.StatType.CritResist)
			{
				return GameDataManager.effectsData["stealth_critResistPerc"] / 100f;

			}

			return 0f;
		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            if (target.hasEffectOfType(CombatEffect.EffectType.Cursed))
                return 0;

            return 10;
        }

		/// <summary>
		/// Returns false, marking stealth as not critical-transferable.
		/// </summary>
		public override bool isCriticalTransferable()
		{
			return false;
		}
	}

	/// <summary>
	/// Adds a flat or proportional modifier to one stat, depending on whether that stat is a
	/// percentage stat.
	/// </summary>
	public class CombatEffect_StatMod : CombatEffect
	{
		private Character.StatType targetStat;
		private float mod;
        public CombatEffect_StatMod(Character target, Character attacker, bool critical, CombatEffect.EffectType type, int duration, float mod, Character.StatType statType, VFXDataBlock vfxToShow = null, string str1="", bool caresAboutDisenchant = false)
         : base(target, attacker, type, duration, critical, caresAboutDisenchant)
		{
			this.targetStat = statType;
			this.mod = mod;
			if (vfxToShow != null && !VelmeTix.IsLowQualityDevice())
				this.defaultVFX = vfxToShow;

            // str1 holds comma-separated key=value pairs, such as "exclusive=true". Only the
            // exclusive key is read. Any other key is logged as an error with its diagnostics and
            // otherwise ignored.
            if (str1.Length > 0) {
                string[] keyvalues = str1.Split(',');
                foreach (string keyvaluepair in keyvalues)
                {
                    string[] elements = keyvaluepair.Split('=');
                    string key = elements[0];
                    string value = elements[1];

                    switch (key)
                    {
                        case "exclusive":
                            exclusive = bool.Parse(value);
                            break;
                        default:
                            Dictionary<string, string> diags = new Dictionary<string, string>();
                            diags["key"] = key;
                            diags["value"] = value;
                            diags["effectTye"] = type.ToString();
                            diags["statType"] = statType.ToString();
                            RxLog.Error("invalid stat mod key", RxLog.ReportingMethod.LocalAndRemote, diags);
                            break;
                    }                    
                }

            }
		}


		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
		}
        

		public override float getStatMod(Character.Stat stat)
		{
			// The modifier applies only to the configured stat, and only while
			// checkDisenchantRules passes.
			if (this.targetStat != stat.statType) return 0f;
			if (!this.checkDisenchantRules()) return 0f;

			// A percentage stat gets mod added as-is. Any other stat gets base value times mod, so
			// a base of 200 with a mod of 0.1 contributes 20.
			if (Character.isStatPercentage(this.targetStat))
			{
				return this.mod;
			}
			else
			{
				return (stat.getBaseValue() * this.mod);
			}
		}


		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, mod,  string.Empty, caresAboutDisenchant, 0f, string.Empty);
		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            // A negative mod on an Immunity target, or a positive mod on a Cursed target, scores
            // 0. So does failing the disenchant rules.
            if (this.mod < 0f && target.hasEffectOfType(CombatEffect.EffectType.Immunity))
                return 0;
            if (this.mod > 0f && target.hasEffectOfType(CombatEffect.EffectType.Cursed))
                return 0;
            if (!checkDisenchantRules())
                return 0;
            return 10;
        }
    }

	/// <summary>
	/// Supplies a multiplier for one stat through getStatMult.
	/// </summary>
	public class CombatEffect_StatMult : CombatEffect
	{
		Character.StatType targetStat;
		float mult;

        public CombatEffect_StatMult(Character target, Character attacker, bool critical, CombatEffect.EffectType type, int duration, float mod, Character.StatType statType, VFXDataBlock vfxToShow=null, bool caresAboutDisenchant=false)
         : base(target, attacker, type, duration, critical,caresAboutDisenchant)
		{
			this.targetStat = statType;
			this.mult = mod;
			if (vfxToShow != null && !VelmeTix.IsLowQualityDevice())
				this.defaultVFX = vfxToShow;
		}


		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
		}


		public override float getStatMult(Character.Stat stat)
		{
			// Returns 0 for other stats, or when the disenchant rules fail. Otherwise it returns
			// mult unchanged.
			if (this.targetStat != stat.statType) return 0f;
			if (!this.checkDisenchantRules()) return 0f;

			return (this.mult);

		}

		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, mult,  string.Empty, caresAboutDisenchant, 0f, string.Empty);
		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            // Debuffs skip Immunity targets and buffs skip Cursed targets. This version does not
            // check the disenchant rules.
            if (this.mult < 0f && target.hasEffectOfType(CombatEffect.EffectType.Immunity))
                return 0;
            if (this.mult > 0f && target.hasEffectOfType(CombatEffect.EffectType.Cursed))
                return 0;

            return 10;
        }
    }

	/// <summary>
	/// A stackable buff whose multiplier for one stat grows with its stack count, capped at
	/// maxStacks.
	/// </summary>
	public class CombatEffect_StatBoost_ByStacks : CombatEffect
	{
		Character.StatType targetStat;
		float mult;
		int stacks;
		int maxStacks = 100;
		string floatyTextString = string.Empty;
		public CombatEffect_StatBoost_ByStacks(Character target, Character attacker, bool critical, CombatEffect.EffectType type, int duration, float data1, float data2, string str1, string str2,
            bool caresAboutDisenchant=false)
			: base(target, attacker, type, 1000, critical, caresAboutDisenchant)
		{
			this.targetStat = Character.statTypeFromString(str1);
			this.mult = data1;
			stacks = duration;
			this.maxStacks = (int)data2;
			floatyTextString = str2;
		}


		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			showFloatyText(seqItem);
		}

		void showFloatyText(AnimationSequenceItem seqItem)
		{
			// An empty floatyTextString shows nothing. Otherwise the localized text is formatted
			// with the total multiplier, stacks * mult, and the localized stat name.
			if (floatyTextString != string.Empty)
			{
                seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString(floatyTextString, 
					stacks * mult, 
					GameDataManager.getLocalizedString(Character.StatNameStringIDFromStatType(targetStat))), FloatyTextManager.FloatyTextType.Status)));
            }
		}
        
		public override float getStatMult(Character.Stat stat)
		{
			if (targetStat != stat.statType) return 0f;
			if (!this.checkDisenchantRules()) return 0f;

			// Example: a mult of 0.05 with 4 stacks gives 0.2.
			return (mult * stacks);

		}


		public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
		{
			// An incoming effect of the same type, stat and mult is merged into this one. Its
			// stacks are added here and its duration is zeroed.
			if (effect.type == type)
			{
				if ((effect as CombatEffect_StatBoost_ByStacks).targetStat == targetStat)
				{
					if ((effect as CombatEffect_StatBoost_ByStacks).mult == mult)
					{
						stacks += (effect as CombatEffect_StatBoost_ByStacks).stacks;
						// Example: 3 stacks plus 2 incoming with a cap of 4 leaves 4.
						if (stacks > maxStacks) stacks = maxStacks;
						effect.duration = 0;

						showFloatyText(seqItem);
					}
				}
			}
			// Always returns true, whether or not a merge happened.
			return true;
		}


		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, mult,  string.Empty, caresAboutDisenchant, 0f, string.Empty);

		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            // Always scores 0.
            return 0;
        }

		public override string getTextureSource()
		{
			// No icon is shown when the type has no icon path or when the total boost rounds down
			// to 0%. Otherwise the icon path gets the lower-cased stat name appended.
			if (CombatEffect._effectTypeToAttribute[this.type].iconPath.IsNullOrEmpty() || (int)(mult * stacks * 100f) <= 0)
			{
				return (string.Empty);
			}
			return(CombatEffect._effectTypeToAttribute[this.type].iconPath + "_" + targetStat.ToString().ToLower());

		}
		public override string getBillboardValue()
		{
			// The billboard shows the total as a whole percentage. For example, 0.05 * 4 stacks
			// gives "20%". A zero or negative total gives an empty string.
			int temp = (int)(mult * stacks * 100f);
			if (temp > 0)
			{
				return temp + "%";
			}
			else
			{
				return (string.Empty);
			}
		}
	}
	/// <summary>
	/// A stackable debuff that lowers one stat's multiplier by mult for each stack.
	/// </summary>
	public class CombatEffect_StatDamage_ByStacks : CombatEffect
	{
		Character.StatType targetStat;
		float mult;
		int stacks;

        /// <summary>
        /// As with the boost, the base duration is fixed at 1000 and the duration argument becomes
        /// the starting stack count.
        /// </summary>
        public CombatEffect_StatDamage_ByStacks(Character target, Character attacker, bool critical, CombatEffect.EffectType type, int duration, float mod, string str1, bool caresAboutDisenchant=false)
            : base(target, attacker, type, 1000, critical, caresAboutDisenchant)
		{
			this.targetStat = Character.statTypeFromString(str1);
			this.mult = mod;
			stacks = duration;
		}


		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
		}


		public override float getStatMult(Character.Stat stat)
		{
			if (targetStat != stat.statType) return 0f;
			if (!this.checkDisenchantRules()) return 0f;

			// The value is negated, so a mult of 0.1 with 3 stacks returns -0.3.
			return (-mult * stacks);
		}


		/// <summary>
		/// Merges an incoming effect of the same type, stat and mult by adding its stacks and
		/// zeroing its duration. There is no stack cap here, and the method always returns true.
		/// </summary>
		public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
		{
			if (effect.type == type)
			{
				if ((effect as CombatEffect_StatDamage_ByStacks).targetStat == targetStat)
				{
					if ((effect as CombatEffect_StatDamage_ByStacks).mult == mult)
					{
						stacks += (effect as CombatEffect_StatDamage_ByStacks).stacks;
						effect.duration = 0;
					}
				}
			}
			return true;
		}


		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, mult,  string.Empty, caresAboutDisenchant, 0f, string.Empty);

		}

        public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            // Always scores 0.
            return 0;
        }
	}

	#endregion effects

}
