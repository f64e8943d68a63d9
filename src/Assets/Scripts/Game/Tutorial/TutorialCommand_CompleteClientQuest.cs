using System.Xml.Serialization;

/// <summary>
/// Marks a client-side quest complete on this device; a later checkpoint syncs it to the server.
/// </summary>
public class TutorialCommand_CompleteClientQuest : TutorialCommandBase
{
	[XmlAttribute]
	public string questKey;
}
