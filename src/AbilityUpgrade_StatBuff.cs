/*
 * Adds scalingFactor to perc on each stat-buff and stat-mod passive of an ability whose tag passes
 * the filter. Secondary effects are not touched.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//changes Ability stats passively

public class AbilityUpgrade_StatBuff : AbilityUpgrade
{
	[XmlAttribute("scale")]
	public float scalingFactor;

	public override string getName ()
	{
		// The shown argument is a whole percentage: 0.155 times 100 is 15.5, truncated to 15.
		// description is used directly as the key.
		return GameDataManager.getLocalizedString (description, (int)(scalingFactor * 100f));
	}

	//if abilities have stats buffs/mods, changes by scaling factor
	public override void apply (Ability ability)
	{
		foreach (AbilityPassiveEffect eff in ability.passiveEffects) {
			if (eff is AbilityPassiveEffect_StatBuff) {
				if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
					(eff as AbilityPassiveEffect_StatBuff).perc += scalingFactor;
				}
			}
			if (eff is AbilityPassiveEffect_StatMod) {
				if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
					(eff as AbilityPassiveEffect_StatMod).perc += scalingFactor;
				}
			}
		}
	}

	//skipped
	protected override void processEffects (List<AbilitySecondaryEffect> secondaries)
	{
	}
}
