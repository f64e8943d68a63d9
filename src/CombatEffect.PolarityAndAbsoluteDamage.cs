/*
 * Lowers one named stat by a fixed amount while the disenchant check passes, and folds later
 * effects of the same type and stat into the existing one. The constructor parses the stat from
 * the string argument; allowEffect adds the incoming damage onto this effect and sets the incoming
 * effect's duration to 0.
 */
using UnityEngine;

public abstract partial class CombatEffect
{
    public enum EffectPolarity
    {
        Positive,
        Negative,
        Neutral,
    };

    public class CombatEffect_StatDamage_Absolute : CombatEffect
    {
		private Character.StatType targetStat = Character.StatType.None;
		private float damage = 0;

		public CombatEffect_StatDamage_Absolute(Character target, Character attacker, bool critical, EffectType type, int duration, float mod, string str1, bool caresAboutDisenchant = false) : base(target, attacker, type, 1000, critical, caresAboutDisenchant)
		{
			this.targetStat = Character.statTypeFromString (str1);
            this.damage = mod;
		}

		public override void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
		{
			base.start (mission, seqItem, attackRecord);
		}

		override public float getStatMod(Character.Stat stat)
        {
			// Other stats get 0, so only the stat parsed in the constructor is changed.
			if (this.targetStat != stat.statType) {
				return 0;
			}

			if (!checkDisenchantRules ())
			{
				return 0;
			}

			// Negated so the modifier subtracts: a damage of 5 yields -5.
			return -damage;
		}

		override public bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem)
		{
			if (effect.type == type && ((CombatEffect_StatDamage_Absolute)effect).targetStat == this.targetStat)
			{
				// For example, an existing 5 plus an incoming 3 becomes 8. True is returned
				// whether or not the effects merged.
				damage += ((CombatEffect_StatDamage_Absolute)effect).damage;
				effect.duration = 0;
			}

			return true;
		}

		override public CombatEffect clone(Character newTarget)
        {
			// The clone passes an empty string where the constructor reads the stat name, so
			// targetStat is copied onto the clone afterwards.
			CombatEffect copy = factory (null, newTarget, type, duration, critical, damage, string.Empty, caresAboutDisenchant, 0, string.Empty);
			((CombatEffect_StatDamage_Absolute)copy).targetStat = this.targetStat;
			return copy;
        }

        override public int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
        {
            return 0;
        }
    }
}
