// Stand-in of the Unity engine: the frame loop that the host calls, and the MonoBehaviour messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) called as Unity calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The engine's frame loop. The host calls <see cref="Frame"/> (or <see cref="RunUntil"/>) on its main thread.</summary>
	public static class EngineLoop
	{
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_delayedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Queue<Action> s_mainThreadActions = new Queue<Action>();

		class PendingInvoke
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
			public float repeat;
		}

		/// <summary>Runs one frame: the keys the host pressed, Start, Update, coroutines and Invoke, LateUpdate, end-of-frame coroutines, then destroys.</summary>
		public static void Frame()
		{
			// Each frame here sends only Start, Update and LateUpdate, plus coroutine and Invoke
			// steps. It never sends FixedUpdate or OnGUI, unlike Unity, which calls FixedUpdate on
			// its fixed timestep and OnGUI for GUI events.
			Time.BeginFrame();
			Input.BeginFrame();
			RunMainThreadActions();

			foreach (MonoBehaviour b in Snapshot())
			{
				if (!b.m_started && b.isActiveAndEnabled)
				{
					b.m_started = true;
					object r = Lifecycle.Call(b, "Start");
					if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
				}
			}
			foreach (MonoBehaviour b in Snapshot())
			{
				if (b.m_started && b.isActiveAndEnabled) Lifecycle.Call(b, "Update");
			}
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour b in Snapshot())
			{
				if (b.m_started && b.isActiveAndEnabled) Lifecycle.Call(b, "LateUpdate");
			}
			RunCoroutines(true);
			RunDestroys();
		}

		/// <summary>
		/// The host says the app lost or regained focus (the player left the game or came back): every active
		/// behaviour gets OnApplicationFocus, then OnApplicationPause, as Unity sends them.
		/// </summary>
		public static void SetApplicationFocus(bool focused)
		{
			foreach (MonoBehaviour b in Snapshot())
			{
				if (b.isActiveAndEnabled) Lifecycle.Send(b, "OnApplicationFocus", focused);
			}
			foreach (MonoBehaviour b in Snapshot())
			{
				if (b.isActiveAndEnabled) Lifecycle.Send(b, "OnApplicationPause", !focused);
			}
		}

		/// <summary>Runs frames until <paramref name="done"/> holds or the time runs out; returns whether it held.</summary>
		public static bool RunUntil(Func<bool> done, float timeoutSeconds, int sleepMilliseconds = 5)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
			while (!done())
			{
				if (DateTime.UtcNow > end) return false;
				Frame();
				if (sleepMilliseconds > 0) System.Threading.Thread.Sleep(sleepMilliseconds);
			}
			return true;
		}

		/// <summary>Runs <paramref name="count"/> frames.</summary>
		public static void RunFrames(int count, int sleepMilliseconds = 0)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
				if (sleepMilliseconds > 0) System.Threading.Thread.Sleep(sleepMilliseconds);
			}
		}

		/// <summary>Queues work from another thread to run on the main thread at the start of the next frame.</summary>
		internal static void PostToMainThread(Action a) { lock (s_mainThreadActions) s_mainThreadActions.Enqueue(a); }

		static void RunMainThreadActions()
		{
			while (true)
			{
				Action a;
				lock (s_mainThreadActions)
				{
					if (s_mainThreadActions.Count == 0) return;
					a = s_mainThreadActions.Dequeue();
				}
				try { a(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static MonoBehaviour[] Snapshot()
		{
			lock (s_behaviours) return s_behaviours.ToArray();
		}

		internal static void Register(MonoBehaviour b)
		{
			lock (s_behaviours)
			{
				if (b.m_registered) return;
				b.m_registered = true;
				s_behaviours.Add(b);
			}
		}

		internal static void Unregister(MonoBehaviour b)
		{
			lock (s_behaviours)
			{
				b.m_registered = false;
				s_behaviours.Remove(b);
			}
		}

		// ---------------------------------------------------------------------------------------
		// Coroutines
		// ---------------------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(owner, routine, methodName);
			Step(c);
			if (!c.m_done) s_coroutines.Add(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_owner == (object)owner && which(c)) c.Stop();
			}
		}

		/// <summary>Runs the coroutine until its next wait; nested enumerators run at once, as Unity runs them.</summary>
		static void Step(Coroutine c)
		{
			c.m_waitingOn = null;
			while (c.m_stack.Count > 0 && !c.m_done)
			{
				IEnumerator top = c.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.Stop();
					return;
				}
				if (!moved)
				{
					if (c.m_stack.Count > 0) c.m_stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					c.m_stack.Push((IEnumerator)current);
					continue;
				}
				c.m_waitingOn = current;
				if (current is WaitForSeconds) c.m_resumeAt = Time.time + ((WaitForSeconds)current).m_Seconds;
				return;
			}
			c.m_done = true;
		}

		static bool IsReady(Coroutine c, bool endOfFrame)
		{
			object w = c.m_waitingOn;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.m_resumeAt;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Any yielded value not tested above, such as null or WaitForFixedUpdate, resumes the
			// coroutine on the next frame after Update. Unity instead resumes WaitForFixedUpdate
			// after FixedUpdate.
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				MonoBehaviour owner = c.m_owner;
				if (owner == null || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
				{
					c.Stop();
					continue;
				}
				if (IsReady(c, endOfFrame)) Step(c);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---------------------------------------------------------------------------------------
		// Invoke
		// ---------------------------------------------------------------------------------------

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			s_invokes.Add(new PendingInvoke { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke i in s_invokes.ToArray())
			{
				if (i.owner == null) { s_invokes.Remove(i); continue; }
				if (Time.time < i.at) continue;
				if (i.repeat > 0f) i.at = Time.time + i.repeat;
				else s_invokes.Remove(i);
				if (i.owner.isActiveAndEnabled || i.repeat <= 0f) Lifecycle.Call(i.owner, i.method);
			}
		}

		// ---------------------------------------------------------------------------------------
		// Destroy
		// ---------------------------------------------------------------------------------------

		internal static void QueueDestroy(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }
		internal static void DestroyLater(Object o, float delay) { s_delayedDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + delay)); }

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in s_delayedDestroys.ToArray())
			{
				if (Time.time >= d.Value)
				{
					s_delayedDestroys.Remove(d);
					QueueDestroy(d.Key);
				}
			}
			while (s_destroyQueue.Count > 0)
			{
				Object[] batch = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in batch)
				{
					if (o != null) o.DestroyNow();
				}
			}
		}

		/// <summary>Destroys every scene object that was not marked DontDestroyOnLoad (a scene change).</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in GameObject.AllSceneObjects())
			{
				if (go.transform.parent == null && !go.m_dontDestroyOnLoad) go.DestroyNow();
			}
		}
	}

	/// <summary>Message dispatch and the active/enabled state changes that call OnEnable, OnDisable and OnDestroy.</summary>
	static class Lifecycle
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		static MethodInfo Find(Type type, string name, int argCount)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name + "/" + argCount);
			MethodInfo m;
			lock (s_methods)
			{
				if (s_methods.TryGetValue(key, out m)) return m;
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethodDefinition);
					if (m != null) break;
				}
				s_methods[key] = m;
				return m;
			}
		}

		/// <summary>Calls a message method with no arguments if the behaviour has one; exceptions are logged, as Unity logs them.</summary>
		internal static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name, 0);
			if (m == null) return null;
			try
			{
				return m.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static object InvokeNamed(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Find(b.GetType(), name, value == null ? 0 : 1) ?? Find(b.GetType(), name, 1) ?? Find(b.GetType(), name, 0);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static bool Send(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Find(b.GetType(), name, 1) ?? Find(b.GetType(), name, 0);
			if (m == null) return false;
			InvokeNamed(b, name, value);
			return true;
		}

		internal static void OnComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.m_gameObject.m_isAsset) return;
			EngineLoop.Register(b);
			if (c.m_gameObject.activeInHierarchy) Activate(b);
		}

		static void Activate(MonoBehaviour b)
		{
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Call(b, "Awake");
			}
			if (b.m_enabled && !b.m_destroyed && b.m_gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void OnEnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.m_gameObject == null || !c.m_gameObject.activeInHierarchy) return;
			if (c.m_enabled)
			{
				if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
				Call(b, "OnEnable");
			}
			else
			{
				Call(b, "OnDisable");
			}
		}

		internal static List<KeyValuePair<GameObject, bool>> CaptureActive(GameObject root)
		{
			return root.Walk(true).Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
		}

		/// <summary>Sends Awake/OnEnable to what became active and OnDisable to what became inactive.</summary>
		internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> entry in before)
			{
				GameObject go = entry.Key;
				if (go.m_destroyed) continue;
				bool now = go.activeInHierarchy;
				if (now == entry.Value) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.m_destroyed) continue;
					if (now)
					{
						EngineLoop.Register(b);
						Activate(b);
					}
					else if (b.m_enabled)
					{
						Call(b, "OnDisable");
					}
				}
			}
		}

		internal static void DestroyComponent(Component c, bool wasActive, bool detach)
		{
			if (c.m_destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (wasActive && b.m_enabled && b.m_awoken) Call(b, "OnDisable");
				if (b.m_awoken) Call(b, "OnDestroy");
				EngineLoop.StopCoroutines(b, x => true);
				EngineLoop.CancelInvokes(b, null);
				EngineLoop.Unregister(b);
			}
			c.m_destroyed = true;
			if (detach) c.m_gameObject.RemoveComponentRaw(c);
		}
	}
}
