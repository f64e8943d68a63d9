using System.Xml.Serialization;

/// <summary>
/// Shows a tooltip near the middle of the screen and holds the script until its button is tapped or
/// duration runs out.
/// </summary>
public class TutorialCommand_ShowTooltip : TutorialCommandBase
{
	[XmlAttribute]
	public string tooltipTextID;

	[XmlAttribute]
	public string buttonTextID;

	[XmlAttribute]
	public float duration;

	public override bool IsBlocking()
	{
		return true;
	}
}
