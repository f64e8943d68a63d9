/*
 * Builds one row of the VIP level list: lock state, level and XP labels, bonus lines split over
 * three text columns, and reward panels built from the level's reward string. SetLevel drives the
 * row. SetRewards parses that string through GenerateInventoryItemsFromString, which turns each
 * pair into items with GetInventoryItemFromKeyAndQuantity. The level starts at 1 and indexes
 * vipLevelsData at level - 1.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Combat;
using Matrix;

using System.Collections.Generic;
using UnityEngine;

using TMPro;

public class VIPLevelScrollViewContentCell : ScrollViewContentCell {
	public GameObject lockedIcon;
	public GameObject unlockedIcon;
	public TextMeshProUGUI levelText;
	public TextMeshProUGUI vipPointsText;
	public TextMeshProUGUI bonusesText1;
    public TextMeshProUGUI bonusesText2;
    public TextMeshProUGUI bonusesText3;
    public GameObject rewardItemsGroup;
    public RewardItemPanel rewardPrefab;
    
    public void SetLevel(int level) {
		bool unlocked = level <= ClientAccountData.LocalPlayer.AccountVIPLevel;
		lockedIcon.SetActive(!unlocked);
		unlockedIcon.SetActive(unlocked);
		levelText.text = GameDataManager.getLocalizedString("vip_level", level);
		vipPointsText.text = GameDataManager.getLocalizedString("vip_exp", ClientAccountData.VIPXPForLevel(level));

		List<string> bonusList = GameDataManager.VIPBonusesFromString(GameDataManager.vipLevelsData[level - 1].GetStringWithDefault("perks", string.Empty));


		bonusesText1.text = string.Empty;
		bonusesText2.text = string.Empty;
		bonusesText3.text = string.Empty;
		// Bonuses fill columns of four: entries 0–3 go to the first text, 4–7 to the second and
		// 8–11 to the third, and any beyond the twelfth are not shown. Each line gets a bullet
		// sprite tag and a newline.
		for (int i = 0; i < bonusList.Count && i < 4; i++) {
			bonusesText1.text += "<sprite name=bullet>" + bonusList[i] + "\n";
		}
		for (int i = 4; i < bonusList.Count && i < 8; i++) {
			bonusesText2.text += "<sprite name=bullet>" + bonusList[i] + "\n";
		}
		for (int i = 8; i < bonusList.Count && i < 12; i++) {
			bonusesText3.text += "<sprite name=bullet>" + bonusList[i] + "\n";
		}

		// Reward panels are rebuilt in rewardItemsGroup; panels from a previous level are removed.
		SetRewards(level);
	}

    private void SetRewards(int level) {
		string vipLevelupRewardsString = GameDataManager.vipLevelsData[level - 1].GetStringWithDefault("levelUpReward");
		List<InventoryItem> vipLevelupRewardItems = GenerateInventoryItemsFromString(vipLevelupRewardsString);

		// Unity defers Destroy until the end of the frame, so the old children still exist while
		// this loop runs.
		foreach (Transform oldPanel in rewardItemsGroup.transform) {
			GameObject.Destroy(oldPanel.gameObject);
		}

		//now add the rewards to our panel
		foreach (InventoryItem ii in vipLevelupRewardItems) {
			GameObject rewardItemPanelInstance = GameObject.Instantiate(rewardPrefab.gameObject);

			// The scale is read before parenting and written back after, so SetParent's
			// world-space adjustment does not change the panel's size.
			Vector3 localScale = rewardItemPanelInstance.transform.localScale;
			RewardItemPanel rip = rewardItemPanelInstance.GetComponent<RewardItemPanel>();
			rip.setItem(ii, false);

			rewardItemPanelInstance.transform.SetParent(rewardItemsGroup.transform);
			rewardItemPanelInstance.transform.localScale = localScale;
		}
	}
    
    
	/// <summary>
	/// Expects comma-separated "quantity key" pairs. For example, "2 a, 5 b" gives the items for
	/// key a with quantity 2 and key b with quantity 5. A pair that does not split into exactly two
	/// tokens on single spaces is logged and skipped. Null or empty input returns an empty list.
	/// </summary>
	public List<InventoryItem> GenerateInventoryItemsFromString(string itemList) {
		List<InventoryItem> rewardItems = new List<InventoryItem>();
		if (!itemList.IsNullOrEmpty()) {
			
			//split string into items
			string[] itemPairs = itemList.Trim().Split(',');
			//loop though items and get item names and quantity
			
			foreach (string itemPair in itemPairs) {
				string[] itemComponents = itemPair.Trim().Split(' ');
				
				if (itemComponents.Length != 2) {
					RxLog.Error("Malformed vip levelup rewards list: " + itemList, RxLog.ReportingMethod.LocalAndRemote);
					continue;
				}
				string equipmentQuantity = itemComponents[0];
				string equpipmentKey = itemComponents[1];
				// A pair whose quantity fails to parse is logged and skipped.
				int quantity = int.MaxValue;
				try {
					quantity = int.Parse(equipmentQuantity);	
				} catch (System.FormatException) {
					RxLog.Error("Exception parsing item quantity in vip levelup rewards list: " + itemPair, RxLog.ReportingMethod.LocalAndRemote);
					continue;
				}
				
				rewardItems.AddRange(GetInventoryItemFromKeyAndQuantity(equpipmentKey, quantity));
			}
		}
		return rewardItems;
	}

	/// <summary>
	/// Keys are checked as currency, then hero, equipment and jewel, and the first match wins. A
	/// currency key gives one item carrying the whole quantity. The other kinds give quantity
	/// separate items of one each, so zero gives none. An unknown key gives an empty list.
	/// </summary>
	public List<InventoryItem> GetInventoryItemFromKeyAndQuantity(string key, int quantity) {
		List<InventoryItem> items = new List<InventoryItem>();
		if (GameDataManager.currencyData.ContainsKey(key)) {
			items.Add(new CurrencyItem(key, quantity));
		} else if (GameDataManager.heroData.ContainsKey(key)) {
			for (int i = 0; i < quantity; i++) {
				items.Add(Character.FromHeroKey(key));
			}
		} else if (GameDataManager.equipmentData.ContainsKey(key)) {
			for (int i = 0; i < quantity; i++) {
				items.Add(Equipment.FromEquipmentKey(key, 1));
			}
		} else if (GameDataManager.jewelData.ContainsKey(key)) {
			for (int i = 0; i < quantity; i++) {
				items.Add(Jewel.FromJewelKey(key, 1));
			}
		}
		return items;
	}
}
