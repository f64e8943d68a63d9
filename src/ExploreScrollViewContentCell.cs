/*
 * Shows one reward cell in an explore scroll list, filling a fixed pool of reward panels in order.
 * SetRewards resets the shared panel cursor, then puts currencies first, then equipment, jewels
 * and heroes, each through addReward. Panels left unused are then hidden. GetSell and
 * ResetSellState read and clear the per-panel sell flags across the whole pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Messages.currency;
using Messages.reward;
using Messages.item;
using TMPro;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Combat;

public class ExploreScrollViewContentCell : ScrollViewContentCell
{
    public TextMeshProUGUI headerText;
    public List<RewardItemPanel> rewardItemPanels;

    /// <summary>
    /// Index of the next free panel in rewardItemPanels. SetRewards resets it and addReward
    /// advances it.
    /// </summary>
    private int _nextItemPanel;

    protected override void Awake()
    { 
        headerText.text = GameDataManager.getLocalizedString("reward");
    }

    public void SetRewards(RxReward_RewardDefinition rewards)
    {
        _nextItemPanel = 0;

        if (rewards.currencyAwarded != null && rewards.currencyAwarded.Count > 0)
        {
            // Sorts the caller's list in place. If either key has a fixed score, the scores
            // decide; otherwise the keys compare as strings. Example: hard_currency (-3) comes
            // before conquest_points (-2), then soft_currency (-1), then any other key (0) in
            // string order.
            rewards.currencyAwarded.Sort((pair1, pair2) => {
                var val1 = GetSortScoreForCurrencyKey(pair1.currencyKey);
                var val2 = GetSortScoreForCurrencyKey(pair2.currencyKey);
                if (val1 != 0 || val2 != 0)
                {
                    return val1.CompareTo(val2);
                }

                return pair1.currencyKey.CompareTo(pair2.currencyKey);
            });

            

            foreach (RxCurrency_Pair pair in rewards.currencyAwarded)
            {
                // The amount is cast to int for CurrencyItem.
                CurrencyItem c = new CurrencyItem(pair.currencyKey, (int)pair.currencyAmount);
                addReward(c);
            }
        }
        foreach (var equipment in rewards.equipmentRewards)
            addReward(InventoryItem.factory(equipment));
        foreach (var jewel in rewards.jewelRewards)
            addReward(InventoryItem.factory(jewel));
        foreach (var hero in rewards.heroRewards)
            addReward(InventoryItem.factory(hero));

        // Hides panels left over from a previous, larger reward set.
        for (int i = _nextItemPanel; i < rewardItemPanels.Count; ++i)
        {
            rewardItemPanels[i].gameObject.SetActive(false);
        }
    }

    int GetSortScoreForCurrencyKey(string currencyKey)
    {
        int sortVal = 0;
        if (!currencyKey.IsNullOrEmpty())
        {
            switch (currencyKey)
            {
                case "conquest_points":
                    sortVal = -2;
                    break;
                case "soft_currency":
                    sortVal = -1;
                    break;
                case "hard_currency":
                    sortVal = -3;
                    break;
            }
        }

        return sortVal;
    }

    private void addReward(InventoryItem item)
    {
        // Once every panel is used, further rewards are dropped without being shown.
        if (_nextItemPanel < rewardItemPanels.Count)
        {
            var panel = rewardItemPanels[_nextItemPanel++];
            panel.gameObject.SetActive(true);
            panel.setItem(item, true);
        }
    }

    public bool GetSell(RxItem_InventoryType itemType)
    {
        foreach (var panel in rewardItemPanels)
        {
            // True as soon as any one panel reports a sell state for this item type.
            if(panel.GetSell(itemType))
            {
                return true;
            }
        }

        return false;
    }

    public void ResetSellState()
    {
        foreach (var panel in rewardItemPanels)
        {
            panel.SetSell(false);
        }
    }
}
