using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Root type for one hero or enemy definition read by XmlSerializer, named by the hero's XML
/// name (the heroes table's heroKey, or its ascendedXmlName). Arrays stay null when their
/// element is absent; fields with initializers keep their default when their element is missing.
/// </summary>
[XmlRoot("character")]
public class CharacterXML
{
	/// <summary>
	/// In file order; the index of each ability is its position here. An ability with an
	/// external_ref is replaced by the ability file it names.
	/// </summary>
	[XmlArray(ElementName = "abilities")]
	[XmlArrayItem("ability", typeof(AbilityXML))]
	public AbilityXML[] Abilities { get; set; }

	[XmlElement("ai")]
	public CharacterAIXML AI { get; set; }

	/// <summary>
	/// Only applied when present: the character then sits under this parent at the locator.
	/// </summary>
	[XmlElement("attach_parent")]
	public string AttachParent { get; set; }

	[XmlElement("attach_parent_locator")]
	public AbilityHitData.Locator AttachParentLocator = AbilityHitData.Locator.none;

	[XmlElement("approach_uses_root_pos")]
	public bool ApproachUsesRootPos = false;

	[XmlElement("vfx_scale")]
	public Vector3 VFXScale = Vector3.one;

	[XmlElement("billboard_arrow")]
	public bool BillboardArrow = true;

	[XmlElement("billboard_offset")]
	public float BillboardOffset = 1f;

	/// <summary>
	/// none keeps the character's own billboard locator.
	/// </summary>
	[XmlElement("billboard_locator")]
	public AbilityHitData.Locator BillboardLocator = AbilityHitData.Locator.none;

	/// <summary>
	/// Empty keeps the character's default recoil animation ("recoil") and parent.
	/// </summary>
	[XmlElement("recoil_anim")]
	public string RecoilAnimName { get; set; }

	[XmlElement("recoil_parent")]
	public string RecoilParentName { get; set; }

	[XmlArray(ElementName = "persistent_vfx")]
	[XmlArrayItem("vfx", typeof(PersistentVFXDataBlock))]
	public PersistentVFXDataBlock[] PersistentVFX { get; set; }

	/// <summary>
	/// Animation names must be unique within a character: they key a dictionary.
	/// </summary>
	[XmlArray(ElementName = "animations")]
	[XmlArrayItem("animation", typeof(AnimationEntry))]
	public AnimationEntry[] AnimationEntries { get; set; }

	/// <summary>
	/// The effects an animation fires, grouped by the animation event that fires them.
	/// </summary>
	public class AnimationEntry
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlElement("event")]
		public AnimationEventFXList[] AnimationFX { get; set; }
	}

	public class AnimationEventFXList
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlElement("vfx")]
		public VFXDataBlock[] FXList { get; set; }
	}
}
