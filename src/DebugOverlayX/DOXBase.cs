/*
 * Overlay component driven by assignable callbacks: Init runs OnInitialize and destruction runs
 * OnDestruct. Each frame ConditionalAction runs only when Condition returns true, with false given
 * to SafeInvoke as the fallback for Condition.
 */
using UnityEngine;
using System;

namespace DebugOverlayX
{
	public abstract class DOXBase : MonoBehaviour
	{
		public Action OnInitialize;
		public Action OnDestruct;

		public Action ConditionalAction;
		public Func<bool> Condition;

		public virtual void Init()
		{
			OnInitialize.SafeInvoke();
		}

		public virtual void OnDestroy()
		{
			OnDestruct.SafeInvoke();
		}

		public virtual void Update()
		{
			if (Condition.SafeInvoke<bool>(false))
			{
				ConditionalAction.SafeInvoke();
			}
		}
	}
}
