using System.Xml.Serialization;

/// <summary>
/// Asks the server to apply one scripted inventory change, named by uniqueID or else by its number
/// in the sequence, and holds the script until the server agrees.
/// </summary>
public class TutorialCommand_RequestInventoryChange : TutorialCommandBase
{
	[XmlAttribute]
	public string uniqueID;

	[XmlAttribute]
	public int sequenceID;

	public override bool IsBlocking()
	{
		return true;
	}
}
