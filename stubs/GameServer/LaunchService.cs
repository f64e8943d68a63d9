// Stand-in of the game's server.
// The launch reply that GameLaunchData reads (HTTP, JSON) and the asset bundles (HTTP, a zip of each
// bundle's folder under AssetBundles). A bundle's address is
// <assetPath><platform>/<manifest version>/<bundle>; the manifest bundle is the one named after the
// platform, and when no folder of that name ships it is made from the bundle folders, none depending on another.
// Shared replays are kept in memory: put to <replayPath><file> and got back from there.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;

namespace GameServer
{
	public sealed class LaunchService
	{
		public const string BundlePath = "/bundles/";
		public const string TrackerPath = "/tracker/tracker.ashx";
		public const string ReplayPath = "/replays/";

		readonly HttpListener m_listener = new HttpListener();
		readonly PlayerState m_player;
		readonly string m_bundleFolder;
		readonly string m_launchPath;
		readonly string m_telemetryPath;
		readonly int m_gamePort;
		readonly string m_chatHost;
		Thread m_thread;
		readonly Dictionary<string, byte[]> m_replays = new Dictionary<string, byte[]>();

		public LaunchService(int port, string launchPath, string telemetryPath, int gamePort, string chatHost, PlayerState player, string bundleFolder)
		{
			m_chatHost = chatHost;
			Port = port;
			m_launchPath = launchPath;
			m_telemetryPath = telemetryPath;
			m_gamePort = gamePort;
			m_player = player;
			m_bundleFolder = bundleFolder;
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public int Port { get; private set; }

		/// <summary>Whether the launch offers the account registry (the login screen's play and recover buttons, the profile's e-mail).</summary>
		public bool AccountRegistryEnabled { get; set; }
		public string LaunchUrl { get { return "http://127.0.0.1:" + Port + m_launchPath; } }

		public void Start()
		{
			m_listener.Start();
			m_thread = new Thread(Serve) { IsBackground = true, Name = "GameServer launch" };
			m_thread.Start();
		}

		public void Stop()
		{
			m_listener.Close();
		}

		void Serve()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = m_listener.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			try
			{
				string path = context.Request.Url.AbsolutePath;
				byte[] body = null;
				string contentType = "application/json";
				if (path.StartsWith(BundlePath))
				{
					body = Bundle(path.Substring(BundlePath.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
					contentType = "application/zip";
				}
				else if (path == m_launchPath)
				{
					Debug.Log("GameServer: game launch for " + m_player.account.accountName);
					body = Encoding.UTF8.GetBytes(LaunchReply());
				}
				else if (path.StartsWith(ReplayPath))
				{
					string file = path.Substring(ReplayPath.Length);
					contentType = "application/octet-stream";
					lock (m_replays)
					{
						if (context.Request.HttpMethod == "PUT")
						{
							MemoryStream upload = new MemoryStream();
							context.Request.InputStream.CopyTo(upload);
							m_replays[file] = upload.ToArray();
							body = new byte[0];
							Debug.Log("GameServer: replay " + file + " shared");
						}
						else
						{
							m_replays.TryGetValue(file, out body);
						}
					}
				}
				else if (path == m_telemetryPath || path == TrackerPath)
				{
					// Telemetry events are kept in the order they came; the player tracker's reports are dropped.
					if (path == m_telemetryPath) Record(context.Request);
					body = Encoding.UTF8.GetBytes("{}");
				}
				if (body == null)
				{
					context.Response.StatusCode = 404;
					body = Encoding.UTF8.GetBytes("nothing at " + path);
					contentType = "text/plain";
				}
				context.Response.ContentType = contentType;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				context.Response.Abort();
			}
		}

		/// <summary>The telemetry events the game sent, each the JSON object it posted, in the order they came.</summary>
		public List<JsonElement> TelemetryEvents
		{
			get { lock (m_telemetry) return new List<JsonElement>(m_telemetry); }
		}

		readonly List<JsonElement> m_telemetry = new List<JsonElement>();

		void Record(HttpListenerRequest request)
		{
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			using (JsonDocument doc = JsonDocument.Parse(reader.ReadToEnd()))
			{
				lock (m_telemetry) m_telemetry.Add(doc.RootElement.Clone());
			}
		}

		/// <summary>The reply GameLaunchData reads: the player, the game and chat hosts, and where the bundles are.</summary>
		string LaunchReply()
		{
			Dictionary<string, object> reply;
			lock (m_player)
			{
				reply = new Dictionary<string, object>
				{
					{ "success", true },
					{ "assetPath", "http://127.0.0.1:" + Port + BundlePath },
					{ "playerGukey", m_player.playerGukey },
					{ "playerAccessToken", m_player.accessToken },
					{ "registeredEmail", m_player.registeredEmail },
					{ "playerDateCreated", (long)(m_player.dateCreated - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds },
					{ "gameServerHost", "127.0.0.1" },
					{ "gameServerPort", m_gamePort },
					{ "geoipAddr", "127.0.0.1" },
					{ "country", m_player.country },
					{ "availableRegions", new Dictionary<string, string> { { m_player.region, m_player.region } } },
					{ "currentRegion", m_player.region },
					{ "chatHost", m_chatHost },
					{ "chatUsername", m_player.playerGukey },
					{ "chatPassword", m_player.accessToken },
					{ "chatResource", "game" },
					{ "chatGlobal", "global.chat." + m_chatHost },
					{ "chatGuild", "guild.chat." + m_chatHost },
					{ "chatWars", "wars.chat." + m_chatHost },
					{ "chatTown", "town.chat." + m_chatHost },
					{ "clientvars", new Dictionary<string, object>
						{
							{ "braredexTrackerURL", "http://127.0.0.1:" + Port + TrackerPath },
							{ "replayUploadURL", "http://127.0.0.1:" + Port + ReplayPath },
							{ "replayDownloadURL", "http://127.0.0.1:" + Port + ReplayPath },
							{ "accountRegistryEnabled", AccountRegistryEnabled },
							{ "forumUrl", "https://forum.game-studio.example" },
							{ "redditUrl", "https://reddit.game-studio.example" },
							{ "twitterUrl", "https://twitter.game-studio.example" },
							{ "facebookUrl", "https://facebook.game-studio.example" },
							{ "youtubeUrl", "https://youtube.game-studio.example" },
							{ "twitchUrl", "https://twitch.game-studio.example" },
							{ "googlePlayAppStoreId", "https://store.game-studio.example/app" },
							{ "allowFriendGifting", m_player.allowFriendGifting },
							// The English global chat has two channels beside the default one.
							{ "chatChannelCount:en_us", 2 },
							{ "airshipsFeatureEnabled", true }
						}
					}
				};
			}
			return JsonSerializer.Serialize(reply);
		}

		/// <summary>The zip of a bundle's folder, for the path [platform, manifest version, bundle]; null if there is none.</summary>
		byte[] Bundle(string[] parts)
		{
			if (parts.Length == 0 || m_bundleFolder == null) return null;
			string name = parts[parts.Length - 1];
			string folder = Path.Combine(m_bundleFolder, name);
			MemoryStream zip = new MemoryStream();
			using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
			{
				if (Directory.Exists(folder))
				{
					foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
					{
						archive.CreateEntryFromFile(file, Path.GetRelativePath(folder, file).Replace('\\', '/'));
					}
				}
				else if (name == parts[0])
				{
					ZipArchiveEntry manifest = archive.CreateEntry("AssetBundleManifest");
					using (StreamWriter w = new StreamWriter(manifest.Open()))
					{
						foreach (string bundle in Directory.GetDirectories(m_bundleFolder).Select(Path.GetFileName).OrderBy(b => b, StringComparer.Ordinal))
						{
							w.WriteLine(bundle + ":");
						}
					}
				}
				else
				{
					return null;
				}
			}
			return zip.ToArray();
		}
	}
}
