using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work on the main thread. Any thread may hand an action to the Dispatcher; the actions run
/// in the order given, on the main thread, during the next frame's Update. The helper's object is
/// created on the first use of Dispatcher, which must happen on the main thread.
/// </summary>
public class UnityThreadHelper : MonoBehaviour
{
	/// <summary>
	/// The queue of actions waiting for the main thread.
	/// </summary>
	public class MainThreadDispatcher
	{
		private readonly Queue<Action> _actions = new Queue<Action>();

		public void Dispatch(Action action)
		{
			lock (_actions)
			{
				_actions.Enqueue(action);
			}
		}

		/// <summary>
		/// An action queued while the queue is being run waits for the next frame.
		/// </summary>
		internal void RunQueuedActions()
		{
			Action[] toRun;
			lock (_actions)
			{
				if (_actions.Count == 0)
				{
					return;
				}
				toRun = _actions.ToArray();
				_actions.Clear();
			}

			foreach (Action action in toRun)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					RxLog.Error("Exception in an action dispatched to the main thread: " + e, RxLog.ReportingMethod.LocalOnly);
				}
			}
		}
	}

	private static UnityThreadHelper s_instance;
	private readonly MainThreadDispatcher _dispatcher = new MainThreadDispatcher();

	public static MainThreadDispatcher Dispatcher
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("UnityThreadHelper");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<UnityThreadHelper>();
			}
			return s_instance._dispatcher;
		}
	}

	private void Update()
	{
		_dispatcher.RunQueuedActions();
	}
}
