using System.Xml.Serialization;

/// <summary>
/// Dims the stage lights after delay for duration.
/// </summary>
public class LightDimBlock : FXBaseDataBlock
{
	[XmlAttribute("delay")]
	public float delay = 0f;
	[XmlAttribute("duration")]
	public float duration = 1f;
}
