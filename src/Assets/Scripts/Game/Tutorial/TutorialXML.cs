/*
 * Describes the shape of one tutorial script file so that XmlSerializer can turn it into a typed
 * list of commands. The serializer reads the tutorial root, finds its commands element, and builds
 * one command object per child element in document order. That order is the order the script runs,
 * and the order in which Jump searches for later labels. Each command's XmlAttribute fields are
 * filled from the element's attributes, while its XmlIgnore fields, such as the Wait counters,
 * start at their defaults on every load.
 */
using System.Xml.Serialization;

/// <summary>
/// Root type for one tutorial script read by XmlSerializer: the commands the tutorial manager
/// runs in order. The element name of each command picks its TutorialCommand_* type (the type's
/// suffix in lower case); an element name not listed here is skipped.
/// </summary>
[XmlRoot("tutorial")]
public class TutorialXML
{
	/// <summary>
	/// A new command type is read only once it has its own XmlArrayItem line here. Element names
	/// are matched case-sensitively, so script files must use these lower-case names exactly. The
	/// array is typed as the base class, so callers tell commands apart by their runtime type. The
	/// property needs a public getter and setter for XmlSerializer to fill it.
	/// </summary>
	[XmlArray(ElementName = "commands")]
	[XmlArrayItem("completeclientquest", typeof(TutorialCommand_CompleteClientQuest))]
	[XmlArrayItem("controlmissionexit", typeof(TutorialCommand_ControlMissionExit))]
	[XmlArrayItem("debugendscript", typeof(TutorialCommand_DebugEndScript))]
	[XmlArrayItem("exitmission", typeof(TutorialCommand_ExitMission))]
	[XmlArrayItem("hidecharacter", typeof(TutorialCommand_HideCharacter))]
	[XmlArrayItem("hideuielement", typeof(TutorialCommand_HideUIElement))]
	[XmlArrayItem("highlightentity", typeof(TutorialCommand_HighlightEntity))]
	[XmlArrayItem("highlightuielement", typeof(TutorialCommand_HighlightUIElement))]
	[XmlArrayItem("jump", typeof(TutorialCommand_Jump))]
	[XmlArrayItem("label", typeof(TutorialCommand_Label))]
	[XmlArrayItem("launchnodemission", typeof(TutorialCommand_LaunchNodeMission))]
	[XmlArrayItem("modifycamera", typeof(TutorialCommand_ModifyCamera))]
	[XmlArrayItem("modifycharacter", typeof(TutorialCommand_ModifyCharacter))]
	[XmlArrayItem("modifycharacterchooser", typeof(TutorialCommand_ModifyCharacterChooser))]
	[XmlArrayItem("modifymission", typeof(TutorialCommand_ModifyMission))]
	[XmlArrayItem("modifymissionlaunch", typeof(TutorialCommand_ModifyMissionLaunch))]
	[XmlArrayItem("modifysummon", typeof(TutorialCommand_ModifySummon))]
	[XmlArrayItem("modifyworldmap", typeof(TutorialCommand_ModifyWorldMap))]
	[XmlArrayItem("pausecombat", typeof(TutorialCommand_PauseCombat))]
	[XmlArrayItem("playanimation", typeof(TutorialCommand_PlayAnimation))]
	[XmlArrayItem("playcamerasequence", typeof(TutorialCommand_PlayCameraSequence))]
	[XmlArrayItem("playdialogsequence", typeof(TutorialCommand_PlayDialogSequence))]
	[XmlArrayItem("playtutorial", typeof(TutorialCommand_PlayTutorial))]
	[XmlArrayItem("reporttelemetry", typeof(TutorialCommand_ReportTelemetry))]
	[XmlArrayItem("requestinventorychange", typeof(TutorialCommand_RequestInventoryChange))]
	[XmlArrayItem("setmissionvisualizerflag", typeof(TutorialCommand_SetMissionVisualizerFlag))]
	[XmlArrayItem("showfakerewards", typeof(TutorialCommand_ShowFakeRewards))]
	[XmlArrayItem("showquestinfo", typeof(TutorialCommand_ShowQuestInfo))]
	[XmlArrayItem("showstoryunlock", typeof(TutorialCommand_ShowStoryUnlock))]
	[XmlArrayItem("showtooltip", typeof(TutorialCommand_ShowTooltip))]
	[XmlArrayItem("showuielement", typeof(TutorialCommand_ShowUIElement))]
	[XmlArrayItem("tutorialquestcheckpoint", typeof(TutorialCommand_TutorialQuestCheckpoint))]
	[XmlArrayItem("unpausecombat", typeof(TutorialCommand_UnpauseCombat))]
	[XmlArrayItem("wait", typeof(TutorialCommand_Wait))]
	public TutorialCommandBase[] commands { get; set; }
}
