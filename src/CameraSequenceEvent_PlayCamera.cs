/// <summary>
/// Switches to the action camera with the given ident where it stands.
/// </summary>
public class CameraSequenceEvent_PlayCamera : CameraSequenceEvent
{
	string ident;

	public CameraSequenceEvent_PlayCamera(string ident)
	{
		this.ident = ident;
	}

	public override bool tick(float amt, ActionCameraManager manager)
	{
		manager.activateCamera(ident);
		return true;
	}
}
