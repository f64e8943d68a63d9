/*
 * Shows one reward entry in a scroll list: only the entry's first reward item, its quantity, and a
 * title built from the entry's wins value rather than the cell index.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentRewardContentCell : ScrollViewContentCell
    {
        public RewardItemVis rewardVis;

        public void setInfo(int wins, TournamentRewardTableEntry reward)
        {
            rewardVis.SetRewardByKey(reward.rewardItems[0].rewardItemKey,-1,reward.rewardItems[0].quantity,
                GameDataManager.getLocalizedString("tournament_reward_cell_title", reward.wins));
        }
    }
}
