using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Example;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[CollectionDefinition("Start", DisableParallelization = true)]
	public class StartCollection
	{
	}

	/// <summary>The start: the first scene, the server stand-in's launch reply and game connection, login, the world map.</summary>
	[Collection("Start")]
	public class StartTests
	{
		[Fact]
		public void TheGameLogsInAndShowsTheWorldMapWithThePlayersHeroesAndCurrencies()
		{
			PlayerState player = PlayerState.Load(Path.Combine(AppContext.BaseDirectory, "player.json"));
			ServerSettings settings = ServerSettings.FromBuildConfig(ServerSettings.FindBuildConfig());
			settings.LaunchPort = 0;
			settings.GamePort = 0;
			using (Server server = new Server(player, settings))
			{
				server.Start();
				string root = Directory.CreateTempSubdirectory("start-test").FullName;
				Application.persistentDataPath = Path.Combine(root, "PlayerData");
				Directory.CreateDirectory(Application.persistentDataPath);
				PointSettingsAt(server, Path.Combine(root, "Resources"));

				FirstScene.Register();
				FirstScene.Load();
				bool reached = EngineLoop.RunUntil(() => Example.Program.CurrentScreen() == Example.Program.WorldMapScreenKey, 120f);

				Assert.True(reached, "the world map did not open; the screen is " + Example.Program.CurrentScreen());
				ClientAccountData local = ClientAccountData.LocalPlayer;
				Assert.Equal(player.account.accountName, local.AccountName);
				Assert.Equal(player.heroes.Select(h => h.heroKey).OrderBy(k => k), local.getAllHeroes().Select(h => h.baseXMLName).OrderBy(k => k));
				Assert.Equal(player.GetCurrency("soft_currency"), local.currency.getCurrency("soft_currency"));
				Assert.Equal(player.GetCurrency("hard_currency"), local.currency.getCurrency("hard_currency"));
				// The map holds the player's first story region, its nodes from the shipped game data.
				StoryRegion story = local.worldMap.GetStoryRegionForKey("story1");
				Assert.NotNull(story);
				Assert.Equal(new[] { "story1_node1", "story1_node2", "story1_node3" }, story.NodesForDifficulty("diff1").Select(n => n.nodeKey));
			}
		}

		/// <summary>
		/// Makes the game's Resources a folder holding the shipped entries (linked) and a BuildConfig
		/// whose launch URL and game port are the server's.
		/// </summary>
		static void PointSettingsAt(Server server, string folder)
		{
			string shipped = Resources.RootFolder;
			Directory.CreateDirectory(folder);
			foreach (string entry in Directory.EnumerateFileSystemEntries(shipped))
			{
				string name = Path.GetFileName(entry);
				if (name == "BuildConfig.json") continue;
				if (Directory.Exists(entry)) Directory.CreateSymbolicLink(Path.Combine(folder, name), entry);
				else File.CreateSymbolicLink(Path.Combine(folder, name), entry);
			}
			JsonObject config = JsonNode.Parse(File.ReadAllText(Path.Combine(shipped, "BuildConfig.json"))).AsObject();
			config["GAME_LAUNCH_URL"] = server.LaunchUrl;
			config["TELEMETRY_URL"] = "http://127.0.0.1:" + server.LaunchPort + new Uri(config["TELEMETRY_URL"].GetValue<string>()).AbsolutePath;
			config["GAME_SERVER_PORT"] = server.GamePort;
			File.WriteAllText(Path.Combine(folder, "BuildConfig.json"), config.ToJsonString());
			Resources.RootFolder = folder;
			// BuildConfig reads its settings once; a test run before this one may have read the shipped ones.
			typeof(BuildConfig).GetField("s_config", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}
}
