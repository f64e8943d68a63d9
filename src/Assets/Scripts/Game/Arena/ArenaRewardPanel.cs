/*
 * Supplies the arena reward tiers to a scroll view and shows the season countdown and the player's
 * rank. Awake loads the "global_arena" table, and NumberOfCellsInTable and ConfigureCellForIndex
 * both read it, so cells can be configured only after Awake. Each row gets its rank range from the
 * thresholds of adjacent table entries.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;

using TMPro;

using UnityEngine;
using System;

namespace Assets.Scripts.Game.Arena {
	public class ArenaRewardPanel : MonoBehaviour, IScrollViewContentControllerDataSource {
		LeaderboardRewardTable rewardTable;

		public TextMeshProUGUI seasonExpiresText    = null;
		public TextMeshProUGUI arenaRankingText     = null;

		void Awake() {
			rewardTable = LeaderboardRewardTable.getTable("global_arena");
		}

		public void CellSelected(ScrollViewContentCell cell, int index) {
		}

		public void ConfigureCellForIndex(ScrollViewContentCell cell, int index) {
			// Each entry's threshold is the top of its range. For example, thresholds 1, 3 and 10
			// give the ranges 1, 2–3 and 4–10, and the first entry is always a single value.
			int thresholdMax = rewardTable.rewardEntries[index].threshold;
			int thresholdMin = thresholdMax;

			// Start the range just above the previous entry's threshold if not the first entry
			//
			if (index != 0) {
				thresholdMin = rewardTable.rewardEntries[index - 1].threshold + 1;
			}

			(cell as ArenaRewardContentCell).setInfo(thresholdMin, thresholdMax, rewardTable.rewardEntries[index].rewards);
		}

		public int NumberOfCellsInTable() {
			return rewardTable.rewardEntries.Count;
		}

		public void SetMemberInfo(LeaderboardDataSource info) {
			// The countdown is endDate minus the current UTC time, passed in seconds. The rank
			// label shows the localized "none" text when entityRank is missing or its rank is zero
			// or below.
			if (info.NonNull()) {
				DateTime now = DateTime.UtcNow;

				// Set the endDate
				//
				this.seasonExpiresText.NullSafeSetTextFromLoc("arena_expires_in", TimeTools.GetPrettyStringForSeconds((float)(info.endDate - now).TotalSeconds));

				// Set the rank
				//
				this.arenaRankingText.NullSafeSetTextFromLoc(
					"arena_rank",
					(info.entityRank.NonNull() && info.entityRank.rank > 0) ?
						info.entityRank.rank + string.Empty :
						GameDataManager.getLocalizedString("arena_rank_none")
				);
			}
			else {
				// Without leaderboard info, both labels are blanked instead of keeping their
				// earlier text.
				this.arenaRankingText.NullSafeSetText(string.Empty);
				this.seasonExpiresText.NullSafeSetText(string.Empty);
			}
		}
	}
}
