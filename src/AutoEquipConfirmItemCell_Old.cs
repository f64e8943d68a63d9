/*
 * Older cell variant built on EquipmentVis. setEquipment shows an item's rarity and its action
 * tabs, and it hides both when there is no item. It also hides the tabs when the item is already
 * on a hero. The cancel, swap and delete buttons each fire AutoEquipActionChangedEvent with the ID
 * of the shown item. The cell keeps no action state of its own, so any listener decides what each
 * event means.
 */
using System;
using UnityEngine;
using Assets.Scripts.Game.EquipmentManagement;
using TMPro;
using UnityEngine.UI;
using Assets.Scripts.Game.Shared;

using Messages.item;


public class AutoEquipConfirmItemCell_Old : EquipmentVis {

    public TextMeshProUGUI rarityText;

    public Button cancelButton;
    public Button swapButton;
    public TextMeshProUGUI swapButtonText;
    public Button deleteButton;

    public TabButtonGroup tabButtons;

    void Start () {
        if (this.cancelButton != null) {
            this.cancelButton.onClick.AddListener(OnCancelButtonClicked);
        }
        if (this.swapButton != null) {
            this.swapButton.onClick.AddListener(OnSwapButtonClicked);
        }
        if (this.deleteButton != null) {
            this.deleteButton.onClick.AddListener(OnDeleteButtonClicked);
        }

        if (this.tabButtons.NonNull()) {
            this.tabButtons.onSelected.AddListener(OnActionButtonSelected);
        }
	}


    public override void setEquipment(Equipment e)
    {
        // The base call runs first so the item is displayed before the rarity and tabs are set.
        base.setEquipment(e);

        if (e == null)
        {
            this.tabButtons.NullSafeSetActive(false);
            this.rarityText.NullSafeSetActive(false);
        }
        else
        {
            // A non-default equippedHeroID marks an item already on a hero, which gets no action
            // tabs.
            if (e.equippedHeroID != default(RxGukey))
            {
                this.tabButtons.NullSafeSetActive(false);
            }
            else
            {
                this.tabButtons.NullSafeSetActive(true);
            }

            this.rarityText.NullSafeSetActive(true);

            if (this.rarityText != null)
            {
                this.rarityText.text = GeneralUtils.convertToString(e.rarity);
            }
        }
    }



    private void OnCancelButtonClicked()
    {
        RxLog.Log("AutoEquipConfirmItemCell.OnCancelButtonClicked");

        // Only the item ID is sent, and the listener works out the slot from that ID.
        EventManager.fire(new AutoEquipActionChangedEvent(_currentEquipment.uniqueID, RxItem_InventoryType.Equipment, AutoEquipActionChangedEvent.Action.Cancel));
    }

    private void OnSwapButtonClicked()
    {
        RxLog.Log("AutoEquipConfirmItemCell.OnSwapButtonClicked");

        EventManager.fire(new AutoEquipActionChangedEvent(_currentEquipment.uniqueID, RxItem_InventoryType.Equipment, AutoEquipActionChangedEvent.Action.Swap));
    }

    private void OnDeleteButtonClicked()
    {
        RxLog.Log("AutoEquipConfirmItemCell.OnDeleteButtonClicked");

        EventManager.fire(new AutoEquipActionChangedEvent(_currentEquipment.uniqueID, RxItem_InventoryType.Equipment, AutoEquipActionChangedEvent.Action.Delete));
    }


    private void OnActionButtonSelected(ITabButton button) {}
}
