using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AssetBundles;
using Assets.Scripts.Game.Tutorial;
using Messages.account;
using Messages.battleship;
using Messages.building;
using Messages.equipment;
using Messages.friends;
using Messages.hero;
using Messages.mine;
using Messages.permissions;
using Messages.quest;
using Messages.worldmap;
using UnityEngine;
using Xunit;
namespace Game.Tests
{
	/// <summary>
	/// What the game has set up when a player has logged in, without the server: the shipped game
	/// data loaded through the asset bundle manager, the first scene's managers that a login reaches,
	/// and a local player built from login data as LoginManager builds it. Also finds the data
	/// folders the game ships.
	/// </summary>
	static class TestPlayer
	{
		/// <summary>
		/// Loads the shipped game data the way the game does before login, through the asset bundle
		/// manager, unless an earlier test has.
		/// </summary>
		public static void LoadGameData()
		{
			if (GameDataManager.Instance.IsDataLoaded)
			{
				return;
			}

			string manifestFolder = Path.Combine(Path.GetTempPath(), "player-manifest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(manifestFolder);
			File.WriteAllText(Path.Combine(manifestFolder, "AssetBundleManifest"), "gamedata\ngamedata_xmldata\ngamedata_localization\ngamedata_localization_default\n");
			AssetBundleManifest manifest = AssetBundle.LoadFromFile(manifestFolder).LoadAsset<AssetBundleManifest>("AssetBundleManifest");

			new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
			AssetBundleManager.BaseDownloadingURL = new Uri(BundleFolder("")).AbsoluteUri.TrimEnd('/') + "/";
			AssetBundleManager.ActiveVariants = AssetBundleManager.DEFAULT_ACTIVE_VARIANTS;
			AssetBundleManager.AssetBundleManifestObject = manifest;

			bool resourcesLoaded = false;
			GameDataManager.Instance.LoadAllResourcesData(() => resourcesLoaded = true);
			Assert.True(EngineLoop.RunUntil(() => resourcesLoaded, 10f), "localization did not load");
			bool gameDataLoaded = false;
			GameDataManager.Instance.LoadAllGameData(() => gameDataLoaded = true);
			Assert.True(EngineLoop.RunUntil(() => gameDataLoaded, 30f), "game data did not load");
		}

		/// <summary>
		/// Signs a new player in: its account data is built and initialised from login data as
		/// LoginManager does with the server's replies (no heroes, items, guild or friends), and
		/// becomes LoginManager's local player.
		/// </summary>
		public static ClientAccountData SignIn(string gukey, string accountName)
		{
			LoadGameData();

			// The first scene's managers that a login reaches.
			if (TutorialManager.Instance == null)
			{
				new GameObject("TutorialManager").AddComponent<TutorialManager>();
			}
			if (SoundManager.instance == null)
			{
				GameObject soundObject = new GameObject("SoundManager");
				soundObject.SetActive(false);
				SoundManager sound = soundObject.AddComponent<SoundManager>();
				sound.globalMusicSource1 = soundObject.AddComponent<AudioSource>();
				sound.globalMusicSource2 = soundObject.AddComponent<AudioSource>();
				soundObject.SetActive(true);
			}

			// LoginManager makes the player its local player before initialising it from the login
			// replies; nothing but its own login coroutine sets it, so the field is set here.
			ClientAccountData player = new ClientAccountData(gukey);
			typeof(LoginManager).GetField("_localPlayer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(LoginManager.Instance, player);
			player.init(
				new RxAccount_AccountLoginData { accountName = accountName, accountEmblemID = string.Empty },
				new RxPermissions_PermissionsData(),
				new RxAccount_CurrencyLoginData(),
				new List<RxItem_BuildingItem>(),
				new List<RxItem_HeroItem>(),
				new List<RxItem_BattleshipItem>(),
				new List<RxItem_JewelItem>(),
				new List<RxItem_EquipmentItem>(),
				new List<RxTeam_TeamData>(),
				new RxWorldMap_LoginData { map = new RxWorldMap_WorldMap { mineRegion = new RxWorldMap_ServerMineRegion { isNull = true } } },
				null,
				new List<RxFriends_FriendInfo>(),
				0,
				0,
				DateTime.UtcNow,
				new List<string>(),
				DateTime.UtcNow,
				new List<string>(),
				new PerkManager(),
				new RxQuest_QuestInstanceStatusMessage(),
				null);
			// Its quest manager listens to the connection from its making; this player has no server of its
			// own, and would otherwise also take the session player's quest updates (and play its tutorials).
			CommsManager.Instance.RemoveServerMessageListener<RxQuest_QuestInstanceStatusMessage>(player.questManager.OnQuestInstanceStatusMessage);
			CommsManager.Instance.RemoveServerMessageListener<RxQuest_QuestResetMessage>(player.questManager.OnQuestResetMessage);
			return player;
		}

		/// <summary>
		/// The folder of an asset bundle under 002_Messages/AssetBundles, looked for upwards from the
		/// test's folder.
		/// </summary>
		public static string BundleFolder(string bundleName)
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string candidate = Path.Combine(d.FullName, "002_Messages", "AssetBundles", bundleName);
				if (Directory.Exists(candidate))
				{
					return candidate;
				}
			}
			throw new DirectoryNotFoundException("no asset bundle folder " + bundleName);
		}
	}
}
