/*
 * Builds tournament reward tables from GameDataManager.tournamentRewardsData and caches each one
 * per tier ID in a static dictionary. The first getTable call for a tier parses its rows into
 * entries, and later calls return the same table instance.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentRewardTable
    {

        private List<TournamentRewardTableEntry> rewardEntries = new List<TournamentRewardTableEntry>();


        /// <summary>
        /// Shared by all instances and never cleared here, so a tier is parsed at most once per
        /// process.
        /// </summary>
        private static Dictionary<string, TournamentRewardTable> _parsedTables = new Dictionary<string, TournamentRewardTable>();


        public TournamentRewardTable(string tierID)
        {
            List<CSVDataRow> dataRowList = GameDataManager.tournamentRewardsData[tierID];

            // Entries keep the data row order, so getRewardByIndex takes indexes from 0 to
            // GetRewardsLength() minus 1.
            foreach (CSVDataRow row in dataRowList)
            {
                rewardEntries.Add(new TournamentRewardTableEntry(row));
            }
        }


        //num rows in the reward table
        public int GetRewardsLength()
        {
            return rewardEntries.Count;
        }


        //get the table entry with the corresponding index
        public TournamentRewardTableEntry getRewardByIndex(int index)
        {
            return rewardEntries[index];
        }

        //retrieve a table by tierID
        public static TournamentRewardTable getTable(string tierID)
        {
            if (_parsedTables.ContainsKey(tierID))
            {
                return _parsedTables[tierID];
            }
            else
            {
                TournamentRewardTable newTable = new TournamentRewardTable(tierID);
                _parsedTables.Add(tierID, newTable);
                return newTable;
            }
        }
    }
}
