using System.Collections.Generic;

/// <summary>
/// An action camera script: its events run one after another, each until it reports done, and
/// the sequence is complete once the last one is.
/// </summary>
public class CameraSequence
{
	public List<CameraSequenceEvent> events = new List<CameraSequenceEvent>();
	public bool complete = false;

	int _current = 0;
	bool _currentStarted = false;

	public void tick(float amt, ActionCameraManager manager)
	{
		while (!complete)
		{
			if (_current >= events.Count)
			{
				complete = true;
				return;
			}

			CameraSequenceEvent evt = events[_current];
			if (!_currentStarted)
			{
				_currentStarted = true;
				evt.begin(this, manager);
			}

			if (!evt.tick(amt, manager))
			{
				return;
			}

			// A finished event hands over at once, so steps that take no time all run in the
			// same tick.
			amt = 0f;
			_current++;
			_currentStarted = false;
		}
	}

	public void handleCameraEvent(CameraAnimationEventFired evt)
	{
		if (_currentStarted && _current < events.Count)
		{
			events[_current].handleEvent(evt.evt);
		}
	}

	public void handleAnimationEvent(AnimationEventFired evt)
	{
		if (_currentStarted && _current < events.Count)
		{
			events[_current].handleEvent(evt.evt);
		}
	}
}
