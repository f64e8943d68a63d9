using System.Xml.Serialization;

/// <summary>
/// Hides or shows one combat character and its billboard. With doFade the character plays its death
/// fade instead of vanishing.
/// </summary>
public class TutorialCommand_HideCharacter : TutorialCommandBase
{
	[XmlAttribute]
	public bool hide;

	[XmlAttribute]
	public EntityTeamType entityTeam;

	/// <summary>
	/// The spawner index of the character, as a number.
	/// </summary>
	[XmlAttribute]
	public string entitySpawnerStr;

	[XmlAttribute]
	public bool doFade;
}
