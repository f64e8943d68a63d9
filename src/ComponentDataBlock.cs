using System.Xml.Serialization;

/// <summary>
/// Switches on the character's FX adapters with the given ident after delay, and off again after
/// duration.
/// </summary>
public class ComponentDataBlock : FXBaseDataBlock
{
	[XmlAttribute("ident")]
	public string ident = string.Empty;
	[XmlAttribute("delay")]
	public float delay = 0f;
	[XmlAttribute("duration")]
	public float duration = 1f;
}
