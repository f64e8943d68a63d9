using UnityEngine;
using System.Collections;

/** The LightDimmer component is instantiated on a top-level lighting rig for an environment or dungeon, but that behavior
 *  isn't something we can apply to all our environments (particularly old ones that we don't want to spend time debugging).
 *  This script is a lighter weight version of that same behavior that can be applied without the requirements of the 
 *  larger LightDimming process being used (sibling light names, etc).  It simply searches for the first available
 *  light node and dims it up and down using DimLightEvents.  This is best used by adding it as a top-level node to a small environment.*/
public class LightDimmerAdapter : MonoBehaviour
{
	public bool reactToDimming = true;
	public float dimIntensity;
	
	private Light		targetLight;
	private float		defaultIntensity = 1.0f;
	
	private Coroutine	currentRoutine;
	
	void Awake()
	{
		targetLight = GetComponentInChildren<Light>();
		// The intensity at Awake is the level restored after dimming.
		defaultIntensity = targetLight.intensity;

		EventManager.addListener<DimLightsEvent>(OnDimLightsEvent);
	}
	
	void OnDestroy()
	{
		EventManager.removeListener<DimLightsEvent>(OnDimLightsEvent);
	}
	
	private void OnDimLightsEvent(DimLightsEvent evt) {
		if(!reactToDimming)
			return;
		
		// A running fade is stopped first so two routines never drive the light at once; the new
		// one starts from the full range, not the current level.
		if(currentRoutine != null) {
			StopCoroutine(currentRoutine);
			currentRoutine = null;
		}
		
		if(evt.dim) {
			currentRoutine = StartCoroutine(fade());
		} else
			currentRoutine = StartCoroutine(unfade());
	}
	
	private const float Fade_Out_Time = 0.15f;
	private const float Fade_In_Time = 0.15f;
	
	IEnumerator fade()
	{
		float startTime = Time.time;
		while(targetLight.intensity > dimIntensity) {
			// Linear over 0.15 s: halfway through, intensity is midway between default and dim. If
			// dimIntensity is at or above the current intensity, the loop never runs.
			targetLight.intensity = dimIntensity + ((defaultIntensity - dimIntensity) * (1f - ((Time.time - startTime) / Fade_Out_Time)));
			yield return new WaitForEndOfFrame();
		}
		targetLight.intensity = dimIntensity;
	}
	
	IEnumerator unfade()
	{
		float startTime = Time.time;
		while(targetLight.intensity < defaultIntensity) {
			// Starts from dimIntensity no matter where the light currently is, so an interrupted
			// dim can jump down before rising.
			targetLight.intensity = dimIntensity + ((defaultIntensity - dimIntensity) * (((Time.time - startTime) / Fade_In_Time)));
			yield return new WaitForEndOfFrame();
		}
		targetLight.intensity = defaultIntensity;
	}
}
