/*
 * Keeps one balance for each currency key in GameDataManager.currencyData, each starting at zero.
 * Instances can be built from server currency pairs by adding each pair's amount. Static helpers
 * read icon, title and hint strings for a key from the same currency data. Keys unknown on an add
 * are logged and dropped, so after construction the set of keys holding balances never changes.
 */
using System.Collections.Generic;
using Messages.currency;

public class AccountCurrencyData
{
    public const int CURRENCY_DOES_NOT_TICK = 0;

    /// <summary>
    /// Balances keyed by currency key. The constructor fills in every configured key and
    /// alterCurrency only changes entries that already exist.
    /// </summary>
    private Dictionary<string, long> currency = new Dictionary<string, long>();

    public AccountCurrencyData()
    {
        // makes sure all  values are set to zero
        foreach (string key in CurrencyKeys)
        {
            currency.Add(key, 0);
        }
    }


    public static ICollection<string> CurrencyKeys
    {
        get { return GameDataManager.currencyData.Keys; }
    }

    public IEnumerable<KeyValuePair<string, long>> currencyPairs
    {
        get { return currency; }
    }

    /// <summary>
    /// Starts from all-zero balances and adds each pair's amount. Duplicate keys add up, so pairs
    /// of 5 and 3 for one key give 8.
    /// </summary>
    public static AccountCurrencyData fromRxNetSerializable(RxCurrency_Data currencyData)
    {
        AccountCurrencyData accountCurrencyData = new AccountCurrencyData();
        foreach (var pair in currencyData.currencyPairs)
        {
            accountCurrencyData.alterCurrency(pair.currencyKey, pair.currencyAmount);
        }

        return accountCurrencyData;
    }

    /// <summary>
    /// Same accumulation as the overload above, but over a plain list of pairs such as an award.
    /// </summary>
    public static AccountCurrencyData fromRxNetSerializable(List<RxCurrency_Pair> currencyAwarded)
    {
        AccountCurrencyData accountCurrencyData = new AccountCurrencyData();
        foreach (var pair in currencyAwarded)
        {
            accountCurrencyData.alterCurrency(pair.currencyKey, pair.currencyAmount);
        }

        return accountCurrencyData;
    }

    public long getCurrency(string currencyType)
    {
        long v = 0;
        // Warns only when the key is in neither the balances nor the currency data. Any key
        // without a balance returns 0.
        if (!currency.TryGetValue(currencyType, out v) && !GameDataManager.currencyData.ContainsKey(currencyType))
        {
            RxLog.Warning("No currency exists for currencyType string: " + currencyType,
                RxLog.ReportingMethod.LocalAndRemote);
        }

        return v;
    }

    public bool CanAffordCurrencyPair(RxCurrency_Pair pair)
    {
        // An unknown key reads as 0, so it passes only when the required amount is 0 or less.
        return getCurrency(pair.currencyKey) >= pair.currencyAmount;
    }

    private void alterCurrency(string type, long amt)
    {
        if (!currency.ContainsKey(type))
        {
            // error out when the type is out of range. This means there's mismatch between server and client
            string error = "alterCurrency got unhandled type";
            RxLog.Warning(error,
                RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() {{"currencyType", type}});
        }
        else
        {
            // The amount is added as given, so a negative value lowers the balance.
            currency[type] += amt;
        }
    }

    public static string GetIconSpritePathForCurrencyKey(string currencyKey)
    {
        string iconName = GameDataManager.currencyData[currencyKey].GetStringWithDefault("icon");
        if (!iconName.IsNullOrEmpty())
        {
            return iconName;
        }

        // Returns null rather than an empty string when the currency has no icon.
        RxLog.Warning("No icon for currency with key : " + currencyKey, RxLog.ReportingMethod.LocalOnly);
        return null;
    }

    public static string GetCurrencyTitleForKeyAndAmount(string currencyKey, long amt = 1)
    {
        string title = null;

        // Only amounts above 1 use the plural title, so 0, 1 and negative amounts get the singular
        // one.
        if (amt > 1)
        {
            title = GameDataManager.currencyData[currencyKey].GetStringWithDefault("titlePlural");
        }
        else
        {
            title = GameDataManager.currencyData[currencyKey].GetStringWithDefault("titleSingular");
        }

        return title;
    }

    public static string GetCurrencyHintForKey(string currencyKey)
    {
        return GameDataManager.currencyData[currencyKey].GetStringWithDefault("hint");
    }

    public class Updated : EventManagerEvent
    {
    }
}
