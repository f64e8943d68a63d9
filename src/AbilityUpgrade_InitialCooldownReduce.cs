/*
 * Lowers an ability's initialCooldown by amt, which defaults to 1 when the attribute is absent,
 * and only logs an error when the ability has no initial cooldown.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

//init ability cooldown reduction

public class AbilityUpgrade_InitialCooldownReduce : AbilityUpgrade
{
	[XmlAttribute("amt")]
	public int amt = 1;

	public override string getName ()
	{
		string title = "ability_upgrade_name_initial_cooldown_reduce";
		if (description != string.Empty)
			title = description;

		return GameDataManager.getLocalizedString (title, amt);
	}

	public override void apply (Ability ability)
	{
		// There is no lower bound: initialCooldown 2 with amt 3 becomes -1, and a second
		// application would then take the error branch.
		if (ability.initialCooldown <= 0) {
			RxLog.Error ("AbilityUpgrade_InitialCooldownReduce cannot be applied to abilities that have no initial cooldown (like basic attacks)",
				RxLog.ReportingMethod.LocalAndRemote,
				new Dictionary<string, string> () { { "ability", ability.name }, { "character", ability.parent.xmlName } });
		} else {
			ability.initialCooldown -= amt;
		}
	}

	protected override void processEffects (List<AbilitySecondaryEffect> secondaries)
	{
	}
}
