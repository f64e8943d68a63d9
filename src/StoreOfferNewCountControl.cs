/*
 * Computes the badge count for a CountControl by counting store offers that should be flagged.
 * Offers come from two sources: the explicit offerIDs list, and every offer listed under each name
 * in categoryNames within the shop for storeKey. An offer appearing in both, or in two categories,
 * is counted once per appearance. In both passes an offer counts only if it exists, has showBadge,
 * and either ends in the future or has an endTime equal to TimeTools.javaStartDate. Category
 * offers must also pass limited-redeem and contextual-offer filters first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Messages.store;

public class StoreOfferNewCountControl : CountControl
{
    public List<string> offerIDs;
    public List<string> categoryNames;
    public string storeKey;

    public override int GetCount()
    {
        int count = 0;
        StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
        for (int i = 0; i < offerIDs.Count; i++)
        {
            string offerID = offerIDs[i];
            RxStore_OfferItem storeOffer = storeManager.GetStoreOfferForOfferID(offerID);
            // IDs with no matching offer are skipped.
            if (storeOffer.NonNull() && storeOffer.showBadge)
            {
                TimeSpan timeRemaining = storeOffer.endTime - ClientTime.CurrentTime();
                // Example: an endTime two hours ahead gives a positive span and counts; an endTime
                // exactly now gives zero and does not count unless it equals javaStartDate.
                if (timeRemaining > TimeSpan.Zero || storeOffer.endTime.Equals(TimeTools.javaStartDate))
                {
                    count++;
                }
            }
        }
    
        for (int catalogCategoryIndex = 0; catalogCategoryIndex < categoryNames.Count; catalogCategoryIndex++)
        {
            string catalogCategoryName = categoryNames[catalogCategoryIndex];
            // The shop is looked up again for each category; a null shop skips that category.
            OrderedDictionary<string, List<string>> shop = storeManager.GetShopForShopKey(storeKey, false);
            if (shop != null)
            {
                List<string> catalog = shop[catalogCategoryName];
                for (int catalogIndex = 0; catalogIndex < catalog.Count; catalogIndex++)
                {
                    string offerID = catalog[catalogIndex];
                    RxStore_OfferItem storeOffer = storeManager.GetStoreOfferForOfferID(offerID);
                    // Limited offers that can no longer be redeemed are dropped before any badge
                    // check.
                    if (storeManager.IsLimitedOffer(offerID) && !storeManager.CanRedeemLimitedOffer(offerID))
                    {
                        continue;
                    }
                    // A contextual offer needs a contextual entry whose endTime has not passed (a
                    // null entry from the lookup lets it through), and it must not be among the
                    // scheduled contextual offer IDs.
                    if (storeOffer.NonNull() && storeOffer.isContextual)
                    {
                        if (storeManager.HasContextualOfferForOfferID(offerID))
                        {
                            RxStore_ContextualOffer contextualStoreOffer = storeManager.GetContextualOfferForOfferID(offerID);
                            if (contextualStoreOffer != null)
                            {
                                TimeSpan timeRemaining = contextualStoreOffer.endTime - ClientTime.CurrentTime();
                                // Only a negative span skips here; a span of exactly zero passes
                                // on to the badge check below, where it then fails the
                                // greater-than-zero test.
                                if (timeRemaining < TimeSpan.Zero)
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                        if (storeManager.ScheduledContextualOfferIDs().Contains(offerID))
                        {
                            continue;
                        }
                    }
                    if (storeOffer.NonNull() && storeOffer.showBadge)
                    {
                        TimeSpan timeRemaining = storeOffer.endTime - ClientTime.CurrentTime();
                        if (timeRemaining > TimeSpan.Zero || storeOffer.endTime.Equals(TimeTools.javaStartDate))
                        {
                            count++;
                        }
                    }
                }
            }
        }
        return count;
    }
}
