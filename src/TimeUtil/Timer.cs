/*
 * Component that fires its callbacks once after a delay measured with WaitForSeconds. It can be
 * stopped, restarted or reset, and can clear its callbacks or remove itself after firing.
 * CreateTimer only attaches and configures a timer, while StartTimer also starts it. The two
 * differ in their self-destruct defaults.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TimeUtil
{
	public class Timer : MonoBehaviour 
	{
		public event Action callback
		{
			add{m_fireCallback += value;}
			remove{m_fireCallback -= value;}
		}

		public bool m_clearCallbacksAfterFire = true;
		public bool m_selfDestructAfterFire = true;
	
		/// <summary>
		/// Negative infinity marks "no time set". StartCountdown refuses to run until a finite time
		/// is given.
		/// </summary>
		private float m_time = float.NegativeInfinity;
		private bool m_scheduled = false;

		public static Timer CreateTimer(GameObject owner, Action callback, float time, bool autoDestruct = false)
		{
			Timer timer = owner.AddComponent<Timer>();
			timer.m_fireCallback += callback;
			timer.m_time = time;
			timer.m_selfDestructAfterFire = autoDestruct;
			return timer;
		}

		public static Timer StartTimer(GameObject owner, Action callback, float time, bool autoDestroy = true)
		{
			var timer = CreateTimer(owner, callback, time, autoDestroy);
			timer.StartCountdown(time);
			return timer;
		}

		public void StartCountdown(float time)
		{
			m_time = time;
			StartCountdown();
		}

		public void StartCountdown()
		{
			// Starting needs at least one callback, no countdown already running, and a finite
			// time. Otherwise it returns without starting.
			if(!PowerDebug.Verify(m_fireCallback != null && !m_scheduled && !float.IsInfinity(m_time)))
				return;

			m_scheduled = true;
			// Started by name so that StopCountdown can stop it by the same name.
			StartCoroutine("StartCountDown");
		}


		/// <summary>
		/// Stops any running countdown and starts again from the full time.
		/// </summary>
		public void ResetCountdown()
		{
			if(m_scheduled)
				StopCountdown();
			StartCountdown();
		}

		public void StopCountdown()
		{ 
			if(m_scheduled)
			{
				m_scheduled = false;
				StopCoroutine("StartCountDown");
			}
		}

		private IEnumerator StartCountDown()
		{
			// Waits in scaled game time; m_scheduled is cleared before firing so a callback can
			// restart the timer.
			yield return new WaitForSeconds(m_time);
			m_scheduled = false;
			if(PowerDebug.Verify(m_fireCallback != null))
			{
				m_fireCallback(); /* Fire Callback */
				if(m_clearCallbacksAfterFire)
					m_fireCallback = null; /* Set callback action to null */
				// Destroys only this component, not the owning GameObject.
				if(m_selfDestructAfterFire)
					Destroy(this);
			}
		}

		private void OnDestroy()
		{
			StopCountdown();
		}

		private event Action m_fireCallback;
	}
}
