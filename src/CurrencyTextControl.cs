using TMPro;
using UnityEngine;

/// <summary>
/// Shows how much the player holds of one currency, kept up to date as the currency changes. The
/// type's name is the currency's key.
/// </summary>
public class CurrencyTextControl : MonoBehaviour
{
	public enum CurrencyTextControlType
	{
		None,
		energy,
		soft_currency,
		arena_energy,
		temple_key,
		hero_event_energy,
		guild_war_energy,
		dungeon_event_key
	}

	public CurrencyTextControlType type;
	public TextMeshProUGUI currencyText;

	private void OnEnable()
	{
		EventManager.addListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
		Refresh();
	}

	private void OnDisable()
	{
		EventManager.removeListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
	}

	public void SetCurrencyType(CurrencyTextControlType newType)
	{
		type = newType;
		Refresh();
	}

	private void OnAccountCurrencyUpdated(AccountCurrencyData.Updated evt)
	{
		Refresh();
	}

	/// <summary>
	/// Type None, or no player yet, shows nothing.
	/// </summary>
	private void Refresh()
	{
		if (currencyText == null)
		{
			return;
		}
		if (type == CurrencyTextControlType.None || ClientAccountData.LocalPlayer == null)
		{
			currencyText.text = string.Empty;
			return;
		}
		currencyText.text = GetPrettyStringForNumber(ClientAccountData.LocalPlayer.currency.getCurrency(type.ToString()));
	}

	/// <summary>
	/// Shortens a large amount to fit a currency counter: 999 stays 999, 12345 gives 12.3K,
	/// 4500000 gives 4.5M and 2000000000 gives 2B.
	/// </summary>
	public static string GetPrettyStringForNumber(long number)
	{
		if (number < 1000 && number > -1000)
		{
			return number.ToString();
		}
		string[] suffixes = { "K", "M", "B", "T" };
		double value = number;
		int suffix = -1;
		while ((value >= 1000 || value <= -1000) && suffix < suffixes.Length - 1)
		{
			value /= 1000;
			suffix++;
		}
		return (System.Math.Truncate(value * 10) / 10).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + suffixes[suffix];
	}
}
