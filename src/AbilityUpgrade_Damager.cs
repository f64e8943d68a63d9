/*
 * Raises a standard base damager's primary and secondary scaling factors by this level's amounts,
 * and names the upgrade with a localized text. apply adds to the damager in place, so each call
 * adds again. Any other kind of damager is left unchanged, and a warning is logged.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Raises the primary and secondary scales of a standard base damager.
/// </summary>
public class AbilityUpgrade_Damager : AbilityUpgrade
{
	[XmlAttribute("primary_scale")]
	public float primaryScale = 0f;
	[XmlAttribute("secondary_scale")]
	public float secondaryScale = 0f;

	public override string getName ()
	{
		string title = "ability_upgrade_name_damager";
		if (description != string.Empty)
			title = description;

		// The scale is cut to two decimals before formatting: 0.257 gives 25.7, which the int cast
		// turns into 25, then 0.25.
		return GameDataManager.getLocalizedString (title, (int)(primaryScale * 100f) / 100f);
	}

	public override void apply (Ability ability)
	{
		if (!(ability.baseDamager is AbilityBaseDamager_Standard)) {
			RxLog.Warning ("AbilityUpgrade_Damager cannot be applied to base damagers that are not AbilityBaseDamager_Standard",
				RxLog.ReportingMethod.LocalAndRemote,
				new Dictionary<string, string> () { { "character", ability.parent.xmlName } });
			return;
		}

		AbilityBaseDamager_Standard damager = ability.baseDamager as AbilityBaseDamager_Standard;
		damager.primaryScalingFactor += primaryScale;
		damager.secondaryScalingFactor += secondaryScale;
	}

	protected override void processEffects (List<AbilitySecondaryEffect> secondaries)
	{
	}
}
