using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The debug tools and the device's side: the server debug screen from the login screen's debug button,
	/// the reminders scheduled when the app loses focus, and the connection notice while the game reconnects.
	/// </summary>
	public class DebugTests
	{
		/// <summary>The login screen again, as the app shows it when it starts anew.</summary>
		static LoginScreenController ShowLoginScreen()
		{
			LoginManager.Instance.ForceLogout();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is LoginScreenController, 10f), "the login screen did not show");
			return (LoginScreenController)ScreenDirector.Director.currentScreen;
		}

		/// <summary>Logs in again from the login screen, back to the world map.</summary>
		public static void LogInAgain()
		{
			ShowLoginScreen();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Example.Program.WorldMapScreenKey && LoginManager.Instance.IsLoggedIn, 60f), "the login did not reach the world map");
			ChatTests.GlobalRoom();
		}

		static DebugOptionCell Cell(DebugScreenController screen, string title)
		{
			// The list makes its cells a few a frame.
			Func<DebugOptionCell> find = () => screen.GetComponentsInChildren<DebugOptionCell>().FirstOrDefault(c => c.DebugOptionText.text.StartsWith(title));
			Assert.True(GameSession.RunUntil(() => find() != null, 5f), "no debug option " + title);
			return find();
		}

		[Fact]
		public void TheLoginScreensDebugButtonOpensTheServerDebugScreenWhoseOptionsRunWhenTapped()
		{
			GameSession.Start();
			try
			{
				LoginScreenController login = ShowLoginScreen();
				// The player taps the debug button while the game logs in to its server, which it cancels.
				Assert.True(GameSession.RunUntil(() => CommsManager.Instance.IsConnected, 30f), "the login did not connect");
				GameSession.Click(login.transform.Find("ServerDebugButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is DebugScreenController, 10f), "the server debug screen did not open");
				DebugScreenController screen = (DebugScreenController)ScreenDirector.Director.currentScreen;

				// A toggle option runs when its cell is tapped, and its cell shows its new state.
				DebugOptionCell explores = Cell(screen, "Instant Explores");
				Assert.Equal("Instant Explores: Off", explores.DebugOptionText.text);
				GameSession.Click(explores);
				Assert.Equal("Instant Explores: On", explores.DebugOptionText.text);
				GameSession.Click(explores);
				Assert.Equal("Instant Explores: Off", explores.DebugOptionText.text);

				// The debug console shows over the screens, and its close button hides it.
				GameSession.Click(Cell(screen, "Show Debug Console"));
				GameObject console = UnityEngine.Object.FindObjectOfType<DebugConsole>().gameObject;
				Assert.True(console.activeSelf);
				GameSession.Click(console.GetComponent<DebugConsole>().closeButton);
				Assert.False(console.activeSelf);

				// Resetting the account needs a QA player: the shipped player has no such permission.
				GameSession.Click(Cell(screen, "Reset Account"));
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "the reset was not answered");
				BasicDialogController refused = (BasicDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal("Not allowed", refused.DialogTitleText.text);
				EngineLoop.Frame();
				GameSession.Click(refused.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

				// The clear button empties the option's text field.
				screen.InputField.text = "1.00:00:00";
				GameSession.Click(screen.transform.Find("ClearButton").GetComponent<Button>());
				Assert.Equal(string.Empty, screen.InputField.text);

				GameSession.Click(screen.transform.Find("BackButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is LoginScreenController, 5f), "the back button did not return to the login screen");
			}
			finally
			{
				LogInAgain();
			}
		}
			/// <summary>Runs the action and returns the errors and exceptions the game logged meanwhile.</summary>
		internal static List<string> ErrorsLoggedDuring(Action action)
		{
			List<string> errors = new List<string>();
			Application.LogCallback record = (text, stack, type) =>
			{
				if (type == LogType.Error || type == LogType.Exception) errors.Add(text);
			};
			Application.logMessageReceived += record;
			try
			{
				action();
			}
			finally
			{
				Application.logMessageReceived -= record;
			}
			return errors;
		}

		[Fact]
		public void LeavingTheGameSchedulesTheRemindersTheFirstSceneComputesFromThePlayersState()
		{
			GameSession.Start();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<LocalNotificationsManager>());
			// The player leaves the game and comes back, as the host says: the reminders are scheduled
			// (through the native bridge, which only an Android device has), then cancelled.
			List<string> errors = ErrorsLoggedDuring(() =>
			{
				EngineLoop.SetApplicationFocus(false);
				EngineLoop.SetApplicationFocus(true);
				EngineLoop.Frame();
			});
			Assert.Empty(errors);
		}

		[Fact]
		public void TheConnectionNoticeShowsWhileTheGameReconnectsAndHidesOnceLoggedIn()
		{
			GameSession.Start();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<NetworkPerformanceManager>());
			GameObject notice = GameObject.Find("RootCanvas").transform.Find("NetworkOverlay").gameObject;
			Assert.False(notice.activeSelf);

			// The server's game connection drops: the game reconnects and says so.
			GameSession.Server.DropConnections();
			Assert.True(GameSession.RunUntil(() => notice.activeSelf, 10f), "the connection notice did not show");
			Assert.Equal("Reconnecting...", notice.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text);
			Assert.True(GameSession.RunUntil(() => LoginManager.Instance.IsLoggedIn && !notice.activeSelf, 30f), "the game did not reconnect");
			// The reconnect's login asks for the player's quests, events and more; a logout before their
			// answers makes the game force one more logout into the next login.
			Assert.True(GameSession.RunUntil(() => CommsManager.Instance.TotalInProgressRequests == 0, 20f), "the reconnect's requests were not answered");
			// The reconnect keeps the player's data but not its chat rooms here: a fresh login gives the next
			// tests their chat back.
			LogInAgain();
		}
	

		/// <summary>
		/// Runs a debug option as its cell on the server debug screen does, while the player is logged in (the
		/// screen itself is reached from the login screen, which cancels the login), and returns the dialog it shows.
		/// </summary>
		static BasicDialogController RunOption(string title, string argument)
		{
			DebugManager.Instance.DebugOptions.First(o => o.Title.StartsWith(title)).RunDebugOption(argument);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 10f), title + " showed nothing");
			BasicDialogController shown = (BasicDialogController)ScreenDirector.Director.currentDialog;
			EngineLoop.Frame();
			GameSession.Click(shown.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			return shown;
		}

		[Fact]
		public void TheDebugOptionsCheatsChangeThePlayerOnTheServerAndTheClient()
		{
			GameSession.Start();
			GameServer.PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;

			long gold = server.GetCurrency("soft_currency");
			Assert.Equal("You were awarded 7 soft currency.", RunOption("Add Soft Currency", "7").DialogMessage.text);
			Assert.Equal(gold + 7, server.GetCurrency("soft_currency"));
			Assert.Equal(gold + 7, local.currency.getCurrency("soft_currency"));

			int heroes = server.heroes.Count;
			int roster = local.getAllHeroes().Count;
			Assert.Equal("Success", RunOption("Award a Hero", "cleric_water 4 1").DialogTitleText.text);
			Assert.Equal(heroes + 1, server.heroes.Count);
			Assert.Equal(4, server.heroes.Last().stars);
			Assert.True(GameSession.RunUntil(() => local.getAllHeroes().Count == roster + 1, 5f), "the client did not get the hero");

			int equipment = server.equipment.Count;
			Assert.Equal("Success", RunOption("Grant Equipment Item", "helm_hp 2 epic").DialogTitleText.text);
			Assert.Equal(equipment + 1, server.equipment.Count);
			Assert.Equal(Messages.equipment.RxEquipment_Rarity.Epic, server.equipment.Last().rarity);

			int jewels = server.jewels.Count;
			Assert.Equal("Success", RunOption("Grant Jewel", "hpFlat 2").DialogTitleText.text);
			Assert.Equal(jewels + 1, server.jewels.Count);
			Assert.Equal(Messages.equipment.RxEquipment_JewelType.HP, server.jewels.Last().jewelType);

			// Double XP runs for the minutes asked, which the HUD's banner counts down.
			MainHUDController hud = StoreTests.Hud();
			Assert.Equal("Success", RunOption("Add Double XP", "30").DialogTitleText.text);
			Assert.True(GameSession.RunUntil(() => hud.eventBanner.activeSelf, 5f), "the double XP banner did not show");
			Assert.StartsWith("Double XP! ", hud.eventBannerText.text);
			lock (server)
			{
				server.perks.RemoveAll(p => p.perkType == Messages.account.RxAccount_PerkType.MissionXPIncrease);
			}
			GameSession.Server.Send(new Messages.account.RxAccount_PerksMessage { perks = server.perks });
			// Once it is over the banner hides, its text with it.
			Assert.True(GameSession.RunUntil(() => !hud.eventBanner.activeSelf, 5f), "the double XP banner did not hide");
			Assert.False(hud.eventBannerText.gameObject.activeInHierarchy);

			// An equipment key the game data lacks is refused.
			Assert.Equal("Error", RunOption("Grant Equipment Item", "no_such_item").DialogTitleText.text);
			Assert.Equal(equipment + 1, server.equipment.Count);

			// A debug time offset moves the game's clock on, which the debug overlay shows until it is set back
			// (a second: what the game times by its clock waits that long once it is set back, so the test waits too).
			Text offset = GameObject.Find("RootCanvas").transform.Find("DebugOverlay/TimeOffsetText").GetComponent<Text>();
			Assert.Equal("Success", RunOption("Set time offset", "0:00:01").DialogTitleText.text);
			Assert.True(GameSession.RunUntil(() => offset.gameObject.activeSelf, 10f), "the debug overlay did not show the offset");
			Assert.StartsWith("debug time offset\n+00:00:01", offset.text);
			RunOption("Set time offset", "0:00:00");
			Assert.True(GameSession.RunUntil(() => !offset.gameObject.activeSelf, 10f), "the debug overlay did not hide");
			GameSession.RunUntil(() => false, 1.5f);
		}
	
		[Fact]
		public void TheStoryRegionOptionsUnlockEveryNodeAndLockThemBackOnTheServerAndTheClient()
		{
			GameSession.Start();
			GameServer.PlayerState server = GameSession.Server.Player;
			Messages.region.RxWorldMap_ServerStoryRegion story;
			int highestNode;
			List<string> completed;
			string difficulty;
			lock (server)
			{
				story = server.worldMap.storyRegions.Single(r => r.regionKey == "story1");
				highestNode = story.highestNode;
				completed = new List<string>(story.completedDifficulties);
				difficulty = story.currentDifficulty;
			}
			Func<StoryRegion> local = () => ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey("story1");
			try
			{
				// Unlocking: every node of the region won (story_regions: three), its difficulty completed.
				Assert.Equal("All Story Regions Unlocked", RunOption("Unlock All Stories", "").DialogMessage.text);
				Assert.Equal(3, story.highestNode);
				Assert.Equal(new[] { "diff1" }, story.completedDifficulties);
				Assert.Equal(3, local().highestNodeIndex);
				Assert.True(local().NodesForDifficulty("diff1").All(n => n.unlocked));

				// Locking ("lock"): the region back at its first node, nothing completed.
				Assert.Equal("All Story Regions Locked", RunOption("Unlock All Stories", "lock").DialogMessage.text);
				Assert.Equal(0, story.highestNode);
				Assert.Empty(story.completedDifficulties);
				Assert.Equal(0, local().highestNodeIndex);
				Assert.Empty(local().completedDifficulties);
				Assert.Equal(new[] { true, false, false }, local().NodesForDifficulty("diff1").Select(n => n.unlocked));
			}
			finally
			{
				lock (server)
				{
					story.highestNode = highestNode;
					story.completedDifficulties = completed;
					story.currentDifficulty = difficulty;
				}
				GameSession.Server.Send(new Messages.worldmap.RxWorldMap_UpdateStoryProgressMessage { storyKey = story.regionKey, storyRegion = story, completedDifficulty = string.Empty });
				Assert.True(GameSession.RunUntil(() => local().highestNodeIndex == highestNode && local().completedDifficulties.SequenceEqual(completed), 5f), "the client's story region was not put back");
			}
		}

		[Fact]
		public void TheVIPLevelUpOptionRaisesTheVIPLevelWhoseLevelUpDialogShowsItsReward()
		{
			GameSession.Start();
			GameServer.PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long gems = server.GetCurrency("hard_currency");
			int vipXp = server.account.accountVIPXp;
			Assert.Equal(0, local.AccountVIPLevel);
			try
			{
				// One level up: the VIP experience level 1 needs (vip_levels: 100), its reward (50 gems) and bonus.
				DebugManager.Instance.DebugOptions.First(o => o.Title.StartsWith("VIP Level Up")).RunDebugOption("1");
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is VIPLevelUpDialogController, 10f), "no VIP level-up dialog");
				EngineLoop.Frame();
				VIPLevelUpDialogController levelUp = (VIPLevelUpDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal(100, server.account.accountVIPXp);
				Assert.Equal(gems + 50, server.GetCurrency("hard_currency"));
				Assert.Contains(server.perks.Single(p => p.perkType == Messages.account.RxAccount_PerkType.MaxEnergy).mods, m => m.source == "vip level 1");
				Assert.Equal("You reached VIP 1!", levelUp.NewLevelTextTMP.text);
				Assert.Equal(50, ((CurrencyItem)levelUp.rewardItemsGroup.GetComponentInChildren<Assets.Scripts.Game.Combat.RewardItemPanel>().item).quantity);
				Assert.Equal("Gems", levelUp.rewardItemsGroup.GetComponentInChildren<Assets.Scripts.Game.Combat.RewardItemPanel>().scrollVis.nameText.text);
				Assert.Equal("x50", levelUp.rewardItemsGroup.GetComponentInChildren<Assets.Scripts.Game.Combat.RewardItemPanel>().scrollVis.quantityText.text);
				// The reward's name shows only in its tooltip, while the reward is held.
				Assert.False(levelUp.rewardItemsGroup.GetComponentInChildren<Assets.Scripts.Game.Combat.RewardItemPanel>().tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
				HeroScreensTests.AssertNoRawKeys(levelUp);
				Assert.Equal(1, local.AccountVIPLevel);
				Assert.Equal(gems + 50, local.currency.getCurrency("hard_currency"));
				GameSession.Click(levelUp.transform.Find("ConfirmButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

				// No levels asked: the game asks for a number and sends nothing.
				Assert.Equal("Invalid duration", RunOption("VIP Level Up", "").DialogTitleText.text);
				Assert.Equal(100, server.account.accountVIPXp);
			}
			finally
			{
				lock (server)
				{
					server.account.accountVIPXp = vipXp;
					server.AlterCurrency("hard_currency", gems - server.GetCurrency("hard_currency"));
					server.perks.Single(p => p.perkType == Messages.account.RxAccount_PerkType.MaxEnergy).mods.RemoveAll(m => m.source == "vip level 1");
				}
				GameSession.Server.Send(new Messages.account.RxAccount_PerksMessage { perks = server.perks });
				GameSession.Server.Send(new Messages.account.RxAccount_CurrencyUpdateMessage { accountCurrencyData = server.CurrencyData() });
				GameSession.Server.Send(new Messages.account.RxAccount_AccountUpdateMessage { accountName = server.account.accountName, accountXp = server.account.accountXp, accountVIPXp = vipXp });
				Assert.True(GameSession.RunUntil(() => local.AccountVIPLevel == 0 && local.currency.getCurrency("hard_currency") == gems, 5f), "the client's VIP level was not put back");
			}
		}

		[Fact]
		public void TheResetQuestsOptionBeginsThePlayersQuestsAnewOnTheServerAndTheClient()
		{
			GameSession.Start();
			GameServer.PlayerState server = GameSession.Server.Player;
			Assets.Scripts.Game.Quest.QuestManager quests = ClientAccountData.LocalPlayer.questManager;
			// The reset plays no quest's tutorial once the intro is done, as it is when the session starts.
			Assert.True(quests.IntroTutorialsCompleted());
			List<string> keys = GameDataManager.questData.Keys.ToList();
			Dictionary<string, Assets.Scripts.Game.Quest.QuestInstanceState> states = keys.ToDictionary(k => k, k => quests.GetStateForQuest(k));
			Messages.quest.RxQuest_QuestInstanceStatusMessage saved = server.quests;
			lock (server)
			{
				server.quests = new Messages.quest.RxQuest_QuestInstanceStatusMessage
				{
					introTutorialStatus = saved.introTutorialStatus,
					dailyQuestCounts = new Messages.quest.RxQuest_DailyQuestCounts { dailyQuestsCount = saved.dailyQuestCounts.dailyQuestsCount, dailyQuestsCompletedCount = saved.dailyQuestCounts.dailyQuestsCompletedCount, allCompleted = saved.dailyQuestCounts.allCompleted },
					completedInstances = new List<string>(saved.completedInstances),
					rewardedInstances = new List<string>(saved.rewardedInstances),
					activeInstances = saved.activeInstances.Select(q => new Messages.quest.RxQuest_QuestInstance { questKey = q.questKey, questStatus = q.questStatus, newlyActive = q.newlyActive, hasSeenStory = q.hasSeenStory }).ToList()
				};
			}
			try
			{
				DebugManager.Instance.DebugOptions.First(o => o.Title.StartsWith("Reset Quests")).RunDebugOption(string.Empty);
				Assert.True(GameSession.RunUntil(() => quests.GetStateForQuest("daily_visit_map") == Assets.Scripts.Game.Quest.QuestInstanceState.NewlyActive, 10f), "the client did not reset its quests");

				// Nothing is done or claimed any more; the quests without prerequisites are at their start, and the
				// story quest waiting on the first node's waits again.
				Assert.Empty(server.quests.completedInstances);
				Assert.Empty(server.quests.rewardedInstances);
				Assert.Contains(server.quests.activeInstances, q => q.questKey == "daily_visit_map" && q.questStatus == "0");
				Assert.DoesNotContain(server.quests.activeInstances, q => q.questKey == "main_story1_node3");
				Assert.Equal(Assets.Scripts.Game.Quest.QuestInstanceState.NotStarted, quests.GetStateForQuest("main_story1_node3"));
			}
			finally
			{
				// The quests as they were, on both sides (a quest in no list is not started: "I").
				lock (server)
				{
					server.quests = saved;
				}
				List<string> listed = saved.completedInstances.Concat(saved.rewardedInstances).Concat(saved.activeInstances.Select(q => q.questKey)).ToList();
				GameSession.Server.Send(new Messages.quest.RxQuest_QuestInstanceStatusMessage
				{
					introTutorialStatus = saved.introTutorialStatus,
					dailyQuestCounts = saved.dailyQuestCounts,
					completedInstances = saved.completedInstances,
					rewardedInstances = saved.rewardedInstances,
					activeInstances = saved.activeInstances.Select(q => new Messages.quest.RxQuest_QuestInstance { questKey = q.questKey, questStatus = q.questStatus, hasSeenStory = q.hasSeenStory })
						.Concat(keys.Where(k => !listed.Contains(k)).Select(k => new Messages.quest.RxQuest_QuestInstance { questKey = k, questStatus = "I" })).ToList()
				});
				Assert.True(GameSession.RunUntil(() => keys.All(k => quests.GetStateForQuest(k) == states[k]), 5f), "the client's quests were not put back: " + string.Join(", ", keys.Where(k => quests.GetStateForQuest(k) != states[k])));
			}
		}
}
}
