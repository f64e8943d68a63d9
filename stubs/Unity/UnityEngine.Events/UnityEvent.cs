// Stand-in of the Unity engine: UnityEvent and UnityAction. Runtime listeners, and the persistent calls a view
// wires as the editor does (a target object and its method), which Instantiate copies onto the copied targets.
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
		[SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		public void RemoveAllListeners() { m_listeners.Clear(); }
		public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
		public string GetPersistentMethodName(int index) { return m_PersistentCalls[index].methodName; }
		public void SetPersistentListenerState(int index, UnityEventCallState state) { m_PersistentCalls[index].callState = state; }

		protected void AddDelegate(Delegate d) { if (d != null) m_listeners.Add(d); }
		protected void RemoveDelegate(Delegate d) { m_listeners.Remove(d); }

		/// <summary>
		/// Calls the persistent calls, then every listener in the order added; a listener added or removed meanwhile
		/// counts from the next call.
		/// </summary>
		protected void InvokeAll(Action<Delegate> call, params object[] args)
		{
			foreach (PersistentCall p in m_PersistentCalls.ToArray()) p.Invoke(args);
			foreach (Delegate d in m_listeners.ToArray()) call(d);
		}
	}

	/// <summary>
	/// A call wired in a view: a method of the target, given the view's argument if it names one, else the event's
	/// arguments if the method takes them, else nothing.
	/// </summary>
	[Serializable]
	internal class PersistentCall
	{
		public Object target;
		public string methodName;
		public bool hasArgument;
		public Object objectArgument;
		public string argument;
		public UnityEventCallState callState = UnityEventCallState.RuntimeOnly;

		internal void Invoke(object[] args)
		{
			if (callState == UnityEventCallState.Off || target == null) return;
			MethodInfo[] methods = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name == methodName).ToArray();
			MethodInfo method;
			object[] values;
			if (hasArgument)
			{
				method = methods.First(m => m.GetParameters().Length == 1);
				Type p = method.GetParameters()[0].ParameterType;
				values = new[] { !ReferenceEquals(objectArgument, null) ? objectArgument : ConvertArgument(p, argument) };
				// A view's object given for a component argument stands for its component of that type, as the editor picks it.
				if (objectArgument is GameObject && typeof(Component).IsAssignableFrom(p)) values[0] = ((GameObject)objectArgument).GetComponent(p);
			}
			else
			{
				method = methods.FirstOrDefault(m => Accepts(m.GetParameters(), args)) ?? methods.First(m => m.GetParameters().Length == 0);
				values = method.GetParameters().Length == 0 ? new object[0] : args;
			}
			try
			{
				method.Invoke(target, values);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
			}
		}

		static bool Accepts(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length == 0 || parameters.Length != args.Length) return false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i])) return false;
			}
			return true;
		}

		static object ConvertArgument(Type t, string value)
		{
			if (t == typeof(string)) return value;
			if (t.IsEnum) return Enum.Parse(t, value, true);
			if (t == typeof(bool)) return bool.Parse(value);
			return System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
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
