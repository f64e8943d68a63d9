// Stand-in of the Unity engine: UnityWebRequest (the 2018 API), doing real HTTP and file:// on a worker thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
			}
		}
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] m_data;

		public byte[] data { get { return m_data; } }
		public string text { get { return m_data == null ? null : Encoding.UTF8.GetString(m_data); } }
		public bool isDone { get; internal set; }
		internal virtual void Receive(byte[] bytes, string url) { m_data = bytes; }
		public virtual void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public sealed class DownloadHandlerFile : DownloadHandler
	{
		readonly string m_path;
		public DownloadHandlerFile(string path) { m_path = path; }
		public bool removeFileOnAbort { get; set; }
		internal override void Receive(byte[] bytes, string url) { m_data = bytes; File.WriteAllBytes(m_path, bytes); }
	}

	/// <summary>Loads the bundle: a folder for a file:// address, else the downloaded zip of that folder.</summary>
	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		internal AssetBundle m_bundle;
		internal string m_bundleName;
		readonly Hash128 m_hash;

		/// <summary>
		/// The crc is ignored in this stub; Unity fails the load when a nonzero crc does not match
		/// the bundle.
		/// </summary>
		public DownloadHandlerAssetBundle(string url, uint crc) { m_bundleName = BundleName(url); }
		public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) : this(url, crc) { m_hash = hash; }

		static string BundleName(string url) { return Path.GetFileName(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath.TrimEnd('/') : url.TrimEnd('/')); }

		public AssetBundle assetBundle { get { return m_bundle; } }

		public static AssetBundle GetContent(UnityWebRequest www)
		{
			DownloadHandlerAssetBundle h = www.downloadHandler as DownloadHandlerAssetBundle;
			return h != null ? h.m_bundle : null;
		}

		internal override void Receive(byte[] bytes, string url)
		{
			m_data = bytes;
			m_bundle = AssetBundle.LoadFromMemory(bytes);
			Fetched();
		}

		internal void ReceiveFolder(string folder)
		{
			m_bundle = AssetBundle.LoadFromFile(folder);
			Fetched();
		}

		/// <summary>Names the bundle fetched and counts its version as cached.</summary>
		void Fetched()
		{
			if (m_bundle == null) return;
			m_bundle.name = m_bundleName;
			Caching.Add(m_bundleName, m_hash);
		}
	}

	public class UploadHandler : IDisposable
	{
		internal byte[] m_data;
		public byte[] data { get { return m_data; } }
		public string contentType { get; set; }
		public void Dispose() { }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { m_data = data; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";
		public const string kHttpVerbPUT = "PUT";
		public const string kHttpVerbDELETE = "DELETE";
		public const string kHttpVerbHEAD = "HEAD";

		static readonly HttpClient s_client = new HttpClient();

		readonly Dictionary<string, string> m_requestHeaders = new Dictionary<string, string>();
		Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();
		UnityWebRequestAsyncOperation m_operation;
		volatile bool m_isDone;
		volatile string m_error;
		bool m_sent;
		bool m_aborted;

		public UnityWebRequest() { }
		public UnityWebRequest(string url) { this.url = url; }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url;
			this.method = method;
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public string url { get; set; }
		public string method { get; set; } = kHttpVerbGET;
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public int timeout { get; set; }
		public bool chunkedTransfer { get; set; }
		public bool useHttpContinue { get; set; }
		/// <summary>
		/// Only stored in this stub: HttpClient follows redirects under its own limit, while Unity
		/// stops after this many.
		/// </summary>
		public int redirectLimit { get; set; } = 32;
		public bool disposeDownloadHandlerOnDispose { get; set; } = true;
		public bool disposeUploadHandlerOnDispose { get; set; } = true;
		public long responseCode { get; private set; }
		public bool isDone { get { return m_isDone; } }
		public string error { get { return m_error; } }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get { return responseCode >= 400; } }
		public bool isModifiable { get { return !m_sent; } }
		/// <summary>
		/// This stub reports no progress in between, only 0 until done and then 1, while Unity
		/// reports progress as data arrives.
		/// </summary>
		public float downloadProgress { get { return m_isDone ? 1f : 0f; } }
		public float uploadProgress { get { return m_isDone ? 1f : 0f; } }
		public ulong downloadedBytes { get; private set; }
		public ulong uploadedBytes { get; private set; }

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
		public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
		public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }

		public static UnityWebRequest Post(string uri, string postData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
			r.uploadHandler.contentType = "application/x-www-form-urlencoded";
			return r;
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
			r.uploadHandler.contentType = "application/x-www-form-urlencoded";
			return r;
		}

		public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
		public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? "")); }

		public static UnityWebRequest GetAssetBundle(string uri) { return GetAssetBundle(uri, 0u); }
		public static UnityWebRequest GetAssetBundle(string uri, uint crc) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null); }
		public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) { return GetAssetBundle(uri, new Hash128(0, 0, 0, version), crc); }
		public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, hash, crc), null); }

		public static string EscapeURL(string s) { return WWW.EscapeURL(s); }
		public static string UnEscapeURL(string s) { return WWW.UnEscapeURL(s); }

		/// <summary>
		/// There is no isModifiable check in this stub; Unity throws when a header is set after the
		/// request was sent.
		/// </summary>
		public void SetRequestHeader(string name, string value) { m_requestHeaders[name] = value; }
		public string GetRequestHeader(string name) { string v; return m_requestHeaders.TryGetValue(name, out v) ? v : null; }

		public string GetResponseHeader(string name)
		{
			string v;
			return m_responseHeaders.TryGetValue(name.ToLowerInvariant(), out v) ? v : null;
		}

		public Dictionary<string, string> GetResponseHeaders() { return new Dictionary<string, string>(m_responseHeaders); }

		/// <summary>The 2018 name of SendWebRequest.</summary>
		public AsyncOperation Send() { return SendWebRequest(); }

		/// <summary>
		/// A second call returns the first operation in this stub; Unity throws
		/// InvalidOperationException once the request has been sent.
		/// </summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (m_operation != null) return m_operation;
			m_sent = true;
			m_operation = new UnityWebRequestAsyncOperation { webRequest = this };
			Task.Run(() => Run());
			return m_operation;
		}

		public void Abort()
		{
			if (m_isDone) return;
			m_aborted = true;
			Finish(0, "Request aborted", true);
		}

		void Finish(long code, string err, bool networkError)
		{
			if (m_isDone) return;
			responseCode = code;
			isNetworkError = networkError;
			m_error = err;
			m_isDone = true;
			if (downloadHandler != null) downloadHandler.isDone = true;
			UnityWebRequestAsyncOperation op = m_operation;
			op.m_isDone = true;
			EngineLoop.PostToMainThread(op.Complete);
		}

		async Task Run()
		{
			try
			{
				Uri uri = new Uri(url, UriKind.RelativeOrAbsolute);
				if (!uri.IsAbsoluteUri || uri.IsFile)
				{
					RunFile(uri.IsAbsoluteUri ? uri.LocalPath : url);
					return;
				}
				using (HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), uri))
				{
					if (uploadHandler != null && uploadHandler.data != null)
					{
						msg.Content = new ByteArrayContent(uploadHandler.data);
						string ct = GetRequestHeader("Content-Type") ?? uploadHandler.contentType;
						if (ct != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
						uploadedBytes = (ulong)uploadHandler.data.Length;
					}
					foreach (KeyValuePair<string, string> h in m_requestHeaders)
					{
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) continue;
						msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					// A timeout of 0 falls back to five minutes in this stub, where Unity waits
					// without a limit.
					using (System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : TimeSpan.FromMinutes(5)))
					using (HttpResponseMessage resp = await s_client.SendAsync(msg, cts.Token))
					{
						byte[] body = await resp.Content.ReadAsByteArrayAsync();
						Dictionary<string, string> headers = new Dictionary<string, string>();
						foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers.Concat(resp.Content.Headers)) headers[h.Key.ToLowerInvariant()] = string.Join(", ", h.Value);
						m_responseHeaders = headers;
						downloadedBytes = (ulong)body.Length;
						if (m_aborted) return;
						if (downloadHandler != null) downloadHandler.Receive(body, url);
						int code = (int)resp.StatusCode;
						Finish(code, code >= 400 ? "HTTP/1.1 " + code + " " + resp.ReasonPhrase : null, false);
					}
				}
			}
			catch (Exception e)
			{
				Finish(0, e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host (" + e.Message + ")", true);
			}
		}

		void RunFile(string path)
		{
			DownloadHandlerAssetBundle bundle = downloadHandler as DownloadHandlerAssetBundle;
			if (bundle != null && Directory.Exists(path))
			{
				bundle.ReceiveFolder(path);
				Finish(200, null, false);
			}
			else if (File.Exists(path))
			{
				byte[] body = File.ReadAllBytes(path);
				downloadedBytes = (ulong)body.Length;
				if (downloadHandler != null) downloadHandler.Receive(body, url);
				Finish(200, null, false);
			}
			else
			{
				Finish(404, "Cannot resolve destination host: no file " + path, false);
			}
		}

		public void Dispose()
		{
			if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
			if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
		}
	}
}
