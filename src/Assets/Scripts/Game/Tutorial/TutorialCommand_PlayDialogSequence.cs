using System.Xml.Serialization;

/// <summary>
/// Shows an NPC conversation and holds the script until it is confirmed.
/// </summary>
public class TutorialCommand_PlayDialogSequence : TutorialCommandBase
{
	[XmlAttribute]
	public string sequenceID;

	public override bool IsBlocking()
	{
		return true;
	}
}
