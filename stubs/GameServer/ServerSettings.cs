// Where the server stand-in listens: read from the game's own settings (BuildConfig.json under
// Resources), so that the game and the server agree on the launch URL, the game port and the chat host.
using System;
using System.IO;
using System.Text.Json;

namespace GameServer
{
	public sealed class ServerSettings
	{
		/// <summary>The launch reply's port; 0 takes a free one.</summary>
		public int LaunchPort = 8080;
		public string LaunchPath = "/gamelaunch";
		public string TelemetryPath = "/telemetry";
		/// <summary>The game connection's port; 0 takes a free one.</summary>
		public int GamePort = 9001;
		/// <summary>The chat host the launch reply names.</summary>
		public string ChatHost = "127.0.0.1";
		/// <summary>The folder of the asset bundles (one folder each).</summary>
		public string BundleFolder;
		/// <summary>Whether the launch offers the account registry: a new player then taps play on the login screen.</summary>
		public bool AccountRegistryEnabled;

		/// <summary>Reads GAME_LAUNCH_URL, TELEMETRY_URL, GAME_SERVER_PORT and CHAT_HOST from a BuildConfig settings file.</summary>
		public static ServerSettings FromBuildConfig(string file)
		{
			ServerSettings settings = new ServerSettings { BundleFolder = FindUp("AssetBundles") };
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				JsonElement root = doc.RootElement;
				JsonElement value;
				if (root.TryGetProperty("GAME_LAUNCH_URL", out value) && value.ValueKind == JsonValueKind.String)
				{
					Uri launch = new Uri(value.GetString());
					settings.LaunchPort = launch.Port;
					settings.LaunchPath = launch.AbsolutePath;
				}
				if (root.TryGetProperty("TELEMETRY_URL", out value) && value.ValueKind == JsonValueKind.String)
				{
					settings.TelemetryPath = new Uri(value.GetString()).AbsolutePath;
				}
				if (root.TryGetProperty("GAME_SERVER_PORT", out value) && value.ValueKind == JsonValueKind.Number)
				{
					settings.GamePort = value.GetInt32();
				}
				if (root.TryGetProperty("CHAT_HOST", out value) && value.ValueKind == JsonValueKind.String)
				{
					settings.ChatHost = value.GetString();
				}
			}
			return settings;
		}

		/// <summary>The game's settings file: BuildConfig.json in the first "Resources" folder above the working or program folder.</summary>
		public static string FindBuildConfig()
		{
			string resources = FindUp("Resources");
			return resources == null ? null : Path.Combine(resources, "BuildConfig.json");
		}

		/// <summary>The first folder of that relative path above the working folder or the program's folder.</summary>
		public static string FindUp(string relative)
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, relative);
					if (Directory.Exists(candidate)) return candidate;
				}
			}
			return null;
		}
	}
}
