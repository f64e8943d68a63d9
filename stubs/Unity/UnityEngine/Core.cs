// Stand-in of the Unity engine: Time, Debug, Application, PlayerPrefs, Screen, Input and the attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// The clock starts when Time is first used, so realtimeSinceStartup counts from there, not
		/// from process start as in Unity.
		/// </summary>
		static readonly Stopwatch s_clock = Stopwatch.StartNew();
		static double s_lastFrameReal = -1;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeSinceLevelLoad { get { return time - s_levelLoadTime; } }
		/// <summary>
		/// smoothDeltaTime is plain deltaTime and fixedTime is plain time. In Unity the first is
		/// smoothed and the second steps by fixedDeltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return time; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>When above 0, each frame advances the clock by 1/captureFramerate seconds, whatever the real time.</summary>
		public static int captureFramerate { get; set; }
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

		static float s_levelLoadTime;

		/// <summary>
		/// The clock only moves when the host calls this each frame, unlike Unity's automatic
		/// frames. The first call gives a delta of 0, so time stays 0 on frame 1.
		/// </summary>
		internal static void BeginFrame()
		{
			double now = s_clock.Elapsed.TotalSeconds;
			float dt;
			if (captureFramerate > 0) dt = 1f / captureFramerate;
			else dt = s_lastFrameReal < 0 ? 0f : (float)Math.Min(now - s_lastFrameReal, maximumDeltaTime);
			s_lastFrameReal = now;
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void MarkLevelLoad() { s_levelLoadTime = time; }
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		static readonly object s_lock = new object();

		public static bool isDebugBuild { get { return true; } }
		public static ILogger unityLogger { get; } = new Logger();

		/// <summary>
		/// context is ignored. For exceptions the stack trace passed to the log events is that of
		/// this call, not the exception's as in Unity, and other log types get an empty one.
		/// </summary>
		static void Write(LogType type, object message, Object context)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (s_lock)
			{
				TextWriter w = type == LogType.Log ? Console.Out : Console.Error;
				string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type + ": ";
				w.WriteLine(prefix + text);
				// One message at a time to the log handlers, as the server stand-in logs from its own threads
				// in the game's process (the game's debug console keeps its lines in a list of its own).
				Application.RaiseLog(text, type == LogType.Exception ? Environment.StackTrace : "", type);
			}
		}

		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception, context); }
		public static void LogAssertion(object message) { Write(LogType.Assert, message, null); }

		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, null); }
		public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message, null); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }

		class Logger : ILogger
		{
			public bool logEnabled { get; set; } = true;
			public void Log(LogType logType, object message) { if (logEnabled) Write(logType, message, null); }
		}
	}

	public interface ILogger
	{
		bool logEnabled { get; set; }
		void Log(LogType logType, object message);
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian = 18, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
		Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hugarian = 18
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			// Both events run on the caller's thread and inside Debug's lock. In Unity,
			// logMessageReceived is raised only on the main thread.
			LogCallback a = logMessageReceived, b = logMessageReceivedThreaded;
			if (a != null) a(condition, stackTrace, type);
			if (b != null) b(condition, stackTrace, type);
		}

		static string s_persistentDataPath;

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isFocused { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string version { get; set; } = "1.0.0";
		public static string unityVersion { get { return "2018.4.0f1"; } }
		public static string identifier { get; set; } = "com.game.client";
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "";
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = 60;
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }

		/// <summary>A folder for saved data: UNITY_PERSISTENT_DATA_PATH, else PlayerData under the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
				{
					string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
					Directory.CreateDirectory(p);
					s_persistentDataPath = p;
				}
				return s_persistentDataPath;
			}
			// This is settable here, whereas Unity's persistentDataPath is read-only.
			set { s_persistentDataPath = value; }
		}

		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Cache"); } }
		public static string dataPath { get { return Resources.RootFolder ?? Directory.GetCurrentDirectory(); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		/// <summary>Set by the host: what Quit does (the stand-in only logs it).</summary>
		public static event Action quitting;
		public static bool quitRequested { get; private set; }

		/// <summary>
		/// Unlike Unity, the game is not ended: the call returns and play goes on, with
		/// quitRequested left true.
		/// </summary>
		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("Application.Quit");
			if (quitting != null) quitting();
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	/// <summary>The legacy networking API: only the local player's address is read.</summary>
	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
	}

	public enum ThreadPriority
	{
		Low,
		BelowNormal,
		Normal,
		High = 4
	}

	/// <summary>Player preferences, kept in a file under the persistent data folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static readonly object s_lock = new object();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) s_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
					}
				}
				return s_values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void Set(string key, string value) { lock (s_lock) Values[key] = value; }

		static string Get(string key)
		{
			lock (s_lock)
			{
				string v;
				return Values.TryGetValue(key, out v) ? v : null;
			}
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// All values share one text store, unlike Unity, which keeps types apart and returns the
		/// default. So GetInt reads a float saved as 3 as 3, and GetString returns an int's text.
		/// </summary>
		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return int.TryParse(Get(key), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			float v;
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }

		public static bool HasKey(string key) { return Get(key) != null; }
		public static void DeleteKey(string key) { lock (s_lock) Values.Remove(key); }
		public static void DeleteAll() { lock (s_lock) Values.Clear(); }

		/// <summary>
		/// Only this writes the file. Unity also saves on quit, but here unsaved changes are lost
		/// when the process ends.
		/// </summary>
		public static void Save()
		{
			lock (s_lock)
			{
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, string> kv in Values) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
				File.WriteAllLines(FilePath, lines);
			}
		}

		/// <summary>Forgets what was read, so that the next read loads the file again (a new start).</summary>
		public static void Reload() { lock (s_lock) s_values = null; }
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// width and height are settable and start at 1920 by 1080 with no window behind them. dpi
		/// is fixed at 96, unlike Unity, which reports the display's.
		/// </summary>
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static float dpi { get { return 96f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool fullScreen { get; set; }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		LeftShift = 304,
		LeftControl = 306,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	/// <summary>No device: there are no touches, and a key is down only for a frame the host presses it (<see cref="PressKey"/>).</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_keysPressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

		/// <summary>The host presses a key, as a device's key is pressed: it is down the next frame and released the frame after.</summary>
		public static void PressKey(KeyCode key) { s_keysPressed.Add(key); }

		internal static void BeginFrame()
		{
			s_keysUp.Clear();
			s_keysUp.UnionWith(s_keysDown);
			s_keysDown.Clear();
			s_keysDown.UnionWith(s_keysPressed);
			s_keysPressed.Clear();
		}

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return 0; } }
		public static bool multiTouchEnabled { get; set; }
		public static bool anyKey { get { return s_keysDown.Count > 0; } }
		public static bool anyKeyDown { get { return s_keysDown.Count > 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }
		/// <summary>
		/// GetKey matches GetKeyDown, so a key is held for one frame only, and anyKeyDown matches
		/// anyKey.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_keysDown.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
		/// <summary>
		/// Named keys, mouse buttons, axes and buttons always read as not pressed, unlike Unity.
		/// </summary>
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetButtonDown(string buttonName) { return false; }
	}

	// -------------------------------------------------------------------------------------------
	// Attributes
	// -------------------------------------------------------------------------------------------

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	// Unity puts no usage limit on it: the game also marks properties with it.
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class MinAttribute : PropertyAttribute
	{
		public readonly float min;
		public MinAttribute(float min) { this.min = min; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : PropertyAttribute
	{
		public TextAreaAttribute() { }
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class MultilineAttribute : PropertyAttribute
	{
		public MultilineAttribute() { }
		public MultilineAttribute(int lines) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute() { }
		public SpaceAttribute(float height) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteAlways : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		/// <summary>
		/// This always throws, whereas Unity by default logs a failed assertion and goes on unless
		/// Assert.raiseExceptions is set.
		/// </summary>
		public static void IsTrue(bool condition) { if (!condition) throw new AssertionException("Assertion failed. Value was False"); }
		public static void IsTrue(bool condition, string message) { if (!condition) throw new AssertionException(message); }
		public static void IsFalse(bool condition) { IsTrue(!condition); }
		public static void IsFalse(bool condition, string message) { IsTrue(!condition, message); }
		public static void IsNotNull(object value) { IsTrue(value != null && !(value is Object && (Object)value == null), "Value was Null"); }
		public static void IsNotNull(object value, string message) { IsTrue(value != null && !(value is Object && (Object)value == null), message); }
		public static void IsNull(object value) { IsTrue(value == null || (value is Object && (Object)value == null), "Value was not Null"); }
		public static void AreEqual<T>(T expected, T actual) { IsTrue(Equals(expected, actual), "Values are not equal"); }
		public static void AreEqual<T>(T expected, T actual, string message) { IsTrue(Equals(expected, actual), message); }
	}

	public class AssertionException : Exception
	{
		public AssertionException(string message) : base(message) { }
	}
}

namespace UnityEngine.Profiling
{
	/// <summary>No profiler: the setting is kept and nothing is sampled.</summary>
	public static class Profiler
	{
		public static int maxNumberOfSamplesPerFrame { get; set; }
	}
}
