using System.Xml.Serialization;

/// <summary>
/// Resumes the combat that is showing, with autoplay turned on when autoplayStr is set.
/// </summary>
public class TutorialCommand_UnpauseCombat : TutorialCommandBase
{
	[XmlAttribute]
	public string autoplayStr;
}
