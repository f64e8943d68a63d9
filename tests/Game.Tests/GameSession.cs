using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Tutorial;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The frame loop, the loaded game data and the game's managers are one for the whole process, so the
// tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// The game as its host starts it, once for the test process as the game is once for its own: the
	/// server stand-in on free ports with the shipped player, the first scene, and the login up to the
	/// world map. Tests of the game's jobs start from there.
	/// </summary>
	public static class GameSession
	{
		static Server s_server;

		/// <summary>The server stand-in the game is logged in to; its player state is the server's.</summary>
		public static Server Server
		{
			get
			{
				Begin();
				return s_server;
			}
		}

		/// <summary>The key of the screen on top of the director's stack.</summary>
		public static string CurrentScreen { get { return Program.CurrentScreen(); } }

		/// <summary>
		/// Starts the server and the game, and runs frames until the world map shows, unless done before; then
		/// lets the map take the notices queued for it, as a test starts.
		/// </summary>
		public static void Start()
		{
			Begin();
			ReturnToWorldMap();
			// A battle's end makes the map's board again; its first frame places the regions' nodes.
			EngineLoop.Frame();
			HandleMapNotices();
		}

		/// <summary>
		/// Back to the world map after a test that failed away from it, so that the next test starts there: its
		/// dialogs closed and its screens left by the back key.
		/// </summary>
		static void ReturnToWorldMap()
		{
			ScreenDirector director = ScreenDirector.Director;
			for (int i = 0; i < 10 && (CurrentScreen != Program.WorldMapScreenKey || director.currentDialog != null); i++)
			{
				if (director.currentDialog != null) director.PopAllDialogs();
				else PressBack();
				RunUntil(() => false, 0.5f);
			}
		}

		/// <summary>Starts the server and the game, and runs frames until the world map shows, unless done before.</summary>
		static void Begin()
		{
			if (s_server != null)
			{
				return;
			}
			// A test that loaded the game data by hand (TestPlayer) leaves the bundle manager unloading
			// bundles, which takes it two frames; they end before the first scene replaces that manager.
			for (int i = 0; i < 3; i++)
			{
				EngineLoop.Frame();
			}
			ServerSettings settings = ServerSettings.FromBuildConfig(ServerSettings.FindBuildConfig());
			settings.LaunchPort = 0;
			settings.GamePort = 0;
			settings.AccountRegistryEnabled = true;
			Server server = new Server(PlayerState.Load(Path.Combine(AppContext.BaseDirectory, "player.json")), settings);
			server.Start();
			s_server = server;

			string root = Directory.CreateTempSubdirectory("game-session").FullName;
			Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(root, "PlayerData")).FullName;
			PointSettingsAt(server, Path.Combine(root, "Resources"));

			FirstScene.Register();
			FirstScene.Load();
			// The launch offers the account registry, so the new player enters from the login screen's play button.
			Assert.True(RunUntil(() => CurrentScreen == Program.WorldMapScreenKey || LoginPlayButton() != null, 120f), "the login screen offered no play button; the screen is " + CurrentScreen);
			if (LoginPlayButton() != null)
			{
				// The new player looks at the switch-account button first: it asks for the e-mail of an account
				// to recover, which the player cancels.
				Click(((LoginScreenController)ScreenDirector.Director.currentScreen).RecoverAccountButton);
				Assert.True(RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "the login screen's switch-account button asked for nothing");
				EngineLoop.Frame();
				BasicDialogController recover = (BasicDialogController)ScreenDirector.Director.currentDialog;
				LoginRecoverDialogTitle = recover.DialogTitleText.text;
				Click(recover.CancelButton);
				Assert.True(RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f), "the recover dialog did not close");
				EnteredByPlayButton = true;
				Click(LoginPlayButton());
			}
			Assert.True(RunUntil(() => CurrentScreen == Program.WorldMapScreenKey, 120f), "the world map did not open; the screen is " + CurrentScreen);

			// What the login brings over the map: the new player's intro tutorial plays out (its reward dialog
			// closed by its OK button), then the notices it held back show (the day's login reward); each dialog
			// is closed as the player closes it.
			while (RunUntil(() => !TutorialManager.Instance.ScriptIsActive() || ScreenDirector.Director.currentDialog is TutorialItemRewardDialog, 30f) && TutorialManager.Instance.ScriptIsActive())
			{
				TutorialItemRewardDialog reward = (TutorialItemRewardDialog)ScreenDirector.Director.currentDialog;
				DialogsAtStart.Add(reward.ScreenKey);
				TutorialRewardsAtStart.AddRange(reward.rewardItemPanels.Where(p => p.gameObject.activeSelf).Select(p => p.titleTMP.text + ": " + p.itemNameText.text));
				Click(reward.okButton);
				Assert.True(RunUntil(() => !ScreenDirector.Director.IsDialogActive(reward.ScreenKey), 5f), "the tutorial's reward dialog did not close");
			}
			Assert.False(TutorialManager.Instance.ScriptIsActive(), "the intro tutorial did not end");
			while (RunUntil(() => ScreenDirector.Director.currentDialog != null, 3f))
			{
				ScreenDialogController dialog = ScreenDirector.Director.currentDialog;
				DialogsAtStart.Add(dialog.ScreenKey);
				TapBesideDialog();
				Assert.True(RunUntil(() => dialog == null, 5f), "the dialog " + dialog.ScreenKey + " the start showed did not close");
			}
		}

		/// <summary>
		/// Stays on the world map until its notices handler has taken every notice queued for it, as the frames a
		/// player spends there do: each return to the map queues one (a look at the timed dialogs), and a test
		/// that ends on its return leaves it to the next.
		/// </summary>
		static void HandleMapNotices()
		{
			const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
			HashSet<Type> mapNotices = (HashSet<Type>)typeof(BaseNotificationsHandler).GetField("_validClientNotifTypes", Private).GetValue(UnityEngine.Object.FindObjectOfType<WorldMapNotificationsHandler>());
			ClientNotificationsManager queue = ClientAccountData.LocalPlayer.clientNotifsManager;
			List<EventManagerEvent>[] queued = new[] { "_normalNotifs", "_lowNotifs" }.Select(list => (List<EventManagerEvent>)typeof(ClientNotificationsManager).GetField(list, Private).GetValue(queue)).ToArray();
			Assert.True(RunUntil(() => !queued.Any(list => list.Any(n => mapNotices.Contains(n.GetType()))), 10f), "the world map did not take the notices queued for it");
		}

		/// <summary>Whether the start entered the game from the login screen's play button, as a new player does.</summary>
		public static bool EnteredByPlayButton { get; private set; }

		/// <summary>The title of the dialog the login screen's switch-account button showed at the start.</summary>
		public static string LoginRecoverDialogTitle { get; private set; }

		/// <summary>The login screen's play button once it shows, else null.</summary>
		static Button LoginPlayButton()
		{
			LoginScreenController login = ScreenDirector.ScreenDirectorIsInitialized ? ScreenDirector.Director.currentScreen as LoginScreenController : null;
			return login != null && login.PlayButton.gameObject.activeInHierarchy ? login.PlayButton : null;
		}

		/// <summary>The keys of the dialogs the start showed over the world map, in order; they are closed before the tests run.</summary>
		public static readonly List<string> DialogsAtStart = new List<string>();

		/// <summary>The rewards the intro tutorial's reward dialog showed at the start, each as "title: name".</summary>
		public static readonly List<string> TutorialRewardsAtStart = new List<string>();

		/// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
		public static bool RunUntil(Func<bool> done, float timeoutSeconds = 30f)
		{
			return EngineLoop.RunUntil(done, timeoutSeconds);
		}

		/// <summary>Taps a control, as a finger on the screen would.</summary>
		public static void Click(Component control)
		{
			ExecuteEvents.Execute(control.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		}

		/// <summary>
		/// Presses the device's back key once the director's waiting shield is gone (it swallows the key), and
		/// runs the frames of its press and release.
		/// </summary>
		public static void PressBack()
		{
			RunUntil(() => !ScreenDirector.Director.IsWaitingShieldActive, 10f);
			Input.PressKey(KeyCode.Escape);
			EngineLoop.RunFrames(2);
		}

		/// <summary>Taps the director's dialog divider beside the current dialog, which cancels a dialog that allows it.</summary>
		public static void TapBesideDialog()
		{
			Click(GameObject.Find("RootCanvas/DirectorParent/DialogDivider").GetComponent<Button>());
		}

		/// <summary>
		/// Makes the game's Resources a folder holding the shipped entries (linked) and a BuildConfig
		/// whose launch, telemetry and tracker URLs and game port are the server's.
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
			config["TRACKER_URL"] = "http://127.0.0.1:" + server.LaunchPort + new Uri(config["TRACKER_URL"].GetValue<string>()).AbsolutePath;
			config["GAME_SERVER_PORT"] = server.GamePort;
			// Battles play faster than on a device (the game's own speed setting), to keep the suite short.
			config["BATTLE_SPEED_MULTIPLIER"] = 32.0;
			File.WriteAllText(Path.Combine(folder, "BuildConfig.json"), config.ToJsonString());
			Resources.RootFolder = folder;
			// BuildConfig reads its settings once; an earlier test may have read the shipped ones.
			typeof(BuildConfig).GetField("s_config", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}
}
