using System.Xml.Serialization;

/// <summary>
/// A place in the script that a Jump step can go to; it does nothing itself.
/// </summary>
public class TutorialCommand_Label : TutorialCommandBase
{
	[XmlAttribute]
	public string label;
}
