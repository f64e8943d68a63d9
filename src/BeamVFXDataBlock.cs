using System.Xml.Serialization;

/// <summary>
/// A beam stretched from the attacker's spawn locator to the target's locator for duration.
/// </summary>
public class BeamVFXDataBlock : VFXDataBlock
{
	[XmlAttribute("target_locator")]
	public AbilityHitData.Locator targetLocator = AbilityHitData.Locator.locator_hit;
}
