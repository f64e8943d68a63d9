/*
 * Builds leaderboard reward tables from the rows in GameDataManager.leaderboardRewardTables, one
 * entry per row in row order. Each entry holds a score threshold and the currency items parsed
 * from that row's reward string. getTable keeps parsed tables in a static cache keyed by table ID,
 * so a table's rows are parsed once and later calls return the same instance. Callers then pick an
 * entry by position or by comparing a score against the thresholds.
 */
using System.Collections.Generic;
using Messages.currency;

namespace Assets.Scripts.Game.Shared {
    public class LeaderboardRewardTable {

        public List<LeaderboardRewardTableEntry> rewardEntries = new List<LeaderboardRewardTableEntry>();

        public LeaderboardRewardTable(string tableID) {

            //Grab the leaderboard reward data
            List<CSVDataRow> rewardSet = GameDataManager.leaderboardRewardTables[tableID];

            //Turn the data rows into Reward Tables
            foreach (CSVDataRow rowData in rewardSet) {
                rewardEntries.Add(new LeaderboardRewardTableEntry(rowData));
            }

        }

        /// <summary>
        /// Returns the cached table when one exists; otherwise builds it, stores it and returns it.
        /// </summary>
        public static LeaderboardRewardTable getTable(string tableID) {

            //Check the cached tables
            if(_parsedTables.ContainsKey(tableID)) {
                return _parsedTables[tableID];
            }

            //Generate a new reward table
            LeaderboardRewardTable newTable = new LeaderboardRewardTable(tableID);
            _parsedTables.Add(tableID, newTable);

            return newTable;
        }

        public LeaderboardRewardTableEntry getRewardByIndex(int index) {
            return rewardEntries[index];
        }

        /// <summary>
        /// Each loop keeps the last matching entry it visits. With above set, the forward scan
        /// keeps the highest-index entry whose threshold is at or below the score; otherwise the
        /// backward scan keeps the lowest-index entry at or above it. With thresholds 10, 20 and 30
        /// and a score of 25, above gives the entry at 20 and below gives the entry at 30. Returns
        /// null when no entry matches.
        /// </summary>
        public LeaderboardRewardTableEntry getRewardByThreshold(int score, bool above) {
            LeaderboardRewardTableEntry result = null;
            if(above) {
                for(int i=0; i<rewardEntries.Count; i++) {
                    if(score >= rewardEntries[i].threshold) {
                        result = rewardEntries[i];
                    }
                }
            } else {
                for(int i=rewardEntries.Count-1; i>=0; i--) {
                    if(score <= rewardEntries[i].threshold) {
                        result = rewardEntries[i];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Static, so it is shared by every caller; the shown code only adds to it.
        /// </summary>
        private static Dictionary<string, LeaderboardRewardTable> _parsedTables = new Dictionary<string, LeaderboardRewardTable>();

    }

    public class LeaderboardRewardTableEntry {

        public int threshold;
        public List<InventoryItem> rewards = new List<InventoryItem>();

        public LeaderboardRewardTableEntry(CSVDataRow data) {
            // Rows without a threshold column get -1.
            threshold = data.GetIntWithDefault("threshold", -1);

            List<RxCurrency_Pair> rewardPairs = GameDataManager.getCurrencyPairsFromString(data.GetStringWithDefault("rewardItems"));
            foreach (RxCurrency_Pair pair in rewardPairs) {
            // Each pair's amount is cast to int to build the currency item.
            rewards.Add(new CurrencyItem(pair.currencyKey, (int)pair.currencyAmount));
            }
        }
        
    }    

}
