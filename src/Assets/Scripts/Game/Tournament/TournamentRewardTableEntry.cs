/*
 * Holds one reward-table row: its win count and the reward items parsed from its rewardItems
 * string.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentRewardTableEntry
    {

        public int wins;
        
        public List<RewardItem> rewardItems = new List<RewardItem>();

        public TournamentRewardTableEntry(CSVDataRow data)
        {
            wins = data.GetIntWithDefault("numWins");
            rewardItems = GameDataManager.getRewardItemPairsFromString(data.GetStringWithDefault("rewardItems"));
        }
    }
}
