using UnityEngine;

/// <summary>
/// Eases the game's time scale to timeScale over time seconds (at once when time is 0).
/// </summary>
public class CameraSequenceEvent_DilateTime : CameraSequenceEvent
{
	float timeScale;
	float time;

	float _from;
	float _elapsed;

	public CameraSequenceEvent_DilateTime(float timeScale, float time)
	{
		this.timeScale = timeScale;
		this.time = time;
	}

	public override void begin(CameraSequence sequence, ActionCameraManager manager)
	{
		_from = Time.timeScale;
		_elapsed = 0f;
	}

	public override bool tick(float amt, ActionCameraManager manager)
	{
		_elapsed += amt;
		if (time <= 0f || _elapsed >= time)
		{
			Time.timeScale = timeScale;
			return true;
		}
		Time.timeScale = Mathf.Lerp(_from, timeScale, _elapsed / time);
		return false;
	}
}
