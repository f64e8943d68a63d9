using System.Xml.Serialization;

/// <summary>
/// Points at combat characters, picked by characterID or else by the spawner indexes in
/// entitySpawnerStr, with an arrow, a tooltip and a spotlight. It holds the script until a
/// highlighted character or the tooltip button is tapped, as hideCondition says.
/// </summary>
public class TutorialCommand_HighlightEntity : TutorialCommandBase
{
	/// <summary>
	/// ElementClick ends the step when the highlighted target is tapped; SelectButton ends it when
	/// the tooltip's button is tapped. Both highlight commands have an enum of this name, so each
	/// gets its own XML type name.
	/// </summary>
	[XmlType("HighlightEntityHideConditionType")]
	public enum HideConditionType
	{
		ElementClick,
		SelectButton
	}

	/// <summary>
	/// Base hero key of the character to highlight; it wins over entitySpawnerStr.
	/// </summary>
	[XmlAttribute]
	public string characterID;

	[XmlAttribute]
	public EntityTeamType entityTeam;

	/// <summary>
	/// Comma-separated spawner indexes; empty means spawner 1.
	/// </summary>
	[XmlAttribute]
	public string entitySpawnerStr = string.Empty;

	[XmlAttribute]
	public string tooltipTextID;

	[XmlAttribute]
	public string buttonTextID;

	[XmlAttribute]
	public float duration;

	[XmlAttribute]
	public HideConditionType hideCondition;

	[XmlAttribute]
	public bool showArrow;

	[XmlAttribute]
	public Placement arrowPlacement;

	/// <summary>
	/// Offset as "x,y".
	/// </summary>
	[XmlAttribute]
	public string tooltipOffsetStr;

	[XmlAttribute]
	public Placement tooltipPlacement;

	[XmlAttribute]
	public bool showSpotlight;

	/// <summary>
	/// Offset as "x,y".
	/// </summary>
	[XmlAttribute]
	public string spotlightOffsetStr;

	public override bool IsBlocking()
	{
		return true;
	}
}
