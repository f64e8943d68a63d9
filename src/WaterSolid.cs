/*
 * Animates a water material's wave offset from elapsed level time, writing the shared material so
 * every renderer using it moves in step.
 */
using System;
using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the waves also move in the editor.
/// </summary>
[ExecuteInEditMode]
public class WaterSolid : MonoBehaviour
{
	/// <summary>
	/// Same wave offset update as WaterRefract, without the screen grab; offsets stay in [-0.5,
	/// 0.5].
	/// </summary>
	private void Update()
	{
		if (!(bool)GetComponent<Renderer>())
		{
			return;
		}
		Material sharedMaterial = GetComponent<Renderer>().sharedMaterial;
		if (!(bool)sharedMaterial)
		{
			return;
		}
		Vector4 waveSpeed = sharedMaterial.GetVector("_WaveSpeed");
		Vector4 waveScale = sharedMaterial.GetVector("_WaveScale");
		// With speed 2 and scale 1, after 100 seconds the offset is 0.001 * 100 / 20 * 2 = 0.01.
		double offsetTime = 0.001 * Time.timeSinceLevelLoad / 20.0;
		Vector4 waveOffset = new Vector4((float)Math.IEEERemainder(waveSpeed.x * waveScale.x * offsetTime, 1.0), (float)Math.IEEERemainder(waveSpeed.y * waveScale.y * offsetTime, 1.0), (float)Math.IEEERemainder(waveSpeed.z * waveScale.z * offsetTime, 1.0), (float)Math.IEEERemainder(waveSpeed.w * waveScale.w * offsetTime, 1.0));
		sharedMaterial.SetVector("_WaveOffset", waveOffset);
	}
}
