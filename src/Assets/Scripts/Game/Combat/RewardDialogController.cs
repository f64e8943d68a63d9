/*
 * Runs the end-of-mission result dialog. show fills in the mission name, result text, defeat
 * visuals, opponent details and enemy portraits, hands the results to the reward panel, and queues
 * each ability that the rewards newly unlocked. When ItemRewardDialogConfirmed arrives, the
 * handler pops the top dialog and showNextPanel shows the queued unlocks one at a time.
 * abilityUnlockClosed advances to the next unlock. When the queue is empty, the mission visualizer
 * pops the screen, or the dialog confirms itself if the tutorial controls mission exit. The event
 * only advances the flow between BeginScreen, which adds the listener, and EndScreen, which
 * removes it.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.Tutorial;
using Messages.item;
using Messages.mission;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Combat
{
    public class RewardDialogController : ScreenDialogController
    {
        public TextMeshProUGUI missionNameTextTMP;
        public TextMeshProUGUI missionResultTextTMP;
        public GameObject missionResultFlare;
        public TextMeshProUGUI continuePromptTextTMP;
        [Tooltip("Optional")]
        public TextMeshProUGUI missionDefeatTextTMP;

        [Tooltip("Optional")]
        public GameObject missionDefeatFlare;

        public AbilityUnlockPanel abilityUnlockPanel;
        public RewardPanel rewardPanel;
        public Button collectButton;

        public PlayerInfoPanel opponentPlayerInfoPanel;

        /// <summary>
        /// Abilities waiting to be shown, in order. show fills this list and showNextPanel consumes
        /// it from the front.
        /// </summary>
        private List<Ability> unlockQueue = new List<Ability>();
        public List<CharacterPortraitContainer> enemyContainers = new List<CharacterPortraitContainer>();

        public override void BeginScreen()
        {
            base.BeginScreen();
            if(missionNameTextTMP != null)
            {
                // Blank the name until show supplies the mission's name.
                missionNameTextTMP.text = string.Empty;
            }
            // Paired with the removal in EndScreen. Without it, a confirmed reward dialog would
            // never move this flow on to unlocks or exit.
            EventManager.addListener<ItemRewardDialogConfirmed>(OnItemRewardDialogConfirmed);
        }

        public override void EndScreen()
        {
            // Removing the listener means a confirmation fired after this screen ends no longer
            // pops dialogs or advances the flow.
            EventManager.removeListener<ItemRewardDialogConfirmed>(OnItemRewardDialogConfirmed);
        }

        private void OnItemRewardDialogConfirmed(ItemRewardDialogConfirmed evt)
        {
            // Pop the reward dialog that fired the confirmation before deciding what comes next.
            ScreenDirector.Director.PopDialog();
            
            showNextPanel();
        }

        /// <summary>
        /// This is the public re-entry into showNextPanel after an unlock panel closes, so each
        /// close shows the next queued ability or ends the flow.
        /// </summary>
        public void abilityUnlockClosed()
        {
            showNextPanel();
        }

        /// <summary>
        /// Three outcomes: show the next unlock if one is queued and a panel exists, otherwise
        /// leave through the mission visualizer, otherwise confirm the dialog for the tutorial.
        /// </summary>
        private void showNextPanel()
        {
            if(unlockQueue.Count > 0 && abilityUnlockPanel != null)
            {
                // The panel is passed the ability's parent along with the ability itself.
                abilityUnlockPanel.configure(this, unlockQueue[0].parent, unlockQueue[0]);
                // Remove the ability after configuring so the next call shows the following one.
                // With two queued abilities, two panels appear before the exit path is reached.
                unlockQueue.RemoveAt(0);
            }
            else if(!TutorialManager.Instance.TutorialIsControllingMissionExit())
            {
                // The normal exit, used when the tutorial is not controlling mission exit.
                MissionInstanceVisualizer.currentInstance.DoPopScreen();
            }
            else
            {
                // The tutorial controls exit here, so the dialog confirms itself instead of
                // popping the mission screen.
                DialogDidConfirm();
            }
        }

        public void show(MissionInfo info, RxMission_MissionResultsResponse results, bool showEnemyInfo = false)
        {
            if(missionNameTextTMP != null)
            {
                missionNameTextTMP.text = info.missionName;
            }

            // Clear the queue so abilities queued by an earlier show are not shown again.
            unlockQueue.Clear();

            // Only the four listed results set text. Any other result leaves the previous text in
            // place.
            if(missionResultTextTMP != null)
            {
                if(results.result == RxMission_MissionResult.Victory)
                {
                    missionResultTextTMP.text = GameDataManager.getLocalizedString("worldmap_raid_victory");
                }
                else if(results.result == RxMission_MissionResult.Defeat)
                {
                    missionResultTextTMP.text = GameDataManager.getLocalizedString("worldmap_raid_defeat");
                }
                else if(results.result == RxMission_MissionResult.Error)
                {
                    missionResultTextTMP.text = GameDataManager.getLocalizedString("worldmap_raid_error");
                }
                else if(results.result == RxMission_MissionResult.Timeout)
                {
                    missionResultTextTMP.text = GameDataManager.getLocalizedString("worldmap_raid_timeout");
                } 
            }
            
            // Reset both defeat visuals first, because a reused dialog may still show them from an
            // earlier defeat.
            if(missionDefeatTextTMP != null)
            {
                missionDefeatTextTMP.gameObject.SetActive(false);
            }

            if(missionDefeatFlare != null)
            {
                missionDefeatFlare.SetActive(false);
            }
            
            // On defeat, swap the normal result text and flare for their defeat versions, but only
            // when the defeat version is assigned.
            if(results.result == RxMission_MissionResult.Defeat)
            {
                if(missionDefeatTextTMP != null)
                {
                    missionResultTextTMP.gameObject.NullSafeSetActive(false);
                    missionDefeatTextTMP.gameObject.SetActive(true);
                }

                if(missionDefeatFlare != null)
                {
                    missionResultFlare.NullSafeSetActive(false);
                    missionDefeatFlare.SetActive(true);
                }
            }

            bool hasOpponent = false;
            // The owner is read from the first enemy of the first stage. Enemy info is skipped
            // when the caller did not ask for it or that stage has no enemies.
            if(showEnemyInfo && info.missionXML.Stages[0].Enemies.Length > 0)
            {
                var enemyName = info.missionXML.Stages[0].Enemies[0].OwnerGukey;
                // An owner that is null, or that equals the string of a default-constructed
                // RxGukey, counts as no owner. The mission's opponentGukey is then used if it is
                // set and non-default, and otherwise the panel is hidden.
                if(enemyName == new RxGukey().ToString() || enemyName == null)
                {
                    if(info.opponentGukey.NonNull() && info.opponentGukey.ToString() != new RxGukey().ToString())
                    {
                        opponentPlayerInfoPanel.setPlayer(info.opponentGukey.ToString(), true, true);
                    }
                    else
                    {
                        opponentPlayerInfoPanel.NullSafeSetActive(false);
                    }
                }
                else
                {
                    // A real owner: show the panel for that owner's key.
                    opponentPlayerInfoPanel.NullSafeSetActive(true);
                    opponentPlayerInfoPanel.setPlayer(enemyName, true, true);
                }

                // Hide every container first so that containers left over from an earlier, larger
                // team stay hidden.
                for(int i = 0; i < enemyContainers.Count; i++)
                {
                    enemyContainers[i].gameObject.SetActive(false);
                }

                // The portraits come from the opposing team of the last stage, whereas the owner
                // above came from the first stage.
                var enemyCharacters = info.stages[info.stages.Count - 1].opposingTeam.getCharacters();
                // Limited by both counts. For example, 5 enemy characters and 3 containers show
                // only the first three.
                for(int i = 0; i < enemyCharacters.Count && i < enemyContainers.Count; i++)
                {
                    enemyContainers[i].gameObject.SetActive(true);
                    enemyContainers[i].setCharacter(enemyCharacters[i]);
                }

                // Passed to rewardPanel.show as its showItemReward argument. Missions with enemy
                // info therefore use ItemRewardDialog instead of CombatItemRewardDialog.
                hasOpponent = true;
            }
            else
            {
                opponentPlayerInfoPanel.NullSafeSetActive(false);
                for(int i = 0; i < enemyContainers.Count; i++)
                {
                    enemyContainers[i].NullSafeSetActive(false);
                }
            }

            // The reward panel is always activated. This dialog waits for the panel's
            // ItemRewardDialogConfirmed before doing anything further.
            rewardPanel.gameObject.SetActive(true);
            rewardPanel.show(info, results, hasOpponent);

            if(abilityUnlockPanel != null)
            {
                abilityUnlockPanel.gameObject.SetActive(false);
            }

            // Heroes are looked up again in the local account so their current abilities and their
            // previous stars and level are available.
            foreach(var hero in results.rewards.updatedHeroes)
            {
                var character = ClientAccountData.LocalPlayer.getHeroByID(hero.uniqueID, true);
                foreach(var ability in character.abilities)
                {
                    // An ability is queued when it is unlocked at the current stars and level but
                    // was not unlocked at the previous ones. For example, an ability that unlocks
                    // at level 10 is queued when the hero went from level 9 to 10.
                    if(ability.isUnlocked() && !ability.isUnlocked(character.prevStars, character.prevLevel))
                    {
                        unlockQueue.Add(ability);
                    }
                }
            }
        }
    }
}
