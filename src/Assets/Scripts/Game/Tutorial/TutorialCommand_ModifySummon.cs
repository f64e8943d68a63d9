using System.Xml.Serialization;

/// <summary>
/// Makes the summon screen's next summon show this hero.
/// </summary>
public class TutorialCommand_ModifySummon : TutorialCommandBase
{
	[XmlAttribute]
	public string heroID;
}
