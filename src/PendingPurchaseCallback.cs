/*
 * Holds one in-flight purchase: its attempt and offer IDs, the store product, the caller's
 * callback and a timeout handler. FinishTransaction tells the server about any non-success result
 * with a fail message carrying the attempt ID and the product's price, then passes the result and
 * product ID to the caller's callback.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Messages.store;
using Messages.inapppurchases;
using Messages.guild;

public class PendingPurchaseCallback
{
    #region PUBLIC DATA MEMBERS
    public Product item { get; private set; }
    #endregion
    
    #region POSSIBLY EMPTY DATA MEMBERS
    private event Action<PendingPurchaseCallback> OnTimeout;
    #endregion

    #region PRIVATE DATA MEMBERS
    private InAppPurchasesManager.InAppPurchaseResultCallback callback;

    private string attemptID;
    private string storeOfferID;
    #endregion
    
    #region PUBLIC METHODS
    public PendingPurchaseCallback(string purchaseAttemptID, string offerID, Product pItem, InAppPurchasesManager.InAppPurchaseResultCallback cb, float timeoutSeconds, Action<PendingPurchaseCallback> onTimeout)
    {
        attemptID = purchaseAttemptID;
        storeOfferID = offerID;
        
        item = pItem;
        callback = cb;

        OnTimeout += onTimeout;
    }

    public string GetPurchaseAttemptID()
    {
        return attemptID;
    }

    public void FinishTransaction(RxStore_PurchaseResponseResult result)
    {
        // On success no message is sent from here.
        if (result != RxStore_PurchaseResponseResult.RESPONSE_SUCCESS)
        {
            RxInAppPurchases_PurchaseFailMessage message = new RxInAppPurchases_PurchaseFailMessage();
            message.purchaseAttemptID = attemptID;
            message.storeOfferID = storeOfferID;
            message.currencyCode = item.metadata.isoCurrencyCode;
            message.price = (float)item.metadata.localizedPrice;
            // Only a user cancel is reported as "canceled"; every other failure, timeouts
            // included, is "error".
            if(result == RxStore_PurchaseResponseResult.RESPONSE_FAILURE_USER_CANCELLED_IN_APP_PURCHASE)
            {
                message.status = "canceled";
            }
            else
            {
                message.status = "error";
            }
            CommsManager.Instance.SendServerMessage(message);
        }

        if(callback.NonNull())
        {
            callback(result, item.definition.id);
        }
    }
    #endregion
}
