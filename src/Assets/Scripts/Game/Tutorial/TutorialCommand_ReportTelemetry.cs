using System.Xml.Serialization;

/// <summary>
/// Reports that the script reached this point, under the script's name followed by eventName.
/// </summary>
public class TutorialCommand_ReportTelemetry : TutorialCommandBase
{
	[XmlAttribute]
	public string eventName;
}
