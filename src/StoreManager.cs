/*
 * Caches the store catalogue sent by the server and answers queries about it: offers,
 * limited-purchase counters, contextual pop-up offers, shop layouts and the mapping from IAP
 * product IDs to offers. RequestOffers fetches the full set, clears and rebuilds every cache on
 * success, asks the IAP manager for product data, then fires Updated. Server push messages either
 * patch cached entries in place or start a full refetch, and only arrive after
 * SubscribeToServerMessages. Contextual offers come either as an immediate trigger or as a
 * scheduled queue that HandleContextualOfferScheduled drains one at a time into a confirm dialog
 * that can lead to a purchase. The remaining helpers compute affordability, refresh countdowns and
 * display strings for prices and images.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Tutorial;
using Engine.Network;
using Messages;
using Messages.currency;
using Messages.item;
using Messages.store;
using UnityEngine.Purchasing;

public class StoreManager
{
	/// <summary>
	/// Sentinel that GetOriginalPrice returns when an offer has no comparable original price;
	/// callers compare against it rather than against a price.
	/// </summary>
	public static long INVALID_ORIGINAL_PRICE_AMOUNT = -1;

    /// <summary>
    /// True from the moment an offers request is sent until its response has been handled. While it
    /// is set, further RequestOffers calls only queue their callback instead of sending another
    /// request.
    /// </summary>
    private bool _isUpdating = false;

	public bool HasAvailableOffers
	{
		get { return m_availableOffers.NonNull() && m_availableOffers.Count > 0; }
	}

	/// <summary>
	/// Keyed by offerID and rebuilt from scratch on each successful offers response. For a
	/// duplicate offerID within one response, the first entry is kept.
	/// </summary>
	private Dictionary<string, RxStore_OfferItem> m_availableOffers = new Dictionary<string, RxStore_OfferItem>();
	/// <summary>
	/// Keyed by limited purchase group, not by offer ID. Offers that share a group therefore share
	/// one redeem counter and one refresh task.
	/// </summary>
	private Dictionary<string, RxStore_LimitedOffer> m_limitedOffers = new Dictionary<string, RxStore_LimitedOffer>();
	private Dictionary<string, RxStore_ContextualOffer> m_contextualOffers = new Dictionary<string, RxStore_ContextualOffer>();
	/// <summary>
	/// Same contextual offers keyed by the store offer ID they sell. That ID is taken as sent if it
	/// exists in m_availableOffers, otherwise with the IAP suffix appended.
	/// </summary>
	private Dictionary<string, RxStore_ContextualOffer> m_contextualOffersByOfferID = new Dictionary<string, RxStore_ContextualOffer>();
	private bool m_contextualOfferTriggersPaused = false;
	/// <summary>
	/// Holds the order of the scheduled queue, while m_contextualOfferScheduled gives the lookup by
	/// ID. Both are cleared, filled and popped together so that they stay in step.
	/// </summary>
	private List<string> m_contextualOfferIDsScheduled = new List<string>();
	private Dictionary<string, RxStore_ContextualOffer> m_contextualOfferScheduled = new Dictionary<string, RxStore_ContextualOffer>();
	/// <summary>
	/// Maps a shop key to its categories in insertion order. Each category maps to the list of
	/// offer IDs it shows.
	/// </summary>
	private Dictionary<string, OrderedDictionary<string, List<string>>> m_shops = new Dictionary<string, OrderedDictionary<string, List<string>>>();
	/// <summary>
	/// Starts at the sentinel epoch so that the first scheduled contextual offer is never held back
	/// by the interval check.
	/// </summary>
	private System.DateTime m_lastContextualOfferDialogShownTime = TimeTools.javaStartDate;

	public delegate void ContextualOfferTriggeredCallback(string contextualOfferID);
	private ContextualOfferTriggeredCallback m_contextualOfferTriggeredCallback;

	// Maps iap store product ids to store offers
	private Dictionary<string, RxStore_OfferItem> _iapOffers = new Dictionary<string, RxStore_OfferItem>();

	/// <summary>
	/// Callbacks waiting on the offers request that is in flight. All of them are invoked together
	/// when that single response arrives.
	/// </summary>
	private List<OnStoreOfferRequestCompleted> _requestsCompletedCallback = new List<OnStoreOfferRequestCompleted>();

	/// <summary>
	/// Suffix from the last successful offers response. It is appended to offer IDs that don't
	/// match an offer as sent.
	/// </summary>
	private string _iapProductIDSuffix = String.Empty;

    /// <summary>
    /// Fired after every offers response is handled, including failed ones, so listeners should
    /// re-query the caches rather than assume that the data changed.
    /// </summary>
    public class Updated : EventManagerEvent
    {
    }

    public void SubscribeToServerMessages()
    {
        CommsManager.Instance.AddServerMessageListener<RxStore_OffersUpdatedMessage> (OnStoreOffersUpdatedMessage);
        CommsManager.Instance.AddServerMessageListener<RxStore_OffersAddedMessage>(OnStoreOffersAddedMessage);
        CommsManager.Instance.AddServerMessageListener<RxStore_OnContextualOfferTriggeredMessage>(OnContextualOfferTriggeredMessage);
        CommsManager.Instance.AddServerMessageListener<RxStore_OnContextualOffersScheduledMessage>(OnContextualOffersScheduledMessage);
    }

    /// <summary>
    /// Removes the same four listeners in reverse order. It should be paired with
    /// SubscribeToServerMessages so that handlers are not left registered.
    /// </summary>
    public void UnsubscribeToServerMessages()
    {
        CommsManager.Instance.RemoveServerMessageListener<RxStore_OnContextualOffersScheduledMessage>(OnContextualOffersScheduledMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxStore_OnContextualOfferTriggeredMessage>(OnContextualOfferTriggeredMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxStore_OffersAddedMessage>(OnStoreOffersAddedMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxStore_OffersUpdatedMessage>(OnStoreOffersUpdatedMessage);
    }

    public bool IsUpdating()
    {
        return _isUpdating;
    }

	public bool IsExclusiveOffer(string offerID)
	{
		var offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerID);
		if (offer.NonNull())
		{
			// Offers whose refresh duration exceeds this fixed threshold count as exclusive. An
			// unknown offer ID returns false, although the lookup also logs a warning.
			return offer.refreshDurationSeconds > 94608000f;
		}
		return false;
	}

	public bool IsLimitedOffer(string offerID)
	{
		bool result = false;
		if (this.m_availableOffers != null && this.m_availableOffers.ContainsKey(offerID))
		{
			// A positive maxNumPurchases marks an offer as limited. Zero or a negative value means
			// the offer is unlimited.
			result = this.m_availableOffers[offerID].maxNumPurchases > 0;
		}
		return result;
	}

	public RxStore_LimitedOffer GetLimitedOffer(string offerID)
	{
		// Indexes directly, so the offerID must be in m_availableOffers or a KeyNotFoundException
		// is thrown. Callers check IsLimitedOffer first.
		var offer = m_availableOffers[offerID];

		// An empty or null group falls back to the offer's own ID, so an ungrouped offer is its
		// own group.
		var offerGroup = (offer.limitedPurchaseGroup != null && offer.limitedPurchaseGroup.Length > 0) ? offer.limitedPurchaseGroup : offerID;

		if (m_limitedOffers.ContainsKey(offerGroup))
		{
			return m_limitedOffers[offerGroup];
		}
		return null;
	}

	public int GetRedeemsRemainingForLimitedOffer(string offerID)
	{
		int result = 0;
		if (this.IsLimitedOffer(offerID))
		{
			RxStore_OfferItem offer = this.m_availableOffers[offerID];
			var limitedOffer = GetLimitedOffer(offerID);
			// No limited-offer record means nothing has been redeemed yet. For example,
			// maxNumPurchases 3 with redeems 1 gives 2, and with no record it gives 3.
			int num = (limitedOffer.NonNull()) ? limitedOffer.redeems : 0;
			result = offer.maxNumPurchases - num;
		}
		return result;
	}

	public bool CanRedeemLimitedOffer(string offerID)
	{
		if (GetRedeemsRemainingForLimitedOffer(offerID) <= 0)
		{
			return false;
		}
		// Redeeming is refused while the group's refresh task still has time left. Only an elapsed
		// or zero countdown, together with redeems remaining, returns true.
		if (GetTimeRemainingForLimitedOffer(offerID) > TimeSpan.Zero)
		{
			return false;
		}

		return true;
	}

	public TimeSpan GetTimeRemainingForLimitedOffer(string offerID)
	{
		var result = TimeSpan.Zero;
		if (this.IsLimitedOffer(offerID))
		{
			var limitedOffer = this.GetLimitedOffer(offerID);
			if (limitedOffer.NonNull())
			{
				// Can be negative once the refresh end time has passed. Non-limited offers and
				// groups without a record yield zero.
				result = limitedOffer.refreshTask.endTime - ClientTime.CurrentTime();
			}
		}
		return result;
	}

	public bool HasContextualOfferForOfferID(string offerID)
	{
		if (m_contextualOffersByOfferID.ContainsKey(offerID))
		{
			var offer = m_contextualOffersByOfferID[offerID];
			// The epoch sentinel marks unset times, so the offer counts only when both times are
			// set and the window is not empty or reversed.
			if (offer.startTime > TimeTools.javaStartDate &&
				offer.endTime > TimeTools.javaStartDate &&
				offer.endTime > offer.startTime)
			{
				return true;
			}
		}
		return false;
	}

	public RxStore_ContextualOffer GetContextualOfferForOfferID(string offerID)
	{
		// Throws KeyNotFoundException for unknown IDs. Call HasContextualOfferForOfferID first.
		return m_contextualOffersByOfferID[offerID];
	}

    public bool HasStoreOfferForOfferID(string offerID)
    {
		return this.m_availableOffers.ContainsKey(offerID);
    }

	public RxStore_OfferItem GetStoreOfferForOfferID(string offerID)
	{
		RxStore_OfferItem offer = null;
		if (m_availableOffers.ContainsKey(offerID))
		{
			offer = m_availableOffers[offerID];
		}
		else
		{
			RxLog.Warning("OfferID that does not exist was requested from store manager",
				RxLog.ReportingMethod.LocalAndRemote,
				new Dictionary<string, string>() { { "offerID", offerID } });
		}
		return offer;
	}

	public RxStore_OfferItem GetStoreOfferForIAPProductID(string iapProductID)
	{
		RxStore_OfferItem item = null;
		if (_iapOffers.ContainsKey(iapProductID))
		{
			item = _iapOffers[iapProductID];
		}
		else
		{
			RxLog.Warning("iapProduct that does not exist was requested from store manager",
				RxLog.ReportingMethod.LocalAndRemote,
				new Dictionary<string, string>() { { "iapProductID", iapProductID } });
		}
		return item;
	}

	public delegate void OnPurchaseResponseReceived(RxStore_PurchaseOfferResponse response);
	public void RequestPurchaseWithOfferId(string offerId, bool isContextualStore, OnPurchaseResponseReceived callback)
	{
		// Before the catalogue is loaded, the callback gets null immediately and no request is
		// sent.
		if (!HasAvailableOffers)
		{
			callback(null);
			return;
		}

		var request = new RxStore_PurchaseOfferRequest();
		request.offerID = offerId;
		// The transaction type tells the server whether the purchase came from a contextual pop-up
		// or from the regular store.
		request.transactionType = (isContextualStore)
		 ? RxItem_TransactionType.StoreOfferContextual
		 : RxItem_TransactionType.StoreOffer;
		request.customTelemetryContext = offerId;

		CommsManager.Instance.RequestServerResponse<RxStore_PurchaseOfferResponse>(request,
			new CommsManagerNetMessageResponse<RxStore_PurchaseOfferResponse>(
				(success, msg) =>
				{
					if (success)
					{
						// Only successful responses count toward the tutorial's store
						// transactions. The caller's callback runs in both cases.
						TutorialManager.Instance.CountStoreTransactions(offerId);
					}
					callback(msg);
				}
			),
			true, // display timeout dialog to user
			30.0f
		);
	}

	public delegate void OnStoreOfferRequestCompleted(bool success);
	public void RequestOffers( OnStoreOfferRequestCompleted callback)
	{
		// The callback is queued before the in-flight check so that a caller arriving mid-request
		// is still answered by that request's response.
		_requestsCompletedCallback.Add(callback);
		if (!_isUpdating)
		{
			_isUpdating = true;
		    CommsManager.Instance.RequestServerResponse<RxStore_AvailableOffersResponse>(new RxStore_AvailableOffersRequest(), new CommsManagerNetMessageResponse<RxStore_AvailableOffersResponse>(
				(bool receivedResponse, RxStore_AvailableOffersResponse resp) =>
		        {
		            if (receivedResponse)
		            {
		                // Every cache is wiped before rebuilding, so offers missing from this
		                // response disappear. On a failed response this block is skipped and the
		                // old data stays.
		                m_availableOffers.Clear();
		                m_limitedOffers.Clear();
		                m_contextualOffers.Clear();
						m_contextualOffersByOfferID.Clear();
						_iapOffers.Clear();
		                m_shops.Clear();

						_iapProductIDSuffix = resp.iapProductIDSuffix;

						// Build a dictionary of all offers sent for quick access
                        foreach (var offer in resp.offers)
                        {
							if (m_availableOffers.ContainsKey(offer.offerID))
							{
								RxLog.Log("Duplicate offer id in store offers: " + offer.offerID, 
									RxLog.ReportingMethod.LocalOnly, true);
							}
							else
							{
								m_availableOffers.Add(offer.offerID, offer);
								if (!offer.iapProductID.IsNullOrEmpty())
								{
									if (_iapOffers.ContainsKey(offer.iapProductID))
									{
										RxLog.Warning("Duplicate iapProductID in store offers: " + offer.iapProductID, 
											RxLog.ReportingMethod.LocalOnly, true);
									}
									// Here the later offer wins a duplicate IAP product ID, unlike
									// duplicate offer IDs above, where the first offer is kept.
									_iapOffers[offer.iapProductID] = offer;
								}
							}					
						}

						// Create a dictionary to lookup the contectual offer message for an offer that will be 
						// triggered.  This is used in OnContextualOfferTriggeredMessage
						foreach(var coffer in resp.contextualOffers)
						{
							string offerIDWithDynamicIapSuffix = coffer.contextualOfferOfferID;
							if (!m_availableOffers.ContainsKey(offerIDWithDynamicIapSuffix))
							{
								// For example, if the contextual offer names "pack", no offer
								// "pack" exists, and the suffix is "_b", it is linked to "pack_b".
								// With an empty suffix the ID is left unchanged.
								offerIDWithDynamicIapSuffix = GetOfferIDWithDynamicIapSuffixAdded(offerIDWithDynamicIapSuffix);
							}

							// A repeated contextualOfferID is skipped silently, and the first
							// definition is kept.
							if (m_contextualOffers.ContainsKey(coffer.contextualOfferID))
							{
							}
							else
							{
								m_contextualOffers.Add(coffer.contextualOfferID, coffer);
								m_contextualOffersByOfferID.Add(offerIDWithDynamicIapSuffix, coffer);
							}
						}

						// Make store layouts easily accesible
						foreach (var shopLayout in resp.shopLayouts)
						{
							OrderedDictionary<string, List<string>> categoryDictionary;
							// Several layouts with the same shopKey merge into one shop, and their
							// categories accumulate in order.
							if (m_shops.ContainsKey(shopLayout.shopKey))
							{
								categoryDictionary = m_shops[shopLayout.shopKey];
							}
							else
							{
								categoryDictionary = new OrderedDictionary<string, List<string>>();
								m_shops.Add(shopLayout.shopKey, categoryDictionary);
							}

							foreach (var categoryLayout in shopLayout.categoryLayouts)
							{
								if (categoryDictionary.ContainsKey(categoryLayout.categoryKey))
								{
									RxLog.Warning("Shop " + shopLayout.shopKey + " contains duplicate category definition: " +
										categoryLayout.categoryKey, RxLog.ReportingMethod.LocalAndRemote, true);
								}
								else
								{
									categoryDictionary.Add(categoryLayout.categoryKey, categoryLayout.offerIDs);
								}
							}
						}

						// store the dictionary of all limited offers
						foreach(var loffer in resp.limitedOffers)
						{
							if (m_limitedOffers.ContainsKey(loffer.offerGroup))
							{
								RxLog.Log("Duplicate limited offer group in store offers: " + loffer.offerGroup, 
									RxLog.ReportingMethod.LocalOnly, true);
							}
							else
							{
								m_limitedOffers.Add(loffer.offerGroup, loffer);
							}
						}
		            }
		            
					// Product data is requested only for a logged-in player and only when at least
					// one offer is sold through IAP. Its keys are the IAP product IDs.
					if (LoginManager.Instance.IsLoggedIn && this._iapOffers.Count > 0)
					{
		            	ClientAccountData.LocalPlayer.iapManager.RequestProductData(new List<string> (_iapOffers.Keys));
					}
					// The list is copied and cleared before any callback runs, so a callback that
					// calls RequestOffers does not modify the list being enumerated.
					var callbackCopy = new List<OnStoreOfferRequestCompleted>(_requestsCompletedCallback);
					_requestsCompletedCallback.Clear();
					foreach (var callbackItem in callbackCopy)
					{
						callbackItem(receivedResponse);
					}
					// The flag is cleared only after all callbacks have run.
					_isUpdating = false;
					
					// Fire off an event.
                    EventManager.fire(new Updated());
		        }), false, 10.0f);
		}
	}

	public bool CanAffordStoreOffer(string storeOfferId)
	{
		return GetNumberOfTimesStoreOfferCanBeAfforded(storeOfferId) > 0;
	}

	public int GetNumberOfTimesStoreOfferCanBeAfforded(string storeOfferId)
	{
		// Starts at int.MaxValue and takes the minimum over the priced currencies. An unknown
		// offer, or an offer whose amounts are all zero, therefore returns int.MaxValue and counts
		// as affordable.
		int forSetNumber = int.MaxValue;

		RxStore_OfferItem offerItem;
		if (m_availableOffers.TryGetValue(storeOfferId, out offerItem))
		{
			// Check to see if we have enough currencies possessed to fulfill the offer.
			for (int j = 0; j < offerItem.price.currencyPairs.Count; j++)
			{
				RxCurrency_Pair currencyPair = offerItem.price.currencyPairs[j];
				if (currencyPair.currencyAmount > 0)
				{
					// Integer division per currency. For example, 250 gold against a price of 100
					// gold gives 2; with 30 gems against 20 gems, the result drops to 1.
					var numTimesCanAfford = (int)(ClientAccountData.LocalPlayer.currency.getCurrency(currencyPair.currencyKey) / currencyPair.currencyAmount);
					if (numTimesCanAfford < forSetNumber)
					{
						forSetNumber = numTimesCanAfford;
					}
				}

			}
		}

		return forSetNumber;
	}

    public void HandleStoreOffersUpdatedMessage(RxStore_OffersUpdatedMessage msg)
    {
        foreach (var offer in msg.offersUpdated)
        {
            if (m_availableOffers.ContainsKey(offer.offerID))
            {
                // Only known offers are replaced. Unknown ones are logged, because new offers
                // arrive through the added message and a full refetch.
                m_availableOffers[offer.offerID] = offer;
            }
            else
            {
				RxLog.Warning("Store - Client received an update for an OfferItem that it doesn't already know about: " + offer.offerID,
					RxLog.ReportingMethod.LocalAndRemote, true);
            }
        }

		foreach (var loffer in msg.limitedOffersUpdated)
		{
			if (m_limitedOffers.ContainsKey(loffer.offerGroup))
			{
				m_limitedOffers[loffer.offerGroup] = loffer;
			}
			else
			{
				// Unlike offers, a limited-offer group not seen before is added, since a group's
				// record can first appear after its first redeem.
				m_limitedOffers.Add(loffer.offerGroup, loffer);
			}
		}

		foreach (var coffer in msg.contextualOffersUpdated)
		{
			string offerIDWithDynamicIapSuffix = coffer.contextualOfferOfferID;
			if (!m_availableOffers.ContainsKey(offerIDWithDynamicIapSuffix))
			{
				offerIDWithDynamicIapSuffix = GetOfferIDWithDynamicIapSuffixAdded(offerIDWithDynamicIapSuffix);
			}

			if (m_contextualOffers.ContainsKey(coffer.contextualOfferID))
			{
				m_contextualOffers[coffer.contextualOfferID] = coffer;
				// The by-offer-ID map is re-keyed with the same suffix rule as in RequestOffers,
				// so both maps hold the updated object.
				m_contextualOffersByOfferID[offerIDWithDynamicIapSuffix] = coffer;
			}
			else
			{
				RxLog.Warning("Store - Client received an update for a contextual offer that it doesn't already know about: " + coffer.contextualOfferID,
					RxLog.ReportingMethod.LocalAndRemote, true);
			}
		}
    }

    private void OnStoreOffersUpdatedMessage(RxStore_OffersUpdatedMessage msg)
    {
        HandleStoreOffersUpdatedMessage(msg);
    }

    public void HandleStoreOffersAddedMessage(RxStore_OffersAddedMessage msg)
    {
        // New offers trigger a full refetch rather than an incremental merge. The empty callback
        // only satisfies the signature.
        RequestOffers((bool success) => { });
    }

    private void OnStoreOffersAddedMessage(RxStore_OffersAddedMessage msg)
    {
        HandleStoreOffersAddedMessage(msg);
    }

	public void SetContextualOfferTriggeredCallback(ContextualOfferTriggeredCallback callback)
	{
		m_contextualOfferTriggeredCallback = callback;
	}

	private void OnContextualOfferTriggeredMessage(RxStore_OnContextualOfferTriggeredMessage message)
	{
		// A refetch runs before anything is shown so that the triggered contextual offer and its
		// store offer are in the caches. The check runs even if the refresh failed.
		this.RequestOffers((bool success) =>
   		{
			if (m_contextualOffers.ContainsKey(message.contextualOfferID))
			{
				// A registered callback replaces the built-in dialog entirely, leaving
				// presentation to the receiver.
				if (m_contextualOfferTriggeredCallback.NonNull())
				{
					m_contextualOfferTriggeredCallback(message.contextualOfferID);
				}
				else
				{
					HandleContextualOffer(m_contextualOffers[message.contextualOfferID]);
				}
			}
			else
			{
				RxLog.Warning("Store - Client received an contextual offer trigger that the contextual offers data doesn't have", 
					RxLog.ReportingMethod.LocalAndRemote, true);
			}	
		});	
	}

	public delegate void OnHandleContextualOfferComplete();
	public void HandleContextualOffer(string contextualOfferID, OnHandleContextualOfferComplete completeCallback = null)
	{
		// Throws KeyNotFoundException if the ID is not cached.
		HandleContextualOffer(m_contextualOffers[contextualOfferID], completeCallback);
	}

	public void HandleContextualOffer(RxStore_ContextualOffer coffer, OnHandleContextualOfferComplete completeCallback = null)
	{
        string offerIDWithDynamicIapSuffix = coffer.contextualOfferOfferID;
		string contextualOfferID = coffer.contextualOfferID;

        if (!m_availableOffers.ContainsKey(offerIDWithDynamicIapSuffix))
        {
            offerIDWithDynamicIapSuffix = GetOfferIDWithDynamicIapSuffixAdded(offerIDWithDynamicIapSuffix);
        }

		// GetStoreOfferForOfferID already logs a warning when the offer is missing. The error here
		// also records the contextual offer ID and stops before anything is sent or shown.
		var offer = GetStoreOfferForOfferID(offerIDWithDynamicIapSuffix); 
		if (offer == null)
		{
			var customParms = new Dictionary<string, string>();
			customParms.Add("offerID", offerIDWithDynamicIapSuffix);
			customParms.Add("contextualOfferID", contextualOfferID);
			RxLog.Error("StoreManager.HandleContextualOffer offer is NULL!!!", RxLog.ReportingMethod.LocalAndRemote, true, customParms);
			return;
		}

		// The server is told the offer was shown before the dialog opens, whatever the player then
		// chooses.
		CommsManager.Instance.SendServerMessage (new RxStore_OnContextualOfferShownMessage () {
			contextualOfferID = contextualOfferID
		});

		var confirmDialogTitle = coffer.dialogName;
		StoreScreenController.DisplayConfirmOfferDialogWithOfferAndName(
			offer,
			confirmDialogTitle,
			() => {
				// After the purchase flow, the offers are refetched so that counters and prices
				// reflect the purchase. Then the offer dialog is popped and the caller is told the
				// flow is done.
				StoreScreenController.ConsiderPurchaseOffer(offer, string.Empty, null, (bool purchaseResponseSuccess) => {
					RequestOffers((bool requestOffersSuccess) => { });
					ScreenDirector.Director.PopDialog();
					if (completeCallback.NonNull())
					{
						completeCallback();
					}
				}, false);
			},
			() => {
				// Declining notifies the server with the same contextual offer ID that was
				// reported as shown.
				CommsManager.Instance.SendServerMessage (new RxStore_OnContextualOfferDeclinedMessage () {
					contextualOfferID = contextualOfferID
				});
				if (completeCallback.NonNull())
				{
					completeCallback();
				}
			},
			() => {
				// call back when custom close button clicked
				int duration = coffer.duration;
				// A positive duration means the offer is time-limited. Closing then shows how long
				// it stays available, formatted from the seconds and inserted into the localized
				// close message.
				if (duration > 0)
				{
					var title = coffer.closeTitleTxt;
					var prettyString = TimeTools.GetPrettyLongStringForSeconds(duration);
					var message = GameDataManager.getLocalizedString(coffer.closeMsgTxt, prettyString);
					if (title.IsNullOrEmpty() || message.IsNullOrEmpty())
					{
						ScreenDirector.Director.PopDialog();
					}
					else
					{
						BasicDialogPresenter.PresentDefaultBasicDialog(title, message, 
							(basicDialog) =>
							{				
								basicDialog.onDialogConfirmed.AddListener((screenDialog) => {
									ScreenDirector.Director.PopDialog();
									// Pops twice: once for this notice and once for the offer
									// dialog underneath it.
									ScreenDirector.Director.PopDialog();
									if (completeCallback.NonNull())
									{
										completeCallback();
									}
								});
							}
						);
					}
				}
				else
				{
				    // Without a duration, closing asks for confirmation. Confirming pops the
				    // question and then the offer dialog.
				    BasicDialogPresenter.PresentBasicDialog ("BasicDialog02", 
				        "contextual_offer_close_confirm_title", "contextual_offer_close_confirm_message", false, 
				        true, "contextual_offer_close_confirm_button_yes", 
				        "contextual_offer_close_confirm_button_no", true, 
				        (basicDialog) => {
				            basicDialog.onDialogConfirmed.AddListener((screenDialog) => {
				                ScreenDirector.Director.PopDialog ();
				                ScreenDirector.Director.PopDialog ();
								if (completeCallback.NonNull())
								{
									completeCallback();
								}
				            }
				            );
						}
					);
				}
			});
	}

	public void RequestContextualOffersScheduled()
	{
		CommsManager.Instance.RequestServerResponse<RxStore_ContextualOffersScheduledResponse>(new RxStore_ContextualOffersScheduledRequest(), new CommsManagerNetMessageResponse<RxStore_ContextualOffersScheduledResponse>(
			(bool receivedResponse, RxStore_ContextualOffersScheduledResponse response) =>
		{
			if (receivedResponse)
			{
			}
		}
		), false, 10.0f);
	}

	public List<RxStore_ContextualOffer> ContextualOffers()
	{
		// Returns a new list, so callers can modify it without touching the cache.
		List<RxStore_ContextualOffer> allOffers = new List<RxStore_ContextualOffer>();
		allOffers.AddRange(m_contextualOffers.Values);

		return allOffers;
	}

	public List<string> ScheduledContextualOfferIDs()
	{
		// Returns the internal list itself, not a copy. Changes made by callers alter the
		// scheduled queue.
		return m_contextualOfferIDsScheduled;
	}

	private void OnContextualOffersScheduledMessage(RxStore_OnContextualOffersScheduledMessage message)
	{
		// Each message replaces the whole schedule, and the queue keeps the order in which the
		// server sent the offers.
		m_contextualOfferIDsScheduled.Clear();
		m_contextualOfferScheduled.Clear();
		foreach (var offer in message.contextualOffers)
		{
			m_contextualOfferIDsScheduled.Add(offer.contextualOfferID);
			m_contextualOfferScheduled.Add(offer.contextualOfferID, offer);
		}
	}

	public void PauseContextualOfferTriggers(bool paused)
	{
		m_contextualOfferTriggersPaused = paused;
	}

	/// <summary>
	/// Meant to be polled, and shows at most one scheduled offer per call. For example, with an
	/// interval of 300 seconds and the last dialog at 12:00:00, a call at 12:04:59 returns false
	/// and one at 12:05:01 shows the next offer.
	/// </summary>
	public bool HandleContextualOfferScheduled()
	{
		if (m_contextualOfferTriggersPaused)
		{
			// While paused, nothing is dequeued, so scheduled offers wait rather than being lost.
			return false;
		}

		if (m_contextualOfferScheduled.Count > 0 &&
			ClientTime.CurrentTime() > m_lastContextualOfferDialogShownTime.AddSeconds(GameDataManager.gameDefs.GetInt("contextual_offers_interval_seconds")))
		{
			// Takes the head of the queue, so offers are shown first in, first out, and removes
			// the head from both collections before showing it.
			string offerID = m_contextualOfferIDsScheduled[0];
			m_contextualOfferIDsScheduled.RemoveAt(0);
			RxStore_ContextualOffer coffer = m_contextualOfferScheduled[offerID];
			m_contextualOfferScheduled.Remove(offerID);

			HandleContextualOffer(coffer);
			// The interval is measured from when the dialog was opened, not from when the player
			// closed it.
			m_lastContextualOfferDialogShownTime = ClientTime.CurrentTime();
			return true;
		}
		return false;
	}

	public OrderedDictionary<string, List<string>> GetShopForShopKey(string shopKey, bool warnOnNotFound = true)
	{
		// Returns null when the shop is unknown. Callers that probe for optional shops pass false
		// to skip the warning.
		OrderedDictionary<string, List<string>> result = null;
		if (m_shops.ContainsKey(shopKey))
		{
			result = m_shops[shopKey];
		}
		else if(warnOnNotFound)
		{
			RxLog.Warning("Unable to find Shop for ShopKey: " + shopKey,
				RxLog.ReportingMethod.LocalAndRemote, true);
		}
		return result;
	}

	public static TimeSpan GetTimeUntilNextOfferRefresh(RxStore_OfferRefreshType refreshType)
	{
		switch (refreshType)
		{
		case RxStore_OfferRefreshType.none:
		{
			// A none refresh type is a caller error. It is logged and falls through to a zero
			// result, as do values not listed in the switch.
			var params_ = new Dictionary<string, string>();
			params_["refreshType"] = refreshType.ToString();
			RxLog.Error("invalid refresh type", RxLog.ReportingMethod.LocalAndRemote, params_);
			break;
		}
		case RxStore_OfferRefreshType.daily:
			{
				var resetHour = GameDataManager.gameDefs.GetInt("daily_reset_hour");
                DateTime endTime = ClientTime.CurrentTime().Date;
                endTime = endTime.AddHours(resetHour);
				
                // For example, with reset hour 4: at 10:00 the target moves to tomorrow 04:00,
                // giving 18 hours; at 02:00 it stays today, giving 2 hours.
                if (ClientTime.CurrentTime() >= endTime) // past reset time for day? wait until reset time on next day
                {
                    endTime = endTime.AddDays(1);
                }

                return endTime - ClientTime.CurrentTime();
            }
		case RxStore_OfferRefreshType.weekly:
			{
				var resetHour = GameDataManager.gameDefs.GetInt("daily_reset_hour");
				var resetDayOfWeek = DayOfWeek.Monday;
				var stringResetDayOfWeek = GameDataManager.gameDefs.GetString("weekly_reset_day_of_week");
                // IsDefined matches names case-sensitively, so the setting must be spelled like
                // "Monday". Otherwise Monday is used and an error is logged.
                if(Enum.IsDefined(typeof(DayOfWeek), stringResetDayOfWeek))
				{
					resetDayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), stringResetDayOfWeek, true);
				}
				else
				{
					var params_ = new Dictionary<string, string>();
					params_["weeklyResetDayOfWeek"] = stringResetDayOfWeek;
					RxLog.Error("invalid weekly reset day of week", RxLog.ReportingMethod.LocalAndRemote, params_);
				}
                DateTime endTime = ClientTime.CurrentTime().Date;
                var today = endTime.DayOfWeek;

                // DayOfWeek runs from Sunday 0 to Saturday 6, so the offset can be negative. For
                // example, a Monday reset seen on Wednesday gives -2, which is this week's Monday
                // and already past, so 7 days are added below.
                endTime = endTime.AddDays((int)resetDayOfWeek - (int)today);
				endTime = endTime.AddHours(resetHour);

                if (ClientTime.CurrentTime() >= endTime) // past reset time for week? wait until reset time on next week
                {
                    endTime = endTime.AddDays(7);
                }

				return endTime - ClientTime.CurrentTime();
            }
        case RxStore_OfferRefreshType.monthly:
			{
				// Defaults to the 1st. A day beyond the month's length rolls into the next month
				// through AddDays, so day 31 in a 30-day month lands on the 1st of the next month.
				var resetDayOfMonth = GameDataManager.gameDefs.GetInt("monthly_reset_day_of_month", 1);
				var resetHour = GameDataManager.gameDefs.GetInt("daily_reset_hour");

			    DateTime now = ClientTime.CurrentTime();
			    // Keeps the Kind of the current time so that later comparisons and subtraction use
			    // the same clock basis.
			    DateTime startOfMonth = new DateTime(now.Year, now.Month, 1, 0, 0, 0, now.Kind);

			    DateTime endTime = startOfMonth;
				endTime = endTime.AddDays(resetDayOfMonth - 1);
				endTime = endTime.AddHours(resetHour);

			    if (ClientTime.CurrentTime() >= endTime) // past reset time for day? wait until reset time on next month
			    {
			        // For example, with day 15 and hour 4, on March 20 the March 15 04:00 target
			        // has passed and becomes April 15 04:00.
			        endTime = endTime.AddMonths(1);
			    }

			    return endTime - ClientTime.CurrentTime();
            }
		}

		return TimeSpan.Zero;
	}

	private string GetOfferIDWithDynamicIapSuffixAdded(string offerID)
	{
		var newOfferID = offerID;
		// Returns the ID unchanged when no suffix has been received.
		if (!String.IsNullOrEmpty(_iapProductIDSuffix))
		{
			newOfferID = newOfferID + _iapProductIDSuffix;
		}
		return newOfferID;
	}

    public long GetOriginalPrice(RxStore_OfferItem offer)
    {
        long originalPriceAmount = StoreManager.INVALID_ORIGINAL_PRICE_AMOUNT;

        // Prices are comparable only when both have the same number of currency pairs, more than
        // zero, with matching currency keys position by position. Any mismatch leaves the sentinel
        // -1.
        if (offer.NonNull() && offer.price.currencyPairs.Count == offer.originalPrice.currencyPairs.Count)
        {
            int currencyPairsNum = offer.price.currencyPairs.Count;
            if (currencyPairsNum > 0)
            {
                // verify original price currency pairs and current price currency pairs have same types
                bool pairsMatch = true;
                for (int i = 0; i < currencyPairsNum; i++)
                {
                    if (!offer.price.currencyPairs[i].currencyKey.Equals(offer.originalPrice.currencyPairs[i].currencyKey))
                    {
                        pairsMatch = false;
                    }
                }

                if (pairsMatch)
                {
                    // Only the first pair's amount is returned, even when the offer is priced in
                    // several currencies.
                    originalPriceAmount = offer.originalPrice.currencyPairs[0].currencyAmount;
                }
            }   
        }
        return originalPriceAmount;
    }

    public string GetOriginalPriceForIAP(ProductMetadata metadata, RxStore_OfferItem offer)
    {
        // Only offers on sale get a reconstructed price. Otherwise null tells the caller not to
        // show one.
        if(offer.NonNull() && offer.saleAmount > 0)
        {
            float price = (float)metadata.localizedPrice;
            if (metadata.isoCurrencyCode == null)
            {
                RxLog.Error(String.Format("Offer '{0}' is missing meta data for isoCurrencyCode", offer.displayID),
                    RxLog.ReportingMethod.LocalAndRemote, true);
            }
            if (price == 0)
            {
                RxLog.Error(String.Format("Offer '{0}' meta data for has a localized price of 0", offer.displayID),
                    RxLog.ReportingMethod.LocalAndRemote, true);
            }
            // The sale price is scaled back up by the sale fraction and rounded to a whole amount.
            // For example, 4.99 USD with saleAmount 0.5 gives 9.98, which rounds to "$10". The
            // string is still built after the errors above are logged.
            return GetCurrencySymbol(metadata.isoCurrencyCode) + Math.Round(price / (1.0f - offer.saleAmount));
        }
        return null;
    }

    private string GetCurrencySymbol(string isoCurrencyCode)
    {
        if (isoCurrencyCode == null)
            return String.Empty;

        // Codes missing from this table get no symbol, leaving only the number.
        Dictionary<string, string> currencySymbolTable = new Dictionary<string, string>
        {
            { "USD", "$" },
            { "CAD", "$" },
            { "AUD", "$" },
            { "NZD", "$" },
            { "GBP", "£" },
            { "EUR", "€" },
            { "JPY", "¥" },
            { "CNY", "¥" },
            { "ITL", "₤" },
            { "ILS", "ILS" }
        };

        if (currencySymbolTable.ContainsKey(isoCurrencyCode))
        {
            return currencySymbolTable[isoCurrencyCode];
        }

        return String.Empty;
    }

	public string GetCurrencyPriceStringForOffer(RxStore_OfferItem offer)
	{
		// Uses only the first currency pair. The offer must have at least one pair, and that
		// currency must exist in currencyData. The cast to int drops any fractional amount.
		var currencyKeyOfOfferCost = offer.price.currencyPairs[0].currencyKey;
		var notPackControlledUpdatedPrice = (int)offer.price.currencyPairs[0].currencyAmount;
		var costCurrencyIconString = GameDataManager.currencyData[currencyKeyOfOfferCost].GetStringWithDefault("iconString");
		if (!costCurrencyIconString.IsNullOrEmpty())
		{
			// A price of zero or less shows the localized free label instead of an amount. A
			// currency without an icon string shows "?".
			if (notPackControlledUpdatedPrice > 0)
			{
				return GameDataManager.getLocalizedString("store_purchases_price", GameDataManager.getLocalizedString(costCurrencyIconString), notPackControlledUpdatedPrice);
			}
			return GameDataManager.getLocalizedString("store_purchases_label_free");
		}
		return "?";
	}

	public static string GetBundleNameForStoreOffer(RxStore_OfferItem offer)
	{
		const string bundleMain = "atlas-store";

        // An explicit bundle always wins. Otherwise an image path starting with "items" selects
        // the items atlas, and anything else uses the store atlas.
        if (!offer.displayImageBundle.IsNullOrEmpty())
        {
            return offer.displayImageBundle;
        }
		else if (offer.displayImage.StartsWith("items"))
		{
			return "atlas-items";
		}

		return bundleMain;
	}

	public static string GetImageNameForStoreOfferImageString(string offerImageString)
	{
		var result = offerImageString;
		// Keeps only the text after the last slash. For example, "items/swords/blade" becomes
		// "blade", and a string without a slash is returned unchanged.
		if (offerImageString.Contains("/"))
		{
			var index = offerImageString.LastIndexOf("/") + 1;
			result = offerImageString.Substring(index, offerImageString.Length - index);
		}
		return result;
	}
}
