using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game.WorldMapScreen;
using Example;
using GameServer;
using Messages.account;
using Messages.hero;
using Messages.quest;
using Messages.region;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A story node played as the player plays it: the first story region's place on the world map,
	/// its mission list, the launch screen with the player's saved team, the battle (autoplay at the
	/// fastest speed, as the combat HUD offers), the result and reward screens, and back to the map.
	/// </summary>
	public class StoryMissionTests
	{
		const string Region = "story1";
		const string Node = "story1_node1";

		const string NodeQuest = "main_story1_node1";
		// The account 5 xp short of level 6 (1250 xp; its reward is 50 gems and 5 more max energy): the
		// node's 6 xp cross it.
		const int XpBeforeLevelSix = 1245;

		[Fact]
		public void TheFirstNodeIsWonFromTheWorldMapAndItsRewardsReachTheAccount()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxWorldMap_ServerStoryRegion serverRegion = player.worldMap.storyRegions.First(r => r.regionKey == Region);
			QuestManager quests = ClientAccountData.LocalPlayer.questManager;
			RxQuest_QuestInstance nodeQuest = player.quests.activeInstances.Single(q => q.questKey == NodeQuest);
			string nodeQuestStatus = nodeQuest.questStatus;
			Assert.Contains(quests.GetStateForQuest(NodeQuest), new[] { QuestInstanceState.Active, QuestInstanceState.NewlyActive });
			int xpBefore = player.account.accountXp;
			SetAccountXp(player, XpBeforeLevelSix);
			try
			{
				WinTheFirstNode(player, serverRegion);

				// Defeating the node completed its quest on both sides.
				Assert.Contains(NodeQuest, player.quests.completedInstances);
				Assert.Equal(QuestInstanceState.Completed, quests.GetStateForQuest(NodeQuest));
			}
			finally
			{
				LeaveLevelAndQuestAsFound(player, xpBefore, nodeQuest, nodeQuestStatus);
			}
		}

		static void WinTheFirstNode(PlayerState player, RxWorldMap_ServerStoryRegion serverRegion)
		{
			long gold = player.GetCurrency("soft_currency");
			long energy = player.GetCurrency("energy");
			long gems = player.GetCurrency("hard_currency");
			float maxEnergy = MaxEnergy(player);
			int accountXp = player.account.accountXp;
			long knightXp = player.heroes.First(h => h.heroKey == "knight_nature").xp;

			WorldMapScreenController map = OpenStoryRegion();
			MissionLaunchScreenController launch = OpenNode(map, 0);
			PickSavedTeam(launch);
			GameSession.Click(BattleButton(launch));

			// The launch screen makes way for the battle, which the player sets to play itself at the
			// fastest speed.
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
			MissionInstanceVisualizer combat = MissionInstanceVisualizer.currentInstance;
			Autoplay.Fastest(combat.autoplayHUD, combat.getMissionInstance());
			Assert.Equal(BaseMissionData.AutoplayState.Active, combat.getMissionInstance().autoPlayState);
			Assert.Equal(BaseMissionData.AutoplaySpeedSettings.Fastest, combat.getMissionInstance().autoPlaySpeed);

			// The result: a victory, with the gold and each hero's experience the server granted.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
			RewardDialogController result = (RewardDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("Victory!", result.missionResultTextTMP.text);
			Assert.Equal("<sprite=\"InlineSprites\" name=\"gold\">100", result.rewardPanel.softCurrencyTextTMP.text);
			Assert.Equal(3, result.rewardPanel.characterRewardPanels.Count(p => p.gameObject.activeSelf));

			// The win crossed level 6, which the game showed as the result came, under the rewards.
			Assert.True(ScreenDirector.Director.IsDialogActive("AccountLevelUp"), "no level-up dialog");
			AccountLevelUpDialogController levelUp = Object.FindObjectOfType<AccountLevelUpDialogController>();
			Assert.Equal("You reached level 6!", levelUp.NewLevelTextTMP.text);
			Assert.Equal("+5 max energy", levelUp.BonusesTextTMP.text);
			Assert.Equal("You received 50 Gem.", levelUp.rewardItemText.text);

			// A tap on the rewards shows what was won, and the game goes back to the world map.
			EngineLoop.Frame();
			GameSession.Click(result.rewardPanel.GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 60f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);

			// The server paid the node's energy and rewards, and marked the node complete.
			Assert.Equal(energy - 6, player.GetCurrency("energy"));
			Assert.Equal(gold + 100, player.GetCurrency("soft_currency"));
			Assert.Equal(accountXp + 6, player.account.accountXp);
			Assert.Equal(gems + 50, player.GetCurrency("hard_currency"));
			Assert.Equal(maxEnergy + 5, MaxEnergy(player));
			Assert.Equal(knightXp + 30, player.heroes.First(h => h.heroKey == "knight_nature").xp);
			Assert.True(serverRegion.highestNode >= 1);

			// The game holds the same: the next node is open and the account has what was won.
			ClientAccountData local = ClientAccountData.LocalPlayer;
			StoryRegion region = local.worldMap.GetStoryRegionForKey(Region);
			Assert.Equal(serverRegion.highestNode, region.highestNodeIndex);
			Assert.True(region.NodesForDifficulty("diff1")[1].unlocked);
			Assert.Equal(player.GetCurrency("soft_currency"), local.currency.getCurrency("soft_currency"));
			Assert.Equal(player.account.accountXp, local.AccountXP);
			Assert.Equal(6, local.AccountLevel);
			Assert.Equal(player.GetCurrency("hard_currency"), local.currency.getCurrency("hard_currency"));
			Assert.Equal(maxEnergy + 5, local.perkManager.getPerkData(RxAccount_PerkType.MaxEnergy));
			Assert.Equal(knightXp + 30, local.getAllHeroes().First(h => h.baseXMLName == "knight_nature").xp);

			CloseStoryRegion(map);
		}

		static float MaxEnergy(PlayerState player)
		{
			lock (player) return player.perks.Where(p => p.perkType == RxAccount_PerkType.MaxEnergy).SelectMany(p => p.mods).Sum(m => m.data);
		}

		/// <summary>Sets the account's experience on the server, and tells the game as the server does.</summary>
		static void SetAccountXp(PlayerState player, int xp)
		{
			RxAccount_AccountUpdateMessage update;
			lock (player)
			{
				player.account.accountXp = xp;
				update = new RxAccount_AccountUpdateMessage { accountName = player.account.accountName, accountXp = xp, accountVIPXp = player.account.accountVIPXp };
			}
			GameSession.Server.Send(update);
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.AccountXP == xp, 5f), "the game did not take the account's experience");
		}

		/// <summary>
		/// Puts the account back at its experience before the test plus the node's 6, without the level 6
		/// reward and bonus the test's win paid, and the node's quest back as it was, on both sides: other
		/// tests level the account and claim quests from there.
		/// </summary>
		static void LeaveLevelAndQuestAsFound(PlayerState player, int xpBefore, RxQuest_QuestInstance nodeQuest, string nodeQuestStatus)
		{
			lock (player)
			{
				if (player.account.accountXp > XpBeforeLevelSix)
				{
					player.AlterCurrency("hard_currency", -50);
					List<RxAccount_PerkMod> mods = player.perks.Single(p => p.perkType == RxAccount_PerkType.MaxEnergy).mods;
					mods.RemoveAt(mods.FindLastIndex(m => m.source == "account level 6"));
				}
				nodeQuest.questStatus = nodeQuestStatus;
				if (player.quests.completedInstances.Remove(NodeQuest)) player.quests.activeInstances.Add(nodeQuest);
				GameSession.Server.Send(new RxAccount_PerksMessage { perks = player.perks });
				GameSession.Server.Send(new RxAccount_CurrencyUpdateMessage { accountCurrencyData = player.CurrencyData() });
				GameSession.Server.Send(new RxQuest_QuestInstanceStatusMessage
				{
					introTutorialStatus = player.quests.introTutorialStatus,
					dailyQuestCounts = player.quests.dailyQuestCounts,
					activeInstances = new List<RxQuest_QuestInstance> { nodeQuest }
				});
			}
			SetAccountXp(player, xpBefore + 6);
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.questManager.GetStateForQuest(NodeQuest) == QuestInstanceState.Active, 5f), "the node's quest is not active again");
		}

		[Fact]
		public void TheServerRefusesToBeginANodeWithoutTheEnergyAndTheGameSaysSo()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			// The server's energy ran out (spent elsewhere); the game still shows what it last heard.
			long energy = player.GetCurrency("energy");
			lock (player) player.AlterCurrency("energy", 2 - energy);
			try
			{
				WorldMapScreenController map = OpenStoryRegion();
				MissionLaunchScreenController launch = OpenNode(map, 0);
				PickSavedTeam(launch);
				GameSession.Click(BattleButton(launch));

				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 20f), "no error shown");
				BasicDialogController error = (BasicDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal("Not enough energy.", error.DialogMessage.text);
				Assert.Equal("MissionLaunch", GameSession.CurrentScreen);
				Assert.Equal(2, player.GetCurrency("energy"));

				// The player closes the error and backs out of the launch screen to the map.
				EngineLoop.Frame();
				GameSession.Click(error.ConfirmButton);
				EngineLoop.Frame();
				GameSession.PressBack();
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f));
				CloseStoryRegion(map);
			}
			finally
			{
				lock (player) player.AlterCurrency("energy", energy - player.GetCurrency("energy"));
			}
		}

		/// <summary>Taps the first story region's place on the map; its panel opens with the region's missions.</summary>
		static WorldMapScreenController OpenStoryRegion()
		{
			StoryRegionController place = Object.FindObjectsOfType<StoryRegionController>().Single(c => c.storyKey == Region);
			GameSession.Click(place.riftOn);
			WorldMapScreenController map = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => map.storyRegionView.gameObject.activeSelf && map.storyRegionView.scrollView.GetCells() != null && map.storyRegionView.scrollView.GetCells().Count == 3, 10f), "the story region panel did not show its missions");
			Assert.Equal(new[] { "Forest Edge", "Goblin Trail", "Goblin Camp" }, map.storyRegionView.scrollView.GetCells().Select(c => c.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text));
			return map;
		}

		/// <summary>Taps a mission of the open story region; the launch screen opens on it.</summary>
		static MissionLaunchScreenController OpenNode(WorldMapScreenController map, int index)
		{
			GameSession.Click(map.storyRegionView.scrollView.GetCells().ElementAt(index).button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			return (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
		}

		/// <summary>Taps the player's saved team in the launch screen's team chooser: its three heroes take their places.</summary>
		static void PickSavedTeam(MissionLaunchScreenController launch)
		{
			TeamChooser teams = launch.GetComponentInChildren<TeamChooser>();
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
			GameSession.Click(teams.scrollView.GetCells().First.Value.button);
			Assert.Equal(new[] { "knight_nature", "pistoleer_fire", "cleric_water" }, launch.currentTeam.Where(c => c != null).Select(c => c.baseXMLName));
		}

		static Button BattleButton(MissionLaunchScreenController launch)
		{
			return launch.transform.Find("confirmButton").GetComponent<Button>();
		}

		/// <summary>The story region panel's close button closes it.</summary>
		static void CloseStoryRegion(WorldMapScreenController map)
		{
			GameSession.Click(map.storyRegionView.transform.Find("CloseButton").GetComponent<Button>());
			Assert.False(map.storyRegionView.gameObject.activeSelf);
		}
	}
}
