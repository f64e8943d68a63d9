/// <summary>
/// Switches the action camera off, back to the main camera.
/// </summary>
public class CameraSequenceEvent_RevertToMainCam : CameraSequenceEvent
{
	public override bool tick(float amt, ActionCameraManager manager)
	{
		manager.deactivateCamera();
		return true;
	}
}
