using System.Xml.Serialization;

/// <summary>
/// Deactivates the UI elements named in elementIDStr (comma-separated, matched as name prefixes),
/// inactive ones included.
/// </summary>
public class TutorialCommand_HideUIElement : TutorialCommandBase
{
	[XmlAttribute]
	public string elementIDStr = string.Empty;
}
