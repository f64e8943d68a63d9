/*
 * Shows one reward item. setItem records the item, shows only the visual that matches its type
 * (hero portrait, equipment, jewel or currency scroll), and sets the title and tooltip name. It
 * also wires the sell and undo buttons. showUnlockItem shows a generic icon and title with no item
 * attached. Only Equipment and Jewel items can be marked for sale. SetSell flips the flag, swaps
 * the two buttons and reports the change through updateItemSellInfoDelegate so the owner can keep
 * a running total. GetSell returns the flag only when the item type matches.
 */
using Assets.Scripts.Game.EquipmentManagement;
using Messages.item;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Combat
{
    public class RewardItemPanel : MonoBehaviour
    {
        public JewelVis jewelVis;
        public CharacterPortraitContainer characterVis;
        public EquipmentVis equipmentVis;
        public ScrollVis scrollVis;
        public StoreItemVis storeItemVis;
        public Button sellButton;
        public TextMeshProUGUI sellButtonText;
        public Button undoSellButton;
        public TextMeshProUGUI titleTMP;

        /// <summary>
        /// Written only by SetSell and read through GetSell.
        /// </summary>
        [HideInInspector]
        public bool sellItem;
        [HideInInspector]
        public InventoryItem item;

        /// <summary>
        /// Holds false for any type other than Equipment or Jewel, whatever the caller asked for.
        /// </summary>
        private bool _showSellButton;

        /// <summary>
        /// Not reset by setItem, so an item type with no case below keeps the previous item's
        /// tooltip name.
        /// </summary>
        private string itemNameForTooltip = string.Empty;

        public UpdateItemSellInfoDelegate updateItemSellInfoDelegate;

        public GenericTooltipTapTarget tooltipTapTarget;

        /// <summary>
        /// Shows a plain icon and title instead of an item, for rewards that are not inventory
        /// items.
        /// </summary>
        public void showUnlockItem(string iconPath, string title)
        {
            // With no item, GetSell returns false and SetSell does nothing.
            item = null;
            if(jewelVis.NonNull())
            {
                jewelVis.gameObject.SetActive(false);
            }
            if(characterVis.NonNull())
            {
                characterVis.gameObject.SetActive(false);
            }
            if(equipmentVis.NonNull())
            {
                equipmentVis.gameObject.SetActive(false);
            }
            if(scrollVis.NonNull())
            {
                scrollVis.gameObject.SetActive(false);
            }
            if(storeItemVis.NonNull())
            {
                // The store item visual is the only one enabled. The other visuals are hidden
                // above it.
                storeItemVis.gameObject.SetActive(true);
                storeItemVis.Init(iconPath, title);
            }
        }

        public void setItem(InventoryItem item, bool showSellButton = true)
        {
            this.item = item;

            // The caller's showSellButton is honoured only for Equipment or Jewel. Every other
            // type forces the button hidden.
            if(item is Equipment || item is Jewel)
            {
                _showSellButton = showSellButton;
            }
            else
            {
                _showSellButton = false;
            }

            if(sellButton != null)
            {
                sellButton.gameObject.SetActive(_showSellButton);
                // Clicking Sell marks the item for sale. The undo button registered below reverses
                // this.
                sellButton.onClick.AddListener(() => SetSell(true));
            }
            if(sellButtonText.NonNull())
            {
                // The price label is filled for every item type, even when the sell button stays
                // hidden.
                sellButtonText.text = GameDataManager.getLocalizedString("item_reward_sell_with_price", item.GetSellPriceString());
            }

            if(undoSellButton != null)
            {
                // Undo starts hidden and appears only after the item is marked for sale.
                undoSellButton.gameObject.SetActive(false);
                undoSellButton.onClick.AddListener(() => SetSell(false));
            }

            // Hide all visuals first so that exactly the one matching the item type is shown
            // afterwards.
            if(jewelVis.NonNull())
            {
                jewelVis.gameObject.SetActive(false);
            }
            if(characterVis.NonNull())
            {
                characterVis.gameObject.SetActive(false);
            }
            if(equipmentVis.NonNull())
            {
                equipmentVis.gameObject.SetActive(false);
            }
            if(scrollVis.NonNull())
            {
                scrollVis.gameObject.SetActive(false);
            }
            if(storeItemVis.NonNull())
            {
                storeItemVis.gameObject.SetActive(false);
            }

            // Item types without a case here show no visual at all.
            switch(item.type)
            {
                case RxItem_InventoryType.Hero:
                    if(characterVis.NonNull())
                    {
                        if (titleTMP != null)
                        {
                            titleTMP.text = "New Hero!";
                        }
                        characterVis.gameObject.SetActive(true);
                        characterVis.setCharacter(item as Character);
                        itemNameForTooltip = characterVis.character.getName();
                    }
                    else
                    {
                        // A missing visual is logged locally and remotely instead of throwing,
                        // which leaves the panel blank.
                        RxLog.Error("missing characterVis for character reward", RxLog.ReportingMethod.LocalAndRemote);
                    }
                    break;
                case RxItem_InventoryType.Equipment:
                    if(equipmentVis.NonNull())
                    {
                        if (titleTMP != null)
                        {
                            titleTMP.text = "New Item!";
                        }
                        equipmentVis.gameObject.SetActive(true);
                        equipmentVis.setEquipment(null, item as Equipment);
                        itemNameForTooltip = equipmentVis.GetEquipment().name;
                    }
                    else
                    {
                        RxLog.Error("missing equipmentVis for equipment reward", RxLog.ReportingMethod.LocalAndRemote);
                    }
                    break;
                case RxItem_InventoryType.Jewel:
                    if(jewelVis.NonNull())
                    {
                        if (titleTMP != null)
                        {
                            titleTMP.text = "New Jewel!";
                        }
                        jewelVis.gameObject.SetActive(true);
                        Jewel jewel = item as Jewel;
                        // The jewel visual needs both the jewel and its jewelType.
                        jewelVis.setJewel(jewel, jewel.jewelType);
                        itemNameForTooltip = jewelVis.jewel.name;
                    }
                    else
                    {
                        RxLog.Error("missing jewelVis for jewel reward", RxLog.ReportingMethod.LocalAndRemote);
                    }
                    break;
                // Currency rewards are displayed with the scroll visual.
                case RxItem_InventoryType.FAKEITEM_CURRENCY_ITEM:
                    if(scrollVis.NonNull())
                    {
                        if (titleTMP != null)
                        {
                            titleTMP.text = "New Item!";
                        }
                        scrollVis.gameObject.SetActive(true);
                        scrollVis.setScroll(item as CurrencyItem);
                        // Currency items supply their own localized name for the tooltip.
                        itemNameForTooltip = (item as CurrencyItem).localizedName;
                    }
                    else
                    {
                        RxLog.Error("missing jewelVis for jewel reward", RxLog.ReportingMethod.LocalAndRemote);
                    }
                    break;
            }

            // The tooltip shows the name collected in the matching case above.
            if(tooltipTapTarget != null)
            {
                tooltipTapTarget.setName(itemNameForTooltip);
            }
        }

        /// <summary>
        /// Calls for items other than Equipment or Jewel are ignored, so those items can never show
        /// a sell button.
        /// </summary>
        public void SetSellBtnVisibilty(bool isVisible)
        {
            if (item is Equipment || item is Jewel)
            {
                _showSellButton = isVisible;
                sellButton.gameObject.SetActive(_showSellButton);
            }
        }

        public void SetSell(bool sell)
        {
            if(item != null)
            {
                // Only Equipment and Jewel can be marked for sale. Any other item leaves the flag
                // and the buttons unchanged.
                if(item is Equipment || item is Jewel)
                {
                    this.sellItem = sell;
                    // The two buttons are always opposite: marking for sale shows Undo, and
                    // undoing shows Sell again.
                    sellButton.gameObject.SetActive(!sell);
                    undoSellButton.gameObject.SetActive(sell);

                    if(updateItemSellInfoDelegate != null)
                    {
                        // Lets the owner adjust its sell total, with true when the item is added
                        // and false when it is removed.
                        updateItemSellInfoDelegate(item, sell);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the sale flag only for a matching item type. For example, a Jewel marked for
        /// sale returns false when asked about Equipment.
        /// </summary>
        public bool GetSell(RxItem_InventoryType itemType)
        {
            if(item != null && item.type == itemType)
            {
                return sellItem;
            }
            return false;
        }

        /// <summary>
        /// Signature for the callback SetSell uses to report each change to the sale flag.
        /// </summary>
        public delegate void UpdateItemSellInfoDelegate(InventoryItem item, bool selling);
    }
}
