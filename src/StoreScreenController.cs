/*
 * Runs a store screen that lists offers in categories for a chosen shop key, with one scroll view
 * per category filled through the data-source interface. When the screen appears it uses offers
 * the local player's store manager already has, or requests them behind a waiting shield. It
 * rebuilds categories when the store updates, when IAP products become available, or on the next
 * Update after a contextual offer expires. ReloadOffersAndCategories points _selectedCategory at
 * each category in turn, so NumberOfCellsInTable and ConfigureCellForIndex fill the matching
 * scroll view through the shared _selectedCategoryOfferIDs list. The static ConsiderPurchaseOffer
 * sends a purchase through a confirmation dialog and then either an in-game currency purchase or
 * an eligibility check followed by an in-app purchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Shared;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.store;
using UnityEngine.Purchasing;



public class StoreScreenController : ScreenController, IScrollViewContentControllerDataSource
{
	/// <summary>
	/// Called with true on a successful purchase and false on a reported failure. It is not called
	/// when the user cancels an in-app purchase, when the eligibility check fails or gets no reply,
	/// or when a limit, login or affordability check stops the flow early.
	/// </summary>
	public delegate void PurchaseResponseCallback (bool success);
	public delegate void ConfirmDialogPurchaseCallback ();
	/// <summary>
	/// Only the named confirm dialog raises this. The basic confirmation path has no cancel hook.
	/// </summary>
	public delegate void ConfirmDialogCanceledCallback ();

	
	/// <summary>
	/// Index i of these buttons, of offersScrollViews and of the tab list all stand for the shop's
	/// i-th category key.
	/// </summary>
	[RequiredForScreen]
	public List<StoreCategoryButton> categoryButtons;
	[RequiredForScreen]
	public GameObject loadingIndicatorParent;
	[RequiredForScreen]
	public ScrollViewContentController[] offersScrollViews;
	[RequiredForScreen]
	public TabButtonGroup _tabButtonGroup;
	

	/// <summary>
	/// Holds the user's current tab. During a reload it also serves as a cursor telling the
	/// data-source methods which category to build, and it is restored afterwards.
	/// </summary>
	string _selectedCategory;
	/// <summary>
	/// Passed to GetShopForShopKey. While it is null, OnStoreUpdated skips reloading.
	/// </summary>
	string _selectedShopKey;
	/// <summary>
	/// The cell whose offer has this ID gets fireEventWhenReady set when it is configured.
	/// </summary>
	string _tutorialWaitForOfferID;
	/// <summary>
	/// Set by the expiry message handler and consumed in Update. Several expiry messages within one
	/// frame cause only one reload.
	/// </summary>
	bool _hasExpiredContextualOffers;
	/// <summary>
	/// Replaced on every NumberOfCellsInTable call and indexed by ConfigureCellForIndex, so cells
	/// must be configured after counting the same category.
	/// </summary>
	List<string> _selectedCategoryOfferIDs = new List<string>();


	/// <summary>
	/// Set this before the screen appears, because ScreenDidAppear reloads using this key.
	/// </summary>
	public void SetShopKey(string shopKey)
	{
		_selectedShopKey = shopKey;
	}


	/// <summary>
	/// If this is set before the screen appears, the reload with false keeps it as the opening tab.
	/// If it is left null or empty, the first category is used.
	/// </summary>
	public void SetCategory(string category)
	{
		_selectedCategory = category;
	}


	public void SetTutorialWaitForOfferID(string offerID)
	{
		_tutorialWaitForOfferID = offerID;
	}

	#region Screen Management

	public override void BeginScreen()
	{
		// Note: If we are in database replay mode, the local player may not have been created yet and is populated
		//       through NetMessage playback.
		if (ClientAccountData.LocalPlayer != null)
		{
			// Must stay balanced with the removal in EndScreen. Otherwise the IAP manager keeps
			// calling into this controller after the screen ends.
			ClientAccountData.LocalPlayer.iapManager.IAPProductsBecameAvailable += IAPProductsBecameAvailable;
		}
	}


	public override void EndScreen()
	{
		// Note: If we are in database replay mode, the local player may not have been created yet and is populated
		//       through NetMessage playback.
		if (ClientAccountData.LocalPlayer != null)
		{
			ClientAccountData.LocalPlayer.iapManager.IAPProductsBecameAvailable -= IAPProductsBecameAvailable;
		}
	}


	public override void ScreenDidAppear()
	{
		// Both listeners are removed in ScreenWillDisappear, so store events only reach a visible
		// screen.
		EventManager.addListener<StoreManager.Updated>(OnStoreUpdated);
		EventManager.addListener<StoreContextualOfferExpiredMessage>(OnStoreContextualOfferExpiredMessage);

		if (ClientAccountData.LocalPlayer.storeManager.HasAvailableOffers)
		{
			this.ConfigureInitialScreenStateWithLoadedOffers();
		}
		else
		{
			// The shield is released in the callback on both outcomes. On failure the screen pops
			// itself and shows a connection error instead of leaving an empty store.
			ScreenDirector.Director.RequestWaitingShield(false);
			
			ClientAccountData.LocalPlayer.storeManager.RequestOffers((bool success) =>
			{
				ScreenDirector.Director.ReleaseWaitingShield();
				
				if (success)
				{
					this.ConfigureInitialScreenStateWithLoadedOffers();
				}
				else
				{
					ScreenDirector.Director.PopScreen();
					BasicDialogPresenter.PresentBasicConnectionErrorDialog("Unable to load store offers. Please try again.", false);
				}
			});
		}
	}


	public override void ScreenWillDisappear()
	{
		EventManager.removeListener<StoreContextualOfferExpiredMessage>(OnStoreContextualOfferExpiredMessage);
		EventManager.removeListener<StoreManager.Updated>(OnStoreUpdated);
	}


	public void Update()
	{
		// Business Logic : Contextual offers
		if (_hasExpiredContextualOffers)
		{
			// The flag is cleared before reloading so that a message arriving during the reload
			// schedules another pass.
			_hasExpiredContextualOffers = false;

			// False keeps the tab the user is on instead of jumping to the first category.
			this.ReloadOffersAndCategories(false);
		}
	}


	public void ConfigureInitialScreenStateWithLoadedOffers()
	{
		this.ReloadOffersAndCategories(false);
	}


	void IAPProductsBecameAvailable()
	{
		// True resets the selection to the shop's first category.
		this.ReloadOffersAndCategories(true);
	}

	#endregion

	#region Store And Store Categories

	/// <summary>
	/// With the default true, or when no category is selected, the selection moves to the first
	/// category key. If the shop lookup returns null, every button stays hidden and nothing else
	/// changes.
	/// </summary>
	public void ReloadOffersAndCategories(bool replaceSelectedCategory = true)
	{
		// First, make sure all currently visible category buttons are hidden so that incorrect tabs will not momentarily show up.
		for (int i = 0; i < this.categoryButtons.Count; ++i)
		{
			StoreCategoryButton categoryButton = this.categoryButtons[i];
			categoryButton.NullSafeSetActive(false);
		}

		// Now build the remainder of the store categories & supporting offers.
		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
		OrderedDictionary<string, List<string>> shoppingCategories = ClientAccountData.LocalPlayer.storeManager.GetShopForShopKey(this._selectedShopKey, true);
		if (shoppingCategories != null)
		{
			if ((replaceSelectedCategory == true) || (_selectedCategory.IsNullOrEmpty()))
			{
				// For keys ["gems", "bundles"] this yields "gems".
				this._selectedCategory = shoppingCategories.Keys.NullSafeGetFirstValue();
			}
			string selectedCategory = this._selectedCategory;

			for (int index = 0; index < this.categoryButtons.Count; ++index)
			{
				if (index < shoppingCategories.Keys.Count)
				{
					// Button and scroll-view indices follow the key order of the ordered
					// dictionary.
					string[] storeCategoryKeys = shoppingCategories.Keys.AsArray();
					string categoryKey = storeCategoryKeys[index];
					List<string> offerIDs = shoppingCategories[categoryKey];
					bool hasActivePurchase = false;
					// A button is shown only if at least one of its offer IDs resolves to a
					// non-contextual offer. A category holding only contextual offers keeps a
					// hidden button, but its scroll view is still rebuilt.
					foreach (string offerID in offerIDs)
					{
						RxStore_OfferItem offer = storeManager.GetStoreOfferForOfferID(offerID);
						if (offer.NonNull() && (offer.isContextual == false))
						{
							hasActivePurchase = true;
							break;
						}
					}
					StoreCategoryButton categoryButton = this.categoryButtons[index];
					categoryButton.StoreCategoryKey = categoryKey;
					categoryButton.NullSafeSetActive(hasActivePurchase);
					// The data-source methods read _selectedCategory, so it points at this index's
					// key while scroll view index is recreated.
					this._selectedCategory = storeCategoryKeys[index];
					this.offersScrollViews[index].RecreateAllCells(true);
				}
				else
				{
					// When there are more buttons than categories, the extra buttons stay hidden
					// from the first loop.
					break;
				}
			}

			// Restores the selection saved before the loop, undoing the cursor moves.
			this._selectedCategory = selectedCategory;
			// Tabs beyond the category count keep whatever tabData they had before.
			for (int index = 0; index < this._tabButtonGroup.tabButtonList.Length; ++index)
			{
				if (index < shoppingCategories.Keys.Count)
				{
					string[] storeCategoryKeys = shoppingCategories.Keys.AsArray();
					string categoryKey = storeCategoryKeys[index];
					TabButton tabButton = this._tabButtonGroup.tabButtonList[index];
					tabButton.tabData = categoryKey;
				}
			}

			this._tabButtonGroup.setSelectedByData(_selectedCategory);
		}
	}


	/// <summary>
	/// Only records the new category. It rebuilds nothing, since every scroll view was already
	/// filled during the reload.
	/// </summary>
	public void OnStoreCategoryButtonSelected (ITabButton selectedTab)
	{
		StoreCategoryButton clickedButton = selectedTab.GetGameObject().GetComponent<StoreCategoryButton>();
		if (clickedButton != null)
		{	
			this._selectedCategory = clickedButton.StoreCategoryKey;	
		}
	}

	#endregion
	
	#region IScrollViewContentControllerDataSource

	/// <summary>
	/// Returns 0 when no category is selected. Offer IDs that resolve to no offer are dropped.
	/// Contextual offers are kept only while the store manager holds a contextual record whose end
	/// time has not passed. Daily, weekly or monthly offers are dropped only when they are limited,
	/// have no redeems left and are exclusive, all three at once.
	/// </summary>
	public int NumberOfCellsInTable()
	{
		int retVal = 0;
		// A fresh list is built each call, so IDs from the previous category never leak into this
		// one.
		_selectedCategoryOfferIDs = new List<string>();
		if (this._selectedCategory != null)
		{
			StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
			OrderedDictionary<string, List<string>> shoppingCategories = ClientAccountData.LocalPlayer.storeManager.GetShopForShopKey(this._selectedShopKey, true);
			// The selected category is used directly as a key, so it must be one of this shop's
			// categories.
			List<string> currentCategoryOfferIDs = shoppingCategories[this._selectedCategory];

			//get all of the 'category' offers
			for (int i = 0; i < currentCategoryOfferIDs.Count; i++)
			{
				bool shouldAddOffer = true;
				string categoryOfferID = currentCategoryOfferIDs[i];
				RxStore_OfferItem offer = storeManager.GetStoreOfferForOfferID(categoryOfferID); 
				if (offer.NonNull())
				{
					//if offer is contextual then grab other information
					if (shouldAddOffer && offer.isContextual)
					{
						shouldAddOffer = storeManager.HasContextualOfferForOfferID(categoryOfferID);

						if (shouldAddOffer)
						{
							RxStore_ContextualOffer contextualOffer = storeManager.GetContextualOfferForOfferID(categoryOfferID);
							// If endTime is 12:00 and now is 12:05, timeLeft is minus five minutes
							// and the offer is dropped. An offer at exactly zero is kept.
							TimeSpan timeLeft = contextualOffer.endTime - ClientTime.CurrentTime();
							if (timeLeft < TimeSpan.Zero)
							{
								shouldAddOffer = false;
							}				
						}
					}

					if (shouldAddOffer && (offer.refreshType == RxStore_OfferRefreshType.daily || offer.refreshType == RxStore_OfferRefreshType.weekly || offer.refreshType == RxStore_OfferRefreshType.monthly))
					{
						// A limited daily offer with 0 redeems that is not exclusive is still
						// listed.
						if (storeManager.IsLimitedOffer(categoryOfferID) && storeManager.GetRedeemsRemainingForLimitedOffer(categoryOfferID) <= 0
							&& storeManager.IsExclusiveOffer(categoryOfferID))
						{
							shouldAddOffer = false;
						}
					}

					if (shouldAddOffer)
					{
						this._selectedCategoryOfferIDs.Add(categoryOfferID);
					}
				}

			}

			retVal = this._selectedCategoryOfferIDs.Count;
		}

		return retVal;
	}
	

	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		StoreOfferCell offerCell = cell as StoreOfferCell;
		if (cell != null)
		{
			// The index refers to the list built by the most recent NumberOfCellsInTable call.
			string offerID = this._selectedCategoryOfferIDs[index];

			if (!this._tutorialWaitForOfferID.IsNullOrEmpty() && offerID == this._tutorialWaitForOfferID)
			{
				offerCell.fireEventWhenReady = true;
			}

			RxStore_OfferItem offerItem = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerID);
			offerCell.offer = offerItem;
		}
	}


	public void CellSelected(ScrollViewContentCell cell, int index)
	{
		StoreOfferCell offerCell = cell as StoreOfferCell;
		RxStore_OfferItem offer = offerCell.offer;
		if (cell != null)
		{
			// No controller is passed, so ConsiderPurchaseOffer does not reload this screen
			// itself.
			StoreScreenController.ConsiderPurchaseOffer(offer, responseCallback: delegate(bool purchaseSuccess) {
				if (purchaseSuccess == true)
				    {
				    	// After a successful contextual or refresh-flagged purchase, offers are
				    	// fetched again. The callback ignores the result.
				    	if ((offer.isContextual == true) || (offer.refreshClientStoreOnPurchase == true))
				    	{
				    		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
							storeManager.RequestOffers(delegate(bool requestOffersSuccess) {
							});
						}
					}
			});
		}
	}


	/// <summary>
	/// confirmDialogNameOverride applies only to offers without an IAP product ID.
	/// showConfirmDialog applies only to IAP offers. When controller is given, it is reloaded with
	/// false after a success, so the current tab stays selected.
	/// </summary>
	public static void ConsiderPurchaseOffer (RxStore_OfferItem offer, string confirmDialogNameOverride = null, StoreScreenController controller = null, PurchaseResponseCallback responseCallback = null, bool showConfirmDialog = true)
	{
		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
		string offerDisplayText = GameDataManager.getLocalizedString (offer.displayID);

		if (offer.iapProductID.IsNullOrEmpty())
		{
			// No IAP Product ID -> In-game store purchase.
			string confirmDialogName = confirmDialogNameOverride.IsNull() ? offer.confirmDialogName : confirmDialogNameOverride;
			if (confirmDialogName.IsNullOrEmpty() == false)
			{
				DisplayConfirmOfferDialogWithOfferAndName(offer, confirmDialogName, delegate () {
					// Affordability is checked after the user confirms, using the currency of the
					// first price pair. If no contextual store dialog can be shown, an
					// insufficient-currency message appears instead.
					if (storeManager.CanAffordStoreOffer(offer.offerID) == false)
					{
						string currencyType = offer.price.currencyPairs[0].currencyKey;
						StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyType, delegate (StoreContextualDialogController contextualStoreDialog) {
							if (contextualStoreDialog == null)
							{
								BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_insufficient_currency");
							}
						});
					}
					else
					{
						if ((storeManager.IsLimitedOffer(offer.offerID) == true) &&
						    (storeManager.GetRedeemsRemainingForLimitedOffer(offer.offerID) <= 0))
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_no_purchases_remaining");
						}
						else
						{
							// A null response is treated as a timeout. On success the order is
							// callback, apply the updated-offers message, reload the controller,
							// then show the success dialog.
							storeManager.RequestPurchaseWithOfferId(offer.offerID, false, delegate(RxStore_PurchaseOfferResponse response) {
								if (response.NonNull()) {
									if (response.success == true)
									{
										if (responseCallback.NonNull()) {
											responseCallback(true);
										}
										storeManager.HandleStoreOffersUpdatedMessage(response.updatedOffersMessage);
										if (controller.NonNull()) {
											controller.ReloadOffersAndCategories(false);
										}
										PresentPurchaseSuccessDialog(offer, offerDisplayText);
									}
									else
									{
										if (responseCallback.NonNull()) {
											responseCallback(false);
										}
										BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", response.failReasonStr);
									}
								} else {
									if (responseCallback.NonNull()) {
											responseCallback(false);
									}
									BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_purchase_failed_timeout_message");
								}
							});
						}						
					}
				});
			}
			else // No Confirm Dialog Name.
			{
				// DisplayBasicConfirmOfferDialog runs the affordability and limit checks itself
				// before it ever calls this delegate.
				DisplayBasicConfirmOfferDialog(offer, delegate () {

					storeManager.RequestPurchaseWithOfferId(offer.offerID, false, delegate(RxStore_PurchaseOfferResponse response) {
						if (response.NonNull()) {
							if (response.success == true)
							{
								if (responseCallback.NonNull()) {
									responseCallback(true);
								}

								storeManager.HandleStoreOffersUpdatedMessage(response.updatedOffersMessage);
								if (controller.NonNull()) {
									controller.ReloadOffersAndCategories(false);
								}
								PresentPurchaseSuccessDialog(offer, offerDisplayText);
							}
							else
							{

								if (responseCallback.NonNull()) {
									responseCallback(false);
								}
								BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", response.failReasonStr);
							}
						} else {

							if (responseCallback.NonNull()) {
									responseCallback(false);
							}
							BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_purchase_failed_timeout_message");
						}
					});
				});
			}
		}
		else
		{
			// For IAP offers the override is ignored. The named dialog is used only when the offer
			// names one and showConfirmDialog is true; otherwise the basic dialog is used.
			if (offer.confirmDialogName.IsNullOrEmpty() == false && showConfirmDialog)
			{
				DisplayConfirmOfferDialogWithOfferAndName(offer, offer.confirmDialogName, delegate () {
					// The redeem limit and login state are both checked before any server request
					// is made.
					if ((storeManager.IsLimitedOffer(offer.offerID) == true) && (storeManager.GetRedeemsRemainingForLimitedOffer(offer.offerID) <= 0))
					{
					    BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_no_purchases_remaining");
						return;
					}

					if (LoginManager.Instance.IsLoggedIn == false) {
						BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_purchase_failed_not_loggedIn");
						return;
					}

					// The platform purchase starts only after the server confirms eligibility. If
					// no response arrives, the user sees nothing and no callback runs.
					CommsManager.Instance.RequestServerResponse(new RxStore_CheckOfferEligibilityRequest()
					{ storeOfferID = offer.offerID }
					, new CommsManagerNetMessageResponse<RxStore_CheckOfferEligibilityResponse>((bool respReceived, RxStore_CheckOfferEligibilityResponse eligibilyresponse) =>
					{
						if (respReceived)
						{
							if (eligibilyresponse.success == true)
							{
								// The shield covers the platform purchase and is released first
								// thing in its callback, whatever the result.
								ScreenDirector.Director.RequestWaitingShield(true);
								ClientAccountData.LocalPlayer.iapManager.PerformInAppPurchaseWithResult(offer, RxStore_PurchaseContext.Store, delegate(RxStore_PurchaseResponseResult result, string purchasedItemID) {
									ScreenDirector.Director.ReleaseWaitingShield();
									if (result == RxStore_PurchaseResponseResult.RESPONSE_FAILURE_USER_CANCELLED_IN_APP_PURCHASE)
									{
										// This happens when the user cancels an in-app purchase. No Error Needed.
									}
									else if (result != RxStore_PurchaseResponseResult.RESPONSE_SUCCESS)
									{
										if (responseCallback.NonNull()) {
											responseCallback(false);
										}
										BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", result.ToString());

										// This branch logs the failure result and offer ID both
										// locally and remotely. The basic-dialog branch below only
										// shows a localized message.
										var additionalInfo = new System.Collections.Generic.Dictionary<string, string>();
										additionalInfo["error"] = result.ToString();
										additionalInfo["offerID"] = offer.offerID;
										RxLog.Error("Store purchase failed", RxLog.ReportingMethod.LocalAndRemote, additionalInfo);
									}
									else
									{
										if (responseCallback.NonNull()) {
											responseCallback(true);
										}
										// Unlike the in-game path, no updated-offers message is
										// applied here before the reload.
										if (controller.NonNull()) {
											controller.ReloadOffersAndCategories(false);
										}
										PresentPurchaseSuccessDialog(offer, offerDisplayText);
									}
								});
							}else {
								BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "store_purchase_offer_notavailable");
							}
							
						}
					}), true, 10.0f);
				});
			}
			else
			{
				DisplayBasicConfirmOfferDialog(offer, delegate () {
					if ((storeManager.IsLimitedOffer(offer.offerID) == true) && (storeManager.GetRedeemsRemainingForLimitedOffer(offer.offerID) <= 0))
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_no_purchases_remaining");
						return;
					}

					if (LoginManager.Instance.IsLoggedIn == false) {
						BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_purchase_failed_not_loggedIn");
						return;
					}

					CommsManager.Instance.RequestServerResponse(new RxStore_CheckOfferEligibilityRequest()
					{ storeOfferID = offer.offerID }
					, new CommsManagerNetMessageResponse<RxStore_CheckOfferEligibilityResponse>((bool respReceived, RxStore_CheckOfferEligibilityResponse eligibilyresponse) =>
					{
						if (respReceived)
						{
							if (eligibilyresponse.success == true)
							{
								ScreenDirector.Director.RequestWaitingShield(true);
								ClientAccountData.LocalPlayer.iapManager.PerformInAppPurchaseWithResult(offer, RxStore_PurchaseContext.Store, delegate(RxStore_PurchaseResponseResult result, string purchasedItemID) {
									ScreenDirector.Director.ReleaseWaitingShield();
									if (result == RxStore_PurchaseResponseResult.RESPONSE_FAILURE_USER_CANCELLED_IN_APP_PURCHASE)
									{
										// This happens when the user cancels an in-app purchase. No Error Needed.
									}
									else if (result != RxStore_PurchaseResponseResult.RESPONSE_SUCCESS)
									{
										if (responseCallback.NonNull()) {
											responseCallback(false);
										}
										BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", GameDataManager.getLocalizedString("store_purchase_failed", result.ToString()));
									}
									else
									{
										if (responseCallback.NonNull()) {
											responseCallback(true);
										}
										if (controller.NonNull()) {
											controller.ReloadOffersAndCategories(false);
										}
										PresentPurchaseSuccessDialog(offer, offerDisplayText);
									}
								});
							}else {
								BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "store_purchase_offer_notavailable");
							}
							
						}
					}), true, 10.0f);
				});
			}
		}
	}


	/// <summary>
	/// The pushed dialog is cast to StorePurchaseConfirmDialog, so the key must name a dialog of
	/// that type or the cast throws. Both callbacks are optional and are checked before being
	/// invoked.
	/// </summary>
	public static void DisplayConfirmOfferDialogWithOfferAndName (RxStore_OfferItem offer, string confirmDialogName,
		ConfirmDialogPurchaseCallback confirmPurchaseCallback, ConfirmDialogCanceledCallback confirmCanceledCallback = null, StorePurchaseConfirmDialog.ConfirmDialogCloseButtonClickedCallback confirmCloseButtonClickedCallback = null)
	{
		ScreenDirector.Director.PushDialogWithKey(confirmDialogName, delegate(ScreenDialogController dialog) {
			StorePurchaseConfirmDialog confirmDialog = (StorePurchaseConfirmDialog) dialog;
			confirmDialog.SetOffer(offer);
            confirmDialog.SetOnCloseButtonClickedCallback(confirmCloseButtonClickedCallback);
			dialog.onDialogConfirmed.AddListener(delegate(ScreenDialogController arg0) {
				if (confirmPurchaseCallback.NonNull()) {
					confirmPurchaseCallback();
				}
			});
			dialog.onDialogCancelled.AddListener(delegate(ScreenDialogController sdc) {
				if (confirmCanceledCallback.NonNull()) {
					confirmCanceledCallback();
				}
			});
		});
	}


	/// <summary>
	/// Checks run in this order: affordability for non-IAP offers, then the redeem limit, then an
	/// IAP confirmation priced from the product, then an in-game confirmation. Only the last two
	/// can call confirmPurchaseCallback, and only when the dialog is confirmed.
	/// </summary>
	static void DisplayBasicConfirmOfferDialog(RxStore_OfferItem offer, ConfirmDialogPurchaseCallback confirmPurchaseCallback)
	{
		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;

		string localizedOfferName = GameDataManager.getLocalizedString(offer.displayID);

		bool isChildOfferIAP = offer.iapProductID.IsNullOrEmpty() == false;

		if (isChildOfferIAP == false && storeManager.CanAffordStoreOffer(offer.offerID) == false)
		{
			// Can't Afford Item:
			
			string currencyType = offer.price.currencyPairs[0].currencyKey;
			StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyType, delegate (StoreContextualDialogController contextualStoreDialog) {

				if (contextualStoreDialog == null)
				{
					BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_insufficient_currency");
				}

			});
		}
		else if (storeManager.IsLimitedOffer(offer.offerID) == true && storeManager.GetRedeemsRemainingForLimitedOffer(offer.offerID) <= 0)
		{
			// No Purchases Remaining:
			BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_failed", "store_no_purchases_remaining");
		}
		else if (isChildOfferIAP == true)
		{
			// In-App Purchase:
			UnityEngine.Purchasing.Product product = ClientAccountData.LocalPlayer.iapManager.ProductForProductID(offer.iapProductID);
			// The confirm button label carries the platform product's localized price.
			string localizedIAPPrice = GameDataManager.getLocalizedString("store_confirm_purchase_with_iap_price", GameDataManager.getLocalizedIAPPrice(product));
			BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_confirm_title", GameDataManager.getLocalizedString("store_purchase_confirm_message", localizedOfferName), delegate (BasicDialogController confirmDialog) {
				confirmDialog.onDialogConfirmed.AddListener (delegate(ScreenDialogController arg0) {
						confirmPurchaseCallback();
					});
				},
			true, localizedIAPPrice, "default_dialog_cancel_button_title");
		}
		else
		{
			// In-Game Purchase:
			string currencyType = offer.price.currencyPairs[0].currencyKey;
			// Only the first currency pair is used, and its amount is truncated to an int. 150.0
			// selects the "with price" tag, while 0 selects the plain confirm tag.
			int itemPrice = (int)(offer.price.currencyPairs[0].currencyAmount);

			string localizedPriceTag = itemPrice > 0 ? "store_confirm_purchase_with_price" : "store_confirm_purchase";
			// The currency key must exist in currencyData. Its iconString entry is localized into
			// the price label.
			string localizedCurrencyType = GameDataManager.getLocalizedString(GameDataManager.currencyData[currencyType].GetStringWithDefault("iconString"));
			string localizedPrice = GameDataManager.getLocalizedString(localizedPriceTag, localizedCurrencyType, itemPrice);

			if (offer.isContextual && itemPrice <= 0)
			{
				// HACK : This is for when players are craftconomy trading entities and we can't predict how many items will be there.
				//        If we go forward with confirm purchase message, we'd better really ought to do another round trip to find out how many items will really be there for this confirmation.
				confirmPurchaseCallback();
			}
			else
			{
				BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_confirm_title", GameDataManager.getLocalizedString("store_purchase_confirm_message", localizedOfferName), delegate (BasicDialogController confirmDialog) {
					confirmDialog.onDialogConfirmed.AddListener (delegate(ScreenDialogController arg0) {
							confirmPurchaseCallback();
						});
					},
				true, localizedPrice, "default_dialog_cancel_button_title");
			}
		}
	}


	/// <summary>
	/// Shows the success dialog. If the offer has any guild member items, it also posts a special
	/// event to guild chat with the player's account name and key.
	/// </summary>
	static void PresentPurchaseSuccessDialog(RxStore_OfferItem offer, string offerDisplayText)
	{
		string additionalText = GameDataManager.getLocalizedString("store_purchase_voucher_success_message", offerDisplayText);
		BasicDialogPresenter.PresentDefaultBasicDialog("store_purchase_successful", additionalText);

		if (offer.guildMemberItems.Count > 0)
		{
			ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat (ChatSpecialEvent.FactorySpecialEventForGuildKickbackPurchase(ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.RumplayerGukey.ToString()));
		}
	}

	#endregion
	

	#region Event handling

	void OnStoreUpdated(StoreManager.Updated arg)
	{
		// This calls the reload with its default of true, so a store update resets the view to the
		// first category.
		if ((this._selectedShopKey.NonNull() == true) && (this._selectedCategory.NonNull() == true))
		{
			this.ReloadOffersAndCategories();
		}
	}


	void OnStoreContextualOfferExpiredMessage(StoreContextualOfferExpiredMessage message)
	{
		// Handling is deferred to Update, which runs the reload on the next frame.
		this._hasExpiredContextualOffers = true;
	}
    #endregion
}
