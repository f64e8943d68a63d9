using System.Xml.Serialization;

/// <summary>
/// Swaps the character's material to the one named, after delay; with revertOnComplete the
/// original comes back once duration has passed.
/// </summary>
public class MaterialVFXDataBlock : VFXDataBlock
{
	[XmlAttribute("revert")]
	public bool revertOnComplete = true;
}
