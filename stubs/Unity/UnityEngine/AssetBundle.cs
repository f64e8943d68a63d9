// Stand-in of the Unity engine: asset bundles. A bundle is a plain folder of files (or, over HTTP, a zip
// of that folder); a text file loads as a TextAsset and a *.prefab file as a view (see Resources.cs).
// The manifest bundle holds a text file "AssetBundleManifest": one bundle a line, "name: dependency, ...".
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();
		static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();

		AssetBundle(string bundleName) { name = bundleName; }

		/// <summary>Reads a bundle from its folder.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			if (!Directory.Exists(path)) return null;
			AssetBundle b = new AssetBundle(Path.GetFileName(path.TrimEnd('/', '\\')));
			foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
			{
				b.m_files[Path.GetRelativePath(path, f).Replace('\\', '/')] = File.ReadAllBytes(f);
			}
			return b.Register();
		}

		/// <summary>
		/// Unlike Unity, where the request finishes over later frames, this stub loads the bundle
		/// at once, so the returned request is already done and any completed handler added
		/// afterwards runs immediately.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			AssetBundleCreateRequest r = new AssetBundleCreateRequest { m_assetBundle = LoadFromFile(path) };
			r.Complete();
			return r;
		}

		/// <summary>Reads a bundle from a zip of its folder.</summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try
			{
				AssetBundle b = new AssetBundle("");
				using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						using (Stream s = e.Open())
						using (MemoryStream m = new MemoryStream())
						{
							s.CopyTo(m);
							b.m_files[e.FullName] = m.ToArray();
						}
					}
				}
				return b.Register();
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		AssetBundle Register()
		{
			lock (s_loaded) s_loaded.Add(this);
			return this;
		}

		public static AssetBundle[] GetAllLoadedAssetBundles() { lock (s_loaded) return s_loaded.ToArray(); }

		/// <summary>
		/// Always false in this stub, unlike Unity, which gives true for a bundle holding scenes.
		/// </summary>
		public bool isStreamedSceneAssetBundle { get { return false; } }

		string FindFile(string assetName)
		{
			string n = assetName.Replace('\\', '/');
			if (m_files.ContainsKey(n)) return n;
			string stem = Path.GetFileNameWithoutExtension(n);
			return m_files.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), stem, StringComparison.OrdinalIgnoreCase)
				&& (!n.Contains('/') || k.EndsWith(Path.GetFileName(n), StringComparison.OrdinalIgnoreCase) || string.Equals(Path.ChangeExtension(k, null), n, StringComparison.OrdinalIgnoreCase)));
		}

		public bool Contains(string assetName) { return FindFile(assetName) != null; }
		public string[] GetAllAssetNames() { return m_files.Keys.ToArray(); }

		public Object LoadAsset(string assetName) { return LoadAsset(assetName, typeof(Object)); }
		public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName, typeof(T)) as T; }

		public Object LoadAsset(string assetName, Type type)
		{
			string file = FindFile(assetName);
			if (file == null) return null;
			string key = file + "|" + type.FullName;
			Object cached;
			if (m_loaded.TryGetValue(key, out cached) && cached != null) return cached;
			Object asset = LoadFileAs(file, type);
			if (asset != null) m_loaded[key] = asset;
			return asset;
		}

		Object LoadFileAs(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Object asset;
			if (type == typeof(AssetBundleManifest)) asset = AssetBundleManifest.Parse(Text(file));
			else if (ext == ".prefab")
			{
				GameObject view = ViewLoader.Parse(Text(file).Split('\n'), Path.GetFileNameWithoutExtension(file));
				return typeof(Component).IsAssignableFrom(type) ? view.GetComponent(type) : view;
			}
			else if (type == typeof(TextAsset) || type == typeof(Object)) asset = new TextAsset(m_files[file]);
			else asset = AssetFiles.Blank(type);
			if (asset != null) asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		string Text(string file) { return new TextAsset(m_files[file]).text; }

		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
		public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }

		public Object[] LoadAllAssets(Type type)
		{
			return m_files.Keys.OrderBy(k => k, StringComparer.Ordinal).Select(k => LoadAsset(k, type)).Where(o => o != null).ToArray();
		}

		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest { m_asset = LoadAsset(name, type) };
			r.Complete();
			return r;
		}

		public AssetBundleRequest LoadAllAssetsAsync(Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest { m_all = LoadAllAssets(type) };
			r.Complete();
			return r;
		}

		/// <summary>
		/// The argument is ignored in this stub: only the per-bundle load cache is dropped and the
		/// assets already handed out stay alive, unlike Unity, which destroys them when true is
		/// passed.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			lock (s_loaded) s_loaded.Remove(this);
			m_loaded.Clear();
			m_destroyed = true;
		}

		public static void UnloadAllAssetBundles(bool unloadAllObjects)
		{
			foreach (AssetBundle b in GetAllLoadedAssetBundles()) b.Unload(unloadAllObjects);
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_assetBundle;
		public AssetBundle assetBundle { get { return m_assetBundle; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_asset;
		internal Object[] m_all;
		public Object asset { get { return m_asset ?? (m_all != null && m_all.Length > 0 ? m_all[0] : null); } }
		public Object[] allAssets { get { return m_all ?? (m_asset != null ? new[] { m_asset } : new Object[0]); } }
	}

	[Serializable]
	public struct Hash128 : IEquatable<Hash128>
	{
		readonly ulong m_u0;
		readonly ulong m_u1;

		public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
		{
			m_u0 = ((ulong)u32_1 << 32) | u32_0;
			m_u1 = ((ulong)u32_3 << 32) | u32_2;
		}

		Hash128(ulong a, ulong b) { m_u0 = a; m_u1 = b; }

		public bool isValid { get { return m_u0 != 0 || m_u1 != 0; } }

		public static Hash128 Parse(string hashString)
		{
			string s = (hashString ?? "").PadLeft(32, '0');
			ulong a, b;
			ulong.TryParse(s.Substring(0, 16), System.Globalization.NumberStyles.HexNumber, null, out a);
			ulong.TryParse(s.Substring(16, 16), System.Globalization.NumberStyles.HexNumber, null, out b);
			return new Hash128(a, b);
		}

		public static Hash128 Compute(string data)
		{
			byte[] h = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(data ?? ""));
			return new Hash128(BitConverter.ToUInt64(h, 0), BitConverter.ToUInt64(h, 8));
		}

		public bool Equals(Hash128 o) { return m_u0 == o.m_u0 && m_u1 == o.m_u1; }
		public override bool Equals(object obj) { return obj is Hash128 && Equals((Hash128)obj); }
		public override int GetHashCode() { return m_u0.GetHashCode() ^ m_u1.GetHashCode(); }
		public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
		public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
		public override string ToString() { return m_u0.ToString("x16") + m_u1.ToString("x16"); }
	}

	/// <summary>The list of bundles, their dependencies and versions, read from the manifest bundle's text file.</summary>
	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, string[]> m_dependencies = new Dictionary<string, string[]>();
		readonly List<string> m_order = new List<string>();

		/// <summary>One bundle a line: "name: dependency, dependency" (a '#' line is a comment).</summary>
		internal static AssetBundleManifest Parse(string text)
		{
			AssetBundleManifest m = new AssetBundleManifest();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int colon = line.IndexOf(':');
				string bundle = (colon < 0 ? line : line.Substring(0, colon)).Trim();
				string[] deps = colon < 0 ? new string[0] : line.Substring(colon + 1).Split(',').Select(d => d.Trim()).Where(d => d.Length > 0).ToArray();
				m.m_dependencies[bundle] = deps;
				m.m_order.Add(bundle);
			}
			return m;
		}

		public string[] GetAllAssetBundles() { return m_order.ToArray(); }
		public string[] GetAllAssetBundlesWithVariant() { return m_order.Where(b => b.Contains('.')).ToArray(); }
		/// <summary>
		/// In this stub the hash is MD5 of the bundle name alone, so it never changes when the
		/// bundle's files do, unlike Unity, where the manifest records a hash of the bundle's built
		/// content.
		/// </summary>
		public Hash128 GetAssetBundleHash(string assetBundleName) { return Hash128.Compute(assetBundleName); }

		public string[] GetDirectDependencies(string assetBundleName)
		{
			string[] d;
			return m_dependencies.TryGetValue(assetBundleName, out d) ? (string[])d.Clone() : new string[0];
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			List<string> all = new List<string>();
			Stack<string> todo = new Stack<string>(GetDirectDependencies(assetBundleName));
			while (todo.Count > 0)
			{
				string d = todo.Pop();
				if (all.Contains(d) || d == assetBundleName) continue;
				all.Add(d);
				foreach (string dd in GetDirectDependencies(d)) todo.Push(dd);
			}
			return all.ToArray();
		}
	}

	/// <summary>
	/// The bundle cache: the versions of the bundles fetched, by name and hash, kept in a file of the cache folder
	/// so that a later start finds them. The bundles themselves are read from their folder or downloaded each time.
	/// </summary>
	public static class Caching
	{
		static readonly object s_lock = new object();
		static string FilePath { get { return Path.Combine(Application.temporaryCachePath, "cached_bundles.txt"); } }
		static string Entry(string url, Hash128 hash) { return Path.GetFileName(url.TrimEnd('/')) + " " + hash; }

		/// <summary>Counts a bundle fetched with a version as cached (called from the download's thread).</summary>
		internal static void Add(string url, Hash128 hash)
		{
			lock (s_lock)
			{
				if (!hash.isValid || IsVersionCached(url, hash)) return;
				Directory.CreateDirectory(Application.temporaryCachePath);
				File.AppendAllLines(FilePath, new[] { Entry(url, hash) });
			}
		}

		public static bool compressionEnabled { get; set; }
		/// <summary>
		/// These three report fixed values in this stub (always ready, half of long.MaxValue free,
		/// nothing occupied), unlike Unity, which reports the real state and usage of the cache on
		/// disk.
		/// </summary>
		public static bool ready { get { return true; } }
		public static long spaceFree { get { return long.MaxValue / 2; } }
		public static long spaceOccupied { get { return 0; } }
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue / 2;
		public static int expirationDelay { get; set; } = 150 * 24 * 3600;
		public static bool IsVersionCached(string url, Hash128 hash) { lock (s_lock) return File.Exists(FilePath) && File.ReadAllLines(FilePath).Contains(Entry(url, hash)); }
		public static bool IsVersionCached(string url, int version) { return IsVersionCached(url, new Hash128(0, 0, 0, (uint)version)); }
		public static bool ClearCache() { lock (s_lock) File.Delete(FilePath); return true; }
		public static bool CleanCache() { return ClearCache(); }
	}
}
