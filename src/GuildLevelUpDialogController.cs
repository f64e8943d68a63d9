/*
 * Fills the guild level-up dialog from a level-up message. Init derives the new level from the
 * message's xp and shows the local player's guild name and emblem. It then adds one reward panel
 * for each newly unlocked shop item and for each awarded currency, equipment, jewel and hero, all
 * cloned from rewardPrefab into rewardItemsGroup. The local player's guildData must be set before
 * Init runs.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Engine.Network;

public class GuildLevelUpDialogController : ScreenDialogController
{
	public TextMeshProUGUI TitleTextTMP;
	public TextMeshProUGUI NewLevelTextTMP;
	public Image GuildAvatar;

	public GameObject rewardItemsGroup;
	public RewardItemPanel rewardPrefab;

	public void Init(Messages.guild.RxGuild_LevelUpMessage levelUpMessage)
	{
		int newGuildLevel = GameDataManager.GuildLevelForXP(levelUpMessage.newGuildXp);
		
		TitleTextTMP.text = GameDataManager.getLocalizedString("guild_level_up_dialog_title");

		GuildAvatar.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(ClientAccountData.LocalPlayer.guildData.emblemID, true));

		NewLevelTextTMP.text = GameDataManager.getLocalizedString("guild_level_up_dialog_message",
			ClientAccountData.LocalPlayer.guildData.name,
			newGuildLevel);
		
		ShowNewShopRewards (newGuildLevel);
		
		ShowRewards(levelUpMessage.rewards);
	}

	private void ShowNewShopRewards(int newGuildLevel)
	{
		// Levels are 1-based while the rewards table is 0-based, so level 3 reads row 2. A level
		// of 0, or one above the level table's count, shows no shop unlocks.
		if(newGuildLevel > 0 && newGuildLevel <= GameDataManager.guildLevelsData.Count)
		{
			var newGuildLevelAwards = GameDataManager.guildLevelsRewardsData[newGuildLevel-1];

			// Keys are read as newShopItemIcon1, newShopItemIcon2 and so on, stopping at the first
			// missing number. An entry with empty text or icon is skipped without ending the loop.
			for(int ii = 1; newGuildLevelAwards.ContainsKey("newShopItemIcon"+ii); ii++)
			{
				string stringResourceID = newGuildLevelAwards.GetStringWithDefault ("newShopItemText"+ii);
				if(!stringResourceID.IsNullOrEmpty())
				{
					string rewardDescription = GameDataManager.getLocalizedString (stringResourceID);

					string rewardIconPath = newGuildLevelAwards.GetStringWithDefault ("newShopItemIcon" + ii);
					if(rewardIconPath.NonNull() && rewardIconPath.NonEmpty())
					{
						AddShopReward(rewardIconPath, rewardDescription);
					}
				}
			}
		}
	}

	private void ShowRewards(Messages.reward.RxReward_RewardDefinition rewards)
	{
		if(rewards.currencyAwarded != null && rewards.currencyAwarded.Count > 0)
		{
			var currencyReward = AccountCurrencyData.fromRxNetSerializable(rewards.currencyAwarded);
			foreach( var currencyKeyValuePair in currencyReward.currencyPairs)
			{
				// Only positive currency amounts get a panel, and each amount is narrowed to int
				// for CurrencyItem.
				if(currencyKeyValuePair.Value > 0)
				{
					CurrencyItem newItem = new CurrencyItem(currencyKeyValuePair.Key, (int)currencyKeyValuePair.Value);
					AddReward(newItem);
				}
			}
		}
		foreach(Messages.equipment.RxItem_EquipmentItem equipment in rewards.equipmentRewards)
		{
			AddReward(InventoryItem.factory(equipment));
		}
		foreach(Messages.equipment.RxItem_JewelItem jewel in rewards.jewelRewards)
		{
			AddReward(InventoryItem.factory(jewel));
		}
		foreach(Messages.hero.RxItem_HeroItem hero in rewards.heroRewards)
		{
			AddReward(InventoryItem.factory(hero));
		}
	}

	private void AddReward(InventoryItem item)
	{
		var go = Instantiate<GameObject>(rewardPrefab.gameObject);
		
		// SetParent keeps world scale by default, which changes the local scale under a scaled
		// parent. The prefab's local scale is saved here and put back after parenting.
		Vector3 originalScale = go.transform.localScale;

		var newRewardItemPanel = go.GetComponent<RewardItemPanel>();
		
		newRewardItemPanel.setItem(item);

		go.transform.SetParent(rewardItemsGroup.transform);
		go.transform.localScale = originalScale;
	}

	private void AddShopReward(string icon, string text)
	{
		var go = Instantiate<GameObject>(rewardPrefab.gameObject);
		
		Vector3 originalScale = go.transform.localScale;
		
		var newRewardItemPanel = go.GetComponent<RewardItemPanel>();
		
		newRewardItemPanel.showUnlockItem(icon, text);
		
		go.transform.SetParent(rewardItemsGroup.transform);
		go.transform.localScale = originalScale;
	}
}
