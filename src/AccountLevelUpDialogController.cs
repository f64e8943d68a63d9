/*
 * Fills a level-up dialog from a server level-up message. It fires an AccountLevelUpMessage event,
 * lists the new level's perks separated by commas, and sets localized title and level text. It
 * then shows or hides the airship and item reward panels. Every UI reference is checked before
 * use, so any field left unassigned is skipped. A quest conversation can be queued with
 * SetConvoToPlayAfterScreen, and confirming the dialog pushes an NPC dialog for it.
 */
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Quest;
using Messages.account;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AccountLevelUpDialogController : ScreenDialogController, IQuestConvoDialogCaller
{
    public TextMeshProUGUI TitleTextTMP;
    public TextMeshProUGUI NewLevelTextTMP;

    public GameObject airshipRewardItem;
    public GameObject otherRewardItem;
    public Image rewardedItemImage;
    public TextMeshProUGUI rewardItemText;

    public TextMeshProUGUI BonusesTextTMP;

    /// <summary>
    /// Set by SetConvoToPlayAfterScreen and consumed in DialogDidConfirm. Null or empty means no
    /// conversation follows.
    /// </summary>
    private string postScreenQuestConvoKey = null;

    public void Init(RxAccount_AccountLevelUpMessage levelUpMessage)
    {
        EventManager.fire(new AccountLevelUpMessage(levelUpMessage.newLevel));

        StringBuilder sb = new StringBuilder();
        if (BonusesTextTMP.NonNull())
        {
            // accountData is indexed by level minus one, so level 1 reads entry 0. A missing
            // "perks" value parses from an empty string.
            List<string> bonuses =
                GameDataManager.PlayerAccountBonusesFromString(
                    GameDataManager.accountData[levelUpMessage.newLevel - 1].GetStringWithDefault("perks",
                        string.Empty));

            // Stops before the last bonus so separators fall only between entries: [A, B, C] gives
            // "A, B, " here, then "A, B, C".
            for (int i = 0; i < bonuses.Count - 1; i++)
            {
                sb.Append(bonuses[i]).Append(", ");
            }

            // Appends the last bonus only when at least one exists; an empty list leaves the text empty.
            if (bonuses.Count > 0)
            {
                sb.Append(bonuses[bonuses.Count - 1]);
            }

            BonusesTextTMP.text = sb.ToString();
        }

        if (TitleTextTMP != null)
        {
            TitleTextTMP.text = GameDataManager.getLocalizedString("account_level_up");
        }

        if (NewLevelTextTMP != null)
        {
            NewLevelTextTMP.text = GameDataManager.getLocalizedString(
                "account_level_up_new_level",
                levelUpMessage.newLevel
            );
        }

        // airship
        if (levelUpMessage.addedAirships > 0)
        {
            // The airship panel is shown only for a positive count and hidden otherwise.
            if (airshipRewardItem != null)
            {
                airshipRewardItem.SetActive(true);
            }
        }
        else if (airshipRewardItem != null)
        {
            airshipRewardItem.SetActive(false);
        }


        // items
        if (levelUpMessage.addedItems.quantity > 0)
        {
            string itemType = null;
            // itemType stays null when the reward has no currency key, which hides the reward text
            // below.
            if (levelUpMessage.addedItems.currencyKey.NonEmpty())
            {
                itemType =
                    GameDataManager.currencyData[levelUpMessage.addedItems.currencyKey]
                        .GetStringWithDefault(
                            "titleSingular");
            }

            if (rewardItemText != null)
            {
                if (itemType.IsNullOrEmpty())
                {
                    rewardItemText.NullSafeSetActive(false);
                }
                else
                {
                    // The titleSingular value is itself a localization key. It is localized first,
                    // then inserted with the quantity.
                    string itemTypeLocalized = GameDataManager.getLocalizedString(itemType);
                    rewardItemText.text = GameDataManager.getLocalizedString(
                        "account_level_up_new_items",
                        itemTypeLocalized,
                        levelUpMessage.addedItems.quantity);
                    rewardItemText.NullSafeSetActive(true);
                }
            }

            if (otherRewardItem != null)
            {
                otherRewardItem.SetActive(true);
                if (rewardedItemImage != null)
                {
                    rewardedItemImage.SafeSetSpriteAsync("atlas-items",
                        AccountCurrencyData.GetIconSpritePathForCurrencyKey(levelUpMessage.addedItems.currencyKey));
                }
            }
        }
        else
        {
            if (otherRewardItem != null)
            {
                otherRewardItem.SetActive(false);
            }
        }
    }


    public override void DialogDidConfirm()
    {
        base.DialogDidConfirm();

        if (!postScreenQuestConvoKey.IsNullOrEmpty())
        {
            // The callback reads the field when the NPC dialog controller is ready, not when the
            // push is made.
            ScreenDirector.Director.PushDialogWithKey("NPCDialog",
                controller =>
                {
                    QuestConvoDialogController convoDialogController = controller as
                        QuestConvoDialogController;
                    if (convoDialogController != null)
                    {
                        convoDialogController.InitWithConvoID(postScreenQuestConvoKey);
                    }
                    else
                    {
                        RxLog.Error("*** AccountLevelDialogController: couldn't start npc dialog: " +
                                    postScreenQuestConvoKey);
                    }

                    // Cleared on both the success and failure paths, so a queued conversation is
                    // attempted once per call to SetConvoToPlayAfterScreen.
                    postScreenQuestConvoKey = null;
                });
        }
    }

    public void SetConvoToPlayAfterScreen(string key)
    {
        postScreenQuestConvoKey = key;
    }
}
