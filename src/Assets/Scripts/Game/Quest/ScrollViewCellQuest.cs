/*
 * Fills one row of a quest list with reward, expiry and button behaviour. SetQuestRewards lays out
 * the reward icons and remembers the account XP total. SetExpiration picks the current timespan
 * and starts a once-per-second coroutine that shows the countdown. The claim button either claims
 * rewards and shows the reward dialog, chaining the quest's outro conversation, or just plays the
 * intro or outro conversation. The go button runs the quest's configured link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Quest;
using Messages.reward;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Scripts.Game.Quest
{
    public class ScrollViewCellQuest : ScrollViewContentCell
    {
        public TextMeshProUGUI questNameTMP;
        public UnityEngine.UI.Button claimRewardsButton;
        public TextMeshProUGUI claimRewardsButtonText;
        public GameObject completedObject;
        public TextMeshProUGUI objectiveCountText;
        public UnityEngine.UI.Slider progressSlider;
        public TextMeshProUGUI expiresText;
        public List<QuestRewardControl> questRewardControls = new List<QuestRewardControl>();
        public UnityEngine.UI.Button goButton;
        /// <summary>
        /// End of the selected timespan, used for the countdown; stays at the Java epoch start if
        /// SetExpiration got neither timespan.
        /// </summary>
        private DateTime _endTime = TimeTools.javaStartDate;
        /// <summary>
        /// Cached so the coroutine reuses one wait object each second.
        /// </summary>
        private WaitForSeconds _secondWait = new WaitForSeconds(1.0f);
        private QuestDialogController owner = null;

        [HideInInspector]
        public QuestInstance questInstance;

        /// <summary>
        /// Set by the list owner; only when true does the claim button actually claim a Completed
        /// quest instead of replaying a conversation.
        /// </summary>
        [HideInInspector]
        public bool claimRewardsOnButtonPress = false;

        /// <summary>
        /// Either the whole comma list passed to SetExpiration or the single entry that contained
        /// the current time.
        /// </summary>
        private string _activeTimespan;

        private string _claimableTimespan;

        /// <summary>
        /// Account XP total from SetQuestRewards, later copied into the reward result because the
        /// claim response is shown with this value.
        /// </summary>
        private long _accountXpRewards;

        void Start()
        {

            // add button click code
            if (claimRewardsButton != null)
            {
                claimRewardsButton.onClick.AddListener(this.onClaimButtonClicked);
            }

            if (goButton != null)
            {
                goButton.onClick.AddListener(this.onGoButtonClicked);
            }
        }

        /// <summary>
        /// Loops once a second while the component is enabled. The countdown text is rebuilt on
        /// each pass, but it is shown only while the current time lies inside the chosen timespan,
        /// with the active one preferred over the claimable one.
        /// </summary>
        private IEnumerator RefreshTimeDisplay()
        {

            while (this.enabled)
            {
                if (!_activeTimespan.IsNullOrEmpty() || !_claimableTimespan.IsNullOrEmpty())
                {
                    DateTime now = ClientTime.CurrentTime();
                    TimeSpan timeLeft = (_endTime - now);
                    string timespan = _activeTimespan;
                    if (timespan.IsNullOrEmpty())
                    {
                        timespan = _claimableTimespan;
                    }

                    bool hasValidTimespan = IsWithingTimespan(now, timespan);

                    // Remaining seconds come from _endTime, so after the end passes timeLeft goes
                    // negative and the check above is what hides the text.
                    expiresText.text = GameDataManager.getLocalizedString("worldmap_region_inactive_in", TimeTools.GetPrettyStringForSeconds((float)timeLeft.TotalSeconds));
                    expiresText.NullSafeSetActive(hasValidTimespan);
                }

                yield return _secondWait;
            }
        }

        private bool IsWithingTimespan(DateTime now, string timespanName)
        {
            return GameDataManager.IsTimeWithinTimespan(now, timespanName);
        }

        /// <summary>
        /// An active timespan takes precedence and the claimable one is used only when no active
        /// one is given. From a comma list such as "a,b", the first entry containing now is kept
        /// and its next end becomes _endTime; if none contains now, the full list string is kept
        /// and passed to GetNextTimespanEnd. The coroutine is started on every call.
        /// </summary>
        public void SetExpiration(string activeTimespan, string claimableTimespan = null)
        {
            if (!string.IsNullOrEmpty(activeTimespan))
            {
                _activeTimespan = activeTimespan;
                string[] splitTimespan = activeTimespan.Split(',');
                DateTime now = ClientTime.CurrentTime();
                foreach (string t in splitTimespan)
                {
                    if (GameDataManager.IsTimeWithinTimespan(now, t))
                    {
                        _activeTimespan = t;
                        break;
                    }
                }
                _endTime = GameDataManager.GetNextTimespanEnd(now, _activeTimespan);
            }
            else if (!string.IsNullOrEmpty(claimableTimespan))
            {
                _claimableTimespan = claimableTimespan;
                string[] splitTimespan = claimableTimespan.Split(',');
                DateTime now = ClientTime.CurrentTime();
                foreach (string t in splitTimespan)
                {
                    if (GameDataManager.IsTimeWithinTimespan(now, t))
                    {
                        _claimableTimespan = t;
                        break;
                    }
                }
                _endTime = GameDataManager.GetNextTimespanEnd(now, _claimableTimespan);
            }

            StartCoroutine("RefreshTimeDisplay");
        }

        /// <summary>
        /// Copied before the asynchronous claim so the reward dialog uses the XP total that was set
        /// when the button was pressed.
        /// </summary>
        void onClaimButtonClicked()
        {
            var accountXpReward = _accountXpRewards;

            if (questInstance != null)
            {
                string convoID = null;
                // Quests not yet completed replay their intro conversation; completed ones use the
                // outro, which is chained after the reward dialog when claiming.
                if (!questInstance.IsCompleted())
                {
                    convoID = questInstance.questInfo.questIntroConvo;
                }
                else
                {
                    convoID = questInstance.questInfo.questOutroConvo;

                }

                // Checks the instance's own state, so Rewarded quests, and rows where claiming is
                // turned off, fall through to just playing the conversation.
                if (questInstance.state == QuestInstanceState.Completed && claimRewardsOnButtonPress)
                {
                    // The chat announcement goes out only when the quest's data defines
                    // completionChatMsgId, and it is sent before the claim result is known.
                    if (!GameDataManager.questData[questInstance.questInfo.questKey].GetStringWithDefault("completionChatMsgId").IsNullOrEmpty())
                    {
                        ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(
                            ChatSpecialEvent.FactorySpecialEventForQuestCompletion(questInstance.questInfo.questKey,
                                ClientAccountData.LocalPlayer.AccountName,
                                ClientAccountData.LocalPlayer.NorlarioGukey.ToString()));
                    }

                    ClientAccountData.LocalPlayer.questManager.ClaimQuestRewards(questInstance,
                        ((instance, rewards) => {
                            if (rewards == null)
                            {
                                return;
                            }
                            // The total across five reward lists decides whether the reward dialog
                            // appears; a claim whose lists are all empty shows nothing and also
                            // skips the outro conversation.
                            var rewardCount = rewards.equipmentRewards.Count + rewards.jewelRewards.Count +
                                      rewards.heroRewards.Count + rewards.currencyAwarded.Count + rewards.updatedHeroes.Count;

                            if (rewardCount > 0)
                            {
                                Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog",
                                    ((Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController sdc) =>
                                    {
                                        var decorator = sdc as ItemRewardDialog;
                                        if (decorator != null)
                                        {
                                            if (!convoID.IsNullOrEmpty())
                                            {
                                                decorator.SetConvoToPlayAfterScreen(convoID);
                                            }

                                            rewards.accountXPReward = accountXpReward;

                                            decorator.show(rewards);
                                        }
                                    }));
                            }
                        }));
                }
                else if (!convoID.IsNullOrEmpty())
                {
                    Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.PushDialogWithKey("NPCDialog", ((Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController controller) =>
                    {
                        QuestConvoDialogController decorator = controller as QuestConvoDialogController;
                        if (decorator != null)
                        {
                            decorator.InitWithConvoID(convoID);
                        }
                    }));
                }
            }
        }

        void onGoButtonClicked()
        {
            // Handle the go link action here
            EventDialog.PerformAction(questInstance.questInfo.goButtonLink);
        }

        /// <summary>
        /// The layout is delegated to QuestRewardControl, which puts the XP slot and airship slot
        /// before the items; the XP total is also kept here for onClaimButtonClicked.
        /// </summary>
        public void SetQuestRewards(List<QuestRewardItem> items, int accountXp, bool airshipRewarded, QuestDialogController owner)
        {
            QuestRewardControl.ConfigureQuestRewardControlsForRewards(questRewardControls, items, accountXp, airshipRewarded, owner);
            _accountXpRewards = accountXp;
        }
    }
}
