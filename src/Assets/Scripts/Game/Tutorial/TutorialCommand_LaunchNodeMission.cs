using System.Xml.Serialization;

/// <summary>
/// Starts the story mission of one node with the listed heroes.
/// </summary>
public class TutorialCommand_LaunchNodeMission : TutorialCommandBase
{
	[XmlAttribute]
	public string regionKey;

	[XmlAttribute]
	public string nodeKey;

	/// <summary>
	/// Comma-separated hero keys.
	/// </summary>
	[XmlAttribute]
	public string requiredHeroIDsStr = string.Empty;
}
