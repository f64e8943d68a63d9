/*
 * Scroll-list cell for one source currency, showing its icon, the player's balance, a fragment
 * marker and a lock. SetCurrencyID fills it and is also what GetCurrencyID later reports. The lock
 * comes from scanning every fusion recipe that uses this currency as its source.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyFusionContentCell2 : ScrollViewContentCell
{
    public Image currencyImage;
    public TextMeshProUGUI currencyTotalCountText;
    public Image checkMark;
    public Image rewardFragmentIcon;
    public Image lockImage;
    private string _currencyID = string.Empty;

    protected override void Awake()
    {
        base.Awake();
        checkMark.NullSafeSetActive(false);
    }

    public void SetSelected(bool selected)
    {
        checkMark.NullSafeSetActive(selected);
    }

    public void SetCurrencyID(string currencyID)
    {
        _currencyID = currencyID;

        if (currencyTotalCountText.NonNull())
        {
            int currencyTotalCount = (int)ClientAccountData.LocalPlayer.currency.getCurrency(currencyID);
            currencyTotalCountText.text = GameDataManager.getLocalizedString("currency_fusion_source_cell_amount", currencyTotalCount);
        }
        currencyImage.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(currencyID));

        rewardFragmentIcon.NullSafeSetActive(ItemManager.IsCurrencyFragmentItem(_currencyID));

        // Set to true if any matching recipe has a non-empty quest gate that is not yet Rewarded.
        // One gated recipe locks the cell even when other recipes from the same source are open,
        // and a currency with no matching recipes stays unlocked.
        bool hasQuestStateNotRewarded = false;
        foreach (string recipeID in GameDataManager.essenceFusionData.Keys)
        {
            CSVDataRow recipeData = GameDataManager.essenceFusionData[recipeID];
            string sourceCurrencyID = recipeData["source_currency_key"].ToString();
            if(sourceCurrencyID == _currencyID)
            {
                if (recipeData["quest_gate"] != null)
                {
                    string questGated = recipeData["quest_gate"].ToString();
                    if (questGated != string.Empty)
                    {
                        if (ClientAccountData.LocalPlayer.questManager.GetStateForQuest(questGated) != Assets.Scripts.Game.Quest.QuestInstanceState.Rewarded)
                        {
                            hasQuestStateNotRewarded = true;
                        }
                    }
                }
            }
        }
        lockImage.NullSafeSetActive(hasQuestStateNotRewarded);
    }

    public string GetCurrencyID()
    {
        return _currencyID;
    }
}
