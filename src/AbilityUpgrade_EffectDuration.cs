using System.Collections.Generic;
using System.Xml.Serialization;

//changes individual effects duration by fixed number

public class AbilityUpgrade_EffectDuration : AbilityUpgrade
{
	/// <summary>
	/// Defaults to 1 extra turn. Negative values shorten durations.
	/// </summary>
	[XmlAttribute ("amt")]
	public int durationMod = 1;

	public override string getName ()
	{
		string title = "ability_upgrade_name_effect_duration";
		if (description != string.Empty)
			title = description;

		return GameDataManager.getLocalizedString (title, durationMod);
	}

	//chanhes transmutes' results and apply modifiers that have needed tags
	protected override void processEffects (List<AbilitySecondaryEffect> secondaries)
	{
		if (secondaries == null)
			return;

		foreach (AbilitySecondaryEffect eff in secondaries) {
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag)))
				eff.duration += durationMod;

			// Transmute results are the effects that a transmute produces. Their durations change
			// too, matched by each result's own tag.
			if (eff is AbilitySecondaryEffect_TransmuteEffects) {
				foreach (AbilitySecondaryEffect trgetEff in (eff as AbilitySecondaryEffect_TransmuteEffects).TransmuteResults) {
					if (tags == string.Empty || (trgetEff.tag != string.Empty && tags.Contains (trgetEff.tag)))
						trgetEff.duration += durationMod;
				}
			}
			
			//apply all apply modifiers
			if (!eff.applyMods.IsNull ()) {
				foreach (EffectApplyMod applyMod in eff.applyMods) {
					// A null entry is skipped, since a null can appear in applyMods.
					if (applyMod!=null) {
						if(tags == string.Empty || (applyMod.tag != string.Empty && tags.Contains(applyMod.tag)))
							applyMod.duration += durationMod;
					}
				}
			}
		}
	}
	
	//changes direct effects
	//changes constant effects is there are any and have needed tag
	//changes reactive and constant effects lists one by one is there are any and have needed tag
	public override void apply (Ability ability)
	{
		processEffects (ability.preDamageEffects);
		processEffects (ability.preHitEffects);
		processEffects (ability.hitEffects);
		processEffects (ability.secondaryEffects);
		foreach (AbilityPassiveEffect passive in ability.passiveEffects) {
			// The passive's own duration is raised when its tag matches, apart from any effects it
			// contains.
			if (tags == string.Empty || (passive.tag != string.Empty && tags.Contains (passive.tag))) {
				passive.duration += durationMod;
			}
				
			List<AbilitySecondaryEffect> effects = null;
			if (passive is AbilityPassiveEffect_BuffEffect) {
				// A new list is made over the same effect objects, so durations change on the
				// originals.
				effects = new List<AbilitySecondaryEffect> (((AbilityPassiveEffect_BuffEffect)passive).effects);
			} else if (passive is AbilityPassiveEffect_React && ((AbilityPassiveEffect_React)passive).effects != null) {
				effects = new List<AbilitySecondaryEffect> (((AbilityPassiveEffect_React)passive).effects);
			}
			processEffects (effects);
		}
	}
}
