using System.Collections.Generic;
using System.Xml.Serialization;

//modifies proc chance for direct abilities,
//secondaries, attached effects and passive reactions

public class AbilityUpgrade_ProcChance : AbilityUpgrade
{
	/// <summary>
	/// The attribute amt holds a chance added to proc values, for example 0.05.
	/// </summary>
	[XmlAttribute("amt")]
	public float chance;

	public override string getName ()
	{
		string title = "ability_upgrade_name_proc_chance";
		if (description != string.Empty)
			title = description;

		// Truncates to two decimals for display: 0.057 gives (int)5.7 = 5, so 0.05 is shown.
		return GameDataManager.getLocalizedString (title, (int)(chance * 100f) / 100f);
	}
		
	//applies given chance to given effects if they have needed tag
	protected override void processEffects (List<AbilitySecondaryEffect> secondaries)
	{
		if (secondaries == null)
			return;
			
		foreach (AbilitySecondaryEffect eff in secondaries) {
			if (tags == string.Empty || (eff.tag != string.Empty && tags.Contains (eff.tag))) {
				eff.proc += chance;
			}
			// The effect's own proc and its proc mods are matched against tags independently. An
			// untagged effect can still have a tagged mod raised.
			if (!eff.procMods.IsNull ()) {
				foreach (EffectProcMod procMod in eff.procMods) {
					if (tags == string.Empty || (procMod.tag != string.Empty && tags.Contains (procMod.tag)))
						procMod.mod += chance;
				}
			}
			
			if (!eff.applyMods.IsNull ()) {
				foreach (EffectApplyMod applyMod in eff.applyMods) {
					if (applyMod != null && (tags == string.Empty || (applyMod.tag != string.Empty && tags.Contains (applyMod.tag))))
						applyMod.proc += chance;
				}
			}
		}
	}

	//applies given chance to
	//  direct attack if it has needed tag
	//  Pre - Hit. Hit and Secondary effects
	//  react passives that have proc modifiers and it has needed tag
	//  constant effects 
	public override void apply (Ability ability)
	{
		//ability direct proc
		foreach (AbilityBaseDamagerMod mod in ability.baseDamagerMods) {
			if (tags == string.Empty || (mod.tag != string.Empty && tags.Contains (mod.tag)))
				mod.proc += chance;
		}

		processEffects (ability.preDamageEffects);
		processEffects (ability.preHitEffects);
		processEffects (ability.hitEffects);
		processEffects (ability.secondaryEffects);
			
		//passive procs
		foreach (AbilityPassiveEffect passive in ability.passiveEffects) {
			// React passives have their proc mods raised here, separately from the effects they
			// hold.
			if (passive is AbilityPassiveEffect_React) {
				AbilityPassiveEffect_React react = passive as AbilityPassiveEffect_React;
				if (react.procMods != null) {
					foreach (EffectProcMod procMod in react.procMods) {
						if (tags == string.Empty || (procMod.tag != string.Empty && tags.Contains (procMod.tag)))
							procMod.mod += chance;
					}
				}
			}
				
			// Stays null for other passives, and processEffects returns at once on null.
			List<AbilitySecondaryEffect> effects = null;
			if (passive is AbilityPassiveEffect_BuffEffect) {
				// BuffEffect effects are copied without a null check, unlike React, so a
				// BuffEffect with null effects would throw here.
				effects = new List<AbilitySecondaryEffect> (((AbilityPassiveEffect_BuffEffect)passive).effects);
			} else if (passive is AbilityPassiveEffect_React && ((AbilityPassiveEffect_React)passive).effects != null) {
				effects = new List<AbilitySecondaryEffect> (((AbilityPassiveEffect_React)passive).effects);
			}
			processEffects (effects);
		}
	}
}
