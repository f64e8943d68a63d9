/*
 * Lets the player pick with a slider how many steps of a currency spend to make, and reports the
 * choice through a callback. Init sets the cost per step and the affordable range, starts the
 * slider at its maximum and draws the labels; the slider's change handler redraws them. Confirm
 * and cancel each call the stored callback once, and cancel always passes false and zero.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyAmountDialogController : BasicDialogController
{
	public delegate void CurrencyAmountDelegate(bool success, int amount);

	[SerializeField]
	[RequiredForScreen]
	[Tooltip("Slider that indicates how currency the user wants to spend.")]
	private Slider amountSlider;

	[SerializeField]
	[RequiredForScreen]
	[Tooltip("Text that indicates how much currency the user wants to spend.")]
	private TextMeshProUGUI amountText;

	[SerializeField]
	[RequiredForScreen]
	[Tooltip("Text that indicates how many essences the user wants to fuse.")]
	private TextMeshProUGUI currencyText;

	private int _costPerTick;

	private string currencyInlineSpriteString;

	private CurrencyAmountDelegate _result;

	/// <summary>
	/// The slider value is rounded and multiplied by the cost per step: 3 steps at 50 each give
	/// 150.
	/// </summary>
	public int SelectedCurrencyAmount
	{
		get
		{
			return Mathf.RoundToInt(amountSlider.value) * _costPerTick;
		}
	}

	/// <summary>
	/// currencyPerTick only limits the range; the cost label and SelectedCurrencyAmount use
	/// costPerTick.
	/// </summary>
	public void Init(int currencyPerTick, string currency, int costPerTick, string costCurrency, CurrencyAmountDelegate result)
	{
		_result = result;
		_costPerTick = costPerTick;
		amountSlider.minValue = 1f;
		// The maximum is the smaller of what each currency affords, using integer division: 250 of
		// the first at 100 per step allows 2 steps. If either affords none the maximum is 0, and
		// the minimum is lowered to 0 as well.
		amountSlider.maxValue = (int)Mathf.Min(ClientAccountData.LocalPlayer.currency.getCurrency(currency) / currencyPerTick, ClientAccountData.LocalPlayer.currency.getCurrency(costCurrency) / costPerTick);
		amountSlider.minValue = Mathf.Min(1f, amountSlider.maxValue);
		amountSlider.value = amountSlider.maxValue;
		// The sprite string for the cost currency is looked up before the first label draw,
		// because that draw uses it.
		currencyInlineSpriteString = GameDataManager.currencyData[costCurrency].GetStringWithDefault("inlineSpriteString", string.Empty);
		OnAmountSliderValueChanged();
	}

	
	public void OnAmountSliderValueChanged()
	{
		amountText.text = GameDataManager.getLocalizedString("multifusion_currency_cost_button_label", currencyInlineSpriteString, SelectedCurrencyAmount.ToString());
		// Shows the step count, truncated to an integer.
		currencyText.text = ((int)amountSlider.value).ToString();
	}

	
	public override void DialogDidConfirm()
	{
		if (_result != null)
		{
			// Success means at least one step was chosen, and the amount passed is the step count,
			// not the currency cost.
			_result(amountSlider.value > 0f, (int)amountSlider.value);
		}
		base.DialogDidCancel();
	}

	
	public override void DialogDidCancel()
	{
		if (_result != null)
		{
			_result(false, 0);
		}
		base.DialogDidCancel();
	}
}
