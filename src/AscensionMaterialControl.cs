/*
 * UI control for one ascension currency. Given a currency key and a required amount, it shows the
 * currency's icon, title and hint, plus the player's held amount. That amount uses the valid or
 * the invalid format, depending on whether it covers the requirement. GetPrettyStringForNumber
 * abbreviates large amounts with localized thousand, million and billion suffixes.
 */
using System;
using System.Text;
using Assets.Scripts.Core_Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AscensionMaterialControl : PressAndReleaseTrigger
{
    public Image image;
    public TextMeshProUGUI title;
    public TextMeshProUGUI costHint;
    public TextMeshProUGUI cost;

    [SerializeField]
    [Tooltip("Set this to the currency key for the ascension material you want to show.  Set it to nothing if this is configured in code")]
    private string ascensionMaterialCurrencyKey;

    public string AscensionMaterialCurrencyKey
    {
        get { return ascensionMaterialCurrencyKey; }
    }

    /// <summary>
    /// Sets up the visual parameters const
    /// </summary>
    /// <param name="currencyKey"></param>
    /// <param name="costAmount"> level requirement, or the item cost</param>
    public void SetAscensionMaterialCurrencyKeyAndCost(string currencyKey, long costAmount = 0)
    {
        // Stored so that the AscensionMaterialCurrencyKey property returns the key last shown,
        // replacing any key set in the inspector.
        this.ascensionMaterialCurrencyKey = currencyKey;

        if (image.NonNull())
        {
            image.SafeSetSpriteAsync("atlas-items",AccountCurrencyData.GetIconSpritePathForCurrencyKey(this.ascensionMaterialCurrencyKey));   
        }

        if (title.NonNull())
        {
            title.SetText(GameDataManager.getLocalizedString(AccountCurrencyData.GetCurrencyTitleForKeyAndAmount(currencyKey)));
        }

        if (costHint.NonNull())
        {
            costHint.SetText(GameDataManager.getLocalizedString(AccountCurrencyData.GetCurrencyHintForKey(currencyKey)));
        }

        if (cost.NonNull())
        {
            long currency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);
            string pretty = GetPrettyStringForNumber(currency);
            // Example: holding 1,500 with a cost of 1,000 picks the valid format, showing "1.5"
            // plus the thousand suffix; a cost of 0 always picks valid for non-negative holdings.
            var format = currency >= costAmount ? "ascension_material_amount_valid" : "ascension_material_amount_invalid";
            cost.text = GameDataManager.getLocalizedString(format, pretty, costAmount);
        }
    }

    /// <summary>
    /// Formats the given number in an abbreviated form.
    /// ex: 1000000 -> 1M
    /// </summary>
    /// <param name="i">number.</param>
    /// <returns>the pretty-fied string</returns>
    public static string GetPrettyStringForNumber(long i)
    {
        var result = new StringBuilder();
        // Thresholds are checked from the largest down, keeping one decimal: 2,340 becomes 2.3
        // thousand and 1,500,000 becomes 1.5 million.
        if (i >= 1000000000)
        {
            var reduced = i / 1000000000.0f;
            result.Append(Math.Round(reduced, 1));
            result.Append(GameDataManager.getLocalizedString("currency_abbrev_billion"));
        }
        else if (i >= 1000000)
        {
            var reduced = i / 1000000.0f;
            result.Append(Math.Round(reduced, 1));
            result.Append(GameDataManager.getLocalizedString("currency_abbrev_million"));
        } 
        else if (i >= 1000)
        {
            var reduced = i / 1000.0f;
            result.Append(Math.Round(reduced, 1));
            result.Append(GameDataManager.getLocalizedString("currency_abbrev_thousand"));
        }
        else
        {
            // Values under 1,000, including any negative value, go through the plain
            // currency_value format with no suffix.
            result.Append(GameDataManager.getLocalizedString("currency_value", (int) i));
        }
        return result.ToString();
    }
}
