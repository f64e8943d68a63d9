/*
 * Drives one quest icon on the HUD and orders a set of such icons. InitWithQuest binds the icon to
 * a quest instance and state. Tick refreshes the completed badge and, once the configured delay
 * after Awake has passed, auto-closes the info flyout. Clicks mark flags on the shared
 * QuestInstance.uiStatus: the icon opens the summary dialog and sets ViewedSummary, and the flyout
 * sets ViewedHudInfo. QuestIconSorter reads those same flags and states to rank the icons, so
 * InitWithQuest must run before Tick or any sort.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Quest
{
    [System.Serializable]
    public class QuestHudIcon : MonoBehaviour
    {
        /// <summary>
        /// Badge images: Awake hides all three, and Tick toggles only the completed one afterwards.
        /// </summary>
        public Image newStateImage;
        public Image inProgressStateImage;
        public Image completedStateImage;
        public Image mainIcon;
        public GameObject infoTextBox;
        public TextMeshProUGUI infoText;
        private Button button;
        private Button infoTextBoxButton;
        private QuestInstance questInstance = null;
        private QuestInfo questInfo;
        private QuestInstanceState questState;
        /// <summary>
        /// Rich-text suffix appended to the localized title, showing an orange underlined "close"
        /// label in the flyout.
        /// </summary>
        private const string infoTextBoxExtraText = " <color=#F18A00><u>close</u></color>";
        /// <summary>
        /// Game time after which Tick auto-closes the flyout; any value at or below zero disables
        /// it, and it is reset to -1 after the one auto-close.
        /// </summary>
        private float closeAfterTime = -1.0f;

        /// <summary>
        /// Only the sign of each result matters to a sort, so the differing magnitudes just mark
        /// which rule decided. The rules apply in this order: an icon without quest info goes after
        /// one with it, Rewarded after non-Rewarded, "main" before "side", Completed before not
        /// Completed, summary not yet viewed before viewed, then quest key ignoring case.
        /// </summary>
        public class QuestIconSorter : IComparer<QuestHudIcon>
        {
            public int Compare(QuestHudIcon icon1, QuestHudIcon icon2)
            {
                if (icon1.questInfo == null) return 9999;
                if (icon2.questInfo == null) return -9999;

                if (icon1.questState == QuestInstanceState.Rewarded && icon2.questState != QuestInstanceState.Rewarded) return 8888;
                if (icon2.questState == QuestInstanceState.Rewarded && icon1.questState != QuestInstanceState.Rewarded) return -8888;

                if (icon1.questInfo.questType == "main" &&
                    icon2.questInfo.questType == "side")
                {
                    return -1;
                }
                else if (icon1.questInfo.questType == "side" &&
                         icon2.questInfo.questType == "main")
                {
                    return 1;
                }

                // Reached only when neither icon is Rewarded and the types did not decide, so two
                // Completed quests tie here rather than falling through to the key comparison.
                if (icon1.questState == QuestInstanceState.Completed &&
                    icon2.questState == QuestInstanceState.Completed)
                {
                    return 0;
                }
                else if (icon1.questState == QuestInstanceState.Completed && icon2.questState != QuestInstanceState.Completed)
                {
                    return -2;
                }
                else if (icon1.questState != QuestInstanceState.Completed && icon2.questState == QuestInstanceState.Completed)
                {
                    return 2;
                }

                // Not seen summary -- trumps the active sorting but not the complete sorting
                if ((icon2.questInstance.uiStatus & QuestInstanceUIStatus.ViewedSummary) == QuestInstanceUIStatus.ViewedSummary &&
                   (icon1.questInstance.uiStatus & QuestInstanceUIStatus.ViewedSummary) != QuestInstanceUIStatus.ViewedSummary)
                {
                    return -3;
                }
                else if ((icon1.questInstance.uiStatus & QuestInstanceUIStatus.ViewedSummary) == QuestInstanceUIStatus.ViewedSummary &&
                         (icon2.questInstance.uiStatus & QuestInstanceUIStatus.ViewedSummary) != QuestInstanceUIStatus.ViewedSummary)
                {
                    return 3;
                }

                // We do a compare on the quest key. This forces them to be sorted alphabetically so it's not "every refresh their order changes" annoying.
                return string.Compare(icon1.questInfo.questKey, icon2.questInfo.questKey, true);
            }
        }
    
        /// <summary>
        /// Reads the flyout auto-close delay from game definitions, so the countdown runs from when
        /// the icon is created, not from InitWithQuest. For example, a delay of 5 and an Awake at
        /// time 10 gives closeAfterTime 15.
        /// </summary>
        private void Awake()
        {
            closeAfterTime = Time.time + GameDataManager.gameDefs.GetFloat("quest_text_flyout_autoclose_time");
            button = gameObject.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(this.onButtonClicked);
            }

            if (infoTextBox != null)
            {
                infoTextBoxButton = infoTextBox.GetComponent<Button>();
                if (infoTextBoxButton != null)
                {
                    infoTextBoxButton.onClick.AddListener(this.onInfoTextBoxButtonClicked);
                }
            }

            if (newStateImage != null)
            {
                newStateImage.gameObject.SetActive(false);
            }

            if (inProgressStateImage != null)
            {
                inProgressStateImage.gameObject.SetActive(false);
            }

            if (completedStateImage != null)
            {
                completedStateImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Holds onto the instance itself, not a copy of its flags, so later clicks update the
        /// quest's shared uiStatus.
        /// </summary>
        public void InitWithQuest(QuestInstance inst, QuestInstanceState state)
        {
            questInstance = inst;
            questInfo = inst.questInfo;
            questState = state;

            mainIcon.SafeSetSpriteAsync("shared", inst.questInfo.questIcon);

            if (infoText != null && !questInfo.titleTextKey.IsNullOrEmpty())
            {
                infoText.text = GameDataManager.getLocalizedString(questInfo.titleTextKey) + infoTextBoxExtraText;
            }
            
            // A flyout the player has already dismissed stays hidden when the icon is rebuilt for
            // the same quest.
            if ((inst.uiStatus & QuestInstanceUIStatus.ViewedHudInfo) == QuestInstanceUIStatus.ViewedHudInfo)
            {
                if (infoTextBox != null)
                {
                    // Closing the info text box will auto mark viewed, no need to do it in both places
                    infoTextBox.gameObject.SetActive(false);
                }
            }
        }

        public void SetState(QuestInstanceState newState)
        {
            questState = newState;
        }

        public void Tick()
        {
            // Both badges are cleared first so only the completed badge can come back on below;
            // the new badge stays off.
            newStateImage.gameObject.SetActive(false);
            completedStateImage.gameObject.SetActive(false);

            bool isComplete = false;
            if (completedStateImage != null)
            {
                // Rewarded quests also show the completed badge, even though the sorter ranks them
                // separately from Completed.
                isComplete = questState == QuestInstanceState.Completed || questState == QuestInstanceState.Rewarded;
                completedStateImage.gameObject.SetActive(isComplete);
            }

            // If the text is still showing, close it once the configured time has passed and count as viewed no matter what.
            if (closeAfterTime > 0.0f && closeAfterTime < Time.time && (this.questInstance.uiStatus & QuestInstanceUIStatus.ViewedHudInfo) == 0)
            {
                // Disarmed first so the close animation and marking happen on a single Tick only.
                closeAfterTime = -1.0f;
                var pla = infoTextBox.GetComponents<DOTweenAnimation>();
                for (int i = 0; i < pla.Length; i++)
                {
                    var p = pla[i];
                    // Animations set to auto-play have already run when the box appeared, so only
                    // the ones waiting to be triggered, presumably the closing ones, are played.
                    if (!p.autoPlay)
                    {
                        p.DOPlay();
                    }
                }

                // Reuses the flyout click handler so an auto-close counts as viewed, just like a
                // manual close.
                this.onInfoTextBoxButtonClicked();
            }
        }

        public string GetQuestKey()
        {
            return questInfo.questKey;
        }

        void onButtonClicked()
        {
            // NewlyActive is lowered to Active on this icon only; the instance's own state is not
            // changed here.
            if (questState == QuestInstanceState.NewlyActive)
            {
                questState = QuestInstanceState.Active;
            }

            Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.PushDialogWithKey("StoryQuestSummary",
                ((Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController controller) => {
                    var storyQuest = controller as StoryQuestSummaryDialog;
                    if (storyQuest != null)
                    {
                        storyQuest.InitWithQuest(questInstance);
                    }

                    // ViewedSummary is set inside the dialog-ready callback, so the flag is only
                    // raised once the summary dialog has been pushed; the sorter then moves this
                    // icon behind unviewed ones.
                    if (questInstance.NonNull())
                    {
                        questInstance.uiStatus = questInstance.uiStatus | QuestInstanceUIStatus.ViewedSummary;
                    }
                }));
        }

        void onInfoTextBoxButtonClicked()
        {
            questInstance.uiStatus = questInstance.uiStatus | QuestInstanceUIStatus.ViewedHudInfo;
        }
    }
}
