// Stand-in of the Unity engine: UnityEvent and UnityAction. Runtime listeners, and the persistent calls a view
// sets up as the editor does (a method of an object of the view; see Resources.cs), called first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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
		[NonSerialized] internal readonly List<PersistentCall> m_persistentCalls = new List<PersistentCall>();

		public void RemoveAllListeners() { m_listeners.Clear(); }
		public int GetPersistentEventCount() { return m_persistentCalls.Count; }
		public string GetPersistentMethodName(int index) { return m_persistentCalls[index].methodName; }
		public void SetPersistentListenerState(int index, UnityEventCallState state) { m_persistentCalls[index].state = state; }

		protected void AddDelegate(Delegate d) { if (d != null) m_listeners.Add(d); }
		protected void RemoveDelegate(Delegate d) { m_listeners.Remove(d); }

		/// <summary>
		/// Calls the persistent calls that are on, then every listener, in the order added; a listener added or
		/// removed meanwhile counts from the next call.
		/// </summary>
		protected void InvokeAll(Action<Delegate> call, params object[] args)
		{
			foreach (PersistentCall p in m_persistentCalls.ToArray()) p.Invoke(args);
			foreach (Delegate d in m_listeners.ToArray()) call(d);
		}
	}

	/// <summary>A call set up in the editor: a public method of an object, taking no arguments or the event's.</summary>
	internal sealed class PersistentCall
	{
		internal Object target;
		internal string methodName;
		internal UnityEventCallState state = UnityEventCallState.RuntimeOnly;

		internal void Invoke(object[] args)
		{
			if (state == UnityEventCallState.Off || target == null) return;
			MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.Where(m => m.Name == methodName)
				.OrderByDescending(m => m.GetParameters().Length)
				.FirstOrDefault(m => m.GetParameters().Length == 0 || m.GetParameters().Length == args.Length);
			if (method == null) throw new MissingMethodException(target.GetType().Name, methodName);
			method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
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
		public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0), arg0); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(d => ((UnityAction<T0, T1>)d)(arg0, arg1), arg0, arg1); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(d => ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2), arg0, arg1, arg2); }
	}
}
