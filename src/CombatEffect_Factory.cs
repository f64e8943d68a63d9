/*
 * Builds the concrete CombatEffect subclass for an EffectType, after first deciding whether the
 * effect is critical. When it is, "_crit" is appended to the GameDataManager.effectsData keys so
 * the stronger configured values are read, and isCrit is passed to constructors that take it. Most
 * stat effects turn a configured percentage into a fraction. Other types take their numbers and
 * options from data1, data2, str1 and str2. clone implementations call back here with a null
 * attacker, which skips the crit roll and leaves startCrit alone to decide. Types with no case
 * throw.
 */
using System;


public abstract partial class CombatEffect
{
	// FACTORY
	// *******

	public static CombatEffect factory(Character attacker, 
										Character target, 
										EffectType type, 
										int duration, 
										bool startCrit = false, 
										float data1 = 0f, 
										string str1 = "", 
										bool caresAboutDisenchant = false, 
										float data2 = 0f, 
										string str2 = "")
	{
		CombatEffect	emptyEffect;
		// startCrit forces the critical version up front; the roll below can only upgrade a
		// non-critical effect, never downgrade one.
		string			critSuffix		= startCrit ? "_crit" : string.Empty;
		// critSuffix and isCrit are always set together, so the key read and the flag passed to
		// constructors agree.
		bool			isCrit			= startCrit;

		// The roll needs an attacker and a type for which hasCriticalEffect is true. It passes
		// when the attacker's Crit stat exceeds a fresh rollPercent value; with no attacker the
		// whole block is skipped.
		if (attacker != null && hasCriticalEffect(type) && attacker.getStatValue(Character.StatType.Crit, false, false) > BaseMissionData.rollPercent())
		{
			// Read before the type split but used only by the non-healing branch.
			float critEffectChance = attacker.getStatValue(Character.StatType.CritEffectChance, false, false);

			// For these two types critEffectChance is never consulted.
			if (type == EffectType.HealOverTime || type == EffectType.PhoenixBuff)
			{
				// healing effects only get the stronger version through the healing set bonus
				if (attacker.enhancementBonusOfTypeCount(Messages.equipment.RxEquipment_SetType.heal) > 0)
				{
					critSuffix = "_crit";
					isCrit = true;
				}
			}
			else if (attacker.enhancementBonusOfTypeCount(Messages.equipment.RxEquipment_SetType.criteffect) > 0 || critEffectChance > BaseMissionData.rollPercent())
			{
				// Other types need a second check after the crit roll. A criteffect set bonus
				// upgrades them outright, and since that count is tested first it skips the second
				// roll. Otherwise CritEffectChance must beat an independent rollPercent.
				critSuffix = "_crit";
				isCrit = true;
			}
		}

		// Each case passes only the arguments its constructor takes. data1, data2, str1 and str2
		// mean different things per type, as the casts and negations below show.
		switch (type)
		{
			// BUFFS
			case EffectType.Immutable:
				return new CombatEffect_Immutable(target, attacker, duration, caresAboutDisenchant);
			case EffectType.ArmorBuffInc:
				// Keys join a base name with critSuffix, so a critical ArmorBuffInc reads
				// "armorBuffInc_armorPerc_crit"; a stored 15 becomes 0.15.
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["armorBuffInc_armorPerc" + critSuffix] / 100f, Character.StatType.Armor, getBaseVFXWithName(BASE_VFX_SHIELD, AbilityHitData.Locator.locator_characterRoot), string.Empty, caresAboutDisenchant);
			case EffectType.ArmorBuffMult:
				// Mult variants build CombatEffect_StatMult from their own keys ("armorBuff_"
				// rather than "armorBuffInc_") and take no str1.
				return new CombatEffect_StatMult(target, attacker, isCrit, type, duration, GameDataManager.effectsData["armorBuff_armorPerc" + critSuffix] / 100f, Character.StatType.Armor, getBaseVFXWithName(BASE_VFX_SHIELD, AbilityHitData.Locator.locator_characterRoot), caresAboutDisenchant);
			case EffectType.AimBuffInc:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["aimBuffInc_aimPerc" + critSuffix] / 100f, Character.StatType.Aim, genericBuffEffectVFX, string.Empty, caresAboutDisenchant);
			case EffectType.AimBuffMult:
				return new CombatEffect_StatMult(target, attacker, isCrit, type, duration, GameDataManager.effectsData["aimBuff_aimPerc" + critSuffix] / 100f, Character.StatType.Aim, genericBuffEffectVFX, caresAboutDisenchant);
			case EffectType.Berserk:
				// Berserk gets only isCrit; its stat values are read inside the class without
				// critSuffix.
				return new CombatEffect_Berserk(target, attacker, isCrit, duration);
			case EffectType.BuffSteal:
				// data1 is truncated to an int count, so 2.9 steals 2 buffs.
				return new CombatEffect_BuffSteal(target, attacker, (int)data1);
			case EffectType.CooldownDecrease:
				// CooldownDecrease takes a truncated data1 count and str1, while CooldownIncrease
				// and CooldownReset further down also take caresAboutDisenchant.
				return new CombatEffect_CooldownDecrease(target, attacker, (int)data1, str1);
			case EffectType.CounterAttack:
				return new CombatEffect_Counterattack(target, attacker, isCrit, duration);
			case EffectType.CounterAttackInstant:
				return new CombatEffect_CounterAttackInstant(target, attacker);
			case EffectType.CritBuff:
				// Crit, power, all-damage and damage-reduction buffs use the attack VFX at the hit
				// locator. Armor uses the shield VFX at the character root, and the remaining stat
				// buffs apart from Strengthened use genericBuffEffectVFX.
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["critBuff_critPerc" + critSuffix] / 100f, Character.StatType.Crit, getBaseVFXWithName(BASE_VFX_ATTACK, AbilityHitData.Locator.locator_hit), string.Empty, caresAboutDisenchant);
			case EffectType.CritMultiplierBuff:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["critMultBuff_ampPerc" + critSuffix] / 100f, Character.StatType.Amp, genericBuffEffectVFX, string.Empty, caresAboutDisenchant);
			case EffectType.CritResistBuff:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["critResistBuff_resistPerc" + critSuffix] / 100f, Character.StatType.CritResist, genericBuffEffectVFX, string.Empty, caresAboutDisenchant);
			case EffectType.DeathShield:
				return new CombatEffect_DeathShield(target, attacker, isCrit, duration);
			case EffectType.DodgeBuff:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["dodgeBuff_dodgePerc" + critSuffix] / 100f, Character.StatType.Dodge, genericBuffEffectVFX, string.Empty, caresAboutDisenchant);
			case EffectType.Evasion:
				return new CombatEffect_Evasion(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.EvasionBoss:
				return new CombatEffect_EvasionBoss(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.ExtendBuffDuration:
				// ExtendBuffDuration and ShortenBuffDuration share CombatEffect_AlterBuffDuration,
				// differing only in the sign of the amount.
				return new CombatEffect_AlterBuffDuration(target, attacker, type, (int)data1, str1);
			case EffectType.FocusPoint:
				return new CombatEffect_FocusPoint(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.Fortify:
				// Fortify's key has no critSuffix, so a crit does not change its configured value,
				// though isCrit is still passed.
				return new CombatEffect_Fortify(target, attacker, isCrit, duration, GameDataManager.effectsData["fortify_fortifyPerc"] / 100f);
			case EffectType.FreeAttack:
				// FreeAttack passes data1 as a proc chance and both strings as options, and
				// ignores isCrit.
				return new CombatEffect_FreeAttack(target, attacker, duration, data1, str1, str2);
			case EffectType.FreeTurn:
				return new CombatEffect_FreeTurn(target, attacker, str1);
			case EffectType.Guarded:
				// attacker appears twice in the argument list, in two separate constructor
				// parameters.
				return new CombatEffect_Guarded_Base(target, attacker, isCrit, attacker, duration, caresAboutDisenchant);
			case EffectType.GuardedSynergy:
				return new CombatEffect_GuardedSynergy(target, attacker, isCrit, attacker, duration, data1, str1, caresAboutDisenchant);
			case EffectType.Guarding:
				return new CombatEffect_Guarding(target, attacker, isCrit, attacker, duration, data1, str1, caresAboutDisenchant);
			case EffectType.InstantHeal:
				// InstantHeal uses both data and both string arguments and no crit flag.
				return new CombatEffect_InstantHeal(target, attacker, data1, str1, data2, str2);
			case EffectType.HealBuff:
				return new CombatEffect_HealBuff(target, attacker, isCrit, duration, GameDataManager.effectsData["healBuff_healPerc" + critSuffix] / 100f, caresAboutDisenchant);
			case EffectType.HealOverTime:
				return new CombatEffect_HealOverTime(target, attacker, isCrit, duration, GameDataManager.effectsData["healOverTime_healPerc" + critSuffix] / 100f, caresAboutDisenchant);
			case EffectType.PhoenixBuff:
				// PhoenixBuff can become critical only through the heal set bonus above, and takes
				// data1 and data2 instead of a configured percentage.
				return new CombatEffect_PhoenixBuff(target, attacker, isCrit, duration, data1, data2, caresAboutDisenchant);
			case EffectType.Immunity:
				return new CombatEffect_Immunity(target, attacker, isCrit, duration);
			case EffectType.InitiativeBuff:
				// InitiativeBuff takes data1 as the amount; InitiativeDebuff below passes -data1
				// to the same class, so data1 10 arrives as -10.
				return new CombatEffect_InstantInitiativeMod(target, attacker, type, isCrit, data1);
			case EffectType.InitiativeBuffPerc:
				return new CombatEffect_InstantInitiativeModPerc(target, attacker, type, data1);
			case EffectType.Invincibility:
				return new CombatEffect_Invincibility(target, attacker, isCrit, duration);
			case EffectType.PowerBuffInc:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["powerBuffInc_powerPerc" + critSuffix] / 100f, Character.StatType.Power, getBaseVFXWithName(BASE_VFX_ATTACK, AbilityHitData.Locator.locator_hit), string.Empty, caresAboutDisenchant);
			case EffectType.PowerBuffMult:
				return new CombatEffect_StatMult(target, attacker, isCrit, type, duration, GameDataManager.effectsData["powerBuff_powerPerc" + critSuffix] / 100f, Character.StatType.Power, getBaseVFXWithName(BASE_VFX_ATTACK, AbilityHitData.Locator.locator_hit), caresAboutDisenchant);
			case EffectType.Purify:
				return new CombatEffect_Purify(target, attacker, (int)data1, str1);
			case EffectType.Rally:
				return new CombatEffect_Rally(target, attacker, (int)data1);
			case EffectType.RandomBuff:
				// RandomBuff and RandomDebuff build the same CombatEffect_RandomEffect; type is
				// the only argument that differs.
				return new CombatEffect_RandomEffect(target, attacker, type, duration, data1, str1, caresAboutDisenchant);
			case EffectType.Reflect:
				return new CombatEffect_Reflect(target, attacker, isCrit, type, duration, data1, caresAboutDisenchant);
			case EffectType.ResolveHOTs:
				// ResolveHOTs and its debuff counterpart ResolveDOTs take only target and
				// attacker.
				return new CombatEffect_ResolveHOTs(target, attacker);
			case EffectType.Resurrect:
				return new CombatEffect_Resurrect(target, attacker, data1, str1);
			case EffectType.Revenge:
				return new CombatEffect_Revenge(target, attacker, isCrit, attacker, duration, caresAboutDisenchant);
			case EffectType.Shield:
				return new CombatEffect_Shield(target, attacker, isCrit, duration, data1, str1);
			case EffectType.ShortenDebuffDuration:
				// ShortenDebuffDuration negates the duration argument rather than data1 and passes
				// data2 as an int. ExtendDebuffDuration passes data1 unnegated to the same class.
				return new CombatEffect_AlterDebuffDuration(target, attacker, type, -duration, str1, (int)data2);
			case EffectType.SpeedBuff:
				// Speed effects pass a multiplier: a stored 20 gives 1 + 0.2 = 1.2 here and 1 -
				// 0.2 = 0.8 for SpeedDebuff.
				return new CombatEffect_InitiativeMod(target, attacker, isCrit, type, duration, 1f + GameDataManager.effectsData["speedBuff_speedPerc" + critSuffix] / 100f, caresAboutDisenchant);
			case EffectType.AllDamageBuff:
				// AllDamageBuff and DamageReductionBuff are the only StatMod cases that forward
				// str1; every other StatMod case passes string.Empty.
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["allDamageBuff_percent" + critSuffix] / 100f, Character.StatType.AllDamage, getBaseVFXWithName(BASE_VFX_ATTACK, AbilityHitData.Locator.locator_hit), str1, caresAboutDisenchant);
			case EffectType.DamageReductionBuff:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["damageReductionBuff_percent" + critSuffix] / 100f, Character.StatType.DamageReduction, getBaseVFXWithName(BASE_VFX_ATTACK, AbilityHitData.Locator.locator_hit), str1, caresAboutDisenchant);
			case EffectType.Strengthened:
				// Strengthened uses a fixed value instead of a config lookup, so crits do not
				// change it.
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, -100000f, Character.StatType.WeakHitChance, null, string.Empty, caresAboutDisenchant);
			case EffectType.Stealth:
				return new CombatEffect_Stealth(target, attacker, isCrit, duration);
			case EffectType.Taunt:
				return new CombatEffect_Taunt(target, attacker, isCrit, duration);

			// DEBUFFS
			case EffectType.Amnesia:
				return new CombatEffect_Amnesia(target, attacker, isCrit, duration);
			case EffectType.ArmorDebuffInc:
				// Armor, crit, crit-resist, dodge and power debuffs are negated at the call site,
				// so a stored 15 becomes -0.15 in the same StatMod and StatMult classes.
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, -GameDataManager.effectsData["armorDebuffInc_armorPerc" + critSuffix] / 100f, Character.StatType.Armor, getBaseVFXWithName(BASE_VFX_SHIELD_DEBUFF, AbilityHitData.Locator.locator_characterRoot), string.Empty, caresAboutDisenchant);
			case EffectType.ArmorDebuffMult:
				return new CombatEffect_StatMult(target, attacker, isCrit, type, duration, -GameDataManager.effectsData["armorDebuff_armorPerc" + critSuffix] / 100f, Character.StatType.Armor, getBaseVFXWithName(BASE_VFX_SHIELD_DEBUFF, AbilityHitData.Locator.locator_characterRoot), caresAboutDisenchant);
			case EffectType.AimDebuffInc:
				// Apart from the armor debuffs, the stat debuffs pass null for the VFX.
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["aimDebuffInc_aimPerc" + critSuffix] / 100f, Character.StatType.Aim, null, string.Empty, caresAboutDisenchant);
			case EffectType.AimDebuffMult:
				return new CombatEffect_StatMult(target, attacker, isCrit, type, duration, GameDataManager.effectsData["aimDebuff_aimPerc" + critSuffix] / 100f, Character.StatType.Aim, null, caresAboutDisenchant);
			case EffectType.Bomb:
				return new CombatEffect_Bomb(target, attacker, isCrit, duration, data1, caresAboutDisenchant);
			case EffectType.BombDet:
				return new CombatEffect_BombDet(target, attacker, data1, caresAboutDisenchant);
			case EffectType.BuffStrip:
				// BuffStrip takes data1 as a truncated count and str1 as an optional comma list of
				// effect names.
				return new CombatEffect_BuffStrip(target, attacker, (int)data1, str1);
			case EffectType.ComboPoint:
				return new CombatEffect_ComboPoint(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.Confuse:
				return new CombatEffect_Confused(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.CooldownIncrease:
				return new CombatEffect_CooldownIncrease(target, attacker, (int)data1, str1, caresAboutDisenchant);
			case EffectType.CooldownReset:
				return new CombatEffect_CooldownReset(target, attacker, (int)data1, str1, caresAboutDisenchant);
			case EffectType.CritDebuff:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, -GameDataManager.effectsData["critDebuff_critPerc" + critSuffix] / 100f, Character.StatType.Crit, null, string.Empty, caresAboutDisenchant);
			case EffectType.CritResistDebuff:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, -GameDataManager.effectsData["critResistDebuff_resistPerc" + critSuffix] / 100f, Character.StatType.CritResist, null, string.Empty, caresAboutDisenchant);
			case EffectType.Cursed:
				return new CombatEffect_Cursed(target, attacker, isCrit, duration, data1, str1);
			case EffectType.DamageOverTime:
				return new CombatEffect_DamageOverTime(target, attacker, isCrit, duration, GameDataManager.effectsData["damageOverTime_damagePerc" + critSuffix] / 100f, caresAboutDisenchant);
			case EffectType.DeathMarkCheck:
				return new CombatEffect_DeathMarkCheck(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.DeathMark:
				return new CombatEffect_DeathMark(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.DeathSentence:
				return new CombatEffect_DeathSentence(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.DeathSentenceBoss:
				// DeathSentenceBoss builds the same CombatEffect_DeathSentence as DeathSentence;
				// the requested type is not passed on.
				return new CombatEffect_DeathSentence(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.Detonation:
				// Detonation reads a power percentage with critSuffix, and like Marked it takes no
				// caresAboutDisenchant.
				return new CombatEffect_Detonation(target, attacker, isCrit, duration, GameDataManager.effectsData["detonate_powerPerc" + critSuffix] / 100f);
			case EffectType.DodgeDebuff:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, -GameDataManager.effectsData["dodgeDebuff_dodgePerc" + critSuffix] / 100f, Character.StatType.Dodge, null, string.Empty, caresAboutDisenchant);
			case EffectType.HealDebuff:
				return new CombatEffect_HealDebuff(target, attacker, isCrit, duration, GameDataManager.effectsData["healDebuff_debuffPerc" + critSuffix] / 100f, caresAboutDisenchant);
			case EffectType.ExtendDebuffDuration:
				return new CombatEffect_AlterDebuffDuration(target, attacker, type, (int)data1, str1, (int)data2);
			case EffectType.HealBlock:
				// HealBlock reuses CombatEffect_HealDebuff with a fixed 1f, the fraction a stored
				// 100 would give. HealDebuff reads its percentage from config.
				return new CombatEffect_HealDebuff(target, attacker, isCrit, duration, 1f, caresAboutDisenchant);
			case EffectType.InitiativeDebuff:
				return new CombatEffect_InstantInitiativeMod(target, attacker, type, isCrit, -data1);
			case EffectType.InitiativeDebuffPerc:
				return new CombatEffect_InstantInitiativeModPerc(target, attacker, type, -data1);
			case EffectType.Marked:
				return new CombatEffect_Marked(target, attacker, isCrit, duration, GameDataManager.effectsData["markDebuff_damagePerc" + critSuffix] / 100f);
			case EffectType.PowerDebuffInc:
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, -GameDataManager.effectsData["powerDebuffInc_powerPerc" + critSuffix] / 100f, Character.StatType.Power, null, string.Empty, caresAboutDisenchant);
			case EffectType.PowerDebuffMult:
				return new CombatEffect_StatMult(target, attacker, isCrit, type, duration, -GameDataManager.effectsData["powerDebuff_powerPerc" + critSuffix] / 100f, Character.StatType.Power, null, caresAboutDisenchant);
			case EffectType.Provoke:
				return new CombatEffect_Provoke(target, attacker, isCrit, duration, caresAboutDisenchant, str1);
			case EffectType.RandomDebuff:
				return new CombatEffect_RandomEffect(target, attacker, type, duration, data1, str1, caresAboutDisenchant);
			case EffectType.ResolveDOTs:
				return new CombatEffect_ResolveDOTs(target, attacker);
			case EffectType.ShortenBuffDuration:
				// Same class as ExtendBuffDuration with the amount negated after the int cast:
				// data1 1.5 gives -1.
				return new CombatEffect_AlterBuffDuration(target, attacker, type, -(int)data1, str1);
			case EffectType.Silence:
				return new CombatEffect_Silence(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.Sleep:
				return new CombatEffect_Sleep(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.SpeedDebuff:
				return new CombatEffect_InitiativeMod(target, attacker, isCrit, type, duration, 1f - GameDataManager.effectsData["speedDebuff_speedPerc" + critSuffix] / 100f, caresAboutDisenchant);
			case EffectType.SoulCut:
				// SoulCut gets neither a duration nor a crit flag.
				return new CombatEffect_SoulCut(target, attacker, caresAboutDisenchant);
			case EffectType.Stun:
				return new CombatEffect_Stun(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.Weakened:
				// Weakened's key has no critSuffix, so critical and normal versions use the same
				// value.
				return new CombatEffect_StatMod(target, attacker, isCrit, type, duration, GameDataManager.effectsData["weakenDebuff_weakHitPerc"] / 100f, Character.StatType.WeakHitChance, null, string.Empty, caresAboutDisenchant);

			// PASSIVES
			case EffectType.StatDamageAbsolute:
				// Passive cases force the crit flag to false and take their amounts from data1,
				// and data2 where used, without reading effectsData.
				return new CombatEffect_StatDamage_Absolute(target, attacker, false, type, duration, data1, str1, caresAboutDisenchant);
			case EffectType.StatBoostByStacks:
				return new CombatEffect_StatBoost_ByStacks(target, attacker, false, type, duration, data1, data2, str1, str2, caresAboutDisenchant);
			case EffectType.PassiveArmorBuff:
				// Unlike the buff cases, data1 is passed as given, not divided by 100.
				return new CombatEffect_StatMod(target, attacker, false, type, duration, data1, Character.StatType.Armor, null, string.Empty, caresAboutDisenchant);
			case EffectType.PassiveCritBuff:
				return new CombatEffect_StatMod(target, attacker, false, type, duration, data1, Character.StatType.Crit, null, string.Empty, caresAboutDisenchant);
			case EffectType.PassiveAimBuff:
				return new CombatEffect_StatMod(target, attacker, false, type, duration, data1, Character.StatType.Aim, null, string.Empty, caresAboutDisenchant);
			case EffectType.PassiveDodgeBuff:
				return new CombatEffect_StatMod(target, attacker, false, type, duration, data1, Character.StatType.Dodge, null, string.Empty, caresAboutDisenchant);
			case EffectType.PassivePowerBuff:
				return new CombatEffect_StatMod(target, attacker, false, type, duration, data1, Character.StatType.Power, null, string.Empty, caresAboutDisenchant);
			case EffectType.PassiveSpeedBuff:
				return new CombatEffect_StatMod(target, attacker, false, type, duration, data1, Character.StatType.Speed, null, string.Empty, caresAboutDisenchant);
			case EffectType.PassiveImmunityToSpecificEffects:
				return new CombatEffect_ImmunityToEffectTypes(target, attacker, duration, str1, caresAboutDisenchant);
			case EffectType.PassiveImmunityToReflectDamage:
				return new CombatEffect_ImmunityToReflectDamage(target, attacker, isCrit, duration, caresAboutDisenchant);
			case EffectType.PassiveAllDamageBuff:
				return new CombatEffect_StatMod(target, attacker, false, type, duration, data1, Character.StatType.AllDamage, null, string.Empty, caresAboutDisenchant);
			case EffectType.PassiveAllDamageReduction:
				return new CombatEffect_StatMod(target, attacker, false, type, duration, data1, Character.StatType.DamageReduction, null, string.Empty, caresAboutDisenchant);
			case EffectType.PassiveDamageReductionElement:
				return new CombatEffect_PassiveDamageReductionElement(target, attacker, duration, data1, str1, caresAboutDisenchant);
			case EffectType.PassiveDamageReductionFaction:
				return new CombatEffect_PassiveDamageReductionFaction(target, attacker, duration, data1, str1, caresAboutDisenchant);
			case EffectType.PassiveDamageOverTimeResist:
				return new CombatEffect_PassiveDamageOverTimeResist(target, attacker, duration, data1, caresAboutDisenchant);

			// STANCES AND MISC
			case EffectType.AttackMode:
				// AttackMode and DefenseMode build the same CombatEffect_Stance; type is the only
				// argument that differs.
				return new CombatEffect_Stance(target, attacker, type, duration, data1, data2);
			case EffectType.DefenseMode:
				return new CombatEffect_Stance(target, attacker, type, duration, data1, data2);
			case EffectType.NeutralStrip:
				return new CombatEffect_NeutralStrip(target, attacker, (int)data1, str1);
			case EffectType.CounterDisplay:
				return new CombatEffect_CounterDisplay(target, attacker, duration, caresAboutDisenchant);
			case EffectType.CounterAttacking:
				// CounterAttacking, RevengeAttacking and FreeAttacking each build a
				// CombatEffect_Empty carrying type, duration and the two strings, then clear fresh
				// before returning it.
				emptyEffect = new CombatEffect_Empty(target, attacker, type, duration, str1, false, str2, string.Empty, string.Empty);
				emptyEffect.fresh = false;
				return emptyEffect;
			case EffectType.RevengeAttacking:
				emptyEffect = new CombatEffect_Empty(target, attacker, type, duration, str1, false, str2, string.Empty, string.Empty);
				emptyEffect.fresh = false;
				return emptyEffect;
			case EffectType.FreeAttacking:
				emptyEffect = new CombatEffect_Empty(target, attacker, type, duration, str1, false, str2, string.Empty, string.Empty);
				emptyEffect.fresh = false;
				return emptyEffect;

			// DEBUG
			case EffectType.DEBUG_EndBattle:
				// Debug types take only target and attacker.
				return new CombatEffect_DEBUG_EndBattle(target, attacker);
			case EffectType.DEBUG_InstantKill:
				return new CombatEffect_DEBUG_InstantKill(target, attacker);

			default:
				// An EffectType without a case above ends here, so every factory call for such a
				// type throws.
				throw new Exception("CombatEffect.factory() called with an unhandled type: " + type);
		}
	}
}
