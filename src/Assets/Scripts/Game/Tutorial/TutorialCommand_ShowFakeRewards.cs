using System.Xml.Serialization;

/// <summary>
/// Shows up to three rewards that are not really granted. With waitForButtonStr set the script
/// waits until the reward dialog is closed.
/// </summary>
public class TutorialCommand_ShowFakeRewards : TutorialCommandBase
{
	[XmlAttribute]
	public string itemIcon1;

	[XmlAttribute]
	public string itemName1;

	[XmlAttribute]
	public string itemTitle1;

	[XmlAttribute]
	public string itemIcon2;

	[XmlAttribute]
	public string itemName2;

	[XmlAttribute]
	public string itemTitle2;

	[XmlAttribute]
	public string itemIcon3;

	[XmlAttribute]
	public string itemName3;

	[XmlAttribute]
	public string itemTitle3;

	[XmlAttribute]
	public string waitForButtonStr;
}
