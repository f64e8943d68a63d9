using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A particle effect loaded from its asset bundle path (name, "vfx\bundle\...\asset"), shown after
/// delay for duration seconds at a locator of the character or at a world point.
/// </summary>
public class VFXDataBlock : FXBaseDataBlock
{
	public enum Orientation
	{
		[XmlEnum(Name = "none")] None,
		[XmlEnum(Name = "orientation_only")] OrientationOnly,
		[XmlEnum(Name = "full")] Full,
		[XmlEnum(Name = "full_orient")] FullOrient
	}

	[XmlAttribute("name")]
	public string name = string.Empty;
	[XmlAttribute("delay")]
	public float delay = 0f;
	[XmlAttribute("duration")]
	public float duration = 1f;
	[XmlAttribute("locator")]
	public AbilityHitData.Locator spawnLocator = AbilityHitData.Locator.locator_characterRoot;
	[XmlAttribute("world_point")]
	public WorldPointSpawnController.WorldPointTargetType spawnWorldPoint = WorldPointSpawnController.WorldPointTargetType.None;
	[XmlAttribute("orientation")]
	public Orientation orientation = Orientation.None;

	[XmlAttribute("offset_x")]
	public float offsetX = 0f;
	[XmlAttribute("offset_y")]
	public float offsetY = 0f;
	[XmlAttribute("offset_z")]
	public float offsetZ = 0f;

	[XmlIgnore]
	public Vector3 spawnOffset
	{
		get { return new Vector3(offsetX, offsetY, offsetZ); }
		set { offsetX = value.x; offsetY = value.y; offsetZ = value.z; }
	}
}
