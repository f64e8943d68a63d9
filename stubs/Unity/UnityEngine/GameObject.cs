// Stand-in of the Unity engine: GameObject, its active state and its components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum PrimitiveType
	{
		Sphere,
		Capsule,
		Cylinder,
		Cube,
		Plane,
		Quad
	}

	public sealed class GameObject : Object
	{
		static readonly List<GameObject> s_sceneObjects = new List<GameObject>();

		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroyOnLoad;
		/// <summary>True for a loaded view (prefab) or a copy still being built: such objects get no messages.</summary>
		internal bool m_isAsset;
		RectTransform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_isAsset = isAsset;
			m_transform = new RectTransform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			lock (s_sceneObjects) s_sceneObjects.Add(this);
		}

		internal static List<GameObject> AllSceneObjects()
		{
			lock (s_sceneObjects) return s_sceneObjects.Where(g => !g.m_destroyed && !g.m_isAsset).ToList();
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any string is accepted as a tag here, and CompareTag only compares strings; Unity
		/// reports an error for a tag that is not defined in its tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// In this stub this is always the active scene, whatever scene the object was created in;
		/// Unity returns the scene the object belongs to.
		/// </summary>
		public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_isAsset || !m_activeSelf) return false;
				Transform p = m_transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			List<KeyValuePair<GameObject, bool>> before = Lifecycle.CaptureActive(this);
			m_activeSelf = value;
			Lifecycle.ApplyActiveChanges(before);
		}

		// ---------------------------------------------------------------------------------------
		// Components
		// ---------------------------------------------------------------------------------------

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType)) return m_transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			SerializedData.InitSerializedFields(c);
			m_components.Add(c);
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
				}
			}
			Lifecycle.OnComponentAdded(c);
			return c;
		}

		internal void AddComponentRaw(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		internal void RemoveComponentRaw(Component c) { m_components.Remove(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			}
			return null;
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		public Component[] GetComponents(Type type)
		{
			return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (GameObject go in Walk(includeInactive))
			{
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			result.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public void GetComponentsInChildren<T>(List<T> result) { GetComponentsInChildren(false, result); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in Walk(includeInactive)) found.AddRange(go.GetComponents(type));
			return found.ToArray();
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		/// <summary>
		/// The includeInactive argument is ignored, so both overloads also search inactive parents;
		/// Unity skips inactive objects unless includeInactive is true.
		/// </summary>
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.m_isAsset) found.AddRange(t.gameObject.GetComponents<T>());
			}
			return found.ToArray();
		}

		/// <summary>This object and its descendants, depth first (inactive ones only when asked).</summary>
		internal IEnumerable<GameObject> Walk(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && !m_isAsset) yield break;
			if (!includeInactive && !m_activeSelf) yield break;
			yield return this;
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				foreach (GameObject go in child.gameObject.Walk(includeInactive)) yield return go;
			}
		}

		// ---------------------------------------------------------------------------------------
		// Messages
		// ---------------------------------------------------------------------------------------

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour) received |= Lifecycle.Send((MonoBehaviour)c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			// The options argument is ignored and every object is sent DontRequireReceiver, so a
			// broadcast that nobody receives logs nothing; Unity logs an error when
			// RequireReceiver is given.
			foreach (GameObject go in Walk(false)) go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		// ---------------------------------------------------------------------------------------
		// Find
		// ---------------------------------------------------------------------------------------

		/// <summary>Finds an active object by name, or by a path "a/b/c" from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			if (slash >= 0)
			{
				string rootName = path.Substring(0, slash);
				foreach (GameObject go in AllSceneObjects())
				{
					if (go.transform.parent == null && go.name == rootName && go.activeInHierarchy)
					{
						Transform t = go.transform.Find(path.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				}
				return null;
			}
			return AllSceneObjects().FirstOrDefault(g => g.name == path && g.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return AllSceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return AllSceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			// Only a MeshRenderer is added here; Unity's primitives also get a mesh filter holding
			// the shape and a matching collider, so looking those up returns null in this stub.
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			return go;
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			bool wasActive = activeInHierarchy;
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in m_components.ToArray()) Lifecycle.DestroyComponent(c, wasActive, false);
			if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
			m_transform.m_parent = null;
			m_destroyed = true;
			lock (s_sceneObjects) s_sceneObjects.Remove(this);
		}

		/// <summary>Runs Awake/OnEnable for a finished copy or view, which from now on is part of the scene.</summary>
		internal void OnAttachedToScene()
		{
			List<GameObject> tree = Walk(true).ToList();
			List<KeyValuePair<GameObject, bool>> before = tree.Select(g => new KeyValuePair<GameObject, bool>(g, false)).ToList();
			foreach (GameObject g in tree) g.m_isAsset = false;
			Lifecycle.ApplyActiveChanges(before);
		}
	}
}
