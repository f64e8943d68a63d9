// Stand-in of the Unity engine: assets. Nothing is drawn or played, so art and sound are blank placeholders
// that keep their sizes and settings; text assets hold their real bytes.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}

		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp,
		Mirror,
		MirrorOnce
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color[Math.Max(0, width * height)];
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { format = textureFormat; }

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(1, 1); t.SetPixel(0, 0, Color.white); return t; } }

		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? m_pixels[y * width + x] : Color.clear; }
		public void SetPixels(Color[] colors) { Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length)); }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		/// <summary>
		/// Both overloads do nothing in this stub, so the pixels stay unchanged, unlike Unity,
		/// which copies the region from the active render target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int w, int h) { width = w; height = h; m_pixels = new Color[w * h]; return true; }
		/// <summary>No image decoder: the texture keeps its size and the data is not read.</summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		/// <summary>
		/// An empty array in this stub, unlike Unity, which returns the encoded image file bytes.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		public byte[] EncodeToJPG() { return new byte[0]; }
		/// <summary>
		/// A fresh all-zero buffer of width * height * 4 bytes in this stub, whatever the format
		/// and the pixels set, unlike Unity, which returns the texture's actual stored data.
		/// </summary>
		public byte[] GetRawTextureData() { return new byte[width * height * 4]; }
	}

	public enum RenderTextureFormat
	{
		ARGB32,
		Depth,
		ARGBHalf,
		Default = 7
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }

		public int depth { get; set; }
		public static RenderTexture active { get; set; }

		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		/// <summary>
		/// Each call makes a new texture and ReleaseTemporary does nothing in this stub, unlike
		/// Unity, which reuses pooled temporaries that match the requested size.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
		public bool Create() { return true; }
		public void Release() { }
		public void DiscardContents() { }
		public bool IsCreated() { return true; }
	}

	public enum SpriteMeshType
	{
		FullRect,
		Tight
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public Vector4 border { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border };
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null when no
		/// shader of that name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }

		public static int PropertyToID(string name)
		{
			lock (s_ids)
			{
				int id;
				if (!s_ids.TryGetValue(name, out id)) s_ids[name] = id = s_ids.Count + 1;
				return id;
			}
		}

		public int renderQueue { get; set; } = 2000;
		public bool isSupported { get { return true; } }
		public static void SetGlobalFloat(string name, float value) { }
		public static void SetGlobalColor(string name, Color value) { }
	}

	/// <summary>A material keeps the values set on it, so that what the game reads back is what it wrote.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
		readonly HashSet<string> m_keywords = new HashSet<string>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			foreach (KeyValuePair<string, object> kv in source.m_values) m_values[kv.Key] = kv.Value;
			m_keywords.UnionWith(source.m_keywords);
			renderQueue = source.renderQueue;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public string[] shaderKeywords { get { return new List<string>(m_keywords).ToArray(); } set { m_keywords.Clear(); m_keywords.UnionWith(value); } }

		static string Key(int id) { return "#" + id; }

		T Get<T>(string name, T fallback)
		{
			object v;
			return m_values.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}

		/// <summary>
		/// Always true in this stub, unlike Unity, which gives false when the material's shader has
		/// no such property.
		/// </summary>
		public bool HasProperty(string name) { return true; }
		public bool HasProperty(int nameID) { return true; }
		public void SetFloat(string name, float value) { m_values[name] = value; }
		public void SetFloat(int nameID, float value) { m_values[Key(nameID)] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public float GetFloat(int nameID) { return Get(Key(nameID), 0f); }
		public void SetInt(string name, int value) { m_values[name] = (float)value; }
		public void SetInt(int nameID, int value) { m_values[Key(nameID)] = (float)value; }
		public int GetInt(string name) { return (int)Get(name, 0f); }
		public void SetColor(string name, Color value) { m_values[name] = value; }
		public void SetColor(int nameID, Color value) { m_values[Key(nameID)] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public Color GetColor(int nameID) { return Get(Key(nameID), Color.white); }
		public void SetVector(string name, Vector4 value) { m_values[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { m_values[name] = value; }
		public void SetTexture(int nameID, Texture value) { m_values[Key(nameID)] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_keywords.Contains(keyword); }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (KeyValuePair<string, object> kv in mat.m_values) m_values[kv.Key] = kv.Value; }
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public int fontSize { get; set; } = 14;
		public Material material { get; set; }
	}

	public enum AudioDataLoadState
	{
		Unloaded,
		Loading,
		Loaded,
		Failed
	}

	/// <summary>A clip with no samples: its data counts as loaded at once.</summary>
	public class AudioClip : Object
	{
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;
		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public bool legacy { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
		public void AddEvent(AnimationEvent evt)
		{
			List<AnimationEvent> list = new List<AnimationEvent>(events) { evt };
			events = list.ToArray();
		}
	}

	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public float time { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public enum GradientMode
	{
		Blend,
		Fixed
	}

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public GradientMode mode { get; set; }

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}

		public Color Evaluate(float time)
		{
			Color c = Sample(colorKeys, time, k => k.time, k => k.color, (a, b, t) => Color.Lerp(a, b, t));
			c.a = Sample(alphaKeys, time, k => k.time, k => k.alpha, (a, b, t) => Mathf.Lerp(a, b, t));
			return c;
		}

		T Sample<K, T>(K[] keys, float time, Func<K, float> at, Func<K, T> value, Func<T, T, float, T> lerp)
		{
			if (keys.Length == 0) return default(T);
			if (time <= at(keys[0])) return value(keys[0]);
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= at(keys[i]))
				{
					if (mode == GradientMode.Fixed) return value(keys[i]);
					float span = at(keys[i]) - at(keys[i - 1]);
					return lerp(value(keys[i - 1]), value(keys[i]), span > 0f ? (time - at(keys[i - 1])) / span : 1f);
				}
			}
			return value(keys[keys.Length - 1]);
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public AnimationCurve() : this(new Keyframe[0]) { }

		public int length { get { return keys.Length; } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			// A straight line in this stub, unlike Unity, whose keys carry flat tangents so the
			// curve eases in and out between the two values.
			return Linear(timeStart, valueStart, timeEnd, valueEnd);
		}

		/// <summary>Linear between keys (the stand-in keeps no tangents).</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					float span = keys[i].time - keys[i - 1].time;
					return Mathf.LerpUnclamped(keys[i - 1].value, keys[i].value, span > 0f ? (time - keys[i - 1].time) / span : 1f);
				}
			}
			return keys[keys.Length - 1].value;
		}

		public int AddKey(float time, float value)
		{
			List<Keyframe> list = new List<Keyframe>(keys) { new Keyframe(time, value) };
			list.Sort((a, b) => a.time.CompareTo(b.time));
			keys = list.ToArray();
			return list.FindIndex(k => k.time == time);
		}
	}
}
