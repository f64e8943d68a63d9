/*
 * Fills one reward tier row of a scroll list with a localized title for a single rank or a rank
 * range, plus one panel per currency reward. Awake hides every panel, so only the panels that
 * setInfo fills are shown.
 */
using System.Collections.Generic;
using TMPro;

using Assets.Scripts.Core_Library.UI_Elements;


namespace Assets.Scripts.Game.Arena {
	public class ArenaRewardContentCell : ScrollViewContentCell {
		public TextMeshProUGUI titleText;
		public List<RewardItemVis> rewardItemPanels;

		protected override void Awake() {
			foreach (RewardItemVis temp in rewardItemPanels) {
				temp.NullSafeSetActive(false);
			}
		}

		public void setInfo(int min, int max, List<InventoryItem> rewards) {
			// Set the title text
			//
			if (min == max) {
				titleText.text = GameDataManager.getLocalizedString("arena_reward_title_1", min);
			}
			else {
				titleText.text = GameDataManager.getLocalizedString("arena_reward_title_2", min, max);
			}

			// Set the rewards
			//
			int index = 0;
			foreach (InventoryItem reward in rewards) {
				// Only currency rewards use a panel, and other kinds do not advance index, so the
				// panels fill in order from the first.
				if (reward is CurrencyItem) {
					rewardItemPanels[index].NullSafeSetActive(true);
					rewardItemPanels[index].SetRewardByKey(((CurrencyItem)reward).scrollCurrencyKey, -1, reward.quantity, null);
					index++;
				}
			}
		}
	}
}
