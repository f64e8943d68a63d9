using System.Xml.Serialization;

/// <summary>
/// Overrides how often one hero's ability plays its action camera in the running mission.
/// </summary>
public class TutorialCommand_ModifyCharacter : TutorialCommandBase
{
	[XmlAttribute]
	public string heroID;

	/// <summary>
	/// "abilityKey:percent".
	/// </summary>
	[XmlAttribute]
	public string abilityCameraPct;
}
