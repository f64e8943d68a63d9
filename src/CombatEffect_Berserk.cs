/*
 * Berserk buff: adds crit chance and damage reduction and raises the power multiplier, using
 * percentages read from GameDataManager.effectsData. It shows the generic buff VFX when started,
 * and AI scoring rejects cursed targets.
 */
using System;

using Random = UnityEngine.Random;


public abstract partial class CombatEffect
{
	// BERSERK
	// ************

	private class CombatEffect_Berserk : CombatEffect
	{
		public CombatEffect_Berserk(Character target, Character attacker, bool critical, int duration) : base(target, attacker, EffectType.Berserk, duration, critical, false)
		{
			this.attacker = attacker;
		}
		
		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start(mission, seqItem, attackRecord);
			
			spawnVFXOn(target, genericBuffEffectVFX, seqItem);
		}

		/// <summary>
		/// Config percentages become fractions, so a stored 25 returns 0.25. Stats other than Crit
		/// and DamageReduction get 0.
		/// </summary>
		public override float getStatMod(Character.Stat stat)
		{
			switch (stat.statType)
			{
				case Character.StatType.Crit:
					return GameDataManager.effectsData["berserkBuff_critPerc"] / 100f;
				case Character.StatType.DamageReduction:
					return GameDataManager.effectsData["berserkBuff_damageReductionPerc"] / 100f;
			}
			
			return 0.0f;
		}
		
		public override float getStatMult(Character.Stat stat)
		{
			switch (stat.statType)
			{
				case Character.StatType.Power:
					return GameDataManager.effectsData["berserkBuff_powerPerc"] / 100f;
			}
			
			return 0.0f;
		}
		
		public override bool isCriticalTransferable()
		{
			return false;
		}
		
		/// <summary>
		/// Rebuilds through factory with a null attacker, so no new crit roll happens and this
		/// effect's critical flag carries over.
		/// </summary>
		public override CombatEffect clone(Character newTarget)
		{
			return factory(null, newTarget, type, duration, critical, 0, string.Empty , caresAboutDisenchant);
		}
		/// <summary>
		/// Scores 0 on a Cursed target and 10 on any other.
		/// </summary>
		public override int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
		{
			if (target.hasEffectOfType(CombatEffect.EffectType.Cursed))
			{
				return 0;
			}

			return 10;
		}

	}

}
