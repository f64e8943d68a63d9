// Stand-in of the Unity engine: UnityEvent and UnityAction. Only runtime listeners: views carry no persistent calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal readonly List<Delegate> m_listeners = new List<Delegate>();

		public void RemoveAllListeners() { m_listeners.Clear(); }
		public int GetPersistentEventCount() { return 0; }
		public string GetPersistentMethodName(int index) { return null; }
		public void SetPersistentListenerState(int index, UnityEventCallState state) { }

		protected void AddDelegate(Delegate d) { if (d != null) m_listeners.Add(d); }
		protected void RemoveDelegate(Delegate d) { m_listeners.Remove(d); }

		/// <summary>Calls every listener, in the order added; a listener added or removed meanwhile counts from the next call.</summary>
		protected void InvokeAll(Action<Delegate> call)
		{
			foreach (Delegate d in m_listeners.ToArray()) call(d);
		}
	}

	public enum UnityEventCallState
	{
		Off,
		EditorAndRuntime,
		RuntimeOnly
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddDelegate(call); }
		public void RemoveListener(UnityAction call) { RemoveDelegate(call); }
		public void Invoke() { InvokeAll(d => ((UnityAction)d)()); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(d => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(d => ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2)); }
	}
}
