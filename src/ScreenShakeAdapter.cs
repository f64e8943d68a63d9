/*
 * Moves the object it is attached to during a start-up offset and during short shakes. For
 * initialOffsetDuration seconds after Awake, Update eases position and rotation toward worstOffset
 * and worstRotation scaled by percOffRatio. StageTransitionCompleteMessage snaps to that pose,
 * saves it as savedPosition and unlocks shaking. A ScreenShakeMessage sets the duration and
 * intensity. While shake time remains, each frame places the object at savedPosition plus a random
 * offset sized by getShakeVector. Afterwards the object returns exactly to savedPosition.
 */
using UnityEngine;

public class ScreenShakeAdapter : MonoBehaviour
{
	private float time = 0;
	
	private float totalShakeTime = 0.25f;
	
	private float shakeIntensity = 0.5f;
	/// <summary>
	/// Shaking is ignored until the first stage transition sets this.
	/// </summary>
	private bool locked;

	private Vector3 savedPosition = Vector3.zero;
	
	private float initialOffsetDuration = 1.4f;
	private float initialOffsetTime = 0;

	private float baseRatio = 16.0f/9.0f;
	private float worstRatio = 4.0f/3.0f;
	private float ratio = 1;

	private float percOffRatio = 0;
	private Vector3 worstOffset = new Vector3(-2.2f, 0f, -2f);
	private Vector3 worstRotation = new Vector3(0, 1, 0);
	
	void Awake()
	{
		EventManager.addListener<StageTransitionCompleteMessage>(OnStageTransitionCompleteMessage);
		EventManager.addListener<ScreenShakeMessage>(OnScreenShakeMessage);
		ratio = baseRatio;
		// With ratio set to baseRatio just above, this is (16/9 − 16/9)/(16/9 − 4/3) = 0, so every
		// offset and rotation scaled by it is zero.
		percOffRatio = (baseRatio - ratio)/(baseRatio - worstRatio);
		// Start of the intro easing measured by Update.
		initialOffsetTime = Time.time;
	}
	
	void OnDestroy()
	{
		EventManager.removeListener<StageTransitionCompleteMessage>(OnStageTransitionCompleteMessage);
		EventManager.removeListener<ScreenShakeMessage>(OnScreenShakeMessage);
	}
	
	private void OnStageTransitionCompleteMessage(StageTransitionCompleteMessage msg)
	{
		gameObject.transform.localPosition = worstOffset*percOffRatio;
		gameObject.transform.localRotation = Quaternion.Euler(percOffRatio * worstRotation.x, percOffRatio * worstRotation.y, percOffRatio * worstRotation.z);
		// Saved as the rest pose that each shake returns to.
		savedPosition = gameObject.transform.localPosition;
		locked = true;
	}

	private void OnScreenShakeMessage(ScreenShakeMessage msg)
	{
		// time counts down to zero. totalShakeTime is kept so getShakeVector can work out how far
		// through the shake it is.
		time = totalShakeTime = msg.duration;
		shakeIntensity = msg.intensity;
	}
	
	private void Update()
	{		
		// During the intro, Update returns early. Shake time is not used up, so a shake requested
		// then starts after the intro.
		if(Time.time - initialOffsetTime <= initialOffsetDuration)
		{
			float percOff = (Time.time - initialOffsetTime)/initialOffsetDuration;
			gameObject.transform.localPosition = percOff * percOffRatio * worstOffset;
			gameObject.transform.localRotation = Quaternion.Euler(percOffRatio * percOff * worstRotation.x, percOffRatio * percOff * worstRotation.y, percOffRatio * percOff * worstRotation.z);
			return;
		}
		if(!locked)
		{
			return;
		}
		
		if(time > 0)
		{
			// Scaled frame time, so shakes pause with the timescale. Clamping to 0 ends the shake
			// on the next frame.
			time -= Time.deltaTime;
			
			if(time < 0)
			{
				time = 0;
			}

			Vector3 shakeVector = getShakeVector();
			
			gameObject.transform.localPosition = savedPosition + new Vector3(shakeVector.x, shakeVector.y, shakeVector.z);
		}
		else
		{
			// Restore the rest pose once after a shake, without writing it every frame.
			if(gameObject.transform.localPosition != savedPosition)
			{
				gameObject.transform.localPosition = savedPosition;
			}
		}
	}
	
	private Vector3 getShakeVector()
	{
		// perc runs from 1 at the start of the shake to 0 at the end.
		float perc = time/totalShakeTime;
		
		float targetValue;
		// The size rises and falls around the midpoint. With intensity 0.5: perc 1 gives 0, perc
		// 0.75 gives about 0.078, perc 0.5 gives 0.25, and perc 0 gives 0.
		if(perc < 0.5f)
		{
			targetValue = Mathf.SmoothStep(0f, shakeIntensity, perc);
		}
		else
		{
			targetValue = Mathf.SmoothStep(shakeIntensity, 0f, perc);
		}
		
		// A random direction and length within the unit sphere, scaled by the current size.
		return targetValue * Random.insideUnitSphere;
	}
}
