using System.Xml.Serialization;

/// <summary>
/// Activates the UI elements named in elementIDStr (comma-separated, matched as name prefixes),
/// inactive ones included.
/// </summary>
public class TutorialCommand_ShowUIElement : TutorialCommandBase
{
	[XmlAttribute]
	public string elementIDStr = string.Empty;
}
