// Stand-in of the Unity engine: Object with Unity's null semantics, Instantiate, Destroy and the find helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public class Object
	{
		static int s_nextInstanceId;

		int m_instanceId = System.Threading.Interlocked.Increment(ref s_nextInstanceId);
		string m_name = "";
		// Engine state is kept in properties, not fields, so that a game's reflection copy of a component's fields (GetFields) does not carry it over.
		internal bool m_destroyed { get; set; }

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}

		public override int GetHashCode() { return m_instanceId; }
		public override string ToString() { return m_name + " (" + GetType().FullName + ")"; }

		// ---------------------------------------------------------------------------------------
		// Destroy
		// ---------------------------------------------------------------------------------------

		/// <summary>Destroys the object at the end of the current frame (after <paramref name="t"/> seconds).</summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) EngineLoop.DestroyLater(obj, t);
			else EngineLoop.QueueDestroy(obj);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, so anything is destroyed; Unity refuses
		/// to destroy assets unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow() { m_destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// This stub marks the root of the hierarchy even for a child; Unity applies
			// DontDestroyOnLoad only to root objects and warns otherwise.
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		// ---------------------------------------------------------------------------------------
		// Find
		// ---------------------------------------------------------------------------------------

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) found.Add(c);
				}
			}
			return found.ToArray();
		}

		// ---------------------------------------------------------------------------------------
		// Instantiate
		// ---------------------------------------------------------------------------------------

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, position, rotation, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			Object copy = Instantiate(original, parent, true);
			GameObject go = copy as GameObject ?? (copy is Component ? ((Component)copy).gameObject : null);
			if (go != null)
			{
				go.transform.position = position;
				go.transform.rotation = rotation;
			}
			return copy;
		}

		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (sourceGo == null)
			{
				Object assetCopy = original.CloneShallow();
				assetCopy.m_name = original.m_name + "(Clone)";
				return assetCopy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject rootCopy = Cloner.CloneTree(sourceGo, map);
			rootCopy.name = sourceGo.name + "(Clone)";
			if (parent != null) rootCopy.transform.SetParent(parent, worldPositionStays);
			Cloner.CopyFields(map);
			rootCopy.OnAttachedToScene();
			if (original is Component) return map[original];
			return rootCopy;
		}

		internal void SetNameRaw(string n) { m_name = n; }
		internal Object CloneShallow()
		{
			Object o = (Object)MemberwiseClone();
			o.m_instanceId = System.Threading.Interlocked.Increment(ref s_nextInstanceId);
			o.m_destroyed = false;
			return o;
		}
	}

	class ReferenceEqualityComparer : IEqualityComparer<object>
	{
		public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
		public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
		public int GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			SerializedData.InitSerializedFields(so);
			return so;
		}
	}
}
