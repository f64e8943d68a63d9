/*
 * Specializes the floaty manager for reward popups and keeps its own singleton alongside the base
 * one. The list overloads sum currency pairs per key and create one floaty per key. The
 * single-item overload builds a Reward-type floaty through the base factory, sets its localized
 * text and icon, and attaches it to a container. Floaties aimed at one container are therefore
 * staggered by the shared minimum delay.
 */
using System;
using System.Collections.Generic;
using Messages;
using UnityEngine;

/// <summary>
/// Floaty text manager for reward floaties.
/// Utilize FloatyTextManagerReward.instance to create instances.
/// </summary>
public class FloatyTextManagerReward : FloatyTextManager
{
    public new static FloatyTextManagerReward instance
    {
        get;
        private set;
    }


    // -------------

    protected override void Awake()
    {
        // The base Awake registers the prefab templates and also sets FloatyTextManager.instance
        // to this object.
        base.Awake();

        instance = this;
    }

    // ------------
    /**
    ///Currency-related combat reward floaty stuffs
    **/
    public void factoryCurrency(List<Messages.currency.RxCurrency_Pair> currencies, string currencyKey, float delay=-1, FloatyTextContainer ftc = null)
    {
        // Wraps the single key in a list and uses the multi-key overload.
        factoryCurrency(currencies, new List<string>(new string[] { currencyKey }), delay, ftc);
    }

    public void factoryCurrency(List<Messages.currency.RxCurrency_Pair> currencies, List<string> currencyKeys, float delay = -1, FloatyTextContainer ftc = null)
    {
        //set up for stacking's sake
        Dictionary<string, long> currencyCount = new Dictionary<string, long>();
        // Pairs with unlisted keys or non-positive amounts are dropped, and the rest are summed
        // per key. For example, gold 50, gold 25 and gems 10 with only gold requested produce one
        // floaty for 75 gold.
        foreach(Messages.currency.RxCurrency_Pair cp in currencies)
        {
            if (!currencyKeys.Contains( cp.currencyKey )) { continue; }
            if (cp.currencyAmount <= 0) { continue; }
            if (!currencyCount.ContainsKey(cp.currencyKey))
            {
                currencyCount.Add(cp.currencyKey, 0);
            }
            currencyCount[cp.currencyKey] += cp.currencyAmount;
        }

        foreach (string key in currencyCount.Keys)
        {
            long quantity = currencyCount[key];

            CurrencyItem curr = new CurrencyItem(key, (int)quantity);

            factoryCurrency(curr, delay, ftc );
        }
    }

    public void factoryCurrency(CurrencyItem ci, float delay = -1, FloatyTextContainer ftc = null)
    {
        // Without a container, the floaty goes to a FloatyTextContainer on the first Canvas found
        // in the scene.
        ftc = ftc ?? Canvas.FindObjectOfType<Canvas>().gameObject.AddMissingComponent<FloatyTextContainer>();
        int quantity = ci.quantity;

        // The base factory handles pooling and staggering. Text and image are set afterwards, and
        // the factory is called with empty text.
        FloatyTextPrefab ftp = factory(FloatyTextType.Reward, string.Empty, delay, ftc);

        //specials for account xp
        string key = "";
        string bundleName = "";
        string val = "";

        // Account XP uses its own localized string with a fixed asset name; every other key reads
        // its title and icon from the currency data.
        if (ci.scrollCurrencyKey.Equals("account_xp"))
        {
            key = "account_xp";
            bundleName = "atlas-items";
            val = GameDataManager.getLocalizedString("reward_character_xp", ci.quantity);
        }
        else
        {
            string currencyKey = ci.scrollCurrencyKey;
            string titleKey = GameDataManager.currencyData[currencyKey].GetStringWithDefault("titleSingular", string.Empty);
            key = GameDataManager.currencyData[currencyKey].GetStringWithDefault("icon", string.Empty);
            bundleName = "atlas-items";

            String currencyName = GameDataManager.getLocalizedString(titleKey);
            val = GameDataManager.getLocalizedString("rewardVis_item_with_quantity", currencyName, quantity);
        }
        
        ftp.setText(val);
        ftp.setImage(bundleName, key);

        // attachToGameObject zeroes the local position, and attachFloatyText then sets it 30 units
        // up and reparents without keeping world position. The final offset is therefore 30 units
        // above the container, drawn over its other children.
        ftp.attachToGameObject(ftc.gameObject, Vector3.zero);

        ftc.attachFloatyText(ftp);
    }
}
