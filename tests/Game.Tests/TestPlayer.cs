using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.Game.Quest;

namespace Game.Tests
{
	/// <summary>
	/// What the tests need of a finished login without logging in through the server: LoginManager
	/// holds the local player's account data, which has its name and a quest manager over the quest
	/// table loaded so far (none: an empty one). Also finds the data folders the game ships.
	/// </summary>
	static class TestPlayer
	{
		public static ClientAccountData SignIn(string gukey, string accountName)
		{
			ClientAccountData player = new ClientAccountData(gukey);
			typeof(ClientAccountData).GetField("_accountName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player, accountName);
			if (GameDataManager.questData == null)
			{
				GameDataManager.questData = new CSVRowByKey();
			}
			typeof(ClientAccountData).GetProperty("questManager").SetValue(player, new QuestManager());
			typeof(LoginManager).GetField("_localPlayer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(LoginManager.Instance, player);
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
