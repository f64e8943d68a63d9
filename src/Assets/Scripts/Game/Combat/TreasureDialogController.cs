/*
 * Fills a reward dialog from a server reward definition and lets the player confirm it, optionally
 * selling chosen items. show writes the title and the gold line. It turns every other positive
 * currency and each equipment, jewel and hero reward into an item panel through addReward, and
 * adds one XP panel per updated hero. addReward clones the hidden item template and records each
 * clone in rewardItemPanels. When OK is pressed, the handler scans that list for panels marked to
 * sell, then closes the dialog.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using Messages.item;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Combat
{
	public class TreasureDialogController : ScreenDialogController
	{
		public Button okButton;

		public TextMeshProUGUI titleTextTMP;

		public TextMeshProUGUI softCurrencyTextTMP;

		public Image softCurrencyIconImage;

		public RewardItemPanel itemRewardPrefab;

		public GameObject itemRewardPanelsContainer;

		public RewardWindowCharacterPanel characterRewardPrefab;

		public GameObject characterRewardPanelsContainer;

		/// <summary>
		/// Every item panel cloned by addReward, in creation order; the OK handler reads each one's
		/// sellItem flag.
		/// </summary>
		private List<RewardItemPanel> rewardItemPanels = new List<RewardItemPanel>();

		public override void BeginScreen()
		{
			// The template stays inactive, so only the clones that addReward activates are
			// visible.
			itemRewardPrefab.gameObject.SetActive(value: false);
		}

		public void show(Messages.reward.RxReward_RewardDefinition rewards, string titleTextStr = "Rewards")
		{
			if (titleTextTMP != null)
			{
				titleTextTMP.text = titleTextStr;
			}
			if (rewards != null)
			{
				if (rewards.currencyAwarded != null && rewards.currencyAwarded.Count > 0)
				{
					AccountCurrencyData accountCurrencyData = AccountCurrencyData.fromRxNetSerializable(rewards.currencyAwarded);
					// Gold gets its own text line; when none is awarded, the text is blanked and
					// the gold icon hidden instead.
					if (accountCurrencyData.getCurrency("soft_currency") > 0)
					{
						if (softCurrencyTextTMP != null)
						{
							softCurrencyTextTMP.text = "Gold: " + accountCurrencyData.getCurrency("soft_currency");
						}
					}
					else
					{
						if (softCurrencyTextTMP != null)
						{
							softCurrencyTextTMP.text = string.Empty;
						}
						if (softCurrencyIconImage != null)
						{
							softCurrencyIconImage.gameObject.SetActive(value: false);
						}
					}
					foreach (KeyValuePair<string, long> currencyPair in accountCurrencyData.currencyPairs)
					{
						// Skips zero or negative amounts, and gold, which is already shown as text
						// above.
						if (!(currencyPair.Value <= 0) && !(currencyPair.Key == "soft_currency"))
						{
							addReward(new CurrencyItem(currencyPair.Key, (int)currencyPair.Value));
						}
					}
				}
				foreach (RxItem_InventoryItem equipmentReward in rewards.equipmentRewards)
				{
					addReward(InventoryItem.factory(equipmentReward));
				}
				foreach (RxItem_InventoryItem jewelReward in rewards.jewelRewards)
				{
					addReward(InventoryItem.factory(jewelReward));
				}
				foreach (RxItem_InventoryItem heroReward in rewards.heroRewards)
				{
					addReward(InventoryItem.factory(heroReward));
				}
				if (rewards.updatedHeroes.Count == 0)
				{
					characterRewardPanelsContainer.SetActive(value: false);
				}
				else
				{
					foreach (Messages.hero.RxItem_HeroItem updatedHero in rewards.updatedHeroes)
					{
						Character heroByID = ClientAccountData.LocalPlayer.getHeroByID(updatedHero.uniqueID);
						RewardWindowCharacterPanel characterPanel = UnityEngine.Object.Instantiate(characterRewardPrefab).GetComponent<RewardWindowCharacterPanel>();
						characterPanel.gameObject.SetActive(value: true);
						// Starting XP is derived as final XP minus the award: xp 1500 with
						// heroXPReward 200 gives a panel going from 1300 to 1500.
						characterPanel.setCharacter(heroByID, rewards.heroXPReward, updatedHero.xp - rewards.heroXPReward, updatedHero.xp);
						characterPanel.transform.SetParent(characterRewardPanelsContainer.transform);
						// SetParent keeps the world transform by default, so local scale is reset
						// to one after reparenting.
						characterPanel.transform.localScale = Vector3.one;
					}
				}
			}
			okButton.onClick.AddListener(delegate
			{
				List<RxGukey> list = new List<RxGukey>();
				foreach (RewardItemPanel rewardItemPanel in rewardItemPanels)
				{
					// Only visible panels that the player flagged for selling contribute their
					// item IDs.
					if (rewardItemPanel.gameObject.activeSelf && rewardItemPanel.sellItem)
					{
						list.Add(rewardItemPanel.item.uniqueID);
					}
				}
				if (list.Count > 0)
				{
					RxItem_SellItemsRequest request = new RxItem_SellItemsRequest
					{
						itemIDs = list
					};
					// The request is sent without waiting: close() runs straight after it, and the
					// callback only logs the fail reason when a response arrives.
					CommsManager.Instance.RequestServerResponse(request, new CommsManagerNetMessageResponse<RxItem_SellItemsResponse>(delegate(bool success, RxItem_SellItemsResponse response)
					{
						if (!(success && response.success) && response != null)
						{
							RxLog.Error("sell item error: " + response.failReasonStr, RxLog.ReportingMethod.LocalAndRemote, preempt: true);
						}
					}));
					close();
				}
				else
				{
					close();
				}
			});
		}

		private void addReward(InventoryItem item)
		{
			RewardItemPanel itemPanel = UnityEngine.Object.Instantiate(itemRewardPrefab).GetComponent<RewardItemPanel>();
			itemPanel.gameObject.SetActive(value: true);
			itemPanel.setItem(item);
			itemPanel.transform.SetParent(itemRewardPanelsContainer.transform);
			itemPanel.transform.localScale = Vector3.one;
			rewardItemPanels.Add(itemPanel);
		}

		private void close()
		{
			DialogDidConfirm();
		}
	}
}
