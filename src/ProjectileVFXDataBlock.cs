using System.Xml.Serialization;

/// <summary>
/// A projectile launched from the attacker's spawn locator that flies at speed units per second
/// to the target's locator.
/// </summary>
public class ProjectileVFXDataBlock : VFXDataBlock
{
	[XmlAttribute("speed")]
	public float speed = 10f;
	[XmlAttribute("target_locator")]
	public AbilityHitData.Locator targetLocator = AbilityHitData.Locator.locator_hit;
}
