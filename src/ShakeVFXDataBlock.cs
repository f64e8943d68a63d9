using System.Xml.Serialization;

/// <summary>
/// Shakes the camera after delay for duration; size is "small", "medium", "large" or "critical".
/// </summary>
public class ShakeVFXDataBlock : FXBaseDataBlock
{
	[XmlAttribute("size")]
	public string size = "medium";
	[XmlAttribute("delay")]
	public float delay = 0f;
	[XmlAttribute("duration")]
	public float duration = 0.25f;

	public float intensity
	{
		get
		{
			switch (size)
			{
				case "small":
					return 0.25f;
				case "large":
				case "critical":
					return 1f;
				default:
					return 0.5f;
			}
		}
	}
}
