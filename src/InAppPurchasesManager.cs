/*
 * Runs consumable in-app purchases through Unity IAP, from loading products to server validation
 * and store confirmation. RequestProductData starts Unity Purchasing; OnInitialized keeps the
 * store controller and builds the product lookup, then raises IAPProductsBecameAvailable.
 * PerformInAppPurchaseWithResult tells the server a purchase started, records a
 * PendingPurchaseCallback and the purchase context, and asks the store to buy. The store answers
 * through ProcessPurchase, which sends the receipt for server validation, or through
 * OnPurchaseFailed. Both paths finish the matching pending entry, and a server reply to validation
 * also confirms the purchase with the store. PendingPurchases and _purchaseContextsByProductID are
 * the state shared between the purchase start and these store callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using Engine.Network;
using Messages.inapppurchases;
using Messages.store;

public class InAppPurchasesManager : CoroutineExecutor, IStoreListener
{
	#region PRIVATE DATA MEMBERS
    /// <summary>
    /// Assigned only in OnInitialized and cleared at the start of RequestProductData;
    /// InitiatePurchase and ConfirmPendingPurchase both go through it.
    /// </summary>
    private IStoreController controller;
    /// <summary>
    /// Stays null until the first OnInitialized and is rebuilt on each one; keys are product
    /// definition IDs.
    /// </summary>
    private Dictionary<string, Product> _productsByProductID;
    /// <summary>
    /// One entry per purchase started; FinishPendingPurchaseCallback removes it. Failures find
    /// entries by product ID and validation finds them by transaction ID, so both lookups depend on
    /// the Product each entry holds.
    /// </summary>
    private List<PendingPurchaseCallback> PendingPurchases = new List<PendingPurchaseCallback>();
    
    //This maps the purchase product ID to store offer IDs
    private Dictionary<string, RxStore_PurchaseContext> _purchaseContextsByProductID = new Dictionary<string, RxStore_PurchaseContext>();
    #endregion

    #region PUBLIC DATA MEMBERS
    /// <summary>
    /// Raised after each store initialization that yields at least one product.
    /// </summary>
    public Action IAPProductsBecameAvailable;
    /// <summary>
    /// Seconds; handed to every PendingPurchaseCallback as its timeout.
    /// </summary>
    public readonly float kProductsPurchaseTimeout = 30;
    /// <summary>
    /// Set only when a transaction history request succeeds; BeginPurchaseSuccessValidation loads
    /// the history first while this is false.
    /// </summary>
    public bool TransactionHistoryLoaded { get; private set; }

    public delegate void InAppPurchaseResultCallback(RxStore_PurchaseResponseResult result, string purchasedItemID);
    #endregion

    #region PUBLIC METHODS
    public InAppPurchasesManager()
    {
        TransactionHistoryLoaded = false;
    }

    public void PlayerDidLogin()
    {
    }

    public void PlayerDidLogout()
    {
        // Resetting makes the next receipt validation load the transaction history again.
        TransactionHistoryLoaded = false;
    }

    /// <summary>
    /// Returns null, with a remote warning, when products have not loaded yet or the ID was not
    /// among the loaded products.
    /// </summary>
    public Product ProductForProductID(string iapProductID)
    {
        if (_productsByProductID.NonNull() && _productsByProductID.ContainsKey(iapProductID))
        {
            return _productsByProductID[iapProductID];
        }
        else
        {
            RxLog.Warning("ProductForProductID is returning null", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
            {
                { "iapProductID", iapProductID},
            });
            return null;
        }
    }

    // products will be null if they have not completed the api request yet. Use the callback to make sure they have finished otherwise it will not work
    public void PerformInAppPurchaseWithResult(RxStore_OfferItem offer, RxStore_PurchaseContext purchaseContext, InAppPurchaseResultCallback cb)
    {
        // Without a callback no start message is sent and no pending entry is made, so the store
        // purchase never begins.
        if (cb == null)
        {
            RxLog.Warning("You must have a callback to perform a purchase.", RxLog.ReportingMethod.LocalOnly, true);
            return;
        }
        string iapProductID = offer.iapProductID;
        // A new attempt ID for each call; the start message, any fail message and the validation
        // message all carry it, which lets the server tie them together.
        string purchaseAttemptID = RxGukey.NewRandom().ToString();
        Product pItem = ProductForProductID(iapProductID);

        // The start message goes to the server before the store purchase begins, with price and
        // currency from the store's localized product metadata.
        RxInAppPurchases_PurchaseStartMessage msg = new RxInAppPurchases_PurchaseStartMessage();
        msg.purchaseAttemptID = purchaseAttemptID;
        msg.storeOfferID = offer.offerID;
        msg.currencyCode = pItem.metadata.isoCurrencyCode;
        msg.price = (float)pItem.metadata.localizedPrice;
        CommsManager.Instance.SendServerMessage(msg);

        AdSDKManager.TrackInitiateCheckoutEvent();
        // The entry keeps the Product itself, whose transactionID is matched later during
        // validation; on timeout OnPurchaseCallbackDidTimeout finishes it as
        // RESPONSE_FAILURE_TIMEOUT.
        PendingPurchases.Add(new PendingPurchaseCallback(purchaseAttemptID, offer.offerID, pItem, cb, kProductsPurchaseTimeout, OnPurchaseCallbackDidTimeout));

        // Keyed by product ID, so a second purchase of the same product replaces the earlier
        // context; entries are only overwritten here, never removed.
        _purchaseContextsByProductID[iapProductID] = purchaseContext;

        //start purchase
        controller.InitiatePurchase(iapProductID);
    }

    /// <summary>
    /// Makes an api request to get in app products data based on our list of products
    /// </summary>
    /// <param name="iapProductKeys"></param>
    public void RequestProductData(List<string> iapProductKeys)
    {
        // The old controller is dropped; OnInitialized supplies a new one once Unity Purchasing
        // finishes initializing.
        if (controller != null)
        {
            controller = null;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        foreach (string key in iapProductKeys)
        {
            // Every key is registered as Consumable.
            builder.AddProduct(key, ProductType.Consumable);
        }
        // Initialization is asynchronous: the result arrives later through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// True only after initialization produced at least one product.
    /// </summary>
    public bool HasValidProductsData()
    {
        return _productsByProductID != null && _productsByProductID.Count > 0;
    }
    #endregion

    #region PRIVATE METHODS
    /// <summary>
    /// Timeout handler given to every pending entry; it finishes that entry the same way a server
    /// timeout does.
    /// </summary>
    private void OnPurchaseCallbackDidTimeout(PendingPurchaseCallback pendingPurchase)
    {
        FinishPendingPurchaseCallback(pendingPurchase, RxStore_PurchaseResponseResult.RESPONSE_FAILURE_TIMEOUT);
    }

    /// <summary>
    /// Hands the result to the pending entry, which sends a fail message for any non-success result
    /// and calls the caller's callback, then removes the entry from PendingPurchases.
    /// </summary>
    private void FinishPendingPurchaseCallback(PendingPurchaseCallback pendingPurchase, RxStore_PurchaseResponseResult result)
    {
        // Kept before removal so the duplicate check below can still match on it.
        string transactionID = pendingPurchase.item.transactionID;
        if (LoginManager.Instance.lastGameLaunch.VerbosePurchaseLoggingEnabled)
        {
            RxLog.Warning("IAPLOG - FinishPendingPurchaseCallback()", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
            {
                { "transaction_id", pendingPurchase.item.transactionID},
                { "currency", pendingPurchase.item.metadata.isoCurrencyCode },
                { "amount", pendingPurchase.item.metadata.localizedPriceString },
                { "product_id", pendingPurchase.item.definition.id }
            });
        }
        // An exception from the caller's callback is logged and not rethrown, so the entry is
        // still removed below.
        try
        {
            //This will call the method defined in PerformInAppPurchaseWithResult
            pendingPurchase.FinishTransaction(result);
        }
        catch (Exception exception)
        {
            RxLog.Error("Exception processing finish transaction for iap", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
            {
                { "exceptionMessage", exception.Message },
            });
        }
        
        PendingPurchases.Remove(pendingPurchase);
        
        if (LoginManager.Instance.lastGameLaunch.VerbosePurchaseLoggingEnabled)
        {
            // verify nothing bad happened, like adding multiple PendingProducts OR assigning the item to the wrong PendingProduct
            int count = 0;
            foreach (var p in PendingPurchases)
            {
                if (p.item != null && p.item.transactionID == transactionID)
                {
                    ++count;
                }
            }
            // The finished entry is already gone, so any remaining match with this transaction ID
            // is a duplicate entry.
            if (count > 0)
            {
                RxLog.Warning("IAPLOG - FinishPendingPurchaseCallback() - pending products with the same transactionID remain", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
                {
                    {"transaction_id", transactionID},
                    {"count", count.ToString()}
                });
            }
        }
    }

    /// <summary>
    /// Used on store failures, which give a product but no transaction; returns the oldest entry
    /// for that product in insertion order, or null. If two purchases of one product are pending,
    /// the first started is finished first.
    /// </summary>
    private PendingPurchaseCallback GetFirstPendingPurchaseWithProductId(string productId)
    {
        PendingPurchaseCallback pending = null;
        foreach (PendingPurchaseCallback p in PendingPurchases)
        {
            if (productId == p.item.definition.id)
            {
                // this is the one we started purchase on
                pending = p;
                break;
            }
        }
        return pending;
    }

    /// <summary>
    /// Returns the first entry whose stored Product carries this transaction ID, or null when none
    /// matches.
    /// </summary>
    private PendingPurchaseCallback GetFirstPendingPurchaseWithTransactionId(string transactionId)
    {
        PendingPurchaseCallback pending = null;
        foreach (PendingPurchaseCallback p in PendingPurchases)
        {
            if (p.item != null && p.item.transactionID == transactionId)
            {
                // this is the one we started purchase on
                pending = p;
                break;
            }
        }

        if (LoginManager.Instance.lastGameLaunch.VerbosePurchaseLoggingEnabled)
        {
            // verify nothing bad happened, like adding multiple PendingProducts OR assigning the item to the wrong PendingProduct
            int count = 0;
            foreach (PendingPurchaseCallback p in PendingPurchases)
            {
                if (p.item != null && p.item.transactionID == transactionId)
                {
                    ++count;
                }
            }
            // The matched entry is still in the list and counts once, so only a count above 1
            // means duplicates.
            if (count > 1)
            {
                RxLog.Warning("IAPLOG - multiple pending products with the same transactionID", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
                {
                    { "transaction_id", transactionId },
                    { "count", count.ToString() }
                });
            }
        }

        return pending;
    }

    /// <summary>
    /// Rebuilt from the controller's product list on each initialization; Dictionary.Add throws if
    /// two products share an ID.
    /// </summary>
    private void ProductDataReceived()
    {
        //create a map to access product by id quickly;
        _productsByProductID = new Dictionary<string, Product>();
        foreach (Product p in controller.products.all)
        {
            _productsByProductID.Add(p.definition.id, p);
        }

        // Listeners hear nothing when the store returned no products.
        if (_productsByProductID.Count > 0 && IAPProductsBecameAvailable.NonNull())
        {
            IAPProductsBecameAvailable();
        }
    }
        
    /// <summary>
    /// Only after we get a receipt from the store do we send it to the server for purchase validation. 
    /// This will ensure that if there is a connection issue the purchase will process and the product will unlock as
    /// soon as they get online again. We call ConfirmProductPurchase once we receive a response from the server
    /// </summary>
    /// <param name="purchasedProduct"></param>
    private void BeginPurchaseSuccessValidation(Product purchasedProduct)
    {
        // May be null; the validation message then carries a null storeOfferID.
        RxStore_OfferItem storeOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForIAPProductID(purchasedProduct.definition.id);
        
        // Without product data nothing is sent, and since ProcessPurchase already returned Pending
        // and ConfirmPendingPurchase is not called, the purchase stays unconfirmed in the store.
        if (HasValidProductsData() == false)
        {
            // this code is here because we WAS getting a hard crash when the app restarted and the transaction finished processing while the app was backgrounded.
            // because we were trying to get product info for iap, we got a failure
            return;
        }
        
        // Stays empty when the product has no receipt or its receipt JSON cannot be parsed;
        // validation is still sent with the empty value.
        string recieptPayload = string.Empty;
        if(purchasedProduct.hasReceipt)
        {
            try
            {
                // Only the Payload field is read from the receipt JSON; JsonUtility fills
                // ProductReceipt by matching field names.
                var receipt = (ProductReceipt)JsonUtility.FromJson(purchasedProduct.receipt, typeof(ProductReceipt));
                recieptPayload = receipt.Payload;
            }
            catch(Exception e)
            {
                RxLog.Warning("Exception processing IAP receipt JSON", RxLog.ReportingMethod.LocalAndRemote, false,new Dictionary<string, string>()
                {
                    { "productID", purchasedProduct.definition.id},
                    { "exceptionMessage", e.Message }
                });
            }
        }
        else
        {
            RxLog.Warning("PurchaseValidation began for a product with no receipt", RxLog.ReportingMethod.LocalAndRemote, false, new Dictionary<string, string>()
            {
                    { "productID", purchasedProduct.definition.id}
            });
        }
        
        // History loads before any receipt is sent. The reply handler calls this method again
        // whatever the outcome: on success the flag is set so the second pass goes on to
        // validation, otherwise the second pass requests history again.
        if(TransactionHistoryLoaded == false)
        { 
            CommsManager.Instance.RequestServerResponse(new RxInAppPurchases_LoadTransactionHistoryRequest(), new CommsManagerNetMessageResponse<RxInAppPurchases_LoadTransactionHistoryResponse>((receivedResponse, response) =>
            {
                // Two purchases validated before the first history reply would each start a
                // request, and the later reply lands here.
                if(TransactionHistoryLoaded)
                {
                    RxLog.Warning("OnTransactionHistoryLoaded() called while TransactionHistoryLoaded = true - indicates LoadTransactionHistory called 2x", RxLog.ReportingMethod.LocalAndRemote, false,new Dictionary<string, string>()
                    {
                        {
                            "transaction_id", purchasedProduct.transactionID
                        },
                        {
                            "productID", purchasedProduct.definition.id
                        }
                    });
                }
                
                if (receivedResponse == true && response.success == true)
                {
                    TransactionHistoryLoaded = true;
                    AdSDKManager.OnTransactionHistoryLoaded(response.histories);
                }
                // The second pass repeats every step above, including the receipt parse.
                BeginPurchaseSuccessValidation(purchasedProduct);
            }), false);
            return;
        }

        RxInAppPurchases_ProcessPurchaseWithReceiptMessage msg = new RxInAppPurchases_ProcessPurchaseWithReceiptMessage();
        msg.receipt = recieptPayload;
        msg.platform = VelmeTix.GetChannelId();
        msg.productID = purchasedProduct.definition.id;
        msg.storeOfferID = storeOffer != null ? storeOffer.offerID : null;
        msg.transactionID = purchasedProduct.transactionID;
        msg.currencyCode = purchasedProduct.metadata.isoCurrencyCode;
        msg.price = (float)purchasedProduct.metadata.localizedPrice;
        
        // The context comes from the latest PerformInAppPurchaseWithResult for this product ID; it
        // is left out when no purchase was started for that ID on this manager.
        if (_purchaseContextsByProductID.ContainsKey(purchasedProduct.definition.id))
        {
            msg.context = _purchaseContextsByProductID[purchasedProduct.definition.id];
        }

        // Looked up before sending so the reply handler finishes the same entry; "unavailable" is
        // sent when no pending entry holds this transaction.
        PendingPurchaseCallback pendingPurchase = GetFirstPendingPurchaseWithTransactionId(purchasedProduct.transactionID);
        if (pendingPurchase != null)
        {
            msg.purchaseAttemptID = pendingPurchase.GetPurchaseAttemptID();
        }
        else
        {
            msg.purchaseAttemptID = "unavailable";
        }

        if (LoginManager.Instance.lastGameLaunch.VerbosePurchaseLoggingEnabled)
        {
            RxLog.Warning("IAPLOG - Validating Receipt", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
            {
                { "transaction_id", purchasedProduct.transactionID },
                { "currency", purchasedProduct.metadata.isoCurrencyCode },
                { "amount", purchasedProduct.metadata.localizedPriceString },
                { "product_id", purchasedProduct.definition.id }
            });
        }

        //send validation message to server
        CommsManager.Instance.RequestServerResponse(msg, new CommsManagerNetMessageResponse<RxInAppPurchases_PurchaseValidatedWithResult>((receivedResponse, response) =>
        {
            // With no response the entry is finished as a timeout and the purchase is not
            // confirmed, so it stays pending with the store.
            if (receivedResponse)
            {
                if (ClientAccountData.LocalPlayer != null)
                {
                    ClientAccountData.LocalPlayer.storeManager.HandleStoreOffersUpdatedMessage(response.offersUpdatedMsg);
                }
                
                if (!BuildConfig.IS_PRODUCTION_BUILD)
                {
                    RxLog.Log("InAppPurchaseManager RxInAppPurchases_PurchaseValidatedWithResult", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { { "transactionID", purchasedProduct.transactionID }, { "productID", purchasedProduct.definition.id }, { "success", response.success.ToString() } });
                }

                if (pendingPurchase != null)
                {
                    // A server rejection reaches the caller as
                    // RESPONSE_FAILURE_INVALID_IAP_RECEIPT.
                    FinishPendingPurchaseCallback(pendingPurchase, response.success ? RxStore_PurchaseResponseResult.RESPONSE_SUCCESS : RxStore_PurchaseResponseResult.RESPONSE_FAILURE_INVALID_IAP_RECEIPT);
                }
                
                // The store purchase is confirmed whenever the server replied, even with success
                // false, so a rejected receipt is also cleared from the store's pending purchases.
                ConfirmProductPurchase(purchasedProduct, response.adSDKCurrencyCode, response.adSDKRevenue, response.success, response.iapPurchaseCount, response.dateCreatedMsTs);
            }
            else
            {
                if (pendingPurchase != null)
                {
                    FinishPendingPurchaseCallback(pendingPurchase, RxStore_PurchaseResponseResult.RESPONSE_FAILURE_TIMEOUT);
                }
                
                RxLog.Error("Timeout purchasing in app purchase", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
                {
                    { "transactionID", purchasedProduct.transactionID },
                    { "productID", purchasedProduct.definition.id }
                });
            }
        }), false, 20.0f);
    }

    private void HandleInvalidProductIds(string[] invalidIds)
    {
        if (BuildConfig.IS_PRODUCTION_BUILD == false && invalidIds.NonNull())
        {
            foreach (string invalidId in invalidIds)
            {
                Debug.Log("Invalid Product Identifier: " + invalidId);
            }
        }
    }

    /// <summary>
    /// Confirms the purchase with the store first; revenue tracking and the zero-revenue warning
    /// happen only when the server accepted the receipt.
    /// </summary>
    private void ConfirmProductPurchase(Product product, string currencyCode, float revenue, bool receiptValidatedSuccessfully, int totalPurchasesMade, long dateCreatedMsTs)
    {
        controller.ConfirmPendingPurchase(product);

        if (receiptValidatedSuccessfully)
        {
            if (LoginManager.Instance.lastGameLaunch.VerbosePurchaseLoggingEnabled)
            {
                RxLog.Warning("IAPLOG - ConfirmProductPurchase()", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
                {
                    { "transaction_id", product.transactionID },
                    { "currency", product.metadata.isoCurrencyCode },
                    { "amount", product.metadata.localizedPriceString },
                    { "product_id", product.definition.id }
                });
            }

            // Currency and revenue here come from the server response, not from the store
            // metadata.
            AdSDKManager.TrackRevenueEvent(currencyCode, revenue, product.transactionID, totalPurchasesMade, dateCreatedMsTs);            
        }

        // Revenue is compared exactly with 0, the value that triggers the warning.
        if (revenue == 0 && receiptValidatedSuccessfully)
        {
            RxLog.Warning("Unable to determine revenue for confirmed product purchase with name: " + product.definition.storeSpecificId, RxLog.ReportingMethod.LocalAndRemote, true);
        }
    }
    #endregion

    #region IStoreListener Interface Implementation
    /// <summary>
    /// Only logs; no retry is started here.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        RxLog.Warning("Initialization Failed: " + error.convertToString(), RxLog.ReportingMethod.LocalAndRemote, true);
    }

    /// <summary>
    /// Returning Pending keeps the transaction open in Unity IAP until ConfirmProductPurchase calls
    /// ConfirmPendingPurchase after the server replies.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (LoginManager.Instance.lastGameLaunch.VerbosePurchaseLoggingEnabled)
        {
            RxLog.Warning("IAPLOG - ProcessPurchase()", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
            {
                { "transaction_id", e.purchasedProduct.transactionID },
                { "currency", e.purchasedProduct.metadata.isoCurrencyCode },
                { "amount", e.purchasedProduct.metadata.localizedPriceString },
                { "product_id", e.purchasedProduct.definition.id }
            });
        }

        BeginPurchaseSuccessValidation(e.purchasedProduct);
        return PurchaseProcessingResult.Pending;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // Failures carry no transaction, so the pending entry is found by product ID; a failure
        // with no matching entry is ignored.
        PendingPurchaseCallback pending = GetFirstPendingPurchaseWithProductId(product.definition.id);
        
        if (pending != null)
        {
            FinishPendingPurchaseCallback(pending, GetResultForPurchaseFailureReason(reason));
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // The new controller replaces any earlier one before the product map is rebuilt from it.
        this.controller = controller;
        ProductDataReceived();
    }
    #endregion

    #region UTILITIES
    /// <summary>
    /// Maps Unity IAP failure reasons to game results. PurchasingUnavailable and SignatureInvalid
    /// both map to the device-ineligible result, and unlisted reasons fall back to
    /// RESPONSE_FAILURE. For example, UserCancelled gives
    /// RESPONSE_FAILURE_USER_CANCELLED_IN_APP_PURCHASE, which later sets the fail message status to
    /// "canceled".
    /// </summary>
    RxStore_PurchaseResponseResult GetResultForPurchaseFailureReason(PurchaseFailureReason reason)
    {
        RxStore_PurchaseResponseResult result = RxStore_PurchaseResponseResult.RESPONSE_FAILURE;
        
        switch (reason)
        {
            case PurchaseFailureReason.ExistingPurchasePending:
                result = RxStore_PurchaseResponseResult.RESPONSE_FAILURE_IAP_PENDING;
                break;
            case PurchaseFailureReason.PaymentDeclined:
                result = RxStore_PurchaseResponseResult.RESPONSE_FAILURE_INSUFFICIENT_FUNDS;
                break;
            case PurchaseFailureReason.ProductUnavailable:
                result = RxStore_PurchaseResponseResult.RESPONSE_FAILURE_IAP_NOT_AVAILABLE;
                break;
            case PurchaseFailureReason.PurchasingUnavailable:
                result = RxStore_PurchaseResponseResult.RESPONSE_FAILURE_DEVICE_INELIGIBLE_FOR_IN_APP_PURCHASES;
                break;
            case PurchaseFailureReason.SignatureInvalid:
                result = RxStore_PurchaseResponseResult.RESPONSE_FAILURE_DEVICE_INELIGIBLE_FOR_IN_APP_PURCHASES;
                break;
            case PurchaseFailureReason.Unknown:
                result = RxStore_PurchaseResponseResult.RESPONSE_FAILURE;
                break;
            case PurchaseFailureReason.UserCancelled:
                result = RxStore_PurchaseResponseResult.RESPONSE_FAILURE_USER_CANCELLED_IN_APP_PURCHASE;
                break;
            default:
                result = RxStore_PurchaseResponseResult.RESPONSE_FAILURE;
                break;
        }
        return result;
    }
    #endregion
    
    #region NESTED DATA STRUCTURES
    /// <summary>
    /// Serializable so JsonUtility can fill it from the store receipt.
    /// </summary>
    [Serializable]
    public class ProductReceipt
    {
        public string Payload;
    }
    #endregion
}
