using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Raises the scaling factor of Shield effects in the four active lists.
/// </summary>
public class AbilityUpgrade_ShieldScale : AbilityUpgrade
{
	/// <summary>
	/// An additive change: 0.25 raises a shield factor of 1.0 to 1.25.
	/// </summary>
	[XmlAttribute("scale")]
	public float scalingFactor;

	// name of this upgrade
	public override string getName ()
	{
		string title = "ability_upgrade_name_shield_scale";
		if (description != string.Empty)
			title = description;

		// Display value truncated to two decimals, for example 0.257 is shown as 0.25.
		return GameDataManager.getLocalizedString (title, (int)(scalingFactor * 100f) / 100f);
	}

	//applies given upgrade to ability effects
	public override void apply (Ability ability)
	{
		// Shields inside passive effects are not changed.
		processEffects (ability.preDamageEffects);
		processEffects (ability.preHitEffects);
		processEffects (ability.hitEffects);
		processEffects (ability.secondaryEffects);
	}

	//if executable effect is Shield and it is tagged as needed - changes shield given scaling factor
	protected override void processEffects (System.Collections.Generic.List<AbilitySecondaryEffect> secondaries)
	{
		if (secondaries == null)
			return;

		foreach (AbilitySecondaryEffect eff in secondaries) {
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				if (eff is AbilitySecondaryEffect_Shield) {
					(eff as AbilitySecondaryEffect_Shield).scalingFactor += scalingFactor;
				}
			}
		}
	}
}
