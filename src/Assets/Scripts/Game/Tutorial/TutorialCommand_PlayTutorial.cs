using System.Xml.Serialization;

/// <summary>
/// Starts another tutorial script alongside this one.
/// </summary>
public class TutorialCommand_PlayTutorial : TutorialCommandBase
{
	[XmlAttribute]
	public string tutorialFileBasename;
}
