using System.Xml.Serialization;

/// <summary>
/// A hit that flies: each projectile is launched at the launch event and the hit FX wait for it to
/// land.
/// </summary>
public class AbilityHitData_Projectile : AbilityHitData
{
	[XmlArray(ElementName = "projectiles")]
	[XmlArrayItem("projectile", typeof(ProjectileVFXDataBlock))]
	public ProjectileVFXDataBlock[] ProjectileVFXData { get; set; } = new ProjectileVFXDataBlock[0];
}
