/*
 * Adds a value line to the reward info dialog for referral rewards. For an in-app purchase offer
 * it prefers the store manager's original price over the product's localized price. For a
 * currency-priced offer it shows the first currency pair's original or current amount with the
 * currency's icon string. For a plain item it hides the line.
 */
using Messages.store;
using UnityEngine.Purchasing;
using TMPro;
using UnityEngine;

public class ReferralRewardInfoDialogController : RewardInfoPopUpDialogController
{
	public TextMeshProUGUI offerWorthText;

	public override void SetInfo(RxStore_OfferItem offer)
	{
		base.SetInfo(offer);

		var iapProduct = !offer.iapProductID.IsNullOrEmpty();
		if (iapProduct)
		{
			Product product = ClientAccountData.LocalPlayer.iapManager.ProductForProductID(offer.iapProductID);

			// If no product is found, the value text is left unchanged.
			if (product != null)
			{
				string originalPrice = ClientAccountData.LocalPlayer.storeManager.GetOriginalPriceForIAP(product.metadata, offer);
				var originalPriceValid = originalPrice.NonNull();
				if (originalPriceValid)
				{
					offerWorthText.text = GameDataManager.getLocalizedString("refer_a_friend_rewardItem_value_iap", originalPrice);
				}
				else
				{
					offerWorthText.text = GameDataManager.getLocalizedString("refer_a_friend_rewardItem_value_iap", GameDataManager.getLocalizedIAPPrice(product));
				}
			}
		}
		else
		{
			// Only the first currency pair is used, so the price must hold at least one.
			string priceType = offer.price.currencyPairs[0].currencyKey;
			long priceAmount = offer.price.currencyPairs[0].currencyAmount;
			long originalPriceAmount = ClientAccountData.LocalPlayer.storeManager.GetOriginalPrice(offer);
			var originalPriceValid = originalPriceAmount != StoreManager.INVALID_ORIGINAL_PRICE_AMOUNT;
			if (originalPriceValid)
			{
				priceAmount = originalPriceAmount;
			}
			offerWorthText.text = GameDataManager.getLocalizedString("refer_a_friend_rewardItem_value", GameDataManager.getLocalizedString(GameDataManager.currencyData[priceType].GetStringWithDefault("iconString")), priceAmount);
		}
	}

	public override void SetInfo(string itemKey, int starLevel, int quantity)
	{
		offerWorthText.NullSafeSetActive(false);
		base.SetInfo(itemKey, starLevel, quantity);
	}
}
