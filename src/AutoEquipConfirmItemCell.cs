/*
 * Shows one proposed item in the auto-equip dialog with its jewels, rarity and a set of action
 * toggles. SetData chooses which toggles appear and the starting action. An item already on a hero
 * gets only the equipped label and Cancel. A slot the character already fills gets Swap and
 * Delete, starting on Delete, and an empty slot gets Equip. Every action change goes through
 * SetAction, which stores it and fires AutoEquipActionChangedEvent with the proposed item's ID.
 * RefreshAction then sets the toggles to match, and the listener flags stop the toggle callbacks
 * this raises from firing a second action.
 */
using System;
using UnityEngine;
using Assets.Scripts.Game.EquipmentManagement;
using TMPro;
using Assets.Scripts.Game.Shared;
using Messages.equipment;
using System.Collections.Generic;
using UnityEngine.UI;

using Messages.hero;
using Messages.item;


public class AutoEquipConfirmItemCell : MonoBehaviour {

    public RxEquipment_SlotType slot;
    public EquipmentVis equipmentVis;

    public TextMeshProUGUI rarityText;
    public TextMeshProUGUI equippedText;

    public Toggle swapButton;
    public TextMeshProUGUI swapButtonText;
    public Toggle deleteButton;
    public Toggle equipButton;

    public TabButtonGroup tabButtons;

    /// <summary>
    /// These cells are filled by position from the proposed jewel list.
    /// </summary>
    public List<AutoEquipConfirmJewelItemCell> jewels;

    private Character _character;
    /// <summary>
    /// Holds the current choice. RefreshAction mirrors it onto the toggles.
    /// </summary>
    private AutoEquipActionChangedEvent.Action _action;
    /// <summary>
    /// Setting a Toggle's isOn raises onValueChanged, so a RefreshAction run inside a click handler
    /// would call the handlers again. These flags make those nested calls return early.
    /// </summary>
    private bool _inSwapClickedListener;
    private bool _inDeleteClickedListener;
    private bool _inEquipClickedListener;


    void Start () {
        // Each toggle is optional, so a prefab lacking one still works.
        if (this.swapButton != null) {
            this.swapButton.onValueChanged.AddListener(OnSwapButtonClicked);
        }
        if (this.deleteButton != null) {
            this.deleteButton.onValueChanged.AddListener(OnDeleteButtonClicked);
        }
        if (this.equipButton != null) {
            this.equipButton.onValueChanged.AddListener(OnEquipButtonClicked);
        }

        if (this.tabButtons.NonNull()) {
            this.tabButtons.onSelected.AddListener(OnActionButtonSelected);
        }
	}




    public void SetData(Equipment equipment, List<Jewel> proposedJewels, Character character)
    {
        _character = character;

        if (equipmentVis.NonNull()) {
            equipmentVis.setEquipment(equipment);
        }

        // With no item, only the tabs and rarity are hidden here, and no action is set or fired.
        // Refresh then hides the toggles and the equipped label.
        if (equipment == null)
        {
            this.tabButtons.NullSafeSetActive(false);
            this.rarityText.NullSafeSetActive(false);
        }
        else
        {
            // All jewel cells are hidden first, so cells beyond the proposed count stay hidden.
            // For example, with three cells and one jewel, cells 1 and 2 stay hidden.
            foreach (AutoEquipConfirmJewelItemCell cell in jewels) {
                cell.NullSafeSetActive(false);
            }

            // A non-default equippedHeroID means the item is already on a hero. Only the equipped
            // label shows, and the action is fixed at Cancel.
            if (equipment.equippedHeroID != default(RxGukey))
            {
                this.tabButtons.NullSafeSetActive(false);
                this.equippedText.NullSafeSetActive(true);
                this.swapButton.NullSafeSetActive(false);
                this.deleteButton.NullSafeSetActive(false);
                this.equipButton.NullSafeSetActive(false);

                SetAction(AutoEquipActionChangedEvent.Action.Cancel);
            }
            else
            {
                this.tabButtons.NullSafeSetActive(true);
                this.equippedText.NullSafeSetActive(false);

                RxEquipment_SlotType slot = equipment.slot;
                Equipment currentEquipment = _character.getEquipmentInSlot(slot);

                // The toggles offered depend on what the character wears in the item's own slot.
                if (currentEquipment.NonNull())
                {
                    this.swapButton.NullSafeSetActive(true);
                    this.deleteButton.NullSafeSetActive(true);
                    this.equipButton.NullSafeSetActive(false);

                    SetAction(AutoEquipActionChangedEvent.Action.Delete);
                }
                else
                {
                    this.swapButton.NullSafeSetActive(false);
                    this.deleteButton.NullSafeSetActive(false);
                    this.equipButton.NullSafeSetActive(true);

                    SetAction(AutoEquipActionChangedEvent.Action.Equip);
                }
            }


            if (proposedJewels.NonNull()) {
                // Both counts bound the loop, so jewels beyond the cell count are dropped. A null
                // jewel hides its cell, but SetData is still called on that cell.
                for (int i = 0; i < proposedJewels.Count; i++) {
                    if (i < jewels.Count) {
                        AutoEquipConfirmJewelItemCell cell = jewels[i];

                        Jewel jewel = proposedJewels[i];
                        cell.NullSafeSetActive(jewel.NonNull());

                        cell.SetData(i, jewel, equipment, _character);
                    }
                }
            }


            this.rarityText.NullSafeSetActive(true);
            if (this.rarityText != null)
            {
                this.rarityText.text = GeneralUtils.convertToString(equipment.rarity);
            }
        }

        Refresh();
    }


