using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Spotlights a UI element found by name, with an optional arrow and tooltip, and holds the script
/// until the element or the tooltip button is tapped (as hideCondition says) or duration runs out.
/// A tapped element is answered by a clone laid over the overlay, which passes the tap on to the
/// original.
/// </summary>
public class TutorialCommand_HighlightUIElement : TutorialCommandBase
{
	/// <summary>
	/// ElementClick ends the step when the highlighted target is tapped; SelectButton ends it when
	/// the tooltip's button is tapped. Both highlight commands have an enum of this name, so each
	/// gets its own XML type name.
	/// </summary>
	[XmlType("HighlightUIElementHideConditionType")]
	public enum HideConditionType
	{
		ElementClick,
		SelectButton
	}

	/// <summary>
	/// Name of the element; a prefix match unless exactMatchStr is set.
	/// </summary>
	[XmlAttribute]
	public string elementID;

	/// <summary>
	/// Searches only under the element of this exact name.
	/// </summary>
	[XmlAttribute]
	public string fromRootElementID;

	/// <summary>
	/// Searches first in the billboard of the combat hero with this base key.
	/// </summary>
	[XmlAttribute]
	public string billboardforhero;

	/// <summary>
	/// Takes only a match showing the hero with this base key.
	/// </summary>
	[XmlAttribute]
	public string forHeroKey;

	[XmlAttribute]
	public string exactMatchStr;

	/// <summary>
	/// Set to skip the step when the element is missing, instead of waiting for it.
	/// </summary>
	[XmlAttribute]
	public string skipIfNoElementStr;

	[XmlAttribute]
	public string allowCharacterTapsStr;

	/// <summary>
	/// Set to hide the original element while the step runs.
	/// </summary>
	[XmlAttribute]
	public string hideTargetStr;

	/// <summary>
	/// Set to follow the element while it moves.
	/// </summary>
	[XmlAttribute]
	public string trackPositionStr;

	[XmlAttribute]
	public HideConditionType hideCondition;

	[XmlAttribute]
	public float duration;

	[XmlAttribute]
	public bool showSpotlight;

	/// <summary>
	/// Offset as "x,y".
	/// </summary>
	[XmlAttribute]
	public string spotlightOffsetStr;

	[XmlAttribute]
	public bool showArrow;

	[XmlAttribute]
	public Placement arrowPlacement;

	[XmlAttribute]
	public string tooltipTextID;

	[XmlAttribute]
	public string buttonTextID;

	/// <summary>
	/// Offset as "x,y".
	/// </summary>
	[XmlAttribute]
	public string tooltipOffsetStr;

	[XmlAttribute]
	public Placement tooltipPlacement;

	/// <summary>
	/// Where the tracked element was last drawn.
	/// </summary>
	[XmlIgnore]
	public Vector2 curElementPos;

	/// <summary>
	/// Frames left before a late-appearing element is highlighted.
	/// </summary>
	[XmlIgnore]
	public int framesBeforeActivate;

	public override bool IsBlocking()
	{
		return true;
	}
}
