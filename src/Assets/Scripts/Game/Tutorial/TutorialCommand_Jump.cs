using System.Xml.Serialization;

/// <summary>
/// Goes to the first later Label step with the same label. The first condition that is set decides:
/// the jump happens only when it holds. With no condition set the jump always happens.
/// </summary>
public class TutorialCommand_Jump : TutorialCommandBase
{
	[XmlAttribute]
	public string label;

	[XmlAttribute]
	public string ifBuildingBuiltID;

	[XmlAttribute]
	public string ifHasHeroID;

	[XmlAttribute]
	public string ifExploringRegionID;

	[XmlAttribute]
	public string ifUsedFreeRenameStr;

	[XmlAttribute]
	public string ifQuestActiveKey;

	[XmlAttribute]
	public string ifQuestInactiveKey;

	/// <summary>
	/// "storyRegionKey:nodeKey".
	/// </summary>
	[XmlAttribute]
	public string ifStoryNodeUnlockedStr;

	/// <summary>
	/// Limits the slot checks to the hero with this base key.
	/// </summary>
	[XmlAttribute]
	public string forHeroID;

	[XmlAttribute]
	public string ifSlotEquippedSlot;

	[XmlAttribute]
	public string ifSlotUpgradedSlot;

	/// <summary>
	/// Exact hero count to match; negative means not set.
	/// </summary>
	[XmlAttribute]
	public int ifHeroCount = -1;

	/// <summary>
	/// Exact epic core count to match; 0 means not set.
	/// </summary>
	[XmlAttribute]
	public int ifEpicCoreCount;
}
