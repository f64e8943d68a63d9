using System.Xml.Serialization;

/// <summary>
/// Sets flags on the mission screen, each named in elementIDStr (comma-separated), to value.
/// </summary>
public class TutorialCommand_SetMissionVisualizerFlag : TutorialCommandBase
{
	[XmlAttribute]
	public string elementIDStr = string.Empty;

	[XmlAttribute]
	public string value;
}
