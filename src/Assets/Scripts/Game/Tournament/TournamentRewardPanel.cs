/*
 * Reward dialog that lists every entry of a tournament reward table and shows the time left until
 * a given end. SetRewards must be called before the scroll view asks for cells, because the data
 * source reads the table it stores.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine;
using System;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentRewardPanel : ScreenDialogController, IScrollViewContentControllerDataSource
    {
        public TextMeshProUGUI tournamentExpiresText;
        public TextMeshProUGUI tournamentCurrentWins;
        private TournamentRewardTable _rewardTable;

        public void SetRewards(TournamentRewardTable rewardTable, DateTime endDate,int currentWins = -1)
        {
            // A negative currentWins, the default, hides the current wins label.
            if (currentWins < 0)
            {
                tournamentCurrentWins.NullSafeSetActive(false);
            }
            // Remaining time is measured against DateTime.UtcNow once, at setup, so the text does
            // not change afterwards.
            DateTime currentTime = DateTime.UtcNow;

            tournamentExpiresText.text = GameDataManager.getLocalizedString("tournament_expiration_label", TimeTools.GetPrettyStringForSeconds((float) (endDate - currentTime).TotalSeconds));

            _rewardTable = rewardTable;
        }

        public void CellSelected(ScrollViewContentCell cell, int index)
        {
        }

        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            (cell as TournamentRewardContentCell).setInfo(index, _rewardTable.getRewardByIndex(index));
        }

        public int NumberOfCellsInTable()
        {
            return _rewardTable.GetRewardsLength();
        }
    }
}
