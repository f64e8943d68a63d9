/*
 * Adds an integer, read from the scale attribute, to targetCount on each tag-matching effect in an
 * ability's four secondary effect lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//modifies abilities by mod number of targets

public class AbilityUpgrade_TargetCount : AbilityUpgrade
{
	[XmlAttribute("scale")]
	public int mod;

	//name by description
	public override string getName ()
	{
		return GameDataManager.getLocalizedString (description, mod);
	}

	//applies this mods on all effects
	public override void apply (Ability ability)
	{
		processEffects (ability.preDamageEffects);
		processEffects (ability.preHitEffects);
		processEffects (ability.hitEffects);
		processEffects (ability.secondaryEffects);
	}

	protected override void processEffects (System.Collections.Generic.List<AbilitySecondaryEffect> secondaries)
	{
		if (secondaries == null)
			return;

		foreach (AbilitySecondaryEffect eff in secondaries) {
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				// The change is additive: targetCount 1 with mod 2 gives 3, and a negative mod
				// lowers it. Effects nested in passives are not reached.
				eff.targetCount += mod;
			}
		}
	}
}
