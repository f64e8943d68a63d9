/*
 * Renders one inbox voucher in a scroll list and routes its redeem button. SetVoucher decodes the
 * voucher by type into a bundle, image, display name and star count. It fills the reward preview,
 * subject, expiry, quantity and icon, and caches those values so the press-and-hold tooltip can
 * reuse them. The owner supplies the redeem callback, which runs only after the inventory-capacity
 * check. UpdateTimeSensitiveContent refreshes the remaining time and whether redeem is enabled.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using Messages.item;
using Messages.voucher;
using System;
using UnityEngine;
using UnityEngine.UI;

public class VoucherCell : ScrollViewContentCell, IScrollViewCellTimeSensitiveContent
{
    public Button redeemButton;
    [SerializeField] GameObject expirationContainer;
    public TMPro.TextMeshProUGUI subjectText;
    public TMPro.TextMeshProUGUI expirationText;
    public VoucherItemControl rewardItem;
    public TMPro.TextMeshProUGUI itemText;
    public Image voucherImage;
    public VoucherItemControl tooltip;

    /// <summary>
    /// Set by SetVoucher and read by the time refresh and the redeem flow, so both need SetVoucher
    /// to have run first.
    /// </summary>
    private RxItem_VoucherItem _voucher;
    /// <summary>
    /// Unknown until SetVoucher decodes an Item voucher; currency vouchers use
    /// FAKEITEM_CURRENCY_ITEM. It is passed to the inventory-capacity check on redeem.
    /// </summary>
    private RxItem_InventoryType _inventoryType;
    private OnVoucherRedeemClicked _redeemCallback;
    private IsRedeemingCallback _isRedeemingCallback;
    private string _rewardItemImagePath;
    private string _rewardItemName;
    private string _bundlename;
    private int _starsCount;

    public delegate void OnVoucherRedeemClicked(VoucherCell cellSelected);
    public delegate bool IsRedeemingCallback();

    public RxItem_VoucherItem Voucher
    {
        get { return _voucher; }
    }

    public RxItem_InventoryType InventoryType
    {
        get { return _inventoryType; }
    }

    private void Start()
    {
        if(redeemButton != null)
        {
            // The click listener is added once here, while SetVoucher can run many times on a
            // recycled cell; the tooltip starts hidden.
            redeemButton.onClick.AddListener(OnRedeemButtonClicked);
        }
        tooltip.NullSafeSetActive(false);
    }

    public virtual void SetVoucher(RxItem_VoucherItem voucher, OnVoucherRedeemClicked redeemCallback)
    {
        _voucher = voucher;
        _redeemCallback = redeemCallback;
        _rewardItemImagePath = null;
        _rewardItemName = null;

        // Every cached value is reset first so a reused cell drops the previous voucher's data;
        // for a voucher type the switch does not handle, quantity stays -1, type Unknown, and name
        // and image null.
        int itemQuantity = -1;
        _inventoryType = RxItem_InventoryType.Unknown;

        _bundlename = null;
        _starsCount = 0;

        switch (_voucher.voucherType)
        {
            case RxVoucher_VoucherType.SpecialPerk:
            {
                JsonObject perkObject = new Engine.Network.JsonObject(_voucher.serializedItemJSON);

                // The perk type is parsed case-insensitively from a JSON string, and Enum.Parse
                // throws if it names no perk type. With type P and durationInMinutes 60, the image
                // is P_60 and the name key item_name_P_60.
                Messages.account.RxAccount_PerkType perkType = (Messages.account.RxAccount_PerkType)Enum.Parse(typeof(Messages.account.RxAccount_PerkType), perkObject.GetString("perkType"), true);

                        _bundlename = "atlas-items"; 
                        _rewardItemImagePath = perkType + "_" + perkObject.GetInt("durationInMinutes");

                string nameKey = "item_name_" + perkType + "_" + perkObject.GetInt("durationInMinutes");

                _rewardItemName = GameDataManager.getLocalizedString(nameKey);

                itemQuantity = _voucher.itemQuantity;

                if (rewardItem != null)
                {
                    rewardItem.SetData(_bundlename, _rewardItemImagePath, _rewardItemName, _starsCount);
                }

                break;
            }
            case RxVoucher_VoucherType.Item:
            {
                // The factory builds the concrete item from JSON, and its type selects which cast
                // below is made.
                InventoryItem vItem = InventoryItem.factory(_voucher.serializedItemJSON);
                _inventoryType = vItem.type;
                itemQuantity = _voucher.itemQuantity;

                switch (_inventoryType)
                {
                    case RxItem_InventoryType.Equipment:
                    {
                        Equipment equip = (Equipment)vItem;

                                _bundlename = "ui-equipment"; 
                                _rewardItemImagePath = equip.equipmentKey;

                        // Equipment titles come from the equipment table by key and are then
                        // localized; jewels use their name as it is, and heroes localize their
                        // name and carry their natural star count.
                        string nameKey = (string)GameDataManager.equipmentData[equip.equipmentKey]["title"];

                        _rewardItemName = GameDataManager.getLocalizedString(nameKey);
                        break;
                    }
                    case RxItem_InventoryType.Jewel:
                    {
                        Jewel jewel = (Jewel)vItem;

                                _bundlename = "jewels"; 
                                _rewardItemImagePath = "jewel" + GeneralUtils.convertToString(jewel.jewelType);
                                _rewardItemName = jewel.name;
                        break;
                    }
                    case RxItem_InventoryType.Hero:
                    {
                        Character hero = (Character)vItem;

                        _bundlename = "atlas-avatars"; 
                        _rewardItemImagePath = hero.bundle.ToLower();

                        string nameKey = hero.getName(false);
                        _rewardItemName = GameDataManager.getLocalizedString(nameKey);
                        _starsCount = hero.naturalStars;
                        break;
                    }
                    // Other inventory types leave bundle, image and name null, and SetData is
                    // still called with them.
                    default:
                        break;
                }

                if (rewardItem != null)
                {
                    rewardItem.SetData(_bundlename, _rewardItemImagePath, _rewardItemName, _starsCount);
                }

                break;
            }
            case RxVoucher_VoucherType.Currency:
            {
                JsonObject currencyObject = new Engine.Network.JsonObject(_voucher.serializedItemJSON);
                _inventoryType = RxItem_InventoryType.FAKEITEM_CURRENCY_ITEM;
                itemQuantity = currencyObject.GetInt("quantity");

                string curr_key = currencyObject.GetString("currencyKey");

                // Fragment currencies take their bundle and asset from ItemManager; others use the
                // currency's icon in the items atlas.
                if (ItemManager.IsCurrencyFragmentItem(curr_key))
                {
                    // this is a item fragment currency
                    _bundlename = ItemManager.GetItemAssetBundleName(curr_key);
                    _rewardItemImagePath = ItemManager.GetItemAssetName(curr_key);
                }
                else
                {
                    _bundlename = "atlas-items";
                    _rewardItemImagePath = AccountCurrencyData.GetIconSpritePathForCurrencyKey(curr_key);
                }

                string nameKey = GameDataManager.currencyData[curr_key].GetStringWithDefault("titlePlural");

                if (rewardItem != null)
                {
                    rewardItem.SetData(_bundlename, _rewardItemImagePath, _rewardItemName, _starsCount);

                    // SetData hides the fragment badge, so it is shown again here for fragment
                    // currencies.
                    if (ItemManager.IsCurrencyFragmentItem(curr_key))
                    {
                        rewardItem.SetFragmentData(true);
                    }
                }


                // The localized name is assigned after the preview's SetData call, so that call
                // receives the name as reset above, while the subject text and tooltip get the
                // localized one.
                _rewardItemName = GameDataManager.getLocalizedString(nameKey);

                break;
            }
        }

        // The specialCSItemGrant offer shows the subject ID text directly, without localization;
        // every other voucher localizes the subject with the arguments below.
        if (!_voucher.offerDisplayID.IsNullOrEmpty() && _voucher.offerDisplayID.Equals("specialCSItemGrant"))
        {
                subjectText.text = _voucher.subjectStringID;
        }
        else
        {
            string offerDisplayName = !_voucher.offerDisplayID.IsNullOrEmpty()
            ? GameDataManager.getLocalizedString(_voucher.offerDisplayID)
            : string.Empty;

            // The arguments go to getLocalizedString in this fixed order, so reordering them
            // changes which value each subject string receives. A missing offer ID gives an empty
            // offer name.
            subjectText.text = GameDataManager.getLocalizedString(
            _voucher.subjectStringID,
            _voucher.senderAccountName,
            _rewardItemName,
            _voucher.accountLevel,
            itemQuantity,
            offerDisplayName,
            _voucher.vipLevel,
            _voucher.numRecurringDeliveriesDelivered,
            _voucher.numRecurringDeliveries,
            _voucher.leaderboardLevel  // add this field for event---inbox message
            );
        }

        if (expirationText != null)
        {
            TimeSpan expiresIn = _voucher.expirationTime - ClientTime.CurrentTime();
            // The expiry row shows only when the time left is under the configured number of days,
            // 99 if unset. For a setting of 7, a voucher with 3 days left shows it and one with 10
            // days left hides it.
            bool showExpirationText = expiresIn < TimeSpan.FromDays(GameDataManager.gameDefs.GetIntWithDefault("voucher_show_expiration_days", 99));
            expirationContainer.NullSafeSetActive(showExpirationText);
            expirationText.NullSafeSetTextFromLoc("gitfbox_time_remaining", TimeTools.GetPrettyStringForTime(expiresIn));
        }

        if(itemText != null)
        {
            itemText.text = GameDataManager.getLocalizedString("giftbox_item_quantity", itemQuantity);
        }

        if (voucherImage != null)
        {
            // Without an icon name, the voucher falls back to the inboxStorePurchase sprite in the
            // items atlas.
            string icon = !voucher.iconName.IsNullOrEmpty() ? voucher.iconName : "inboxStorePurchase";
            voucherImage.SafeSetSpriteAsync("atlas-items", icon);
        }

        if (rewardItem != null)
        {
            rewardItem.onPress.AddListener(OnItemPressed);
            rewardItem.onRelease.AddListener(OnItemReleased);
        }
    }

    public void UpdateTimeSensitiveContent()
    {
        if (expirationText != null)
        {
            // Only the remaining-time text is refreshed; whether the expiry row is shown is
            // decided once, in SetVoucher.
            expirationText.text = GameDataManager.getLocalizedString(
                "gitfbox_time_remaining",
                TimeTools.GetPrettyStringForTime(_voucher.expirationTime - ClientTime.CurrentTime()));
        }
        // Redeem is disabled while the screen director's waiting shield is up, and it becomes
        // clickable again on a later refresh once the shield clears.
        redeemButton.interactable = !ScreenDirector.Director.IsWaitingShieldActive;
    }

    private void OnRedeemButtonClicked()
    {
       // The capacity check gets the inventory type and quantity; the redeem callback runs only
       // through the delegate handed to it.
       BuyInventoryCapacityDialogPresenter.ConsiderPresentBuyInventoryDialog
        (
            _inventoryType,
            _voucher.itemQuantity,
            delegate
            {
                SendRedeemRequest();
            }
        );

    } 

    private void SendRedeemRequest()
    {
        if (_redeemCallback != null)
        {
            _redeemCallback(this);
        }
    }

    private void OnItemPressed()
    {
        // Press shows the tooltip filled from the values cached by SetVoucher; release hides it.
        tooltip.NullSafeSetActive(true);
        tooltip.SetData(_bundlename, _rewardItemImagePath, _rewardItemName, _starsCount);
    }

    private void OnItemReleased()
    {
        tooltip.NullSafeSetActive(false);
    }
}
