/*
 * Animates a water material's wave offsets every frame and gives each camera that renders the
 * object a command buffer, which copies the screen after opaque rendering into a global texture.
 * Buffers are kept per camera in a dictionary and are taken off every camera whenever the
 * component is enabled, disabled, or renders while inactive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class WaterRefract : MonoBehaviour
{
	private Camera m_Cam;

	private Dictionary<Camera, CommandBuffer> m_Cameras = new Dictionary<Camera, CommandBuffer>();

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
		// Offsets grow slowly with level time and are wrapped by IEEERemainder into -0.5..0.5: a
		// speed times scale of 140 at 100 seconds gives 0.7, which is stored as -0.3.
		double offsetTime = 0.001 * Time.timeSinceLevelLoad / 20.0;
		Vector4 waveOffset = new Vector4((float)Math.IEEERemainder(waveSpeed.x * waveScale.x * offsetTime, 1.0), (float)Math.IEEERemainder(waveSpeed.y * waveScale.y * offsetTime, 1.0), (float)Math.IEEERemainder(waveSpeed.z * waveScale.z * offsetTime, 1.0), (float)Math.IEEERemainder(waveSpeed.w * waveScale.w * offsetTime, 1.0));
		sharedMaterial.SetVector("_WaveOffset", waveOffset);
	}

	private void Cleanup()
	{
		foreach (KeyValuePair<Camera, CommandBuffer> camera in m_Cameras)
		{
			// Destroyed cameras are skipped, but the whole map is cleared either way.
			if ((bool)camera.Key)
			{
				camera.Key.RemoveCommandBuffer(CameraEvent.AfterForwardOpaque, camera.Value);
			}
		}
		m_Cameras.Clear();
	}

	public void OnEnable()
	{
		Cleanup();
	}

	public void OnDisable()
	{
		Cleanup();
	}

	public void OnWillRenderObject()
	{
		bool active = base.gameObject.activeInHierarchy && base.enabled;
		if (!active)
		{
			Cleanup();
			return;
		}
		Camera current = Camera.current;
		// Each camera gets its buffer only once; later frames keep the one already attached.
		if ((bool)current && !m_Cameras.ContainsKey(current))
		{
			CommandBuffer commandBuffer = new CommandBuffer();
			commandBuffer.name = "Grab Screen";
			m_Cameras[current] = commandBuffer;
			int nameID = Shader.PropertyToID("TempTexture");
			// Sizes of -1 take the camera's pixel size; shaders read the copy through
			// _MyGrabTexture.
			commandBuffer.GetTemporaryRT(nameID, -1, -1, 0, FilterMode.Bilinear);
			commandBuffer.Blit(BuiltinRenderTextureType.CurrentActive, nameID);
			commandBuffer.SetGlobalTexture("_MyGrabTexture", nameID);
			current.AddCommandBuffer(CameraEvent.AfterForwardOpaque, commandBuffer);
		}
	}
}
