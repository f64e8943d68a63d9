/*
 * Adds scalingFactor to data1 of each leech effect whose tag passes the filter. This covers an
 * ability's pre-damage, pre-hit, hit and secondary lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//changes executable effects leeching modifier

public class AbilityUpgrade_Leech : AbilityUpgrade
{
	[XmlAttribute("scale")]
	public float scalingFactor;

	public override string getName ()
	{
		string title = "ability_upgrade_name_leech";
		if (description != string.Empty)
			title = description;

		return GameDataManager.getLocalizedString (title, (int)(scalingFactor * 100f) / 100f);
	}

	// only for direct effects, passives are skipped
	public override void apply (Ability ability)
	{
		processEffects (ability.preDamageEffects);
		processEffects (ability.preHitEffects);
		processEffects (ability.hitEffects);
		processEffects (ability.secondaryEffects);
	}
	
	//adds scaling factor to leeching effects if needed tag
	protected override void processEffects (System.Collections.Generic.List<AbilitySecondaryEffect> secondaries)
	{
		// A null list is skipped instead of being iterated, so each of the four calls in apply may
		// receive one.
		if (secondaries == null)
			return;
			
		foreach (AbilitySecondaryEffect eff in secondaries) {
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				// The value is added, not multiplied: data1 0.3 with scale 0.1 becomes 0.4, and a
				// negative scale lowers it.
				if (eff is AbilitySecondaryEffect_Leech) {
					(eff as AbilitySecondaryEffect_Leech).data1 += scalingFactor;
				}
			}
		}
	}
}
