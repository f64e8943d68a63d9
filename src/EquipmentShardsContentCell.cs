/*
 * Fills one shard-summon cell from game data and the local player's state. SetData derives a store
 * offer ID and a currency key from the shard type ID, reads the player's balance and the offer's
 * price in that currency, and from them sets the title, quantity text, optional hint, icon,
 * progress slider and whether the button can be pressed. Awake wires the button once, so a
 * recycled cell only needs SetData again to point the same button at a new offer and callback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Content for a scroll view from which the user can summon equipment from collected shards.
/// </summary>
public class EquipmentShardsContentCell : Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentCell
{
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI quantityText;
    public TextMeshProUGUI shardHintText;
    public Image equipmentImage;
    public Slider slider;
    public Button selectButton;

    private EquipmentShardsContentCell.OnSelectedCallback _onSelectedCallback;
    private string _summonOfferID;

    protected override void Awake()
    {
        base.Awake();
        if (selectButton.NonNull())
        {
            // The listener reads the fields when clicked rather than when added, so it always
            // reports the offer and callback from the latest SetData.
            selectButton.onClick.AddListener(() =>
            {
                if (_onSelectedCallback.NonNull())
                {
                    _onSelectedCallback(_summonOfferID);
                }
            });
        }
    }

    public void SetData(string shardTypeID, OnSelectedCallback callback)
    {
        _onSelectedCallback = callback;
        // The offer ID and the currency key share the same shard type suffix.
        _summonOfferID = "summon_equipment_shard_" + shardTypeID;
        var offerData = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(_summonOfferID);
        var currencyKey = "equipment_shard_" + shardTypeID;
        // When the currency key is unknown, every view in the cell keeps whatever the previous
        // SetData left.
        if (GameDataManager.currencyData.ContainsKey(currencyKey))
        {
            var avatarIconSpriteName = GameDataManager.currencyData[currencyKey].GetStringWithDefault("avatarIcon", string.Empty);
            var avatarIconBundleName = GameDataManager.currencyData[currencyKey].GetStringWithDefault("avatarBundle", string.Empty);

            var currentCurrency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);
            // Stays at int.MaxValue when no price pair uses this currency, which keeps the button
            // disabled and the slider near zero.
            var requiredCurrency = int.MaxValue;
            foreach (var pair in offerData.price.currencyPairs)
            {
                if (pair.currencyKey == currencyKey)
                {
                    requiredCurrency = (int)pair.currencyAmount;
                    break;
                }
            }

            if (titleText.NonNull())
            {
                titleText.text = GameDataManager.getLocalizedString(GameDataManager.currencyData[currencyKey].GetStringWithDefault("titleSingular"));
            }
            if (quantityText.NonNull())
            {
                quantityText.text = GameDataManager.getLocalizedString("summon_shard_quantity", currentCurrency, requiredCurrency);
            }
            if  (shardHintText.NonNull())
            {
                // Hidden first, then shown only when the row has a hint, so a recycled cell never
                // keeps an old hint.
                shardHintText.gameObject.SetActive(false);
                var hintString = GameDataManager.currencyData[currencyKey].GetStringWithDefault("hint");
                if (!string.IsNullOrEmpty(hintString))
                {
                    shardHintText.gameObject.SetActive(true);
                    shardHintText.text = GameDataManager.getLocalizedString(hintString);
                }
            }

            equipmentImage.SafeSetSpriteAsync(avatarIconBundleName, avatarIconSpriteName);

            if (selectButton.NonNull())
            {
                selectButton.interactable = (currentCurrency >= requiredCurrency);
            }

            if (slider.NonNull())
            {
                // The cast to float keeps the fraction; with 3 owned of 10 required, 3 / 10f gives
                // 0.3, where integer division would give 0.
                var fillAmount = currentCurrency / (float)requiredCurrency;
                slider.value = fillAmount;
            }
        }
    }

    void Start()
    {

    }

    public delegate void OnSelectedCallback(string selectedHeroID);
}
