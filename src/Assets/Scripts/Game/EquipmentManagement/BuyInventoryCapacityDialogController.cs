/*
 * Drives a dialog for buying extra capacity for one inventory type. SetInventoryType records the
 * type, and Start reads it to fill the title, the message and up to two offer rows. Each row has a
 * normal buy button, shown when the player can pay the offer's first currency price, and an
 * alternative button shown otherwise; both carry the same price text. The normal button sends a
 * purchase request and reports the server result. The alternative button opens the store for the
 * missing currency.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages.item;
using Messages.store;
using Messages.telemetry;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class BuyInventoryCapacityDialogController : ScreenDialogController
	{
		/// <summary>
		/// Must be called before Start runs, because Start and every string-ID getter read
		/// _inventoryType; otherwise the field keeps its default enum value.
		/// </summary>
		public void SetInventoryType(RxItem_InventoryType type)
		{
			RxLog.Log("set inventory type " + type.ToString(), RxLog.ReportingMethod.LocalOnly, true, null);
			this._inventoryType = type;
		}

		protected virtual void Start()
		{
			if (this.cancelButton.NonNull())
			{
				this.cancelButton.onClick.AddListener(new UnityAction(this.DialogDidCancel));
			}
			// This amount fills the placeholder of buy_inventory_buy_button_label, which is
			// appended on a new line after the type-specific message.
			int inventoryAddedCapacity = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryAddedCapacity(this._inventoryType);
			if (this.dialogTitleText.NonNull())
			{
				this.dialogTitleText.text = GameDataManager.getLocalizedString(this.GetTitleStringID(), new object[0]);
			}
			if (this.dialogMessageText.NonNull())
			{
				this.dialogMessageText.text = GameDataManager.getLocalizedString(this.GetMessageStringID(), new object[0]) + '\n' + GameDataManager.getLocalizedString("buy_inventory_buy_button_label", new object[]
				{
					inventoryAddedCapacity
				});
			}
			// Only the first two offers are shown: index 0 feeds the buy0 widgets and index 1
			// feeds the buy1 widgets, and any further offers are ignored.
			List<RxStore_OfferItem> inventoryUpgradeOffers = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryUpgradeOffers(this._inventoryType);
			if (inventoryUpgradeOffers.Count > 0)
			{
				string currencyKey = inventoryUpgradeOffers[0].price.currencyPairs[0].currencyKey;
				string stringWithDefault = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString", null);
				string localizedString = GameDataManager.getLocalizedString(stringWithDefault, new object[0]);
				// Only the first currency pair of the price is checked. Example: a price of 50
				// against a balance of 30 makes flag false, so buy0Button is hidden and
				// undeadBuy0Button is shown with the same price text.
				int amount = (int)inventoryUpgradeOffers[0].price.currencyPairs[0].currencyAmount;
				long currency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);
				bool flag = (long)amount <= currency;
				string text = GameDataManager.getLocalizedString("store_purchases_price", new object[]
				{
					localizedString,
					amount
				});
				this.buy0Button.NullSafeSetActive(flag);
				if (this.buy0Text.NonNull())
				{
					this.buy0Text.text = text;
				}
				this.undeadBuy0Button.NullSafeSetActive(!flag);
				if (this.undeadBuy0Text.NonNull())
				{
					this.undeadBuy0Text.text = text;
				}
			}
			else
			{
				// With no offers, neither button of the first row is shown.
				this.buy0Button.NullSafeSetActive(false);
				this.undeadBuy0Button.NullSafeSetActive(false);
			}
			// The second offer repeats the first row's steps for the buy1 widgets.
			if (inventoryUpgradeOffers.Count > 1)
			{
				string currencyKey2 = inventoryUpgradeOffers[1].price.currencyPairs[0].currencyKey;
				string stringWithDefault2 = GameDataManager.currencyData[currencyKey2].GetStringWithDefault("iconString", null);
				string localizedString2 = GameDataManager.getLocalizedString(stringWithDefault2, new object[0]);
				int amount2 = (int)inventoryUpgradeOffers[1].price.currencyPairs[0].currencyAmount;
				long currency2 = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey2);
				bool flag2 = (long)amount2 <= currency2;
				string text2 = GameDataManager.getLocalizedString("store_purchases_price", new object[]
				{
					localizedString2,
					amount2
				});
				this.buy1Button.NullSafeSetActive(flag2);
				if (this.buy1Text.NonNull())
				{
					this.buy1Text.text = text2;
				}
				this.undeadBuy1Button.NullSafeSetActive(!flag2);
				if (this.undeadBuy1Text.NonNull())
				{
					this.undeadBuy1Text.text = text2;
				}
			}
			else
			{
				this.buy1Button.NullSafeSetActive(false);
				this.undeadBuy1Button.NullSafeSetActive(false);
			}
		}

		/// <summary>
		/// buttonIndex selects the offer by position in a freshly fetched list, so it must be below
		/// that list's count or the lookup throws.
		/// </summary>
		public void OnBuyButtonClicked(int buttonIndex)
		{
			List<RxStore_OfferItem> inventoryUpgradeOffers = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryUpgradeOffers(this._inventoryType);
			RxLog.Log(string.Concat(new object[]
			{
				"buy button clicked  ",
				buttonIndex,
				"  ",
				this._inventoryType,
				"  ",
				inventoryUpgradeOffers[buttonIndex].offerID
			}), RxLog.ReportingMethod.LocalOnly, true, null);
			// Requests the purchase as an inventory capacity upgrade; the callback receives
			// whether the request succeeded along with the response.
			CommsManager.Instance.RequestServerResponse<RxStore_PurchaseOfferResponse>(new RxStore_PurchaseOfferRequest
			{
				offerID = inventoryUpgradeOffers[buttonIndex].offerID,
				transactionType = RxItem_TransactionType.InventoryCapacityUpgrade,
				telemetryContext = RxTelemetry_TelemetryPurchaseContext.CUSTOM
			}, new CommsManagerNetMessageResponse<RxStore_PurchaseOfferResponse>(delegate(bool success, RxStore_PurchaseOfferResponse response)
			{
				RxLog.Log("buy inv response " + (success ? "success" : "fail"), RxLog.ReportingMethod.LocalOnly, true, null);
				if (success)
				{
					this.DialogDidConfirm();
					// The limit is read when the success callback runs, and it fills the
					// placeholder of the success message.
					int inventoryLimit = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryLimit(this._inventoryType);
					BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString(this.GetSuccessTitleStringID(), new object[0]), GameDataManager.getLocalizedString(this.GetSuccessMessageStringID(), new object[]
					{
						inventoryLimit
					}), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				}
				else
				{
					// Failure also closes this dialog through DialogDidConfirm before the generic
					// connection error dialog is shown.
					this.DialogDidConfirm();
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
				}
			}), true, 10f);
		}

		/// <summary>
		/// Re-reads the offer from the store manager by its ID. Only when the balance of the
		/// offer's first currency is below its price does it open the contextual store for that
		/// currency; otherwise it does nothing.
		/// </summary>
		public void OnUndeadBuyButtonClicked(int buttonIndex)
		{
			RxLog.Log("OnUndeadBuyButtonClicked " + buttonIndex, RxLog.ReportingMethod.LocalOnly, true, null);
			List<RxStore_OfferItem> inventoryUpgradeOffers = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryUpgradeOffers(this._inventoryType);
			string offerIDStr = inventoryUpgradeOffers[buttonIndex].offerID;
			if (offerIDStr.NonNull())
			{
				RxStore_OfferItem storeOfferForOfferID = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerIDStr);
				string currencyType = storeOfferForOfferID.price.currencyPairs[0].currencyKey;
				long price = storeOfferForOfferID.price.currencyPairs[0].currencyAmount;
				long currency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyType);
				if (currency < price)
				{
					StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyType, null, null);
				}
			}
		}

		/// <summary>
		/// Each of the four string-ID getters maps Hero, HeroInactive, Equipment and Jewel to its
		/// own key. Any other inventory type returns null, which is then passed to
		/// getLocalizedString.
		/// </summary>
		private string GetTitleStringID()
		{
			switch (this._inventoryType)
			{
			case RxItem_InventoryType.Hero:
				return "buy_inventory_hero_title";
			case RxItem_InventoryType.HeroInactive:
				return "buy_inventory_hero_inactive_title";
			case RxItem_InventoryType.Equipment:
				return "buy_inventory_equipment_title";
			case RxItem_InventoryType.Jewel:
				return "buy_inventory_jewel_title";
			default:
				return null;
			}
		}

		private string GetMessageStringID()
		{
			switch (this._inventoryType)
			{
			case RxItem_InventoryType.Hero:
				return "buy_inventory_hero_message";
			case RxItem_InventoryType.HeroInactive:
				return "buy_inventory_hero_inactive_message";
			case RxItem_InventoryType.Equipment:
				return "buy_inventory_equipment_message";
			case RxItem_InventoryType.Jewel:
				return "buy_inventory_jewel_message";
			default:
				return null;
			}
		}

		private string GetSuccessTitleStringID()
		{
			switch (this._inventoryType)
			{
			case RxItem_InventoryType.Hero:
				return "buy_inventory_success_hero_title";
			case RxItem_InventoryType.HeroInactive:
				return "buy_inventory_success_hero_inactive_title";
			case RxItem_InventoryType.Equipment:
				return "buy_inventory_success_equipment_title";
			case RxItem_InventoryType.Jewel:
				return "buy_inventory_success_jewel_title";
			default:
				return null;
			}
		}

		private string GetSuccessMessageStringID()
		{
			switch (this._inventoryType)
			{
			case RxItem_InventoryType.Hero:
				return "buy_inventory_success_hero_message";
			case RxItem_InventoryType.HeroInactive:
				return "buy_inventory_success_hero_inactive_message";
			case RxItem_InventoryType.Equipment:
				return "buy_inventory_success_equipment_message";
			case RxItem_InventoryType.Jewel:
				return "buy_inventory_success_jewel_message";
			default:
				return null;
			}
		}

		public TextMeshProUGUI dialogTitleText;

		public TextMeshProUGUI dialogMessageText;

		public Button cancelButton;

		public TextMeshProUGUI cancelButtonText;

		public Button buy0Button;

		public TextMeshProUGUI buy0Text;

		/// <summary>
		/// Shown instead of buy0Button when the player cannot pay for the first offer.
		/// </summary>
		public Button undeadBuy0Button;

		public TextMeshProUGUI undeadBuy0Text;

		public Button buy1Button;

		public TextMeshProUGUI buy1Text;

		public Button undeadBuy1Button;

		public TextMeshProUGUI undeadBuy1Text;

		private RxItem_InventoryType _inventoryType;
	}
}
