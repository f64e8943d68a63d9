using System.Collections.Generic;
using System.Xml.Serialization;

// upgrades the data1 value of secondary effects
// skips passives

public class AbilityUpgrade_Data1 : AbilityUpgrade
{
	/// <summary>
	/// Added to data1 as it stands; what data1 means depends on each effect type.
	/// </summary>
	[XmlAttribute("scale")]
	public float scalingFactor;

	public override string getName ()
	{
		return GameDataManager.getLocalizedString (description, (int)(scalingFactor * 100f));

	}

	//applies effect changes to all effect groups
	public override void apply (Ability ability)
	{
		processEffects (ability.preDamageEffects);
		processEffects (ability.preHitEffects);
		processEffects (ability.hitEffects);
		processEffects (ability.secondaryEffects);
	}

	//if effect has given tag, changes its data1
	protected override void processEffects (List<AbilitySecondaryEffect> secondaries)
	{
		if (secondaries == null)
			return;

		foreach (AbilitySecondaryEffect eff in secondaries) {
			// Tag rule as elsewhere: empty tags means every effect, otherwise a substring match on
			// tags.
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				eff.data1 += scalingFactor;
			}
		}
	}
}
