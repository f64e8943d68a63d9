/*
 * Shows one hero's shard progress toward a summon offer in a scroll list and reports the offer ID
 * when its button is clicked. SetData derives the currency key and offer ID from the shard type.
 * It reads display data from the currency definitions, the owned amount from the player's currency
 * and the required amount from the offer price. It then fills the title, quantity, optional hint,
 * image, button state and progress bar. Awake hooks the button once, and each click uses whichever
 * callback and offer ID SetData last stored.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.UI_Elements;

public class HeroShardsContentCell : ScrollViewContentCell
{
    public delegate void OnSelectedCallback( string selectedHeroID );

    public TextMeshProUGUI titleText;

    public TextMeshProUGUI quantityText;

    public TextMeshProUGUI shardHintText;

    public Image heroImage;

    public Slider slider;

    public Button selectButton;

    private OnSelectedCallback _onSelectedCallback;

    /// <summary>
    /// This is what the callback receives: the full summon offer ID, not the shard type.
    /// </summary>
    private string _summonOfferID;

    protected override void Awake()
    {
        base.Awake();

        //Set up outlets
        if ( selectButton.NonNull() )
        {
            selectButton.onClick.AddListener(
                delegate ()
                {
                    // A click before SetData, or after SetData with a null callback, does nothing.
                    if(_onSelectedCallback.NonNull())
                    {
                        _onSelectedCallback(_summonOfferID);
                    }
                });
        }
    }

    void Start()
    {
    }

    public void SetData(string shardTypeID, OnSelectedCallback callback)
    {
        _onSelectedCallback = callback;
        // For example, shard type "abc" gives offer "summon_shard_abc" and currency "shard_abc".
        _summonOfferID = "summon_shard_" + shardTypeID;
        Messages.store.RxStore_OfferItem storeOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(_summonOfferID);


        string currencyKey = "shard_" + shardTypeID;
        // If the currency key is unknown, none of the visible fields are updated, so the cell
        // keeps whatever it showed before.
        if (GameDataManager.currencyData.ContainsKey(currencyKey))
        {
            string iconString = GameDataManager.currencyData[currencyKey].GetStringWithDefault("avatarIcon", string.Empty);
            string bundle = GameDataManager.currencyData[currencyKey].GetStringWithDefault("avatarBundle", string.Empty);
            long curQuantity = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);

            // Stays int.MaxValue when the offer's price has no entry for this shard. In that case
            // the button is disabled and the bar sits near zero.
            int summonRequirement = int.MaxValue;
            //Find the summonRequirement from the offer
            foreach (Messages.currency.RxCurrency_Pair cp in storeOffer.price.currencyPairs)
            {
                if (cp.currencyKey == currencyKey)
                {
                    // The price amount is cast down to int for the comparison and the ratio below.
                    summonRequirement = (int)cp.currencyAmount;
                    break;
                }
            }

            if (titleText.NonNull())
            {
                titleText.text = GameDataManager.getLocalizedString(GameDataManager.currencyData[currencyKey].GetStringWithDefault("titleSingular"));
            }

            if (quantityText.NonNull())
            {
                quantityText.text = GameDataManager.getLocalizedString("summon_shard_quantity", curQuantity, summonRequirement);
            }

            if ( shardHintText.NonNull() )
            {
                // Hidden first, so a missing or empty hint leaves the label hidden.
                shardHintText.gameObject.SetActive(false);

                string hintString = GameDataManager.currencyData[currencyKey].GetStringWithDefault("hint", string.Empty);
                
                if(!hintString.IsNullOrEmpty())
                {
                    shardHintText.gameObject.SetActive(true);
                    shardHintText.text = GameDataManager.getLocalizedString(hintString);
                }
            }

            heroImage.SafeSetSpriteAsync(bundle, iconString);

            if (selectButton.NonNull())
            {
                // Example: 40 owned against 50 required leaves the button disabled; 50 or more
                // enables it.
                selectButton.interactable = curQuantity >= summonRequirement;
            }

            if (slider.NonNull())
            {
                // The float cast avoids integer division, so 40/50 gives 0.8. A balance above the
                // requirement gives more than 1, which the Slider clamps to its maximum.
                float percent = curQuantity / (float)summonRequirement;
                slider.value = percent;
            }
        }
    }
}
