/// <summary>
/// One step of a camera sequence; tick returns true once the step is done.
/// </summary>
public abstract class CameraSequenceEvent
{
	public virtual void begin(CameraSequence sequence, ActionCameraManager manager)
	{
	}

	public abstract bool tick(float amt, ActionCameraManager manager);

	/// <summary>
	/// Animation and camera events reach the step that is running.
	/// </summary>
	public virtual void handleEvent(string evt)
	{
	}
}
