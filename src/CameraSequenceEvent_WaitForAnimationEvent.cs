/// <summary>
/// Waits for the named animation or camera event, at most VisualScriptController.EVENT_TIMEOUT
/// seconds.
/// </summary>
public class CameraSequenceEvent_WaitForAnimationEvent : CameraSequenceEvent
{
	string eventName;

	bool _received;
	float _elapsed;

	public CameraSequenceEvent_WaitForAnimationEvent(string eventName)
	{
		this.eventName = eventName;
	}

	public override void begin(CameraSequence sequence, ActionCameraManager manager)
	{
		// CameraSequence calls begin each time this step starts, so an event caught on an earlier
		// run cannot end this one.
		_received = false;
		_elapsed = 0f;
	}

	public override void handleEvent(string evt)
	{
		if (evt == eventName)
		{
			_received = true;
		}
	}

	public override bool tick(float amt, ActionCameraManager manager)
	{
		_elapsed += amt;
		// On timeout the step still ends, so the sequence moves on instead of stalling. Once the
		// event has arrived, the step returns true without the warning.
		if (!_received && _elapsed >= VisualScriptController.EVENT_TIMEOUT)
		{
			RxLog.Warning("camera sequence timed out waiting for " + eventName, RxLog.ReportingMethod.LocalOnly);
			return true;
		}
		return _received;
	}
}
