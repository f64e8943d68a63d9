using System.Xml.Serialization;

/// <summary>
/// Plays an animation on one combat character.
/// </summary>
public class TutorialCommand_PlayAnimation : TutorialCommandBase
{
	[XmlAttribute]
	public EntityTeamType entityTeam;

	/// <summary>
	/// The spawner index of the character, as a number.
	/// </summary>
	[XmlAttribute]
	public string entitySpawnerStr;

	[XmlAttribute]
	public string animationName;
}
