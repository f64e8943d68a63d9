using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions handed over from other threads (the chat connection's callbacks) on the main
/// thread, in the order they came, at the next frame's Update. The instance is made on first use
/// and lives across scenes; first use must be on the main thread.
/// </summary>
public class AsyncManager : MonoBehaviour
{
	private static AsyncManager _instance;

	private readonly Queue<Action> _actions = new Queue<Action>();

	public static AsyncManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("AsyncManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AsyncManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Safe to call from any thread.
	/// </summary>
	public void DispatchThreadsafeAction(Action action)
	{
		lock (_actions)
		{
			_actions.Enqueue(action);
		}
	}

	/// <summary>
	/// Actions queued while these run wait for the next frame. One that throws is logged and the
	/// rest still run.
	/// </summary>
	private void Update()
	{
		Action[] actions;
		lock (_actions)
		{
			actions = _actions.ToArray();
			_actions.Clear();
		}

		foreach (Action action in actions)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				RxLog.Error("AsyncManager: dispatched action failed: " + e, RxLog.ReportingMethod.LocalOnly);
			}
		}
	}
}
