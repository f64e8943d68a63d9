using System.Xml.Serialization;

/// <summary>
/// Sets the starting power of each hit of an ability. hits is how many hits the ability makes;
/// aoe 1 makes every hit splash onto the rest of the target's team.
/// </summary>
public abstract class AbilityBaseDamager
{
	[XmlAttribute("hits")]
	public int hits = 1;
	[XmlAttribute("aoe")]
	public int aoe = 0;

	[XmlArray(ElementName = "hit_fx")]
	[XmlArrayItem("standard", typeof(AbilityHitData))]
	[XmlArrayItem("projectile", typeof(AbilityHitData_Projectile))]
	[XmlArrayItem("beam", typeof(AbilityHitData_Beam))]
	[XmlArrayItem("melee", typeof(AbilityHitData_Melee))]
	public AbilityHitData[] hitFX { get; set; }

	public abstract void apply(Character attacker, Character target, AttackPacket packet);
}
