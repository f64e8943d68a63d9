using System.Xml.Serialization;

/// <summary>
/// Opens the summary of one quest.
/// </summary>
public class TutorialCommand_ShowQuestInfo : TutorialCommandBase
{
	[XmlAttribute]
	public string questID;
}
