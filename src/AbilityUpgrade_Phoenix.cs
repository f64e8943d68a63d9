using System.Collections.Generic;
using System.Xml.Serialization;

//changes phoenix passive heal scaling

public class AbilityUpgrade_Phoenix : AbilityUpgrade
{
	/// <summary>
	/// Read from heal_scale and added to healthPerc, for example 0.1 raises 0.3 to 0.4.
	/// </summary>
	[XmlAttribute("heal_scale")]
	public float scalingFactor;

	public override string getName ()
	{
		string title = "ability_upgrade_name_phoenix";
		if (description != string.Empty)
			title = description;

		return GameDataManager.getLocalizedString (title, (int)(scalingFactor * 100f) / 100f);
	}
	
	//if ability has phoenix passive and it has needed tag - changes its heal scaling by sacling factor
	public override void apply (Ability ability)
	{
		// Every passive is checked, and only Phoenix passives with a matching tag change.
		foreach (AbilityPassiveEffect eff in ability.passiveEffects) {
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				if (eff is AbilityPassiveEffect_Phoenix) {
					(eff as AbilityPassiveEffect_Phoenix).healthPerc += scalingFactor;
				}
			}
		}
	}

	//skipped
	protected override void processEffects (List<AbilitySecondaryEffect> secondaries)
	{
	}
}
