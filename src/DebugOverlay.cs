/*
 * Every 60 frames, fills a label with the debug clock offset and the current client date and time,
 * and hides the label when the offset is zero or negative.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugOverlay : MonoBehaviour
{
	public Text timeOffsetText;

	private int _frameCounter;
	private int TICK_FRAME_DELAY = 60;

	void Update()
	{
		// The counter starts at 0, so the first refresh comes on the 61st frame and later ones
		// every 60 frames.
		if (_frameCounter >= TICK_FRAME_DELAY)
		{
			DateTime clientTime = ClientTime.CurrentTime();
			_frameCounter = 0;

			bool overlayActive = false;

			timeOffsetText.text = string.Empty;

			int offsetSeconds = ClientTime.DEBUG_GetOffsetSeconds();
			if (offsetSeconds > 0)
			{
				timeOffsetText.text += "debug time offset\n+" + TimeSpan.FromSeconds(offsetSeconds)
					+ "\n" + clientTime.ToLongDateString() + "\n" + clientTime.ToLongTimeString() + "\n";
				overlayActive = true;
			}

			timeOffsetText.NullSafeSetActive(overlayActive);
		}
		_frameCounter++;
	}
}