    private void Refresh()
    {
        // The item is read back from equipmentVis, so this relies on SetData having set it first.
        Equipment proposedEquipment = equipmentVis.GetEquipment();

        if (proposedEquipment.NonNull())
        {
            RxEquipment_SlotType slot = proposedEquipment.slot;
            Equipment currentEquipment = _character.getEquipmentInSlot(slot);

            if (currentEquipment.NonNull())
            {

                // The swap label shows the cost of unequipping the item worn now, the same cost
                // the dialog sums for Swap slots.
                long cost = GameDataManager.getUnequipCostForEquipment(currentEquipment.stars, currentEquipment.level, currentEquipment.IsCrown());

                string currencyKey = "soft_currency";
                string iconStringKey = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");

                if (this.swapButtonText.NonNull()) {
                    this.swapButtonText.text = GameDataManager.getLocalizedString("equipment_inventory_auto_equip_swap_with_cost", GameDataManager.getLocalizedString(iconStringKey), cost);
                }
            }
        }
        else
        {
            // With no proposed item, every toggle and the equipped label are hidden whatever the
            // action is.
            this.swapButton.NullSafeSetActive(false);
            this.deleteButton.NullSafeSetActive(false);
            this.equipButton.NullSafeSetActive(false);
            this.equippedText.NullSafeSetActive(false);
        }


        RefreshAction();
    }


    private void SetAction(AutoEquipActionChangedEvent.Action action)
    {
        _action = action;

        // This needs equipmentVis to hold an item, because uniqueID is read from it. SetData calls
        // this only in its non-null branch.
        EventManager.fire(new AutoEquipActionChangedEvent(equipmentVis.GetEquipment().uniqueID, RxItem_InventoryType.Equipment, _action));
    }


