using System;
using System.IO;
using AssetBundles;
using UnityEngine;
using Xunit;
namespace Game.Tests
{
	/// <summary>
	/// The shipped game data loaded through the asset bundle manager, without the server, and the data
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
		/// The folder of an asset bundle under AssetBundles, looked for upwards from the
		/// test's folder.
		/// </summary>
		public static string BundleFolder(string bundleName)
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string candidate = Path.Combine(d.FullName, "AssetBundles", bundleName);
				if (Directory.Exists(candidate))
				{
					return candidate;
				}
			}
			throw new DirectoryNotFoundException("no asset bundle folder " + bundleName);
		}
	}
}
