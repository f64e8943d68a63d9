using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Visuals of one hit: the animation events that launch and land it and the FX played at each.
/// An event count of -1 ties the wait to the current hit number.
/// </summary>
public class AbilityHitData
{
	/// <summary>
	/// Named points on a character model; the enum names are the transform names looked up in the
	/// model.
	/// </summary>
	public enum Locator
	{
		none,
		locator_characterRoot,
		locator_hit,
		locator_vfx_root
	}

	/// <summary>
	/// Transform name to locator, for every locator except none.
	/// </summary>
	public static Dictionary<string, Locator> stringToLocator = new Dictionary<string, Locator>();

	static AbilityHitData()
	{
		foreach (Locator loc in Enum.GetValues(typeof(Locator)))
		{
			if (loc != Locator.none)
			{
				stringToLocator.Add(loc.ToString(), loc);
			}
		}
	}

	[XmlAttribute("launch_event")]
	public string launchEventName = string.Empty;
	[XmlAttribute("launch_event_count")]
	public int launchEventCount = -1;

	[XmlAttribute("hit_event")]
	public string hitEventName = "hit";
	[XmlAttribute("hit_event_count")]
	public int hitEventCount = -1;

	/// <summary>
	/// When false this hit data is skipped for the splash targets of an AOE hit.
	/// </summary>
	[XmlAttribute("aoe")]
	public bool aoeEnabled = true;

	[XmlArray(ElementName = "launch_fx")]
	[XmlArrayItem("vfx", typeof(VFXDataBlock))]
	[XmlArrayItem("material", typeof(MaterialVFXDataBlock))]
	[XmlArrayItem("sfx", typeof(SFXDataBlock))]
	[XmlArrayItem("screenshake", typeof(ShakeVFXDataBlock))]
	[XmlArrayItem("component", typeof(ComponentDataBlock))]
	[XmlArrayItem("lightdim", typeof(LightDimBlock))]
	public FXBaseDataBlock[] LaunchVFXData { get; set; }

	[XmlArray(ElementName = "hit_fx")]
	[XmlArrayItem("vfx", typeof(VFXDataBlock))]
	[XmlArrayItem("material", typeof(MaterialVFXDataBlock))]
	[XmlArrayItem("sfx", typeof(SFXDataBlock))]
	[XmlArrayItem("screenshake", typeof(ShakeVFXDataBlock))]
	[XmlArrayItem("component", typeof(ComponentDataBlock))]
	[XmlArrayItem("lightdim", typeof(LightDimBlock))]
	public FXBaseDataBlock[] HitFXData { get; set; }
}
