/*
 * A scroll-view cell that draws one equipment item and handles taps on it. SetItem shows the item
 * and, in sell mode, its sell price. Equipped items show a label instead, and their button is
 * disabled while selling so they cannot be marked. A tap toggles the sale mark in sell mode or
 * opens the item info view otherwise, then always reports the selection to the base cell.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
    public class EquipmentScrollViewCell : ScrollViewContentCell
    {
        [HideInInspector]
        public EquipmentVis equipmentVis;
        public TextMeshProUGUI softCurrencyPriceText;
        public Image checkMarkImage;
        public Text equippedText;

        /// <summary>
        /// The last item given to SetItem; a null item leaves it unchanged.
        /// </summary>
        private Equipment item;
        private Button viewItemButton;
        private bool sellModeActive = false;
        /// <summary>
        /// Not reset by SetItem, so the checkmark keeps the mark last set on this cell.
        /// </summary>
        private bool markedForSale = false;

        protected override void Awake()
        {
            equipmentVis = gameObject.GetComponent<EquipmentVis>();
            viewItemButton = gameObject.GetComponent<Button>();
            
            if (viewItemButton != null)
            {
                viewItemButton.onClick.AddListener(onViewItemClicked);
            }
        }

        public void SetItem(Equipment equipment, bool isSellMode)
        {
            if (equipment != null)
            {
                item = equipment;
                sellModeActive = isSellMode;
            
                bool isEquipped = equipment.equippedHeroID != default(RxGukey);

                if (equipmentVis != null)
                {
                    equipmentVis.setEquipment(equipment);
                }
                
                if(sellModeActive && !isEquipped){    
                    if (softCurrencyPriceText != null)
                    {
                        softCurrencyPriceText.gameObject.SetActive(true);
                        softCurrencyPriceText.text = equipment.GetSellPriceString();
                    }
                }
                else
                {
                    if (softCurrencyPriceText != null)
                    {
                        softCurrencyPriceText.gameObject.SetActive(false);
                    }
                }

                if (checkMarkImage != null)
                {
                    // The checkmark shows only when selling, marked and not equipped.
                    checkMarkImage.gameObject.SetActive(sellModeActive && markedForSale && !isEquipped);
                }

                if(equippedText != null)
                {
                    equippedText.gameObject.SetActive(isEquipped);
                }

                if ( viewItemButton != null )
                {
                    viewItemButton.interactable = true;

                    if ( sellModeActive && isEquipped )
                    {
                        viewItemButton.interactable = false;
                    }
                }
            }
        }

        public Equipment GetItem()
        {
            return item;
        }

        public void SetMarkedForSale(bool marked)
        {
            if (checkMarkImage != null)
            {                
                // A mark sticks only while in sell mode. Without a checkmark image, the flag is
                // not updated at all.
                markedForSale = sellModeActive && marked;
                checkMarkImage.gameObject.SetActive(markedForSale);
            }
        }

        private void onViewItemClicked()
        {
            if (sellModeActive)
            {
                // Toggled here, then SetMarkedForSale recomputes it against sell mode and updates
                // the checkmark.
                markedForSale = !markedForSale;                
                SetMarkedForSale(markedForSale);
            }
            else if (item != null)
            {
                EventManager.fire(new ShowItemInfoViewEvent(false, null, item));
            }

            // Called in every case so the owning view learns of the tap.
            OnContentCellSelected();
        }

    }
}
