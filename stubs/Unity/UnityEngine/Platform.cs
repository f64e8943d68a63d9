// Stand-in of the Unity engine: the platform parts that have no device here — the Java bridge of an Android
// build (there is no Java VM: a call does nothing and answers the default), quality settings and JsonUtility.
using System;
using System.Text.Json;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class QualitySettings
	{
		static int s_level = names.Length - 1;

		public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { s_level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	/// <summary>Reads and writes an object's public fields as JSON, as Unity's JsonUtility does.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

		public static object FromJson(string json, Type type) { return JsonSerializer.Deserialize(json, type, s_options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_options); }
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_options); }
	}
}