    private void RefreshAction()
    {
        // Cancel and Unknown turn every toggle off. Delete, Equip and Swap turn on their own
        // toggle and turn off the others. Each assignment runs only when the state differs, which
        // keeps the onValueChanged callbacks it raises to a minimum.
        switch(_action)
        {
            case AutoEquipActionChangedEvent.Action.Cancel:
                if (this.swapButton.NonNull() && this.swapButton.isOn) {
                    this.swapButton.isOn = false;
                }

                if (this.deleteButton.NonNull() && this.deleteButton.isOn) {
                    this.deleteButton.isOn = false;
                }

                if (this.equipButton.NonNull() && this.equipButton.isOn) {
                    this.equipButton.isOn = false;
                }

                break;

            case AutoEquipActionChangedEvent.Action.Delete:
                if (this.swapButton.NonNull() && this.swapButton.isOn) {
                    this.swapButton.isOn = false;
                }

                if (this.deleteButton.NonNull() && !this.deleteButton.isOn) {
                    this.deleteButton.isOn = true;
                }

                if (this.equipButton.NonNull() && this.equipButton.isOn) {
                    this.equipButton.isOn = false;
                }

                break;

            case AutoEquipActionChangedEvent.Action.Equip:
                if (this.swapButton.NonNull() && this.swapButton.isOn) {
                    this.swapButton.isOn = false;
                }

                if (this.deleteButton.NonNull() && this.deleteButton.isOn) {
                    this.deleteButton.isOn = false;
                }

                if (this.equipButton.NonNull() && !this.equipButton.isOn) {
                    this.equipButton.isOn = true;
                }

                break;

            case AutoEquipActionChangedEvent.Action.Swap:
                if (this.swapButton.NonNull() && !this.swapButton.isOn) {
                    this.swapButton.isOn = true;
                }

                if (this.deleteButton.NonNull() && this.deleteButton.isOn) {
                    this.deleteButton.isOn = false;
                }

                if (this.equipButton.NonNull() && this.equipButton.isOn) {
                    this.equipButton.isOn = false;
                }

                break;

            case AutoEquipActionChangedEvent.Action.Unknown:
                if (this.swapButton.NonNull() && this.swapButton.isOn) {
                    this.swapButton.isOn = false;
                }

                if (this.deleteButton.NonNull() && this.deleteButton.isOn) {
                    this.deleteButton.isOn = false;
                }

                if (this.equipButton.NonNull() && this.equipButton.isOn) {
                    this.equipButton.isOn = false;
                }

                break;

            // Any other value is reported locally and remotely, and the toggles are left as they
            // are.
            default:
                var data = new Dictionary<string, string>();
                data["action"] = _action.ToString();
                RxLog.Error("invalid auto equip action", RxLog.ReportingMethod.LocalAndRemote, true, data);

                break;
        }
    }

    private void OnSwapButtonClicked(bool on)
    {
        RxLog.Log("AutoEquipConfirm2ItemCell.OnSwapButtonClicked");


        // For example, when Delete is clicked while Swap is on, this handler sets its flag and
        // sets Delete. RefreshAction then turns Swap off, which calls OnSwapButtonClicked(false).
        // That call returns here, so no Cancel is fired.
        if (InListener()) {
            RxLog.Log("already handling click");

            return;

        } else {
            _inSwapClickedListener = true;

            // Turning a toggle off means no action for the slot, so Cancel is sent.
            if (on) {
                SetAction(AutoEquipActionChangedEvent.Action.Swap);
            } else {
                SetAction(AutoEquipActionChangedEvent.Action.Cancel);
            }

            RefreshAction();

            _inSwapClickedListener = false;
        }
    }

    private void OnDeleteButtonClicked(bool on)
    {
        RxLog.Log("AutoEquipConfirm2ItemCell.OnDeleteButtonClicked");

        if (InListener()) {
            RxLog.Log("already handling click");

            return;

        } else {
            _inDeleteClickedListener = true;

            if (on) {
                SetAction(AutoEquipActionChangedEvent.Action.Delete);
            } else {
                SetAction(AutoEquipActionChangedEvent.Action.Cancel);
            }

            RefreshAction();

            _inDeleteClickedListener = false;
        }
    }

    private void OnEquipButtonClicked(bool on)
    {
        RxLog.Log("AutoEquipConfirm2ItemCell.OnEquipButtonClicked");


        if (InListener()) {
            RxLog.Log("already handling click");

            return;

        } else {
            _inEquipClickedListener = true;

            if (on) {
                SetAction(AutoEquipActionChangedEvent.Action.Equip);
            } else {
                SetAction(AutoEquipActionChangedEvent.Action.Cancel);
            }

            RefreshAction();

            _inEquipClickedListener = false;
        }
    }


    private bool InListener() {
        return _inSwapClickedListener || _inDeleteClickedListener || _inEquipClickedListener;
    }


    /// <summary>
    /// Registered in Start, but selecting a tab does nothing.
    /// </summary>
    private void OnActionButtonSelected(ITabButton button) {}
}
