using System.Xml.Serialization;

/// <summary>
/// Sets up the mission launch screen: whether its team starts empty, and which hero it scrolls to.
/// </summary>
public class TutorialCommand_ModifyMissionLaunch : TutorialCommandBase
{
	[XmlAttribute]
	public bool clearPrePopulatedHeroes;

	[XmlAttribute]
	public string focusHeroID;
}
