/*
 * Runs the bulk sell dialog over the equipment, jewel, artifact and optional crown inventory
 * views. BeginScreen puts each view into sell mode, resets the selection, reads the sell cap and
 * subscribes to click events; EndScreen unsubscribes. Each click toggles an item in one of two
 * lists and keeps sellItemsPrice as a running per-currency total. UpdateFooter turns the count and
 * total into the footer text. The sell button sends the IDs of the unequipped selected items; on
 * success, all lists and view marks are cleared and the views refreshed.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Messages.equipment;

namespace Assets.Scripts.Game.EquipmentManagement
{
    public class EquipmentSellDialogController : ScreenDialogController
    {
        /// <summary>
        /// Equipment and jewels are kept in separate lists, and the cap applies to their combined
        /// count.
        /// </summary>
        private List<Equipment> equipmentMarkedForSale;
        private List<Jewel> jewelsMarkedForSale;
        /// <summary>
        /// A running per-currency total, adjusted on each add or remove rather than recomputed.
        /// </summary>
        private Dictionary<string, int> sellItemsPrice = new Dictionary<string, int>();
        private int maxSellItemsCount;
        /// <summary>
        /// Price text from the latest footer update, reused in the success message after a sale.
        /// </summary>
        private string _lastSellPriceString;

        [RequiredForScreen]
        public InventoryEquipmentScrollView inventoryEquipmentScrollView;

        [RequiredForScreen]
        public InventoryJewelScrollView inventoryJewelScrollView;

        [RequiredForScreen]
        public InventoryArtifactScrollView inventoryArtifactScrollView;

        /// <summary>
        /// Optional crown view. It is not required by the screen, so every use is null-checked.
        /// </summary>
        public InventoryEquipmentScrollView inventoryCrownsScrollView;

        [RequiredForScreen]
        public TextMeshProUGUI sellItemsText;

        [RequiredForScreen]
        public Button sellItemsNowButton;

        [RequiredForScreen]
        public TextMeshProUGUI sellResultFloatyText;

        public override void BeginScreen()
        {
            // Only the equipment view starts visible; the jewel and artifact views start hidden.
            inventoryEquipmentScrollView.gameObject.SetActive(true);
            inventoryJewelScrollView.gameObject.SetActive(false);
            inventoryArtifactScrollView.gameObject.SetActive(false);
            if (inventoryCrownsScrollView != null)
            {
                // The crown view is limited to crown slots once, here; slot buttons do not change
                // it.
                inventoryCrownsScrollView.SetInventorySlotTypeFilter(RxEquipment_SlotType.crown);
            }

            inventoryEquipmentScrollView.SetSellMode(true);
            inventoryJewelScrollView.SetSellMode(true);
            inventoryArtifactScrollView.SetSellMode(true);
            if (inventoryCrownsScrollView != null)
            {
                inventoryCrownsScrollView.SetSellMode(true);
            }

            equipmentMarkedForSale = new List<Equipment>();
            jewelsMarkedForSale = new List<Jewel>();
            sellItemsPrice.Clear();
            // Cap on selected items, read from game definitions with 50 as the fallback.
            maxSellItemsCount = GameDataManager.gameDefs.GetInt("max_sell_count", 50);

            sellResultFloatyText.NullSafeSetActive(false);

            sellItemsText.text = GameDataManager.getLocalizedString("equipment_inventory_sell_some_items");
            sellItemsNowButton.interactable = false;
            sellItemsNowButton.onClick.AddListener(onSellItemsNowButtonClicked);

            // Clicks arrive as events carrying the item and its cell, and EndScreen removes these
            // same handlers.
            EventManager.addListener<SellEquipmentClickEvent>(OnSellEquipmentEvent);
            EventManager.addListener<SellJewelClickEvent>(OnSellJewelEvent);
        }

        public override void EndScreen()
        {
            EventManager.removeListener<SellEquipmentClickEvent>(OnSellEquipmentEvent);
            EventManager.removeListener<SellJewelClickEvent>(OnSellJewelEvent);
        }

        private void OnSellEquipmentEvent(SellEquipmentClickEvent evt)
        {
            // Removing is always allowed, but adding needs room under the cap. Example with a cap
            // of 50 and 50 items selected: a new item is refused, and its cell's mark is cleared
            // so it does not look selected.
            if(equipmentMarkedForSale.Contains(evt.item))
            {
                equipmentMarkedForSale.Remove(evt.item);
                sellItemsPrice.SubtractDictionary(evt.item.getSellPrice());
            }
            else if ( sellItemsCount < maxSellItemsCount )
            {
                equipmentMarkedForSale.Add(evt.item);
                sellItemsPrice.SumDictionary(evt.item.getSellPrice());
            }
            else if (evt.cell != null) {
                evt.cell.SetMarkedForSale(false);
            }

            UpdateFooter();
        }

        private void OnSellJewelEvent(SellJewelClickEvent evt)
        {
            // Same toggle and cap rules as for equipment, using the jewel's price.
            if (jewelsMarkedForSale.Contains(evt.jewel))
            {
                jewelsMarkedForSale.Remove(evt.jewel);
                sellItemsPrice.SubtractDictionary(evt.jewel.getSellPrice());
            }
            else if ( sellItemsCount < maxSellItemsCount )
            {
                jewelsMarkedForSale.Add(evt.jewel);
                sellItemsPrice.SumDictionary(evt.jewel.getSellPrice());
            }
            else if (evt.cell != null) {
                evt.cell.SetMarkedForSale(false);
            }

            UpdateFooter();
        }

        private int sellItemsCount
        {
            // Combined count, used for the cap and the footer.
            get { return equipmentMarkedForSale.Count + jewelsMarkedForSale.Count; }
        }

        private void UpdateFooter()
        {
            // An empty selection shows the prompt text and disables selling.
            if (sellItemsCount == 0)
            {
                sellItemsText.text = GameDataManager.getLocalizedString("equipment_inventory_sell_some_items");
                sellItemsNowButton.interactable = false;
            }
            else
            {
                sellItemsNowButton.interactable = true;
                var sb = new System.Text.StringBuilder();
                // Entries are separated by a space, each with the currency's inline sprite before
                // the amount.
                foreach(var itemPrice in sellItemsPrice)
                {
					if (sb.Length > 0)
                        sb.Append(" ");
                    string spriteString = GameDataManager.currencyData[itemPrice.Key].GetStringWithDefault("inlineSpriteString", string.Empty);

                    sb.Append(GameDataManager.getLocalizedString("inline_sprite",spriteString) + itemPrice.Value);
                }

                _lastSellPriceString = sb.ToString();

                // Chooses the singular or plural text; both receive the count, the cap and the
                // price.
                if (sellItemsCount == 1)
                {
                    sellItemsText.text = GameDataManager.getLocalizedString("equipment_inventory_sell_item_for", sellItemsCount, maxSellItemsCount, _lastSellPriceString);
                }
                else
                {
                    sellItemsText.text = GameDataManager.getLocalizedString("equipment_inventory_sell_items_for", sellItemsCount, maxSellItemsCount, _lastSellPriceString);
                }
            }
        }

        public void OnEquipmentSlotButtonClicked(EquippedItemSlot button)
        {
            SetSelectedSlotType(button.slotType);
        }

        private void SetSelectedSlotType(RxEquipment_SlotType slot)
        {
            // none leaves the current slot filter in place.
            if (slot != RxEquipment_SlotType.none)
            {
                // Only the equipment and artifact views follow the slot; the jewel and crown views
                // keep their own filters.
                inventoryEquipmentScrollView.SetInventorySlotTypeFilter(slot);
                inventoryArtifactScrollView.SetInventorySlotTypeFilter(slot);
            }
        }

        private void onSellItemsNowButtonClicked()
        {
            List<RxGukey> itemIDs = new List<RxGukey>();
			foreach (var equipment in equipmentMarkedForSale)
			{
				// Selected equipment worn by a hero is skipped, as are jewels set in equipment, so
				// only items that are not in use are sent.
				if (equipment.equippedHeroID != default(RxGukey))
                continue;
                
				itemIDs.Add(equipment.uniqueID);
			}

            foreach (var jewel in jewelsMarkedForSale)
            {
                if ( jewel.equippedEquipmentID != default(RxGukey) )
                    continue;

                itemIDs.Add(jewel.uniqueID);
            }

            // If every selected item was skipped, no request is sent and the selection stays.
            if ( itemIDs.Count > 0 )
            {
                CommsManager.Instance.RequestServerResponse(new Messages.item.RxItem_SellItemsRequest() { itemIDs = itemIDs }, new CommsManagerNetMessageResponse<Messages.item.RxItem_SellItemsResponse>((bool success, Messages.item.RxItem_SellItemsResponse response) =>
                {
                    if (success && response.success)
                    {
                        // Clears both the local lists and the views' own mark lists, so neither
                        // side still holds a selection.
                        equipmentMarkedForSale.Clear();
                        jewelsMarkedForSale.Clear();
                        sellItemsPrice.Clear();

                        inventoryEquipmentScrollView.ClearMarkedForSaleList();
                        inventoryJewelScrollView.ClearMarkedForSaleList();
                        inventoryArtifactScrollView.ClearMarkedForSaleList();
                        if (inventoryCrownsScrollView != null)
                        {
                            inventoryCrownsScrollView.ClearMarkedForSaleList();
                        }
                        EventManager.fire(new RefreshEquipmentScreenEvent());

                        sellResultFloatyText.NullSafeSetActive(true);
                        // _lastSellPriceString still holds the total built before the sale,
                        // because UpdateFooter runs only after this line.
                        sellResultFloatyText.text = GameDataManager.getLocalizedString("equipment_inventory_sell_items_price_gained", _lastSellPriceString);

                        inventoryEquipmentScrollView.Refresh();
                        inventoryJewelScrollView.Refresh();
                        inventoryArtifactScrollView.Refresh();
                        if (inventoryCrownsScrollView != null)
                        {
                            inventoryCrownsScrollView.Refresh();
                        }
                        // With nothing selected, this resets the footer to the prompt and disables
                        // the button.
                        UpdateFooter();
                    }
                    else
                    {
                        RxLog.Error("** sell equipment error");
                        // On failure, the selection is kept and an error dialog is shown.
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog("Error selling items", true);
                    }
                }), true, 30f);
            }
        }
    }
}
