using System.Xml.Serialization;

/// <summary>
/// Shows the unlock of a story region on the world map.
/// </summary>
public class TutorialCommand_ShowStoryUnlock : TutorialCommandBase
{
	[XmlAttribute]
	public string storyRegion;
}
