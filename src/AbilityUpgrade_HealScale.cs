using System.Xml.Serialization;

//changes executable effects healing and leeching modifiers

public class AbilityUpgrade_HealScale : AbilityUpgrade
{
	/// <summary>
	/// Heal effects gain scalingFactor, and leech effects gain it on data1. One upgrade therefore
	/// raises both.
	/// </summary>
	[XmlAttribute("scale")]
	public float scalingFactor;

	public override string getName ()
	{
		string title = "ability_upgrade_name_heal_scale";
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
	
	//adds scaling factor to healing and leeching effects if needed tag
	protected override void processEffects (System.Collections.Generic.List<AbilitySecondaryEffect> secondaries)
	{
		if (secondaries == null)
			return;
			
		foreach (AbilitySecondaryEffect eff in secondaries) {
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				// Heal is tested before Leech. An effect matching both types would only receive
				// the heal change.
				if (eff is AbilitySecondaryEffect_Heal) {
					(eff as AbilitySecondaryEffect_Heal).scalingFactor += scalingFactor;
				}else if (eff is AbilitySecondaryEffect_Leech) {
					(eff as AbilitySecondaryEffect_Leech).data1 += scalingFactor;
				}
			}
		}
	}
}
