/*
 * Nested combat effects for the partial CombatEffect class: buff stripping, counterattacks,
 * instant resolution of over-time effects, resurrection, shields, HP boosts, curses, immunities
 * and passive damage reductions. Each one is built through the base constructor with its
 * EffectType, duration and critical flag, then acts through overrides the mission calls: start
 * applies it and queues VFX or sequence items, checkDamage rewrites packet.actualDamageDealt, and
 * allowEffect decides whether a new incoming effect may land on the same target. clone either
 * rebuilds the effect for another character through CombatEffect.factory or returns null, and
 * evaluateTarget returns an integer score for choosing a target. After changing a character's
 * effect list or stats, several effects call target.effectsDirty or add an EffectSequence_UpdateHP
 * so the mission and the animation sequence catch up.
 */
using System.Collections.Generic;

public abstract partial class CombatEffect
{
	private partial class CombatEffect_BuffStrip : CombatEffect
	{
		/// <summary>
		/// Scores 10 as soon as one effect on the target is both transferable and of positive
		/// polarity; the rest of the list is not checked, and a target with none scores 0.
		/// </summary>
		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			foreach (CombatEffect effect in target.effects)
			{
				if (effect.isTransferable() && CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Positive)
					return 10;
			}

			return 0;
		}
	}	
	
	/// <summary>
	/// Removes up to num effects from the target, chosen at random, optionally limited to the types
	/// named in str1; it is built as a BuffStrip with duration 0.
	/// </summary>
	private class CombatEffect_NeutralStrip : CombatEffect
	{
		/// <summary>
		/// How many removals are still allowed; start decrements it once per removed effect.
		/// </summary>
		private int num = 1;
		/// <summary>
		/// Comma-wrapped list of effect XML names; empty means every effect on the target is a
		/// candidate.
		/// </summary>
		private string str1 = string.Empty;
		public CombatEffect_NeutralStrip(Character target, Character attacker, int num, string str1)
			: base(target, attacker, CombatEffect.EffectType.BuffStrip, 0, false, false)
		{
			this.num = num;
			// Wraps the list in commas so start can match whole names: "a,b" becomes ",a,b," and
			// ",a," then cannot match inside a longer name. An empty string is left as it is.
			if(str1 != string.Empty)
			{
				if(str1.Substring(0, 1) != ",")
				{
					str1 = "," + str1;
				}
				if(!str1.EndsWith(","))
				{
					str1 += ",";
				}
			}
			this.str1 = str1;
		}
		
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			// Candidates are gathered first so that target.effects is not being iterated while
			// effects are finished below.
			List<CombatEffect> effectList = new List<CombatEffect>();
			foreach(CombatEffect effect in target.effects)
			{				
				if(str1 != string.Empty)
				{
					if(!str1.Contains("," + CombatEffect._effectTypeToXMLName[effect.type] + ","))
					{
						continue;
					}
				}
				effectList.Add(effect);
			}
			
			// Stops at whichever runs out first: num 2 with five candidates removes two, num 3
			// with one candidate removes one. Each pick is removed from effectList, so the same
			// effect cannot be chosen twice.
			while(effectList.Count > 0 && num > 0)
			{
				num--;
				int index = UnityEngine.Random.Range(0, effectList.Count);
				// Duration is zeroed before finish is called with purged set to true.
				effectList[index].duration = 0;
				effectList[index].finish(mission, seqItem, attackRecord, true);
				effectList.RemoveAt(index);
			}
			spawnVFXOn(target, CombatEffect.genericBuffEffectVFX, seqItem);
			// The target's effect list is marked dirty once, after every removal is done.
			target.effectsDirty(mission, seqItem);
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 0;
		}
	}	

	/// <summary>
	/// Instant effect whose start queues a counterattack by this effect's attacker against its
	/// target, the reverse of the roles used by CombatEffect_Counterattack below.
	/// </summary>
	private class CombatEffect_CounterAttackInstant : CombatEffect
	{
		public CombatEffect_CounterAttackInstant(Character target, Character attacker)
			: base(target, attacker, CombatEffect.EffectType.CounterAttackInstant, CombatEffect.INSTANT_DURATION, false, false)
		{
			if(MissionInstance.verboseAttackDebug)
			{
				RxLog.Log("CombatEffect_CounterAttackInstant  " + attacker.xmlName + " " + target.xmlName, RxLog.ReportingMethod.LocalOnly);
			}
			this.attacker = attacker;
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			
			mission.queueSpecialAction(attacker, BaseMissionData.SpecialActionType.Counterattack, target, -1000000f, string.Empty, true);
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			// Always scores 1, whatever the target.
			return 1;
		}
	}

	/// <summary>
	/// While it is on the target, each hit that qualifies queues a counterattack by the target
	/// against the packet's attacker.
	/// </summary>
	private class CombatEffect_Counterattack : CombatEffect
	{
		/// <summary>
		/// A hit triggers only when the roll is below this value; the default of 1 is never changed
		/// in this class.
		/// </summary>
		private float procChance = 1f;
		public CombatEffect_Counterattack(Character target, Character attacker, bool critical, int duration)
			: base(target, attacker, CombatEffect.EffectType.CounterAttack, duration, critical, false)
		{
		}
		
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			spawnVFXOn(target, CombatEffect.genericBuffEffectVFX, seqItem);
		}

		public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			// Free attacks, reflected damage, attackers carrying Immutable, damage over time and
			// bomb damage never trigger a counterattack.
			if(packet.isFreeAttack || packet.isReflect || packet.attacker.hasEffectOfType(CombatEffect.EffectType.Immutable) || packet.damageSource == CombatEffect.EffectType.DamageOverTime || packet.damageSource == CombatEffect.EffectType.Bomb)
			{
				return;
			}

			if(procChance <= BaseMissionData.rollPercent())
			{
				return;
			}

			mission.queueSpecialAction(target, BaseMissionData.SpecialActionType.Counterattack, packet.attacker);
		}

		public override CombatEffect clone(Character newTarget)
		{
			// The proc chance goes into the factory's float data slot.
			return CombatEffect.factory(null, newTarget, type, duration, critical, procChance, string.Empty, caresAboutDisenchant);
		}

		/// <summary>
		/// Scores 0 if the attacker is Cursed or the target already has CounterAttack, 20 for a
		/// target with Taunt, and 10 otherwise.
		/// </summary>
		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			if(attacker.hasEffectOfType(CombatEffect.EffectType.Cursed))
			{
				return 0;
			}
			if(target.hasEffectOfType(CombatEffect.EffectType.CounterAttack))
			{
				return 0;
			}
			if(target.hasEffectOfType(CombatEffect.EffectType.Taunt))
			{
				return 20;
			}
			return 10;
		}

		public override bool isCriticalTransferable()
		{
			return false;
		}
	}

	/// <summary>
	/// Instantly runs out every HealOverTime effect on the target by ticking it until its duration
	/// reaches 0.
	/// </summary>
	private class CombatEffect_ResolveHOTs : CombatEffect
	{
		public CombatEffect_ResolveHOTs(Character target, Character attacker)
			: base(target, attacker, CombatEffect.EffectType.ResolveHOTs, CombatEffect.INSTANT_DURATION, false, false)
		{
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			foreach(CombatEffect curEffect in target.effects)
			{
				if(curEffect.type == CombatEffect.EffectType.HealOverTime)
				{
					// The loop ends only when tick lowers duration: a HOT with 3 turns left gets
					// three ticks here. fresh is set false before every tick.
					while(curEffect.duration > 0)
					{
						curEffect.fresh = false;
						curEffect.tick(mission, seqItem);
					}
				}
			}

			// Marked dirty once, after every HOT has been run down.
			target.effectsDirty(mission, seqItem);
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			if(target.hasEffectOfType(CombatEffect.EffectType.HealOverTime))
			{
				return 10;
			}

			return 0;
		}
	}

	/// <summary>
	/// Same as ResolveHOTs, but it runs out DamageOverTime effects, so every pending DOT tick lands
	/// at once.
	/// </summary>
	private class CombatEffect_ResolveDOTs : CombatEffect
	{
		public CombatEffect_ResolveDOTs(Character target, Character attacker)
			: base(target, attacker, CombatEffect.EffectType.ResolveDOTs, CombatEffect.INSTANT_DURATION, false, false)
		{
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			foreach(CombatEffect curEffect in target.effects)
			{
				if(curEffect.type == CombatEffect.EffectType.DamageOverTime)
				{
					while(curEffect.duration > 0)
					{
						curEffect.fresh = false;
						curEffect.tick(mission, seqItem);
					}
				}
			}

			target.effectsDirty(mission, seqItem);
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			if(target.hasEffectOfType(CombatEffect.EffectType.DamageOverTime))
			{
				return 10;
			}

			return 0;
		}
	}

	/// <summary>
	/// Brings a dead, resurrectable target back and heals it by a fraction of max HP; it can be
	/// limited to targets whose aiName is in a list.
	/// </summary>
	private class CombatEffect_Resurrect : CombatEffect
	{
		/// <summary>
		/// Fraction of max HP restored; 1 means full HP.
		/// </summary>
		private float healPerc = 1f;
		private string specificAINames = string.Empty;
		public CombatEffect_Resurrect(Character target, Character attacker, float healPerc, string str1)
			: base(target, attacker, CombatEffect.EffectType.Resurrect, 1, false, false)
		{
			this.healPerc = healPerc;
			if(str1 != string.Empty)
			{
				// Wrapped in commas ("a,b" becomes ",a,b,") so start's lookup of ",name," matches
				// whole names only.
				specificAINames = str1;
				specificAINames = "," + specificAINames + ",";
			}
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			// Every rejection sets addToAttackRecord false. When a name list is set, a target with
			// an empty aiName or one not on the list is skipped.
			if(specificAINames != string.Empty)
			{
				if(target.aiName == string.Empty)
				{
					addToAttackRecord = false;
					return;
				}
				else if(!specificAINames.Contains("," + target.aiName + ","))
				{
					addToAttackRecord = false;
					return;
				}
			}
			if(!target.resurrectable)
			{
				addToAttackRecord = false;
				return;
			}
			if(MissionInstance.verboseAttackDebug)
			{
				RxLog.Log("CombatEffect_Resurrect start " + target.hp, RxLog.ReportingMethod.LocalOnly);
			}
			// Duration is zeroed only once the name and resurrectable checks pass; a target that
			// is still alive is then dropped without being resurrected.
			duration = 0;
			if(target.hp > 0f)
			{
				addToAttackRecord = false;
				return;
			}
			seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("resurrection_floaty_text"), FloatyTextManager.FloatyTextType.Status)));
			seqItem.addEffect(new EffectSequence_ResurrectCharacter(target));
			// Fresh record with the target in both character slots, passed to resurrect instead of
			// the incoming attackRecord.
			AttackRecord resRecord = new AttackRecord(target, null, target);

			target.resurrect(mission, seqItem, resRecord);
			// spawn resurrection VFX
			spawnVFXOn(target, VisualScriptController.defaultRespawnVFX, seqItem);

			// Max HP times healPerc, then filtered through checkHealing: 1000 max HP with healPerc
			// 0.5 asks for 500. Nothing is healed if the filtered amount is 0 or less.
			float healAmount = target.getStatValue(Character.StatType.HP, false, false) * healPerc;
			healAmount = target.checkHealing(mission, healAmount, seqItem);
			if(healAmount > 0)
			{
				target.healDamage(healAmount, seqItem);
			}
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			// Scores 1000 for a dead, resurrectable target and 0 for every other target.
			if(target.dead && target.resurrectable)
			{
				return 1000;
			}

			return 0;
		}
	}

	private class CombatEffect_DEBUG_EndBattle : CombatEffect
	{
		private float mod;
		public CombatEffect_DEBUG_EndBattle(Character target, Character attacker)
			: base(target, attacker, CombatEffect.EffectType.DEBUG_EndBattle, CombatEffect.INSTANT_DURATION, false, false)
		{}

		/// <summary>
		/// base.start is not called; starting this effect wins the battle at once.
		/// </summary>
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			mission.instantWinBattle();
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 1000;
		}
	}

	private class CombatEffect_DEBUG_InstantKill : CombatEffect
	{
		private float mod;
		public CombatEffect_DEBUG_InstantKill(Character target, Character attacker)
			: base(target, attacker, CombatEffect.EffectType.DEBUG_InstantKill, CombatEffect.INSTANT_DURATION, false, false)
		{}

		/// <summary>
		/// base.start is not called; the target is killed through the mission with this effect's
		/// attacker as killer.
		/// </summary>
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			mission.killCharacter(target, attacker, seqItem, attackRecord);
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 1000;
		}
	}

	/// <summary>
	/// Raises damage the target takes by mod, with damage over time excluded.
	/// </summary>
	private class CombatEffect_Marked : CombatEffect
	{
		private float mod;
		public CombatEffect_Marked(Character target, Character attacker, bool critical, int duration, float mod)
			: base(target, attacker, CombatEffect.EffectType.Marked, duration, critical, false)
		{
			this.mod = mod;
		}
		
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			spawnVFXOn(target, CombatEffect.getBaseVFXWithName(CombatEffect.BASE_VFX_MARKED, AbilityHitData.Locator.locator_hit), seqItem);
		}
		
		public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			if(packet.damageSource == CombatEffect.EffectType.DamageOverTime)
			{
				return;
			}
			
			// With mod 0.25, a 100 damage hit becomes 125.
			packet.actualDamageDealt *= 1f + mod;
		}

		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, 0f, string.Empty, caresAboutDisenchant);
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			// Scores 0 against a target with Invincibility or Immunity, and 10 otherwise.
			if(target.hasEffectOfType(CombatEffect.EffectType.Invincibility) || target.hasEffectOfType(CombatEffect.EffectType.Immunity))
			{
				return 0;
			}
			return 10;
		}
	}

	/// <summary>
	/// Absorbs incoming damage up to shieldAmt, then breaks and passes on the rest.
	/// </summary>
	private class CombatEffect_Shield : CombatEffect
	{
		public float shieldAmt;
		/// <summary>
		/// When set, every absorbed hit lengthens the shield by one turn.
		/// </summary>
		public bool durationBumpOnDamage;
		public CombatEffect_Shield(Character target, Character attacker, bool critical, int duration, float data1, string str1="")
			: base(target, attacker, CombatEffect.EffectType.Shield, duration, critical, false)
		{
			shieldAmt = data1;
			if(critical)
			{
				// A critical shield is scaled by the shield_shieldPerc_crit percentage: 200 with a
				// 50 bonus becomes 300.
				shieldAmt *= (1f + (GameDataManager.effectsData["shield_shieldPerc_crit"] / 100f));
			}
			// Only the exact string "true" turns the duration bump on.
			if(str1 == "true")
			{
				durationBumpOnDamage = true;
			}
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			spawnVFXOn(target, CombatEffect.getBaseVFXWithName(CombatEffect.BASE_VFX_BUBBLE_SHIELD, AbilityHitData.Locator.locator_characterRoot), seqItem);
		}
		
		public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
		{
			if(effect.type == type && effect.critical == critical)
			{
				float effectShield = (effect as CombatEffect_Shield).shieldAmt;
				// When Shield meets Shield of the same critical flag, the stronger amount and its
				// duration are kept; a weaker incoming shield changes nothing here, and the final
				// decision is still base.allowEffect.
				if(shieldAmt < effectShield)
				{
					shieldAmt = effectShield;
					duration = (effect).duration;
				}
			}
			return base.allowEffect(mission, effect, seqItem);
		}

		public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			if(MissionInstance.verboseAttackDebug)
			{
				RxLog.Log("  pre shield " + shieldAmt + " damage " + packet.actualDamageDealt, RxLog.ReportingMethod.LocalOnly);
			}

			// Worked numbers with a 300 shield: a 120 hit leaves 180 shield and 0 damage, and a
			// 400 hit breaks the shield and lets 100 through.
			float courseRemainder = shieldAmt - packet.actualDamageDealt;
			// A shield already at 0 does nothing, including the duration bump.
			if(shieldAmt <= 0)
			{
				return;
			}
			if(durationBumpOnDamage)
			{
				duration++;
			}

			// A hit equal to the shield takes the else branch, so the shield breaks and 0 damage
			// passes on.
			if(courseRemainder > 0)
			{
				shieldAmt = courseRemainder;
				packet.actualDamageDealt = 0;
			}
			else
			{
				float finer = packet.actualDamageDealt - shieldAmt;
				shieldAmt = 0;
				// Zeroing duration and marking effects dirty lets the broken shield expire.
				duration = 0;
				packet.actualDamageDealt = finer;
				target.effectsDirty(mission, seqItem);
			}
			
			if(MissionInstance.verboseAttackDebug)
			{
				RxLog.Log("  post shield " + shieldAmt + " damage " + packet.actualDamageDealt, RxLog.ReportingMethod.LocalOnly);
			}
		}

		public override CombatEffect clone(Character newTarget)
		{
			// The crit multiplier is divided out, so a 300 critical shield with a 50 bonus is
			// passed on as 200.
			float baseAmt = shieldAmt;
			if(critical)
			{
				baseAmt /= (1f + (GameDataManager.effectsData["shield_shieldPerc_crit"] / 100f));
			}
			return CombatEffect.factory(null, newTarget, type, duration, critical, baseAmt, string.Empty, caresAboutDisenchant);
		}
		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			if(target.hasEffectOfType(CombatEffect.EffectType.Cursed))
			{
				return 0;
			}
			return 10;
		}
	}

	/// <summary>
	/// Raises the target's max HP and current HP by a fixed amount while it lasts, and takes the
	/// max HP back off in finish.
	/// </summary>
	private class CombatEffect_Fortify : CombatEffect
	{
		public float hpIncrease;
		public CombatEffect_Fortify(Character target, Character attacker, bool critical, int duration, float data1)
			: base(target, attacker, CombatEffect.EffectType.Fortify, duration, critical, false)
		{
			// The amount is a fraction of max HP taken at construction, scaled on a crit by
			// fortify_fortifyPerc_crit: 0.1 of 1000 HP with no crit gives 100.
			float modifiedAmt = data1;
			if(critical)
			{
				modifiedAmt *= (1f + (GameDataManager.effectsData["fortify_fortifyPerc_crit"] / 100f));
			}
			hpIncrease = modifiedAmt * target.getStatValue(Character.StatType.HP, false, false);
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			// Max HP and current HP both go up by the same amount, and an UpdateHP sequence item
			// shows the change.
			target.setStatBaseValue(Character.StatType.HP, target.getStatValue(Character.StatType.HP, false, false) + hpIncrease);
			target.setCurrentHP(target.getStatValue(Character.StatType.CurrentHP, false, false) + hpIncrease);
			spawnVFXOn(target, CombatEffect.getBaseVFXWithName(CombatEffect.BASE_VFX_BUBBLE_SHIELD, AbilityHitData.Locator.locator_characterRoot), seqItem);
            seqItem.addEffect(new EffectSequence_UpdateHP(target));
		}

        public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
		{
		    if (effect.type == type && effect.critical == critical)
		    {
		        float incoming = (effect as CombatEffect_Fortify).hpIncrease;
		        // Of two with the same critical flag, only the larger increase is kept. The incoming
		        // effect's start adds its increase to stats, so this one's comes off here and
		        // finish's subtraction removes exactly what is left.
		        if (hpIncrease < incoming)
		        {
		            target.setStatBaseValue(Character.StatType.HP, target.getStatValue(Character.StatType.HP, false, false) - hpIncrease);
		            hpIncrease = incoming;
		            duration = (effect).duration;
		        }
		    }
		    return base.allowEffect(mission, effect, seqItem);
		}

        public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, hpIncrease, string.Empty, caresAboutDisenchant);
		}
		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			if(target.hasEffectOfType(CombatEffect.EffectType.Cursed))
			{
				return 0;
			}
			return 10;
		}

		public override void finish(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord, bool purged = false)
		{
			// Max HP falls back by hpIncrease; if that would go negative it is set to 1, and
			// current HP is then capped to the new max.
			float currentHP = target.getStatValue(Character.StatType.HP, false, false) - hpIncrease;
			if(currentHP < 0f)
			{
				currentHP = 1;
			}
			target.setStatBaseValue(Character.StatType.HP, currentHP);
			if(target.getStatValue(Character.StatType.CurrentHP, false, false) > target.getStatValue(Character.StatType.HP, false, false))
			{
				target.setCurrentHP(target.getStatValue(Character.StatType.HP, false, false));
			}
            seqItem.addEffect(new EffectSequence_UpdateHP(target));
        }
	}

	/// <summary>
	/// Blocks incoming positive effects on the target and shows the cursed floaty text when it
	/// does.
	/// </summary>
	private class CombatEffect_Cursed : CombatEffect
	{
		public CombatEffect_Cursed(Character target, Character attacker, bool critical, int duration, float data, string str1)
			: base(target, attacker, CombatEffect.EffectType.Cursed, duration, critical, false)
		{
		}

		public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
		{
			// ShortenDebuffDuration is always let through, without going to base.allowEffect.
			if(effect.type == CombatEffect.EffectType.ShortenDebuffDuration)
			{ // don't block when ShortenDebuffDuration comes into play.
				return true;
			}
			// Only positive, blockable effects are refused; InstantHeal, FreeAttack, FreeTurn and
			// CounterAttackInstant still land. Everything else falls to base.allowEffect.
			if(CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Positive 
				&& effect.isBlockable()
				&& effect.type != CombatEffect.EffectType.InstantHeal
				&& effect.type != CombatEffect.EffectType.FreeAttack
				&& effect.type != CombatEffect.EffectType.FreeTurn
				&& effect.type != CombatEffect.EffectType.CounterAttackInstant)
			{
				seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("cursed_floaty_text"), FloatyTextManager.FloatyTextType.Status)));
				return false;
			}
			return base.allowEffect(mission, effect, seqItem);
		}

		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, 0f, string.Empty, caresAboutDisenchant);
		}
		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return evaluateTarget_ForStandardDebuffs(attacker, target, parentAbility, mission);
		}
	}

	/// <summary>
	/// Keeps the target from dying: when a hit brings HP to 0 or below, HP is set back to 1.
	/// </summary>
	private class CombatEffect_DeathShield : CombatEffect
	{
		public CombatEffect_DeathShield(Character target, Character attacker, bool critical, int duration)
			: base(target, attacker, CombatEffect.EffectType.DeathShield, duration, critical, false)
		{}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			spawnVFXOn(target, CombatEffect.getBaseVFXWithName(CombatEffect.BASE_VFX_SHIELD, AbilityHitData.Locator.locator_characterRoot), seqItem);
		}

		/// <summary>
		/// Acts in takeDamage rather than checkDamage, so it checks the HP left after the damage
		/// has been applied.
		/// </summary>
		public override void takeDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			if(target.hp <= 0)
			{
				target.setCurrentHP(1);
				seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("deathshield_floaty_text"), FloatyTextManager.FloatyTextType.Status)));
			}
		}

		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, 0f, string.Empty, caresAboutDisenchant);
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			if(target.hasEffectOfType(CombatEffect.EffectType.Cursed))
			{
				return 0;
			}
			// Scores 0 if Cursed, 1000 below 0.2 HPPercent, 10 below 0.5, and 0 otherwise.
			if(target.getStatValue(Character.StatType.HPPercent, false, false) < 0.2f)
			{
				return 1000;
			}
			else if(target.getStatValue(Character.StatType.HPPercent, false, false) < 0.5f)
			{
				return 10;
			}
			return 0;
		}

		public override bool isCriticalTransferable()
		{
			return false;
		}
	}

	/// <summary>
	/// Instant effect that queues a free action for the target, with optional settings given in
	/// str1.
	/// </summary>
	private class CombatEffect_FreeTurn : CombatEffect
	{
		private bool _floatyTextEnabled = true;
		public CombatEffect_FreeTurn(Character target, Character attacker, string str1)
			: base(target, attacker, CombatEffect.EffectType.FreeTurn, CombatEffect.INSTANT_DURATION, false, false)
		{
			// str1 holds comma-separated "key=value" pairs. floatyTextEnabled is the only key
			// read; any other key is logged as an error and ignored.
			if(str1.Length > 0)
			{
				var split = str1.Split(char.Parse(","));
				foreach(string entry in split)
				{
					var splitEntry = entry.Split(char.Parse("="));
					var key = splitEntry[0];
					var value = splitEntry[1];
					switch(key)
					{
						case "floatyTextEnabled":
							_floatyTextEnabled = bool.Parse(value);
							break;
						default:
							Dictionary<string, string> dict = new Dictionary<string, string>();
							dict["key"] = key;
							dict["value"] = value;
							RxLog.Error("invalid free turn key", RxLog.ReportingMethod.LocalAndRemote, dict);
							break;
					}
				}
			}
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			// Whether floaty text shows follows the parsed setting; duration is then zeroed and
			// effects marked dirty, so the effect ends as soon as it starts.
			mission.queueSpecialAction(target, BaseMissionData.SpecialActionType.FreeAction, null, -1000000f, string.Empty, _floatyTextEnabled);
			duration = 0;
			target.effectsDirty(mission, seqItem);
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			if(target.hasEffectOfType(CombatEffect.EffectType.Cursed))
			{
				return 0;
			}
			return 10;
		}
	}

	// this effect returns a specific type and/or id of effect used for prioritization or detecting effects on entities
	public class CombatEffect_Empty : CombatEffect
	{
		public string str1;
		public string str2;
		private string _iconOverride;
		private string _iconValueOverride;

		/// <summary>
		/// Holds the caller's type, duration and strings as-is; the icon and billboard overrides
		/// apply only when they are not empty.
		/// </summary>
		public CombatEffect_Empty(Character target, Character attacker, CombatEffect.EffectType type, int duration, string str1, bool critical = false, string str2 = "", string iconOverride = "", string iconValueOverride = "")
			: base(target, attacker, type, duration, critical, false)
		{
			this.str1 = str1;
			this.str2 = str2;
			_iconOverride = iconOverride;
			_iconValueOverride = iconValueOverride;
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 0;
		}

		public override string getTextureSource()
		{
			// A non-empty override replaces the base icon; otherwise the base class decides.
			if (_iconOverride != string.Empty)
			{
				return _iconOverride;
			}
			return base.getTextureSource();
		}

		public override string getBillboardValue()
		{
			if (_iconValueOverride != string.Empty)
			{
				return _iconValueOverride;
			}
			return base.getBillboardValue();
		}
	}	
	
	/// <summary>
	/// Refuses any incoming effect whose type is on a list, and shows the immune floaty text when
	/// it does.
	/// </summary>
	public class CombatEffect_ImmunityToEffectTypes : CombatEffect
	{
		public List<CombatEffect.EffectType> immuneTypes = new List<CombatEffect.EffectType>();
		public CombatEffect_ImmunityToEffectTypes(Character target, Character attacker, int duration, string typeList, bool caresAboutDisenchant)
			: base(target, attacker, CombatEffect.EffectType.PassiveImmunityToSpecificEffects, duration, false, caresAboutDisenchant)
		{
			// It is marked persistent and not exclusive.
			persistent = true;
			exclusive = false;
			// typeList is comma-separated XML names, each looked up in _XMLNameToEffectType; a
			// name that is not in the dictionary throws KeyNotFoundException.
			var split = typeList.Split(char.Parse(","));
			foreach(var curType in split)
			{
				CombatEffect.EffectType t = CombatEffect._XMLNameToEffectType[curType];
				immuneTypes.Add(t);
			}
		}

		public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
		{
			// When checkDisenchantRules fails, the immunity list is skipped and base.allowEffect
			// decides.
			if(!checkDisenchantRules())
			{
				return base.allowEffect(mission, effect, seqItem);
			}
			if(immuneTypes.Contains(effect.type))
			{
				seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("combat_status_immune"), FloatyTextManager.FloatyTextType.Status)));
				return false;
			}
			return base.allowEffect(mission, effect, seqItem);
		}

		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, 0f, string.Empty, caresAboutDisenchant);
		}
		
		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 1;
		}
	}
	
	/// <summary>
	/// Cuts damage from one element by mod, but only while checkDisenchantRules passes.
	/// </summary>
	private class CombatEffect_PassiveDamageReductionElement : CombatEffect
	{
		private float mod;
		private Character.Element element = Character.Element.None;
		public CombatEffect_PassiveDamageReductionElement(Character target, Character attacker, int duration, float mod, string str1, bool caresAboutDisenchant)
			: base(target, attacker, CombatEffect.EffectType.PassiveDamageReductionElement, duration, false, caresAboutDisenchant)
		{
			this.mod = mod;
			element = Character.elementFromString(str1);
			exclusive = false;
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 0;
		}

		public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			if(packet.element != element)
			{
				return;
			}
			if(!checkDisenchantRules())
			{
				return;
			}

			// With mod 0.3, a 100 damage hit of the matching element becomes 70.
			packet.actualDamageDealt *= 1f - mod;
		}
	}	
	
	/// <summary>
	/// Same as the element version, but it matches the packet's faction: with mod 0.3, 100 damage
	/// becomes 70.
	/// </summary>
	private class CombatEffect_PassiveDamageReductionFaction : CombatEffect
	{
		private float mod;
		private Character.Faction faction = Character.Faction.None;
		public CombatEffect_PassiveDamageReductionFaction(Character target, Character attacker, int duration, float mod, string str1, bool caresAboutDisenchant)
			: base(target, attacker, CombatEffect.EffectType.PassiveDamageReductionFaction, duration, false, caresAboutDisenchant)
		{
			this.mod = mod;
			faction = Character.factionFromString(str1);
			exclusive = false;
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 0;
		}

		public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			if(packet.faction != faction)
			{
				return;
			}
			if(!checkDisenchantRules())
			{
				return;
			}

			packet.actualDamageDealt *= 1f - mod;
		}

	}
	
	/// <summary>
	/// Cuts damage-over-time hits by mod when checkDisenchantRules passes: with mod 0.5, a 40 DOT
	/// tick becomes 20.
	/// </summary>
	private class CombatEffect_PassiveDamageOverTimeResist : CombatEffect
	{
		private float mod;
		public CombatEffect_PassiveDamageOverTimeResist(Character target, Character attacker, int duration, float mod, bool caresAboutDisenchant)
			: base(target, attacker, CombatEffect.EffectType.PassiveDamageOverTimeResist, duration, false, caresAboutDisenchant)
		{
			this.mod = mod;
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 0;
		}

		public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			if(packet.damageSource != CombatEffect.EffectType.DamageOverTime)
			{
				return;
			}

			if(!checkDisenchantRules())
			{
				return;
			}

			packet.actualDamageDealt *= 1f - mod;
		}
	}

	/// <summary>
	/// Stores an HP-fraction band, bounded by minThreshold and maxThreshold, on an effect of the
	/// caller's chosen type.
	/// </summary>
	public class CombatEffect_Stance : CombatEffect
	{
		private float maxThreshold;
		private float minThreshold;

		public CombatEffect_Stance(Character target, Character attacker, CombatEffect.EffectType type, int duration, float minThreshold, float maxThreshold)
			: base(target, attacker, type, duration, false, false)
		{
			this.minThreshold = minThreshold;
			this.maxThreshold = maxThreshold;
		}

		public override CombatEffect clone(Character newTarget)
		{
			return null;
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 0;
		}

		//checks whether target is in our min and max threshold
		private bool IsInThreshold()
		{
			// Current HP divided by max HP: 300 of 1000 gives 0.3, which lies in a band of 0.25 to
			// 0.5. The lower bound is exclusive and the upper inclusive.
			float HpPercent = target.hp / target.getStatValue(Character.StatType.HP, false, false);

			//if this char's hp is in the threshold
			if (HpPercent > minThreshold && HpPercent <= maxThreshold)			
				return true;			

			return false;
		}
	}

	/// <summary>
	/// Blocks every negative, blockable incoming effect; unlike the other immunities here, it shows
	/// no floaty text.
	/// </summary>
	private class CombatEffect_Immunity : CombatEffect
	{
		public CombatEffect_Immunity(Character target, Character attacker, bool critical, int duration)
			: base(target, attacker, CombatEffect.EffectType.Immunity, duration, critical, false)
		{}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);

			spawnVFXOn(target, CombatEffect.getBaseVFXWithName(CombatEffect.BASE_VFX_BUBBLE_SHIELD, AbilityHitData.Locator.locator_characterRoot), seqItem);
		}

		public override bool isCriticalTransferable()
		{
			return false;
		}

		public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
		{
			if( CombatEffect.getEffectPolarity(effect.type) == CombatEffect.EffectPolarity.Negative
				&& effect.isBlockable()
				) 
			{
				return false;
			}
			return base.allowEffect(mission, effect, seqItem); 
		}

		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, 0f, string.Empty, caresAboutDisenchant);
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			if(target.hasEffectOfType(CombatEffect.EffectType.Cursed))
			{
				return 0;
			}
			return 10;
		}
	}
	
	private class CombatEffect_ImmunityToReflectDamage : CombatEffect
	{
		public CombatEffect_ImmunityToReflectDamage(Character target, Character attacker, bool critical, int duration, bool caresAboutDisenchant)
			: base(target, attacker, CombatEffect.EffectType.PassiveImmunityToReflectDamage, duration, critical, caresAboutDisenchant)
		{ }

		/// <summary>
		/// When checkDisenchantRules passes, damage whose source is Reflect is zeroed; every other
		/// damage source is left unchanged.
		/// </summary>
		public override void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem)
		{
			if(!checkDisenchantRules())
			{
				return;
			}
			if(packet.damageSource == CombatEffect.EffectType.Reflect)
			{
				packet.actualDamageDealt = 0f;
			}
		}

		public override CombatEffect clone(Character newTarget)
		{
			return CombatEffect.factory(null, newTarget, type, duration, critical, 0f, string.Empty, caresAboutDisenchant);
		}

		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			return 0;
		}
	}
	
	private partial class CombatEffect_Immutable : CombatEffect
	{
		public CombatEffect_Immutable(Character target, Character attacker, int duration, bool caresAboutDisenchant)
			: base(target, attacker, CombatEffect.EffectType.Immutable, duration, false, caresAboutDisenchant)
		{}
		
		/// <summary>
		/// Refuses every incoming effect without asking base.allowEffect.
		/// </summary>
		public override bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
		{
			return false;
		}
	}
}
