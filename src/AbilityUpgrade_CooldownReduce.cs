/*
 * Shortens an ability's cooldown by the amt attribute, which stays 1 when the attribute is absent.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class AbilityUpgrade_CooldownReduce : AbilityUpgrade
{
	[XmlAttribute("amt")]
	public int amt = 1;

	public override string getName ()
	{
		string title = "ability_upgrade_name_cooldown_reduce";
		if (description != string.Empty)
			title = description;

		return GameDataManager.getLocalizedString (title, amt);
	}

	public override void apply (Ability ability)
	{
		// A cooldown of 0 or less is only logged and is left as it is. There is no lower clamp:
		// cooldown 1 with amt 2 gives -1.
		if (ability.cooldown <= 0) {
			RxLog.Error ("AbilityUpgrade_CooldownReduce cannot be applied to abilities that have no cooldown (like basic attacks)",
				RxLog.ReportingMethod.LocalAndRemote,
				new Dictionary<string, string> () { { "ability", ability.name }, { "character", ability.parent.xmlName } });
		} else {
			ability.cooldown -= amt;
		}
	}

	protected override void processEffects (List<AbilitySecondaryEffect> secondaries)
	{
	}
}
