using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the frames drawn each second while enabled. The debug menu switches every counter on or
/// off at once through SetFPSCountersEnabled.
/// </summary>
public class FPSCounter : MonoBehaviour
{
	private const float kUpdateInterval = 1f;

	private static bool s_enabled = true;
	private static readonly List<FPSCounter> s_counters = new List<FPSCounter>();

	private int _frames;
	private float _intervalStart;

	/// <summary>
	/// Frames per second over the last full second.
	/// </summary>
	public float FramesPerSecond { get; private set; }

	public static void SetFPSCountersEnabled(bool enabled)
	{
		s_enabled = enabled;
		foreach (FPSCounter counter in s_counters)
		{
			counter.enabled = enabled;
		}
	}

	private void Awake()
	{
		s_counters.Add(this);
		enabled = s_enabled;
	}

	private void OnDestroy()
	{
		s_counters.Remove(this);
	}

	private void OnEnable()
	{
		_frames = 0;
		_intervalStart = Time.unscaledTime;
	}

	private void Update()
	{
		_frames++;
		float elapsed = Time.unscaledTime - _intervalStart;
		if (elapsed >= kUpdateInterval)
		{
			FramesPerSecond = _frames / elapsed;
			_frames = 0;
			_intervalStart = Time.unscaledTime;
		}
	}
}
