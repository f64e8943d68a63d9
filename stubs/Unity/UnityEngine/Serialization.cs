// Stand-in of the Unity engine: which fields Unity serializes, their default values, and the copy
// that Instantiate makes of a GameObject tree (references inside the tree point at the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class SerializedData
	{
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly s_engine = typeof(Object).Assembly;

		/// <summary>The types whose own fields are engine state rather than serialized data.</summary>
		static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform);
		}

		/// <summary>
		/// Fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized]. For the
		/// engine's own components (this stand-in) every field of theirs counts, as their state is native in Unity.
		/// </summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (s_fields)
			{
				FieldInfo[] cached;
				if (s_fields.TryGetValue(type, out cached)) return cached;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				{
					bool engine = t.Assembly == s_engine;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
						if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
						if (f.GetCustomAttribute<CompilerGeneratedAttribute>() != null && !engine) continue;
						if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
					}
				}
				cached = list.ToArray();
				s_fields[type] = cached;
				return cached;
			}
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsAbstract
				&& (t.IsDefined(typeof(SerializableAttribute), false) || typeof(Events.UnityEventBase).IsAssignableFrom(t))
				&& !typeof(Delegate).IsAssignableFrom(t);
		}

		static bool IsListType(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object NewInstance(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>Gives null serialized strings, arrays, lists and serializable classes their default values, as Unity does.</summary>
		internal static void InitSerializedFields(object obj) { InitSerializedFields(obj, 0); }

		static void InitSerializedFields(object obj, int depth)
		{
			if (depth > 6) return;
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				if (f.GetValue(obj) != null) continue;
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(string)) value = "";
				else if (t.IsArray && t.GetArrayRank() == 1) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (IsListType(t)) value = Activator.CreateInstance(t);
				else if (IsSerializableClass(t) && !t.ContainsGenericParameters)
				{
					value = NewInstance(t);
					InitSerializedFields(value, depth + 1);
				}
				if (value != null) f.SetValue(obj, value);
			}
		}

		/// <summary>Copies a serialized value, pointing references into the copied tree at their copies.</summary>
		internal static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object uo = value as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return value;
			if (depth > 8) return null;
			if (t.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
				return dst;
			}
			if (IsListType(t))
			{
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object o in src) dst.Add(CopyValue(o, map, depth + 1));
				return dst;
			}
			if (IsSerializableClass(t))
			{
				object copy = NewInstance(t);
				foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}

	static class Cloner
	{
		/// <summary>Builds the copied objects and components (no messages yet), filling <paramref name="map"/>.</summary>
		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.m_activeSelf = source.m_activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			RectTransform srt = (RectTransform)st, crt = (RectTransform)ct;
			crt.anchorMin = srt.anchorMin;
			crt.anchorMax = srt.anchorMax;
			crt.sizeDelta = srt.sizeDelta;
			crt.pivot = srt.pivot;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AddComponentRaw(cc);
				if (c is Behaviour) ((Behaviour)cc).m_enabled = ((Behaviour)c).m_enabled;
				map[c] = cc;
			}
			foreach (Transform child in st.m_children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.m_parent = ct;
				ct.m_children.Add(childCopy.transform);
			}
			return copy;
		}

		/// <summary>Copies every component's serialized fields into its copy.</summary>
		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				Component src = pair.Key as Component;
				if (src == null || src is Transform) continue;
				foreach (FieldInfo f in SerializedData.SerializedFields(src.GetType()))
				{
					f.SetValue(pair.Value, SerializedData.CopyValue(f.GetValue(src), map, 0));
				}
			}
		}
	}
}
