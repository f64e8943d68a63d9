/*
 * Counts the player's summon-related holdings for a CountControl. It adds the raw currency amount
 * for each listed item name, and for each '|'-separated prefix it adds one for every matching
 * currency whose summon offer the player can currently afford.
 */
using System;
using UnityEngine;

public class SummonCountControl : CountControl
{
    public string[] itemNames;
    public string itemPrefix;

    // Returns the amount of items stored on character
    public override int GetCount()
    {
        long count = 0;
        if (itemNames != null)
        {
            for (int i = 0; i < itemNames.Length; i++)
            {
                count += ClientAccountData.LocalPlayer.currency.getCurrency(itemNames[i]);
            }
        }

        if (!itemPrefix.IsNullOrEmpty())
        {
            // A currency key that matches several prefixes is checked once per prefix and can add
            // more than one.
            var prefixSplit = itemPrefix.Split('|');
            foreach (var c in AccountCurrencyData.CurrencyKeys)
            {
                for(int i = 0; i < prefixSplit.Length; i++)
                {
                    count += GetNumItemsForPrefix(c, prefixSplit[i]);
                }
            }
        }

        return (int)count;
    }

    private int GetNumItemsForPrefix(string currencyID, string prefix)
    {
        int sum = 0;

        // check data in both currency and store data
        if (currencyID.StartsWith(prefix))
        {
            // aka lord_gina_shards
            long numCurrency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyID);
            // aka shareddata <- "summon_lord_gina_shards"
            if (numCurrency > 0)
            {
                string prefixlessKey = currencyID.Substring(prefix.Length);
                // Prefix and remainder rebuild currencyID, so the offer looked up is "summon_"
                // followed by the full currency key.
                string offerName = "summon_" + prefix + prefixlessKey;
                var offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerName);

                if (offer.NonNull())
                {
                    // If the offer has no pair in this currency, the price stays at
                    // Int32.MaxValue, so the offer counts as unaffordable unless the player holds
                    // at least that much.
                    int price = Int32.MaxValue;
                    for (int i = 0; i < offer.price.currencyPairs.Count; i++)
                    {
                        if (offer.price.currencyPairs[i].currencyKey == currencyID)
                        {
                            price = (int)offer.price.currencyPairs[i].currencyAmount;
                            break;
                        }
                    }

                    // For example, holding 30 against a price of 50 adds 0, and holding 50 or more
                    // adds 1; this never counts the number of affordable summons.
                    sum += (numCurrency >= price) ? 1 : 0;
                }
            }
        }

        return sum;
    }
}
