/*
 * Lets the player pick how many raid battles to play on a slider, shows the matching currency
 * cost, and reports the choice through a callback. Init must run first: it stores the callback and
 * the per-battle cost, sets the slider bounds and fills the labels. Confirming or cancelling then
 * passes the outcome to that callback.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.account;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary> Dialog the prompt the user for how many raid battles they want to play </summary>
public class RaidAmountDialogController : BasicDialogController
{
    public delegate void RaidAmountDelegate(bool success, int amount);

    [SerializeField] [RequiredForScreen]
    [Tooltip("Slider that indicates how currency the user wants to spend.")]
    private Slider amountSlider;

    [SerializeField] [RequiredForScreen]
    [Tooltip("Text that indicates how many battles the user wants to play.")]
    private TextMeshProUGUI battlesText;

    [SerializeField] [RequiredForScreen]
    [Tooltip("Text that indicates how much currency the user wants to spend.")]
    private TextMeshProUGUI amountText;

    private int     _currencyPerTick;
    private string  currencyInlineSpriteString;

    private RaidAmountDelegate _result;

    public void Init(int currencyPerTick, string currency, RaidAmountDelegate result)
    {
        _result = result;

        _currencyPerTick = currencyPerTick;
        amountSlider.minValue = 1f;
        // The maximum is the smaller of two values: the battles the player can afford (balance
        // divided by cost, as whole numbers) and the perk limit plus its increase. For example,
        // 250 currency at 50 per tick with a limit of 3 gives a maximum of 3.
        amountSlider.maxValue =
            (int)Mathf.Min(ClientAccountData.LocalPlayer.currency.getCurrency(currency) / currencyPerTick,
                ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.RaidAmountLimit) + ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.RaidAmountLimitIncrease));

        // Starts at the maximum, so the default is as many battles as allowed.
        amountSlider.value = amountSlider.maxValue;

        currencyInlineSpriteString = GameDataManager.currencyData[currency].GetStringWithDefault("inlineSpriteString", string.Empty);

        // Called directly so the labels match the starting value before any slider event fires.
        OnAmountSliderValueChanged();
    }

    public int SelectedCurrencyAmount
    {
        // Rounds the slider to a whole battle count and multiplies it by the per-battle cost, so 3
        // battles at 50 each gives 150.
        get { return Mathf.RoundToInt(amountSlider.value)*_currencyPerTick; }
    }

    public void OnAmountSliderValueChanged()
    {
        amountText.text =
            "raid_currency_cost_button_label".getLocalizedString(currencyInlineSpriteString,
                SelectedCurrencyAmount.ToString());
        battlesText.text = ((int) amountSlider.value).ToString();
    }

    public override void DialogDidConfirm()
    {
        if (_result != null)
        {
            // Success holds whenever the slider is above zero, and the amount passed is the battle
            // count, not currency.
            _result((amountSlider.value > 0), (int)amountSlider.value);
        }

        base.DialogDidCancel();
    }

    public override void DialogDidCancel()
    {
        if (_result != null)
        {
            // Cancelling reports failure with an amount of zero.
            _result(false, 0);
        }

        base.DialogDidCancel();
    }
}
