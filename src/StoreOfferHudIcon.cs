/*
 * Shows one store offer as a tappable HUD icon and runs its purchase flow. SetOffer stores the
 * offer and fills in the icon and localized label, and Start wires the button to OnButtonClicked.
 * A tap opens a confirm dialog. On confirm, limited redeems and login are checked locally, the
 * server is asked whether the offer is still eligible, and then the in-app purchase starts behind
 * a waiting shield. Each result other than a user cancel re-requests offers and shows a failure or
 * success dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using Messages;
using System.Collections.Generic;
using Messages.store;
using UnityEngine.Purchasing;
using Assets.Scripts.Core_Library.Screen_Management;

public class StoreOfferHudIcon : MonoBehaviour
{
	public Button button;
	public Image icon;
	public TextMeshProUGUI label;
	
	/// <summary>
	/// Assigned only in SetOffer and read when the confirm callback runs, so SetOffer must be
	/// called before the button is used.
	/// </summary>
	private Messages.store.RxStore_OfferItem offer;

	// Use this for initialization
	void Start ()
	{
		button.onClick.AddListener(OnButtonClicked);
	}

	public void SetOffer(Messages.store.RxStore_OfferItem o, string iconURL, string labelText)
	{
		offer = o;
		icon.SafeSetSpriteAsync("shared", iconURL);
		label.text = GameDataManager.getLocalizedString(labelText);
	}

	private void OnButtonClicked()
	{
		var storeManager = ClientAccountData.LocalPlayer.storeManager;

		StoreScreenController.DisplayConfirmOfferDialogWithOfferAndName(offer, "PopupOffer", () =>
 {
     // Local checks come before any server call: a limited offer with 0 or fewer redeems left
     // shows "store_no_purchases_remaining", and a logged-out player gets a separate message.
     if (storeManager.IsLimitedOffer(offer.offerID) && storeManager.GetRedeemsRemainingForLimitedOffer(offer.offerID) <= 0)
     {
         BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_no_purchases_remaining", null);
     }
     else if (!LoginManager.Instance.IsLoggedIn)
     {
         BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_purchase_failed_not_loggedIn", null);
     }
     else
     {
         CommsManager.Instance.RequestServerResponse<RxStore_CheckOfferEligibilityResponse>(
             new RxStore_CheckOfferEligibilityRequest() { storeOfferID = offer.offerID }
             , new CommsManagerNetMessageResponse<RxStore_CheckOfferEligibilityResponse>((respReceived, eligibilyresponse) =>
             {
                 // Only a received response is acted on; when respReceived is false no dialog
                 // appears.
                 if (respReceived)
                 {
                     if (eligibilyresponse.success)
                     {
                         // The shield goes up before the purchase and is released first in the
                         // result callback, so every result path, cancel included, clears it.
                         ScreenDirector.Director.RequestWaitingShield();
                         ClientAccountData.LocalPlayer.iapManager.PerformInAppPurchaseWithResult(offer, RxStore_PurchaseContext.Store, (result, purchasedItemID) =>
                         {
                             ScreenDirector.Director.ReleaseWaitingShield();
                             // A user cancel returns quietly, with no offer refresh and no dialog.
                             if (result == RxStore_PurchaseResponseResult.RESPONSE_FAILURE_USER_CANCELLED_IN_APP_PURCHASE)
                             {
                                 return;
                             }
                             else if (result != RxStore_PurchaseResponseResult.RESPONSE_SUCCESS)
                             {
                                 // Other failures re-request offers with an empty callback, then
                                 // use the result enum's name as the dialog's message key.
                                 storeManager.RequestOffers((requestOffersSuccess) => { });

                                 BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", result.ToString(), null);
                             }
                             else
                             {
                                 storeManager.RequestOffers((requestOffersSuccess) => { });

                                 PresentPurchaseSuccessDialog(offer, GameDataManager.getLocalizedString(offer.displayID),
                                     "store_purchase_contextual_success_message");
                             }
                         });
                     }
                     else
                     {
                         BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "store_purchase_offer_notavailable", null);
                     }
                 }
             }),
             true,
             10.0f);
     }
 }, null);
	}

	/// <summary>
	/// Builds the success text by formatting offerDisplayText into the localized message. When the
	/// offer has any guildMemberItems, it also posts a guild-kickback special event to guild chat
	/// with the player's account name and NorlarioGukey.
	/// </summary>
	private void PresentPurchaseSuccessDialog(Messages.store.RxStore_OfferItem offer, string offerDisplayText, string messageStringID = "store_purchase_contextual_success_message")
	{
		string message = GameDataManager.getLocalizedString(messageStringID, offerDisplayText);
		BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("store_purchase_successful"),
			message);

		if (offer.guildMemberItems.Count > 0)
		{
			ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(ChatSpecialEvent.FactorySpecialEventForGuildKickbackPurchase(ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.NorlarioGukey.ToString()));
		}
	}

	public class SaleIconSorter : IComparer<StoreOfferHudIcon>
	{
		public int Compare(StoreOfferHudIcon icon1, StoreOfferHudIcon icon2)
		{
			return 0;
		}
	}
}
