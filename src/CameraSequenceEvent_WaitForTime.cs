/// <summary>
/// Waits the given number of seconds.
/// </summary>
public class CameraSequenceEvent_WaitForTime : CameraSequenceEvent
{
	float time;

	float _elapsed;

	public CameraSequenceEvent_WaitForTime(float time)
	{
		this.time = time;
	}

	public override void begin(CameraSequence sequence, ActionCameraManager manager)
	{
		_elapsed = 0f;
	}

	public override bool tick(float amt, ActionCameraManager manager)
	{
		_elapsed += amt;
		// A step reached by a same-tick handover first ticks with amt 0, so a time of 0 or less
		// ends at once.
		return _elapsed >= time;
	}
}
