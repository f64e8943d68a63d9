using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Quest;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The quests screen from the HUD's quests button: the daily tab lists the daily quests, a completed
	/// one with its claim button, which claims its rewards from the server; the achievements tab shows its
	/// own list. The story quest's summary starts its intro conversation (the NPC dialog).
	/// </summary>
	public class QuestsScreenTests
	{
		const string DailyQuest = "daily_visit_map";

		[Fact]
		public void TheHudsQuestsButtonListsTheDailyQuestsAndClaimingACompletedOnePaysItsReward()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			MainHUDController hud = Object.FindObjectOfType<MainHUDController>();
			Assert.True(hud.questsButton.gameObject.activeSelf);
			GameSession.Click(hud.questsButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is QuestDialogController, 5f), "the quests screen did not open");
			QuestDialogController quests = (QuestDialogController)ScreenDirector.Director.currentDialog;

			// The daily tab shows first: the completed daily quest, ready to claim.
			ScrollViewCellQuest cell = null;
			Assert.True(GameSession.RunUntil(() => (cell = Cells(quests.questsScrollView).FirstOrDefault(c => c.questInstance.questInfo.questKey == DailyQuest)) != null, 5f), "the daily quest is not listed");
			Assert.True(quests.questsScrollView.gameObject.activeSelf);
			Assert.Equal("Visit the world map.", cell.questNameTMP.text);
			Assert.True(cell.claimRewardsButton.gameObject.activeSelf);
			Assert.Equal("Claim", cell.claimRewardsButtonText.text);
			// Its reward's item name shows only in the reward's tooltip, while the reward is held.
			Assert.False(cell.questRewardControls[0].itemVis.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			Assert.Equal("1/1", cell.objectiveCountText.text);

			// Its claim pays 100 gold on the server, shown in the reward dialog.
			long soft = player.GetCurrency("soft_currency");
			EngineLoop.Frame();
			GameSession.Click(cell.claimRewardsButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ItemRewardDialog, 10f), "no reward dialog");
			Assert.Contains(DailyQuest, player.quests.rewardedInstances);
			Assert.Equal(soft + 100, player.GetCurrency("soft_currency"));
			Assert.Equal(QuestInstanceState.Rewarded, ClientAccountData.LocalPlayer.questManager.GetStateForQuest(DailyQuest));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == player.GetCurrency("soft_currency"), 5f));
			GameSession.Click(ScreenDirector.Director.currentDialog.transform.Find("ConfirmButton").GetComponent<Button>());

			// The quest's outro conversation follows (the NPC dialog): Rowan speaks on the left, the continue
			// button brings Maren's line on the right, and the next tap ends it.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is QuestConvoDialogController, 10f), "the quest's conversation did not show");
			QuestConvoDialogController convo = (QuestConvoDialogController)ScreenDirector.Director.currentDialog;
			Assert.True(GameSession.RunUntil(() => Spoken(convo.charLeftLocation) == "The map is clear today.", 5f), "the first line was not spoken");
			Assert.Equal("Rowan", convo.nameTextLeft.text);
			QuestConvoCharacter rowan = convo.charLeftLocation.GetComponentInChildren<QuestConvoCharacter>();
			Assert.True(rowan.spokenText.transform.IsChildOf(rowan.speechBubble.transform), "the line stands outside the speech bubble");
			EngineLoop.Frame();
			GameSession.Click(convo.nextSequenceButton);
			Assert.True(GameSession.RunUntil(() => Spoken(convo.charRightLocation) == "Then rest and come back tomorrow.", 5f), "the second line was not spoken");
			Assert.Equal("Maren", convo.nameTextRight.text);
			GameSession.Click(convo.nextSequenceButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == quests, 10f), "the conversation did not end");
			Assert.True(GameSession.RunUntil(() => !Cells(quests.questsScrollView).Any(c => c.questInstance.questInfo.questKey == DailyQuest), 5f), "the claimed quest is still listed");

			// The achievements tab shows its own list in place of the daily one.
			GameSession.Click(quests.tabButtonGroup.tabButtonList.Single(t => t.tabData == "achievement").GetComponent<Button>());
			Assert.True(quests.achievementsQuestsScrollView.gameObject.activeSelf);
			Assert.False(quests.questsScrollView.gameObject.activeSelf);

			GameSession.Click(quests.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
		}

		/// <summary>What the conversation's character at a side says, once it is loaded there.</summary>
		static string Spoken(GameObject side)
		{
			QuestConvoCharacter character = side.GetComponentInChildren<QuestConvoCharacter>();
			return character != null ? character.spokenText.text : null;
		}

		/// <summary>The quest cells a list shows.</summary>
		static ScrollViewCellQuest[] Cells(ScrollViewContentController list)
		{
			return list.GetComponentsInChildren<ScrollViewCellQuest>().Where(c => c.gameObject.activeInHierarchy && c.questInstance != null).ToArray();
		}
	}
}
