using System.Xml.Serialization;

/// <summary>
/// Holds the script until any one of the conditions that are set is met: a time, a screen opening
/// or closing, counts of combat events, a summon, upgrade, fusion, equip or purchase, a code
/// signal, a region showing up, the load screen going away, or another script ending. It can also
/// block taps while it waits.
/// </summary>
public class TutorialCommand_Wait : TutorialCommandBase
{
	[XmlAttribute]
	public float duration;

	[XmlAttribute]
	public string panelOpenID;

	[XmlAttribute]
	public string panelOpenAnywhereID;

	[XmlAttribute]
	public string panelCloseID;

	[XmlAttribute]
	public int deathCountTarget;

	/// <summary>
	/// Comma-separated enemy spawner indexes whose deaths count.
	/// </summary>
	[XmlAttribute]
	public string deathSpawnerStr = string.Empty;

	[XmlAttribute]
	public int enemyAttackTarget;

	[XmlAttribute]
	public int playerAttackTarget;

	[XmlAttribute]
	public int startStageTarget;

	[XmlAttribute]
	public int winStageTarget;

	[XmlAttribute]
	public int selectedCharactersTarget;

	/// <summary>
	/// Hero key to wait for, or "any".
	/// </summary>
	[XmlAttribute]
	public string summonHeroID;

	/// <summary>
	/// Building key to wait for, or "any".
	/// </summary>
	[XmlAttribute]
	public string upgradeBuildingID;

	[XmlAttribute]
	public string fusionCompleteStr;

	[XmlAttribute]
	public string itemEquippedStr;

	[XmlAttribute]
	public string itemUpgradedStr;

	[XmlAttribute]
	public string waitForStoreTransaction;

	[XmlAttribute]
	public string waitForStoreOfferID;

	[XmlAttribute]
	public string codeSignal;

	[XmlAttribute]
	public string regionKey;

	[XmlAttribute]
	public string loadingScreenArg;

	[XmlAttribute]
	public string tutorialBaseFilename;

	[XmlAttribute]
	public string showInputShieldStr;

	[XmlAttribute]
	public string showInputShieldClearStr;

	[XmlAttribute]
	public string ignoreCharacterInputStr;

	[XmlIgnore]
	public int enemyDeathCounter;

	[XmlIgnore]
	public int enemyAttackCounter;

	[XmlIgnore]
	public int playerAttackCounter;

	[XmlIgnore]
	public int stageStartCounter;

	[XmlIgnore]
	public int stageWinCounter;

	[XmlIgnore]
	public int selectedCharactersCounter;

	[XmlIgnore]
	public int heroSummonCounter;

	[XmlIgnore]
	public int buildingUpgradeCounter;

	[XmlIgnore]
	public int fusionCounter;

	[XmlIgnore]
	public int itemEquippedCounter;

	[XmlIgnore]
	public int itemUpgradedCounter;

	[XmlIgnore]
	public int storeTransactionCounter;

	[XmlIgnore]
	public int codeSignalCounter;

	public override bool IsBlocking()
	{
		return true;
	}
}
