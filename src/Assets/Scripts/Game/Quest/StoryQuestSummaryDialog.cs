using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.WorldMapScreen;
using Engine.Network;
using Messages.reward;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Quest
{
	/// <summary>
	/// Quest summary dialog for quests of type story
	/// </summary>
	public class StoryQuestSummaryDialog : ScreenDialogController
	{
		public TextMeshProUGUI titleText;	// The text that shows the quest title
		public TextMeshProUGUI summaryText; // The text that shows the story summary

		public Slider progressSlider;		// Slider that shows quest progress
		public TextMeshProUGUI progressText;	// The text that indicates quest progress
		public Image checkMark;				// Image shown when the quest is complete

		public TextMeshProUGUI rewardsTitle;					// The prize section title
		public List<QuestRewardControl> questRewardControls;	// Controls that indicate reward types
		public Button startButton;								// Button to start the npc convo intro, if there is one
		public Button goButton;								// Button to go to quest link, if there is one
		public TextMeshProUGUI startButtonText;					// Text on the start button

		public Button claimRewardsButton;               // Button to claim quest rewards
		public TextMeshProUGUI claimRewardsButtonText;	// Text on the claim quest rewards button

		public Button closeDialogButton;				// Close button, if it is shown

		[Tooltip("The header image to use when this dialog allows cancelling")]
		public Sprite cancellableDialogHeaderSprite;

		[Tooltip("The header image to use when this dialog does not allow cancelling")]
		public Sprite noncancellableDialogHeaderSprite;

		private Image dialogImage;
		private QuestInstance questInstance;
		private bool _allowCancel = true; // Local variable for the cancel property

		/// <summary>
		/// Allow cancelling of this dialog, Sets the header image and close button visibility too
		/// </summary>
		public bool allowCancel
		{
			get
			{
				return _allowCancel;
			}

			set
			{
				_allowCancel = value;
				CancelOnDialogDividerClick = value;
				if (closeDialogButton != null)
					closeDialogButton.gameObject.SetActive(value);

				if (value && cancellableDialogHeaderSprite != null)
					dialogImage.sprite = cancellableDialogHeaderSprite;
				else if (!value && noncancellableDialogHeaderSprite != null)
					dialogImage.sprite = noncancellableDialogHeaderSprite;				
			}
		}

		/// <summary>
		/// Set up buttons for dialog when this dialog loads
		/// </summary>
		private void Awake()
		{
			if (startButton != null)
				startButton.onClick.AddListener(OnStartButtonPressed);

			if (goButton != null)
            {
				goButton.onClick.AddListener(OnGoButtonPressed);
				
                // Hidden by default and only shown again by InitWithQuest when the quest has a
                // link and is active or newly active.
                goButton.NullSafeSetActive(false);
			}

			if (claimRewardsButton != null)
				claimRewardsButton.onClick.AddListener(onClaimRewardsButtonPressed);

			// Cached here because the allowCancel setter writes the header sprite through it;
			// setting allowCancel before Awake has run would dereference a null image.
			dialogImage = gameObject.GetComponent<Image>();
		}

		/// <summary>
		/// Initialize this quest summary dialog with a quest instance
		/// </summary>
		/// <param name="inst">Quest instance to configure rewards with</param>
		public void InitWithQuest(QuestInstance inst)
		{
			questInstance = inst;

			if (inst != null)
            {
				// Completed and rewarded quests fall through with the go button still in its
				// previous state; the button block further down hides it for those states.
				if (!inst.questInfo.goButtonLink.IsNullOrEmpty())
                {
					if (inst.state == QuestInstanceState.Active
						|| inst.state == QuestInstanceState.NewlyActive)
						goButton.NullSafeSetActive(true);
				}

				// Title
				if (titleText != null)
				{
					if (!inst.questInfo.titleTextKey.IsNullOrEmpty())
					{
						titleText.text = inst.questInfo.titleTextKey.getLocalizedString();
					}
					else
					{
						titleText.text = "Story Quest";
					}
				}

				// Summary
				if (summaryText != null)
				{
					// Falls back to the raw quest key when no summary key is set, so the summary
					// is never left blank.
					string localizedSummary = inst.questInfo.questKey;
					
                    if (!inst.questInfo.summaryTextKey.IsNullOrEmpty())
						localizedSummary = inst.questInfo.summaryTextKey.getLocalizedString();

					if (inst.state == QuestInstanceState.Completed
						|| inst.state == QuestInstanceState.Rewarded)
					{
						summaryText.text = "questui_completed".getLocalizedString(localizedSummary);
					}
					else
					{
						summaryText.text = localizedSummary;
					}
				}

				// Rewards
				QuestRewardControl.ConfigureQuestRewardControlsForRewards(questRewardControls, inst.questInfo.questRewardItems, inst.questInfo.questAccountXpReward);

				int objectiveCount = inst.objectiveCount;
				// A zero objective count for a HaveHeroes quest is recomputed from the local
				// roster, so a quest whose count was never sent still shows real progress.
				if (objectiveCount == 0)
				{
					if (inst.questInfo.questObjective.Equals(Messages.quest.RxQuest_ObjectiveType.HaveHeroes.ToString()))
						objectiveCount = GetHeroCount(inst);
				}

				if (progressSlider != null)
				{
					progressSlider.minValue = 0;
					progressSlider.maxValue = inst.questInfo.questQuantity;
					progressSlider.value = objectiveCount;
				}
				if (progressText != null)
					progressText.text = "questui_objectiveCount".getLocalizedString(objectiveCount, inst.questInfo.questQuantity);

				// Both buttons must be assigned for any of this to run; goButton is dereferenced
				// directly here, so it must also be assigned when these two are.
				if (claimRewardsButton != null && startButton != null)
				{
					if (inst.state == QuestInstanceState.Completed)
					{
						startButton.gameObject.SetActive(false);
						goButton.gameObject.SetActive(false);

						claimRewardsButton.interactable = true;
						if (claimRewardsButtonText != null)
							claimRewardsButtonText.text = "questui_claim".getLocalizedString();
					}
					else if (inst.state == QuestInstanceState.Rewarded)
					{
						startButton.gameObject.SetActive(false);
						goButton.gameObject.SetActive(false);

						claimRewardsButton.interactable = false;							
						if (claimRewardsButtonText != null)
							claimRewardsButtonText.text = "questui_claim".getLocalizedString();
					}
					else
					{
						// In any state other than Completed or Rewarded the claim button is
						// hidden, not just disabled.
						claimRewardsButton.NullSafeSetActive(false);
                        if (!inst.questInfo.questIntroConvo.IsNullOrEmpty())
							startButton.gameObject.SetActive(true);	// intro convo quest, show start button
						else
							startButton.gameObject.SetActive(false); // intro-less convo quest, hide start button							
					}
				}
			}
		}

		/// <summary>
		/// Gets the current number of heroes for a quest with objective type HaveHeroes
		/// </summary>
		/// <param name="inst">Quest instance</param>
		/// <returns>If 1-5 stars given as quest arg, hero count with number of stars. 
		/// If 'atleast_N', the number of heroes with at least N stars</returns>
		private int GetHeroCount(QuestInstance inst)
        {
			if (inst.questInfo == null || inst.questInfo.questArgument.IsNullOrEmpty())
				return 0;

			int heroCount = 0;

			// A plain integer argument means exactly that many stars, e.g. "3" counts only 3-star
			// heroes.
			if (int.TryParse(inst.questInfo.questArgument, out heroCount))
            {
				return ClientAccountData.LocalPlayer.GetHeroesWithNStars(heroCount);
            }
			else
            {
				// "atleast_4" splits into two parts and counts heroes with 4 or more stars; any
				// other shape, such as "atleast_4_x", yields 0.
				if (inst.questInfo.questArgument.StartsWith("atleast_"))
                {
					string[] parts = inst.questInfo.questArgument.Split('_');
					if (parts.Length == 2 && int.TryParse(parts[1], out heroCount))
                    {
						return ClientAccountData.LocalPlayer.GetHeroesAtLeastNStars(heroCount);
                    }
                }
			}

			return 0;
        }

		/// <summary>
		/// Overridden dialog confirm that sends the SetHasSeenStory net message
		/// </summary>
		public override void DialogDidConfirm()
        {
			base.DialogDidConfirm();
			sendHasSeenStoryMessage();
		}

		/// <summary>
		/// Overridden dialog cancel that sends the SetHasSeenStory net message
		/// </summary>
		public override void DialogDidCancel()
		{
			base.DialogDidCancel();
			sendHasSeenStoryMessage();
		}

		/// <summary>
		/// Sends has seen story net message if it hasn't already been sent
		/// </summary>
		private void sendHasSeenStoryMessage()
		{
			// The hasSeenStory check stops a repeat send, since confirm, cancel and the start
			// button can each call this for the same instance.
			if (questInstance != null && !questInstance.hasSeenStory)
			{
				var req = new Messages.quest.RxQuest_SetHasSeenStoryRequest();
				req.questKey = questInstance.questInfo.questKey;
				CommsManager.Instance.RequestServerResponse(req, new CommsManagerNetMessageResponse<Messages.quest.RxQuest_SetHasSeenStoryResponse>(delegate (bool receivedResponse, Messages.quest.RxQuest_SetHasSeenStoryResponse response) {
					if (receivedResponse && response.success)
					{
						// we need to set this since we just sent the message, quest manager won't have the up-to-date info yet
						questInstance.hasSeenStory = true;
					}
					else
					{
						RxLog.Error("** StoryQuestSummaryDialog.onStartButtonPressed() received error sending RxQuest_SetHasSeenStoryRequest", RxLog.ReportingMethod.LocalOnly, true, null);
					}
				}), true);
			}
		}

		private void OnGoButtonPressed()
        {
			if (!questInstance.questInfo.goButtonLink.IsNullOrEmpty())
            {
				EventDialog.PerformAction(questInstance.questInfo.goButtonLink);
			}
        }

		/// <summary>
		/// Start button button pressed, set the data for the quest conversation dialog and navigate to it
		/// </summary>
		private void OnStartButtonPressed()
		{
			var convoID = questInstance.questInfo.questIntroConvo;
			if (!convoID.IsNullOrEmpty())
			{
				// Marked as seen before the convo opens, so closing this dialog afterwards sends
				// nothing more.
				sendHasSeenStoryMessage();

				ScreenDirector.Director.PushDialogWithKey("NPCDialog", delegate (ScreenDialogController controller)
				{
					var dialog = controller as QuestConvoDialogController;
					if (dialog != null)
					{
						// Setup listener for when dialog confirms end of convo
						dialog.onDialogConfirmed.AddListener(delegate (ScreenDialogController sdc)
						{
						});

						dialog.InitWithConvoID(convoID);
					}
				});
			}
		}

		/// <summary>
		/// Claim rewards button was pressed by player, show reward if possible and claim the quest
		///
		/// 1. claim rewards rpc
		/// 2. reward dialog shows
		/// 3. reward dialog exits
		///
		/// </summary>
		private void onClaimRewardsButtonPressed()
		{
			// Check if 'conversation' convo quest, and then check if quest is in valid state to claim rewards
			if (questInstance.state != QuestInstanceState.Completed
			    && questInstance.state != QuestInstanceState.Rewarded)
			{
				// A quest that is neither completed nor rewarded has nothing to claim, so the
				// press just closes the dialog.
				DialogDidCancel();
			}
			else
			{
				// Check for quest type that might not allow claiming rewards from this dialog (ie; zone unlocking)
				if (!questInstance.questInfo.questOutroConvo.IsNullOrEmpty())
				{
					// On the world map the outro convo is queued as a notification rather than
					// pushed directly.
					WorldMapScreenController wmsc = ScreenDirector.Director.currentScreen as WorldMapScreenController;
					if (wmsc != null)
					{
						// main screen is world map, so add npc convo as a client event
						ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(new AutoShowStoryConvoEvent(questInstance.questInfo.questOutroConvo));
					}
					else
					{
						// delay so story convo is the current screen instead of anything underneath
						ScreenDirector.Director.PushDialogWithKey("NPCDialog", delegate (ScreenDialogController controller)
						{
							QuestConvoDialogController dialog = controller as QuestConvoDialogController;
							if (dialog != null)
							{
								dialog.InitWithConvoID(questInstance.questInfo.questOutroConvo);
							}
							else
							{
								RxLog.Error("*** StoryQuestSummaryDialog.onClaimRewardsButtonPressed: couldn't start npc dialog on quest activation: " + questInstance.questInfo.questOutroConvo, RxLog.ReportingMethod.LocalOnly, true, null);
							}
						});
					}
				}

				// close this dialog
				DialogDidConfirm();

				// The claim is sent after this dialog has confirmed; the reward dialog is only
				// pushed when the response holds at least one reward of any kind.
				ClientAccountData.LocalPlayer.questManager.ClaimQuestRewards(questInstance, delegate (QuestInstance instance, RxReward_RewardDefinition rewards)
				{
					if (rewards != null)
					{
						// Updated heroes count as rewards too, so a claim that only changes heroes
						// still shows the reward dialog.
						int rewardCount = (rewards.equipmentRewards.Count + rewards.jewelRewards.Count + rewards.heroRewards.Count
							+ rewards.currencyAwarded.Count) + rewards.updatedHeroes.Count;
						if (rewardCount > 0)
						{
							ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog", delegate (ScreenDialogController sdc)
							{
								var dialog = sdc as ItemRewardDialog;
								if (dialog != null)
								{
									dialog.show(rewards, false, true);
								}
							});
						}
					}

				});
			}
		}
	}
}
