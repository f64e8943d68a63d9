using System.Xml.Serialization;

/// <summary>
/// Moves the camera to an object found by name; the offscreen variant moves only when the object is
/// well away from the camera.
/// </summary>
public class TutorialCommand_ModifyCamera : TutorialCommandBase
{
	[XmlAttribute]
	public string focusObjectID;

	[XmlAttribute]
	public string focusOffscreenObjectID;
}
