using System.Xml.Serialization;

/// <summary>
/// Changes the world map and store for the tutorial: map unlock notices, the store page, category
/// and offer to wait for, the story region list position, and closing the story region view.
/// </summary>
public class TutorialCommand_ModifyWorldMap : TutorialCommandBase
{
	/// <summary>
	/// "true" or "false".
	/// </summary>
	[XmlAttribute]
	public string disableMapUnlockNotifs;

	[XmlAttribute]
	public string setShopKey;

	[XmlAttribute]
	public string setShopCategory;

	[XmlAttribute]
	public string setShopOfferWatch;

	[XmlAttribute]
	public string setStoryRegionScrollIndexStr;

	[XmlAttribute]
	public string hideStoryRegionDialogStr;
}
