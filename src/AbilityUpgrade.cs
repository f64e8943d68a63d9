using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One level of an ability's upgrade track. apply changes the ability's parts that carry one of
/// the tags (every part when tags is empty); description names a localized text for getName, and
/// dynamic is the number shown in the ability's dynamic description at this level.
/// </summary>
public abstract class AbilityUpgrade
{
	[XmlAttribute("name")]
	public string name = string.Empty;
	[XmlAttribute("description")]
	public string description = string.Empty;
	[XmlAttribute("tags")]
	public string tags = string.Empty;
	[XmlAttribute("dynamic")]
	public string dynamicAttribute = string.Empty;

	public abstract string getName();

	public abstract void apply(Ability ability);

	protected abstract void processEffects(List<AbilitySecondaryEffect> secondaries);
}
