using System.Xml.Serialization;

/// <summary>
/// Plays an action camera sequence from an attacker to a target, both picked by spawner index.
/// </summary>
public class TutorialCommand_PlayCameraSequence : TutorialCommandBase
{
	[XmlAttribute]
	public EntityTeamType attackerTeam;

	[XmlAttribute]
	public string attackerSpawnerStr;

	[XmlAttribute]
	public string targetSpawnerStr;

	[XmlAttribute]
	public string cameraSequenceName;
}
