using System.Collections.Generic;
using System.Xml.Serialization;

// upgrades executable effects damage by scaling factor
public class AbilityUpgrade_DirectDamage : AbilityUpgrade
{
	/// <summary>
	/// Added to each DirectDamage effect's scalingFactor, for example 0.2 raises 1.0 to 1.2.
	/// </summary>
	[XmlAttribute("scale")]
	public float scalingFactor;

	public override string getName ()
	{
		string title = "ability_upgrade_name_direct_damage";
		if (description != string.Empty)
			title = description;

		return GameDataManager.getLocalizedString (title, (int)(scalingFactor * 100f) / 100f);
	}
	
	//checks direct damage of the given effect and if it has tags correspondent to needed tags
	//changes direct damage by given amt
	protected override void processEffects (System.Collections.Generic.List<AbilitySecondaryEffect> secondaries)
	{
		if (secondaries == null)
			return;
			
		foreach (AbilitySecondaryEffect eff in secondaries) {
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				if (eff is AbilitySecondaryEffect_DirectDamage) {
					(eff as AbilitySecondaryEffect_DirectDamage).scalingFactor += scalingFactor;
				}
			}
		}
	}
	
	//applies changes on direct damage of executable effects
	//and of buff and react passives effects
	public override void apply (Ability ability)
	{
		processEffects (ability.preDamageEffects);
		processEffects (ability.preHitEffects);
		processEffects (ability.hitEffects);
		processEffects (ability.secondaryEffects);

		//some passive procs
		foreach (AbilityPassiveEffect passive in ability.passiveEffects) {
			// Direct damage held in BuffEffect and React passives is scaled as well. Other passive
			// types are left unchanged.
			List<AbilitySecondaryEffect> effects = null;
			if (passive is AbilityPassiveEffect_BuffEffect) {
				// No null check on BuffEffect.effects, unlike the React branch.
				effects = new List<AbilitySecondaryEffect> (((AbilityPassiveEffect_BuffEffect)passive).effects);
			} else if (passive is AbilityPassiveEffect_React && ((AbilityPassiveEffect_React)passive).effects != null) {
				effects = new List<AbilitySecondaryEffect> (((AbilityPassiveEffect_React)passive).effects);
			}
			processEffects (effects);
		}
		
	}
}
