/*
 * Adds scalingFactor to the amount of each damage-reduction passive on an ability whose tag passes
 * the filter. Other passives and all secondary effects are left alone.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//changes damage reduction passives by scaling factor

public class AbilityUpgrade_DamageReductionScale : AbilityUpgrade
{
	[XmlAttribute("amt")]
	public float scalingFactor;

	public override string getName ()
	{
		string title = "ability_upgrade_name_damage_reduction_scale";
		if (description != string.Empty)
			title = description;

		// The argument is cut to two decimals: 0.157 times 100 is 15.7, truncated to 15, then
		// divided by 100 to give 0.15.
		return GameDataManager.getLocalizedString (title, (int)(scalingFactor * 100f) / 100f);;
	}

	//changes damage reduction passives amounts
	public override void apply (Ability ability)
	{
		foreach (AbilityPassiveEffect eff in ability.passiveEffects) {
			// The tag match is a substring test. With tags "fire,ice", a tag of "ice" passes, and
			// an empty effect tag passes only when tags is empty.
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				if (eff is AbilityPassiveEffect_DamageReduction) {
					(eff as AbilityPassiveEffect_DamageReduction).amount += scalingFactor;
				}
			}
		}
	}

	//skipped
	protected override void processEffects (List<AbilitySecondaryEffect> secondaries)
	{
	}
}
