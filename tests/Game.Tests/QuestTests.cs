using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Quest;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Quests from the world map: the HUD shows an icon for each active or completed story quest; an icon
	/// opens the quest's summary, whose claim button claims a completed quest's rewards from the server.
	/// The first steps quest is completed at the start, once the intro tutorial the game scores is done.
	/// </summary>
	public class QuestTests
	{
		const string CompletedQuest = "main_first_steps";
		const string ActiveQuest = "main_story1_node1";

		[Fact]
		public void TheHudListsTheStoryQuestsAndClaimingACompletedOneGivesItsRewardsAndTheLevelItReaches()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			QuestManager quests = ClientAccountData.LocalPlayer.questManager;
			Assert.True(GameSession.RunUntil(() => quests.GetStateForQuest(CompletedQuest) == QuestInstanceState.Completed, 10f), "the first steps quest is " + quests.GetStateForQuest(CompletedQuest));

			// One icon for each story quest the server holds active or completed.
			List<string> serverStoryQuests = player.quests.activeInstances.Select(q => q.questKey).Concat(player.quests.completedInstances)
				.Where(k => quests.GetQuestInfoForKey(k).IsStoryQuest()).OrderBy(k => k).ToList();
			Assert.Contains(CompletedQuest, serverStoryQuests);
			Assert.Contains(ActiveQuest, serverStoryQuests);
			Assert.Equal(serverStoryQuests, HudIcons().Select(i => i.GetQuestKey()).OrderBy(k => k));
			// An icon's quest title is in its info box, hidden with it once the quest's title was seen.
			Assert.All(HudIcons(), i => Assert.Same(i.infoTextBox.transform, i.infoText.transform.parent));

			// The completed quest's icon opens its summary, ready to claim.
			StoryQuestSummaryDialog summary = OpenSummary(CompletedQuest);
			Assert.Equal("First Steps", summary.titleText.text);
			Assert.True(summary.claimRewardsButton.gameObject.activeSelf && summary.claimRewardsButton.interactable);
			// A reward's item name shows only in the reward's tooltip, while the reward is held.
			Assert.False(summary.questRewardControls[0].itemVis.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);

			long soft = player.GetCurrency("soft_currency");
			long hard = player.GetCurrency("hard_currency");
			int xp = player.account.accountXp;
			Assert.Equal(5, ClientAccountData.LocalPlayer.AccountLevel);
			GameSession.Click(summary.claimRewardsButton);

			// The server gives the quest's rewards (500 soft currency, 10 gems, 60 experience), and the
			// experience reaches level 6, whose reward is 50 gems; the game shows the level, then the rewards.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ItemRewardDialog, 10f), "no reward dialog");
			Assert.Contains(CompletedQuest, player.quests.rewardedInstances);
			Assert.Equal(soft + 500, player.GetCurrency("soft_currency"));
			Assert.Equal(hard + 10 + 50, player.GetCurrency("hard_currency"));
			Assert.Equal(xp + 60, player.account.accountXp);
			Assert.Equal(QuestInstanceState.Rewarded, quests.GetStateForQuest(CompletedQuest));
			Assert.Equal(player.GetCurrency("soft_currency"), ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"));
			Assert.Equal(player.GetCurrency("hard_currency"), ClientAccountData.LocalPlayer.currency.getCurrency("hard_currency"));
			Assert.Equal(6, ClientAccountData.LocalPlayer.AccountLevel);
			Assert.DoesNotContain(CompletedQuest, HudIcons().Select(i => i.GetQuestKey()));

			// Currencies alone float up over the screen, and the reward dialog closes by itself after them.
			HashSet<string> floated = new HashSet<string>();
			Assert.True(GameSession.RunUntil(() =>
			{
				floated.UnionWith(FloatyTexts());
				return ScreenDirector.Director.currentDialog is AccountLevelUpDialogController;
			}, 10f), "no level-up dialog");
			Assert.Subset(floated, new HashSet<string> { "Gold x500", "Gem x10", "+60 XP" });
			AccountLevelUpDialogController levelUp = (AccountLevelUpDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("You reached level 6!", levelUp.NewLevelTextTMP.text);
			Assert.Equal("+5 max energy", levelUp.BonusesTextTMP.text);
			Assert.Equal("You received 50 Gem.", levelUp.rewardItemText.text);
			GameSession.Click(levelUp.transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
		}

		[Fact]
		public void AnActiveQuestsSummaryShowsItsProgressAndOffersNoClaim()
		{
			GameSession.Start();
			QuestManager quests = ClientAccountData.LocalPlayer.questManager;
			QuestInstance active = quests.GetQuestInstanceForKey(ActiveQuest);
			Assert.Contains(active.state, new[] { QuestInstanceState.Active, QuestInstanceState.NewlyActive });

			StoryQuestSummaryDialog summary = OpenSummary(ActiveQuest);
			Assert.Equal("Into the Forest", summary.titleText.text);
			Assert.Equal("Clear the Forest Edge.", summary.summaryText.text);
			Assert.Equal("0/1", summary.progressText.text);
			Assert.False(summary.claimRewardsButton.gameObject.activeSelf);

			// Closing the summary tells the server the player has seen the quest's story.
			GameSession.Click(summary.closeDialogButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null && active.hasSeenStory, 5f));
			Assert.True(GameSession.Server.Player.quests.activeInstances.Single(q => q.questKey == ActiveQuest).hasSeenStory);
		}

		/// <summary>The texts of the reward floaties over the screen.</summary>
		static List<string> FloatyTexts()
		{
			return Object.FindObjectsOfType<FloatyTextPrefab>().Where(f => f.type == FloatyTextManager.FloatyTextType.Reward).SelectMany(f => f.texts).Select(t => t.text).ToList();
		}

		/// <summary>The quest icons the HUD shows.</summary>
		static List<QuestHudIcon> HudIcons()
		{
			MainHUDController hud = Object.FindObjectOfType<MainHUDController>();
			return hud.questIconHolder.GetComponentsInChildren<QuestHudIcon>().Where(i => i.gameObject.activeInHierarchy).ToList();
		}

		/// <summary>Taps a quest's HUD icon, which opens its summary.</summary>
		static StoryQuestSummaryDialog OpenSummary(string questKey)
		{
			QuestHudIcon icon = HudIcons().Single(i => i.GetQuestKey() == questKey);
			GameSession.Click(icon.GetComponent<UnityEngine.UI.Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is StoryQuestSummaryDialog, 5f), "the summary did not open");
			// The dialog wires its buttons when it starts, on the next frame.
			EngineLoop.Frame();
			return (StoryQuestSummaryDialog)ScreenDirector.Director.currentDialog;
		}
	}
}
