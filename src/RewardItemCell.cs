/*
 * Scroll view cell that passes reward setup on to its RewardItemVis and returns that call's
 * result.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;

public class RewardItemCell : ScrollViewContentCell
{
    [SerializeField]
    private RewardItemVis rewardItemVis;

	public bool SetRewardByKey(string itemKey, int starLevel, int quantity = -1, string subText = null)
    {
        return rewardItemVis.SetRewardByKey(itemKey, starLevel, quantity, subText);
    }
}
