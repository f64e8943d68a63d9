using System.Xml.Serialization;

/// <summary>
/// Changes the running mission: no rewards, no victory screen, hero arrows on ("1") or off ("0"),
/// autoplay reset.
/// </summary>
public class TutorialCommand_ModifyMission : TutorialCommandBase
{
	/// <summary>
	/// Applies only to this mission file; empty means any.
	/// </summary>
	[XmlAttribute]
	public string missionID;

	[XmlAttribute]
	public string disableRewardsStr;

	[XmlAttribute]
	public string disableVictoryScreenStr;

	[XmlAttribute]
	public string setHeroArrowVisibilityStr;

	[XmlAttribute]
	public string resetAutoplayStr;
}
