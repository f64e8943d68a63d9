using System.Xml.Serialization;

/// <summary>
/// Scrolls the hero chooser of the showing screen to one hero.
/// </summary>
public class TutorialCommand_ModifyCharacterChooser : TutorialCommandBase
{
	[XmlAttribute]
	public string focusHeroID;
}
