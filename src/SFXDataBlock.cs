using System.Xml.Serialization;

/// <summary>
/// A sound played after delay; name is its path, "sfx\bundle\asset".
/// </summary>
public class SFXDataBlock : FXBaseDataBlock
{
	[XmlAttribute("name")]
	public string name = string.Empty;
	[XmlAttribute("delay")]
	public float delay = 0f;
}
