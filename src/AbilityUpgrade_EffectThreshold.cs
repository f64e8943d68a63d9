/*
 * Adds amt to the thresholdScalingFactor of three kinds of objects on an ability. These are
 * stat-based base damager mods, stat-based proc mods inside the four secondary effect lists, and
 * damage-reduction passives. Each kind goes through the same substring tag filter, and an empty
 * tags string matches everything. Effects nested inside passives are not visited.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//changes health modifiers of effects and damage reduction passives thresholds
public class AbilityUpgrade_EffectThreshold : AbilityUpgrade
{
	[XmlAttribute ("amt")]
	public float amt;

	public override string getName ()
	{
		string title = "ability_upgrade_name_effect_threshold";
		if (description != string.Empty)
			title = description;

		return GameDataManager.getLocalizedString (title, (int)(amt * 100f) / 100f);
	}

	//adds amt to Combat - StatBased thresholds
	//adds amt to damage reduction passives thresholds
	public override void apply (Ability ability)
	{
		foreach (AbilityBaseDamagerMod mod in ability.baseDamagerMods) {
			// This uses the mod's own tag. An empty mod tag fails unless tags is empty.
			if (tags == string.Empty || (mod.tag != string.Empty && tags.Contains (mod.tag))) {
				if (mod is AbilityBaseDamagerMod_Standard_BasedOnStat) {
					(mod as AbilityBaseDamagerMod_Standard_BasedOnStat).thresholdScalingFactor += amt;
				}
			}
		}

		processEffects (ability.preDamageEffects);
		processEffects (ability.preHitEffects);
		processEffects (ability.hitEffects);
		processEffects (ability.secondaryEffects);

		foreach (AbilityPassiveEffect eff in ability.passiveEffects) {
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				if (eff is AbilityPassiveEffect_DamageReduction) {
					(eff as AbilityPassiveEffect_DamageReduction).thresholdScalingFactor += amt;
				}
			}
		}
	}

	//adds amt to stat based proc modifiers thresholds
	protected override void processEffects (System.Collections.Generic.List<AbilitySecondaryEffect> secondaries)
	{
		if (secondaries == null)
			return;

		foreach (AbilitySecondaryEffect eff in secondaries) {
			if (eff.procMods != null) {
				// The tag tested here belongs to the owning effect, not to the proc mod. So when
				// an effect matches, all of its stat-based proc mods gain amt; two such mods each
				// go up by amt.
				if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
					foreach (EffectProcMod procMod in eff.procMods) {
						if (procMod is EffectProcMod_BasedOnStat) {
							(procMod as EffectProcMod_BasedOnStat).thresholdScalingFactor += amt;
						}
					}
				}
			}
		}
	}
}
