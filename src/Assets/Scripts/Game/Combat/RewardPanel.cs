/*
 * Shows hero XP progress and gold for a finished mission, and decides which item reward dialog
 * follows. show stores the mission info and wires the panel's own Button and each hero portrait's
 * short press to clickedBG. It also writes the gold line and fills one RewardWindowCharacterPanel
 * for each updated hero. The first click pushes ItemRewardDialog or CombatItemRewardDialog, or
 * fires ItemRewardDialogConfirmed at once when there are no rewards. The pushed dialog's
 * confirmation fires the same event. The background click also sends a hero max-level chat event,
 * comparing each hero's XP at mission entry with the XP in the results.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Tutorial;
using Messages.mission;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Combat
{
    public class RewardPanel : MonoBehaviour
    {
        public List<RewardWindowCharacterPanel> characterRewardPanels = new List<RewardWindowCharacterPanel>();
        public TextMeshProUGUI softCurrencyTextTMP;

        /// <summary>
        /// Set by show. CharacterEntryXP reads the pre-mission team from it.
        /// </summary>
        private MissionInfo _info;

        private Button _bgButton;

        /// <summary>
        /// Guards clickedBG. Nothing shown resets it, so a panel instance opens a reward dialog at
        /// most once.
        /// </summary>
        private bool hasClickedBG = false;

        private void clickedBG(RxMission_MissionResultsResponse results, bool showItemReward = false)
        { 
            if(hasClickedBG)
            {
                return;
            }

            hasClickedBG = true;

            // With no rewards there is no dialog to push, so fire the confirmation directly to let
            // the result dialog move on.
            if(results == null || results.rewards == null)
            {
                EventManager.fire(new ItemRewardDialogConfirmed());
                return;
            }

            if(showItemReward)
            {
                // Used when the result dialog reported an opponent. Confirming this dialog fires
                // the same event the result dialog listens for.
                ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog",
                delegate (ScreenDialogController sdc)
                {
                    sdc.onDialogConfirmed.AddListener(
                    delegate (ScreenDialogController controller)
                    {
                        EventManager.fire(new ItemRewardDialogConfirmed());
                    } 
                    );

                    (sdc as ItemRewardDialog).show(results.rewards, true, true, false);
                });

                return;
            }

            // The default combat variant also receives the mission info and whether this was the
            // first completion.
            ScreenDirector.Director.PushDialogWithKey("CombatItemRewardDialog",
            delegate (ScreenDialogController sdc)
            {
                    sdc.onDialogConfirmed.AddListener(
                    delegate (ScreenDialogController sc)
                    {
                        EventManager.fire(new ItemRewardDialogConfirmed());
                    }
                    );

                (sdc as CombatItemRewardDialog).show(results.rewards, _info, false, results.isFirstComplete);
            });
        }

        private void sendHeroLevelUpMessage(RxMission_MissionResultsResponse results)
        {
            // Returns quietly if any link in the chain is missing, so a click on an empty result
            // never throws here.
            if (results.IsNull() || results.rewards.IsNull() || results.rewards.heroRewards.IsNull())
            {
                return;
            }

            //See if the hero in the current mission leveled up from the experience they just got
            int heroesSoFar = 0;
            // Heroes can only have levelled up if XP was actually awarded.
            if (results.rewards.heroXPReward > 0) //if the hero had experience rewarded
            {
                foreach (var heroInAccount in results.rewards.updatedHeroes) //go through the updated heroes that the user owns
                {
                    //get the updated hero information
                    Character resultHero = ClientAccountData.LocalPlayer.getHeroByID(heroInAccount.uniqueID, true);

                    // Only heroes at their maximum star count can trigger the max-level
                    // announcement.
                    if (!resultHero.isMaxStar())
                        continue;

                    //get the level the hero was BEFORE the mission starter was done
                    int oldHeroLevel = resultHero.GetLevelForXp(CharacterEntryXP(heroInAccount.uniqueID));

                    //get the updated hero level for this individual hero
                    int heroLevel = resultHero.GetLevelForXp((int)heroInAccount.xp);

                    //If this hero leveled up past max level
                    if (oldHeroLevel > 0 && !resultHero.isLevelMaxLevel(oldHeroLevel) && oldHeroLevel != heroLevel && resultHero.isMaxLevel()) //if the level changed and is the max level send the message
                    {
                        // Sent only when the entry level was positive and below max, the level
                        // changed, and the hero is now at max level. For example, a hero entering
                        // at level 29 and reaching a maximum of 30 sends one event.
                        ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(ChatSpecialEvent.FactorySpecialEventForHeroMax(resultHero, ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.NorlarioGukey.ToString()));
                    }
                    // Only max-star heroes are counted. With 3 reward panels, the loop stops after
                    // the fourth counted hero has been checked.
                    heroesSoFar++;

                    //In case the user owns more heroes/units than what is shown in the results screen reward panels
                    if (heroesSoFar > characterRewardPanels.Count)
                        break;
                }
            }
        }

        /// <summary>
        /// Looks up the hero's XP at mission entry in the primary team from the stored mission
        /// info. Returns -1 when the hero is not on that team.
        /// </summary>
        private int CharacterEntryXP(RxGukey gky)
        {
            var player_heroes = _info.primaryTeam.getCharacters();

            foreach (var hero in player_heroes)
            {
                if (hero.uniqueID == gky)
                {
                    return (int)hero.xp;
                }
            }
            return -1;
        }

        public void show(MissionInfo info, RxMission_MissionResultsResponse results, bool showItemReward = false)
        {
            _info = info;
            // A Button must be on the same object as this panel, because it is the background that
            // the player taps.
            _bgButton = GetComponent<Button>();
            // Captured by the click closure, so the chat check runs once per show call even if the
            // player clicks again.
            bool heroMessageSent = false;
            _bgButton.onClick.AddListener(() =>
            {
                clickedBG(results, showItemReward);
                if(!heroMessageSent)
                {
                    heroMessageSent = true;
                    sendHeroLevelUpMessage(results);
                }
            });

            if(results.rewards != null && results.rewards.currencyAwarded != null && results.rewards.currencyAwarded.Count > 0)
            {
                // Gold is shown with an inline sprite prefix. Zero gold, or no currency at all,
                // leaves the label empty.
                var awardedCurrency = AccountCurrencyData.fromRxNetSerializable(results.rewards.currencyAwarded);

                var awardedGold = awardedCurrency.getCurrency("soft_currency");
                if(softCurrencyTextTMP != null)
                {
                    if(awardedGold > 0f)
                    {
                        softCurrencyTextTMP.text = "<sprite=\"InlineSprites\" name=\"gold\">" + awardedCurrency.getCurrency("soft_currency");
                    }
                    else
                    {
                        softCurrencyTextTMP.text = string.Empty;
                    }
                }
            }
            else if(softCurrencyTextTMP != null)
            {
                softCurrencyTextTMP.text = string.Empty;
            }

            if(characterRewardPanels.Count > 0)
            {
                for(int i = 0; i < characterRewardPanels.Count; i++)
                {
                    // A short press on a portrait acts as a background click, but does not trigger
                    // the hero chat check.
                    characterRewardPanels[i].characterPortrait.GetComponent<LongPressEventTrigger>().onShortPress.AddListener(() =>
                    {
                        clickedBG(results, showItemReward);
                    });
                }

                int panelIndex = 0;
                // Panels are filled only when XP was awarded. Otherwise the loop at the end hides
                // all of them.
                if(results.rewards != null && results.rewards.heroXPReward > 0)
                {
                    foreach(var hero in results.rewards.updatedHeroes)
                    {
                        var character = ClientAccountData.LocalPlayer.getHeroByID(hero.uniqueID, true);
                        characterRewardPanels[panelIndex].gameObject.SetActive(true);
                        // Old XP is derived from the results. For example, hero.xp 1500 with a 200
                        // reward animates from 1300 to 1500.
                        characterRewardPanels[panelIndex].setCharacter(character, results.rewards.heroXPReward, hero.xp - results.rewards.heroXPReward, hero.xp);
                        panelIndex++;

                        // Stop when there are more heroes than panels, so the index never goes
                        // past the list.
                        if(panelIndex >= characterRewardPanels.Count) // sanity check
                        {
                            break;
                        }
                    }
                }

                // Hide the unused panels. For example, with 4 panels and 2 heroes, panels 2 and 3
                // are hidden.
                for(; panelIndex < characterRewardPanels.Count; panelIndex++)
                {
                    characterRewardPanels[panelIndex].gameObject.SetActive(false);
                }
            }
        }
    }
}
