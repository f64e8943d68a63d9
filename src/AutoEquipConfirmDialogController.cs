/*
 * Drives a confirmation dialog for a proposed auto-equip set on one character. It shows current
 * and proposed gear side by side and tracks the action chosen for each slot and each jewel, which
 * arrives through AutoEquipActionChangedEvent. BeginScreen must run before SetData, because it
 * fills the slot-to-cell map and the default Cancel action for every slot, which SetData, Refresh
 * and the confirm path then read. Refresh prices the swaps, picks between the confirm button and
 * the store button, and enables confirm only when something would change. Confirming sends one
 * unequip request for swapped gear, sometimes after a destroy prompt, and only on its success
 * sends one equip request with equipment and jewel records.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Tutorial;
using Messages;
using Messages.equipment;
using Messages.hero;
using Messages.item;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AutoEquipConfirmDialogController : ScreenDialogController
{
    /// <summary>
    /// Cells for the gear the character now wears, placed by slot type minus one (see
    /// GetSlotIndexFromType); SetData skips slots whose index falls outside this array.
    /// </summary>
    [RequiredForScreen]
    public AutoEquipConfirmItemCell[] currentEquipment;

    /// <summary>
    /// Cells for the proposed gear, keyed by each cell's own slot field in BeginScreen; two cells
    /// with the same slot would make Dictionary.Add throw there.
    /// </summary>
    [RequiredForScreen]
    public AutoEquipConfirmItemCell[] proposedEquipment;

    [RequiredForScreen]
    public Button confirmButton;

    /// <summary>
    /// Shown in place of confirmButton when the soft currency balance is below the unequip cost;
    /// its click opens the store instead of equipping.
    /// </summary>
    [RequiredForScreen]
    public Button undeadConfirmButton;

    [RequiredForScreen]
    public TextMeshProUGUI priceText;

    /// <summary>
    /// Always receives the same price text as priceText, so both buttons read the same.
    /// </summary>
    [RequiredForScreen]
    public TextMeshProUGUI undeadPriceText;

    private Character _focusedCharacter;

    /// <summary>
    /// Slot to ID of the item currently worn; only slots holding an item get an entry.
    /// </summary>
    private Dictionary<RxEquipment_SlotType, RxGukey> _currentEquipmentIDs;

    /// <summary>
    /// Slot to proposed item ID; if two proposals share a slot, the later one overwrites the
    /// earlier.
    /// </summary>
    private Dictionary<RxEquipment_SlotType, RxGukey> _proposedEquipmentIDs;

    /// <summary>
    /// Holds an action for every slot except none, starting as Cancel; Refresh,
    /// OnConfirmButtonClicked and DoEquip index it without ContainsKey, so BeginScreen must fill it
    /// first.
    /// </summary>
    private Dictionary<RxEquipment_SlotType, AutoEquipActionChangedEvent.Action> _equipmentActions = new Dictionary<RxEquipment_SlotType, AutoEquipActionChangedEvent.Action>();

    /// <summary>
    /// Only jewels named by an event get an entry; a jewel with no entry is treated as not being
    /// equipped.
    /// </summary>
    private Dictionary<RxGukey, AutoEquipActionChangedEvent.Action> _jewelActions = new Dictionary<RxGukey, AutoEquipActionChangedEvent.Action>();

    private Dictionary<RxEquipment_SlotType, AutoEquipConfirmItemCell> _proposedEquipmentMap = new Dictionary<RxEquipment_SlotType, AutoEquipConfirmItemCell>();

    /// <summary>
    /// Jewel ID to its socket and host equipment, filled by SetData; Refresh and DoEquip look up
    /// every jewel marked Equip here, so such jewels must come from the proposal passed to SetData.
    /// </summary>
    private Dictionary<RxGukey, JewelContextInfo> _jewelContextMap = new Dictionary<RxGukey, JewelContextInfo>();

    public override void BeginScreen()
    {
        // Hidden until Refresh decides whether the cost can be paid.
        this.undeadConfirmButton.NullSafeSetActive(false);
        foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType)))
        {
            if (slot != RxEquipment_SlotType.none)
            {
                // Cancel as the default means no slot counts as a change until a cell reports
                // another action.
                this._equipmentActions.Add(slot, AutoEquipActionChangedEvent.Action.Cancel);
            }
        }
        foreach (AutoEquipConfirmItemCell autoEquipConfirmItemCell in this.proposedEquipment)
        {
            this._proposedEquipmentMap.Add(autoEquipConfirmItemCell.slot, autoEquipConfirmItemCell);
            // Proposed cells stay hidden unless SetData receives a proposal for their slot.
            autoEquipConfirmItemCell.NullSafeSetActive(false);
        }
        // Both listeners call Refresh; EndScreen removes them again.
        EventManager.addListener<AutoEquipActionChangedEvent>(OnActionChanged);
        EventManager.addListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
    }

    public override void EndScreen()
    {
        EventManager.removeListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
        EventManager.removeListener<AutoEquipActionChangedEvent>(OnActionChanged);
    }

    /// <summary>
    /// Records the proposal and the worn gear, fills both cell sets, then prices everything through
    /// Refresh. _jewelContextMap is not reset here and Dictionary.Add throws on a repeated jewel
    /// ID, so each jewel may appear only once across calls.
    /// </summary>
    public void SetData(Character character, List<RxEquipment_AutoEquipInfo> proposedEquipmentInfos)
    {
        this._focusedCharacter = character;
        this._proposedEquipmentIDs = new Dictionary<RxEquipment_SlotType, RxGukey>();
        this._currentEquipmentIDs = new Dictionary<RxEquipment_SlotType, RxGukey>();
        foreach (RxEquipment_AutoEquipInfo proposedEquipmentInfo in proposedEquipmentInfos)
        {
            RxGukey equipmentID = proposedEquipmentInfo.equipmentID;
            Equipment equipmentByID = ClientAccountData.LocalPlayer.getEquipmentByID(equipmentID);
            List<Jewel> list = new List<Jewel>();
            // Keeps socket positions: an empty socket becomes null, so index i in the list matches
            // socket i. For example, jewelIDs [A, empty, B] give the list [A, null, B] and
            // contexts A at 0 and B at 2.
            for (int i = 0; i < proposedEquipmentInfo.jewelIDs.Count; i++)
            {
                RxGukey jewelID = proposedEquipmentInfo.jewelIDs[i];
                // A null ID and the default ID both count as an empty socket.
                if (jewelID.NonNull() && jewelID != default(RxGukey))
                {
                    Jewel jewelByID = ClientAccountData.LocalPlayer.getJewelByID(jewelID);
                    list.Add(jewelByID);
                    JewelContextInfo jewelContext = new JewelContextInfo(i, equipmentID, equipmentByID.slot);
                    this._jewelContextMap.Add(jewelID, jewelContext);
                }
                else
                {
                    list.Add(null);
                }
            }
            // Keyed by the slot read from the looked-up equipment, not from the proposal info.
            this._proposedEquipmentIDs[equipmentByID.slot] = equipmentByID.uniqueID;
            // A slot with no proposed cell is still recorded in _proposedEquipmentIDs and takes
            // part in equipping, but is not shown.
            if (this._proposedEquipmentMap.ContainsKey(equipmentByID.slot))
            {
                AutoEquipConfirmItemCell autoEquipConfirmItemCell = this._proposedEquipmentMap[equipmentByID.slot];
                autoEquipConfirmItemCell.SetData(equipmentByID, list, this._focusedCharacter);
                autoEquipConfirmItemCell.NullSafeSetActive(true);
            }
        }
        foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType)))
        {
            if (slot != RxEquipment_SlotType.none)
            {
                // An empty slot gives no ID entry, but its cell still gets the null item, so the
                // cell shows the slot as empty.
                Equipment equipmentInSlot = this._focusedCharacter.getEquipmentInSlot(slot);
                if (equipmentInSlot.NonNull())
                {
                    this._currentEquipmentIDs[equipmentInSlot.slot] = equipmentInSlot.uniqueID;
                }
                // For example, slot value 3 maps to cell index 2.
                int slotIndexFromType = this.GetSlotIndexFromType(slot);
                if (0 <= slotIndexFromType && slotIndexFromType < this.currentEquipment.Length)
                {
                    // Current gear is shown without a jewel list.
                    this.currentEquipment[slotIndexFromType].SetData(equipmentInSlot, null, this._focusedCharacter);
                }
            }
        }
        // The first Refresh sets the price text, button choice and confirm state.
        this.Refresh();
    }

    /// <summary>
    /// Recomputes the unequip cost, the affordability buttons and whether confirm is enabled. It is
    /// called after SetData, after each action change and after each currency update.
    /// </summary>
    public void Refresh()
    {
        long unequipCost = 0L;
        // Only slots with worn gear are walked, so a Swap on an empty slot adds no cost.
        foreach (KeyValuePair<RxEquipment_SlotType, RxGukey> currentEquipmentPair in this._currentEquipmentIDs)
        {
            RxEquipment_SlotType slot = currentEquipmentPair.Key;
            RxGukey equipmentID = currentEquipmentPair.Value;
            Equipment equipmentByID = ClientAccountData.LocalPlayer.getEquipmentByID(equipmentID);
            // Only Swap costs currency, since only swapped gear is unequipped; for example two
            // swapped items costing 50 and 120 make unequipCost 170.
            if (this._equipmentActions[slot] == AutoEquipActionChangedEvent.Action.Swap)
            {
                unequipCost += GameDataManager.getUnequipCostForEquipment(equipmentByID.stars, equipmentByID.level, equipmentByID.IsCrown());
            }
        }
        string iconString = GameDataManager.currencyData["soft_currency"].GetStringWithDefault("iconString");
        // Uses the plain label when the cost is zero and the costed label, filled with the
        // currency icon and amount, otherwise.
        string text = GameDataManager.getLocalizedString((unequipCost <= 0) ? "equipment_inventory_auto_equip" : "equipment_inventory_auto_equip_with_cost", GameDataManager.getLocalizedString(iconString), unequipCost);
        if (this.priceText.NonNull())
        {
            this.priceText.text = text;
        }
        if (this.undeadPriceText.NonNull())
        {
            this.undeadPriceText.text = text;
        }
        long currency = ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency");
        // For example, a balance of 100 against a cost of 170 hides confirm and shows the store
        // button. A cost of 0 is affordable whenever the balance is not negative.
        bool canAfford = currency >= unequipCost;
        this.confirmButton.NullSafeSetActive(canAfford);
        this.undeadConfirmButton.NullSafeSetActive(!canAfford);
        // Counts every slot whose action is anything other than Cancel.
        int changeCount = 0;
        foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType)))
        {
            if (slot != RxEquipment_SlotType.none)
            {
                switch (this._equipmentActions[slot])
                {
                    case AutoEquipActionChangedEvent.Action.Swap:
                    case AutoEquipActionChangedEvent.Action.Delete:
                    case AutoEquipActionChangedEvent.Action.Equip:
                        changeCount++;
                        break;
                    case AutoEquipActionChangedEvent.Action.Cancel:
                        break;
                }
            }
        }
        foreach (KeyValuePair<RxGukey, AutoEquipActionChangedEvent.Action> jewelAction in this._jewelActions)
        {
            if (jewelAction.Value == AutoEquipActionChangedEvent.Action.Equip)
            {
                RxGukey jewelID = jewelAction.Key;
                JewelContextInfo jewelContextInfo = this._jewelContextMap[jewelID];
                RxEquipment_SlotType equipmentSlotType = jewelContextInfo.GetEquipmentSlotType();
                AutoEquipActionChangedEvent.Action action = this._equipmentActions[equipmentSlotType];
                // A jewel counts only if its host item stays worn (the proposed ID equals the
                // current one) or its host slot is set to Delete, Equip or Swap; with Cancel on a
                // slot whose proposed item differs, the host is not equipped, so the jewel is
                // ignored.
                if ((this._proposedEquipmentIDs.ContainsKey(equipmentSlotType) && this._currentEquipmentIDs.ContainsKey(equipmentSlotType) && this._proposedEquipmentIDs[equipmentSlotType] == this._currentEquipmentIDs[equipmentSlotType]) || action == AutoEquipActionChangedEvent.Action.Delete || action == AutoEquipActionChangedEvent.Action.Equip || action == AutoEquipActionChangedEvent.Action.Swap)
                {
                    changeCount++;
                }
            }
        }
        // Confirm is enabled only when at least one slot or jewel would change; when the cost
        // cannot be paid it is hidden anyway.
        this.confirmButton.interactable = (changeCount > 0);
    }

    /// <summary>
    /// Turns a slot enum value into a cell index by subtracting one, so value 1 gives index 0.
    /// </summary>
    private int GetSlotIndexFromType(RxEquipment_SlotType slot)
    {
        return (int)slot - 1;
    }

    /// <summary>
    /// Inverse of GetSlotIndexFromType: index 0 gives slot value 1.
    /// </summary>
    private RxEquipment_SlotType GetSlotTypeFromIndex(int slotIndex)
    {
        return (RxEquipment_SlotType)(1 + slotIndex);
    }

    /// <summary>
    /// Equipment actions are stored under the slot of the looked-up item, and jewel actions under
    /// the jewel ID; other item types change nothing, but Refresh still runs.
    /// </summary>
    private void OnActionChanged(AutoEquipActionChangedEvent actionChangedEvent)
    {
        switch (actionChangedEvent.GetItemType())
        {
            case RxItem_InventoryType.Equipment:
                {
                    Equipment equipmentByID = ClientAccountData.LocalPlayer.getEquipmentByID(actionChangedEvent.GetItemID());
                    this._equipmentActions[equipmentByID.slot] = actionChangedEvent.GetAction();
                    break;
                }
            case RxItem_InventoryType.Jewel:
                this._jewelActions[actionChangedEvent.GetItemID()] = actionChangedEvent.GetAction();
                break;
        }
        this.Refresh();
    }

    /// <summary>
    /// Works out the cost and any deletions again from the current actions rather than reusing
    /// Refresh's values. It then unequips, prompts, or goes straight to DoEquip.
    /// </summary>
    public void OnConfirmButtonClicked()
    {
        List<RxGukey> unequipEquipmentIds = new List<RxGukey>();
        long unequipCost = 0L;
        bool hasDeletion = false;
        foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType)))
        {
            if (slot != RxEquipment_SlotType.none)
            {
                int slotIndexFromType = this.GetSlotIndexFromType(slot);
                RxLog.Log("  " + slotIndexFromType + "  " + slot.ToString() + "  " + this._equipmentActions[slot].ToString(), RxLog.ReportingMethod.LocalOnly, true, null);
                // Swap queues the worn item for unequipping and adds its unequip cost; Delete only
                // raises the flag that leads to the destroy prompt.
                if (this._equipmentActions[slot] == AutoEquipActionChangedEvent.Action.Swap)
                {
                    RxGukey swappedEquipmentID = this._currentEquipmentIDs[slot];
                    unequipEquipmentIds.Add(swappedEquipmentID);
                    Equipment equipmentByID = ClientAccountData.LocalPlayer.getEquipmentByID(swappedEquipmentID);
                    unequipCost += GameDataManager.getUnequipCostForEquipment(equipmentByID.stars, equipmentByID.level, equipmentByID.IsCrown());
                }
                else if (this._equipmentActions[slot] == AutoEquipActionChangedEvent.Action.Delete)
                {
                    hasDeletion = true;
                }
            }
        }
        long currency = ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency");
        // When the cost cannot be paid, the click only logs, and neither request is sent.
        if (unequipCost > currency)
        {
            RxLog.Log("can not afford to unequip, need " + unequipCost + " have " + currency, RxLog.ReportingMethod.LocalOnly, true, null);
        }
        else if (!hasDeletion)
        {
            // Unequipping goes first; DoEquip then runs only from the success callback of that
            // request.
            if (unequipEquipmentIds.Count > 0)
            {
                RxHero_UnequipEquipmentMultiRequest request = new RxHero_UnequipEquipmentMultiRequest();
                request.heroId = this._focusedCharacter.uniqueID;
                request.equipmentIds = unequipEquipmentIds;
                this.SendServerUnequipEquipmentMultiRequest(request);
            }
            else
            {
                this.DoEquip();
            }
        }
        else
        {
            // Any Delete opens a destroy confirmation first. Its confirm listener repeats the same
            // unequip-or-equip branch, and cancelling sends nothing.
            BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_auto_equip_destroy_title", "equipment_inventory_auto_equip_destroy_message", delegate (BasicDialogController dialog)
            {
                dialog.onDialogConfirmed.AddListener((ScreenDialogController sdc) => {
                    if (unequipEquipmentIds.Count > 0)
                    {
                        RxHero_UnequipEquipmentMultiRequest request = new RxHero_UnequipEquipmentMultiRequest();
                        request.heroId = this._focusedCharacter.uniqueID;
                        request.equipmentIds = unequipEquipmentIds;
                        this.SendServerUnequipEquipmentMultiRequest(request);
                    }
                    else
                    {
                        this.DoEquip();
                    }
                });
            }, true, "equipment_inventory_auto_equip_destroy_confirm_button", "equipment_inventory_auto_equip_destroy_cancel_button", true, false, false);
        }
    }

    /// <summary>
    /// Sends the unequip request with a 10-second wait. Success continues to DoEquip, while a
    /// failure or a timeout shows a dialog and stops, so no equip request follows.
    /// </summary>
    private void SendServerUnequipEquipmentMultiRequest(RxHero_UnequipEquipmentMultiRequest request)
    {
        CommsManager.Instance.RequestServerResponse<RxHero_UnequipEquipmentMultiResponse>(request, delegate (bool receivedResponse, RxHero_UnequipEquipmentMultiResponse response)
        {
            if (receivedResponse)
            {
                if (response.success)
                {
                    RxLog.Log("unequip success", RxLog.ReportingMethod.LocalOnly, true, null);
                    this.DoEquip();
                }
                else
                {
                    RxLog.Log("unequip failure", RxLog.ReportingMethod.LocalOnly, true, null);
                    BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_auto_equip_failure_title", "equipment_inventory_auto_equip_failure_message", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                }
            }
            else
            {
                RxLog.Log("unequip timeout", RxLog.ReportingMethod.LocalOnly, true, null);
                BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
            }
        }, true, 10f);
    }

    /// <summary>
    /// Opens the store for soft currency; when a purchase updates the balance,
    /// OnAccountCurrencyUpdated reruns Refresh, which can bring the confirm button back.
    /// </summary>
    public void OnUndeadConfirmButtonClicked()
    {
        StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", "soft_currency", null, null);
    }

    /// <summary>
    /// Builds one equip request from the slot actions and the jewel actions and sends it. Success
    /// refreshes the equipment screen and closes this dialog; failure or timeout shows an error and
    /// leaves the dialog open.
    /// </summary>
    private void DoEquip()
    {
        RxLog.Log("jewel actions", RxLog.ReportingMethod.LocalOnly, true, null);
        foreach (KeyValuePair<RxGukey, AutoEquipActionChangedEvent.Action> jewelAction in this._jewelActions)
        {
            RxLog.Log("jewel " + jewelAction.Key.ToString() + "  " + jewelAction.Value.ToString(), RxLog.ReportingMethod.LocalOnly, true, null);
        }
        List<RxHero_EquipEquipmentRecord> equipRecords = new List<RxHero_EquipEquipmentRecord>();
        RxLog.Log("equipment actions", RxLog.ReportingMethod.LocalOnly, true, null);
        foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType)))
        {
            if (slot != RxEquipment_SlotType.none)
            {
                int slotIndexFromType = this.GetSlotIndexFromType(slot);
                RxLog.Log("  " + slotIndexFromType + "  " + slot.ToString() + "  " + this._equipmentActions[slot].ToString(), RxLog.ReportingMethod.LocalOnly, true, null);
                // A slot gets a record when its action is not Cancel and its proposed item differs
                // from the worn one, or either side is missing. For example, a Swap where the
                // proposed ID equals the worn ID sends nothing.
                if (this._equipmentActions[slot] != AutoEquipActionChangedEvent.Action.Cancel && (!this._proposedEquipmentIDs.ContainsKey(slot) || !this._currentEquipmentIDs.ContainsKey(slot) || this._proposedEquipmentIDs[slot] != this._currentEquipmentIDs[slot]))
                {
                    RxHero_EquipEquipmentRecord equipRecord = new RxHero_EquipEquipmentRecord();
                    // Reads the proposed ID without ContainsKey, so a non-Cancel slot must have a
                    // proposal from SetData.
                    equipRecord.equipmentId = this._proposedEquipmentIDs[slot];
                    equipRecord.slot = slot;
                    // destroyConfirmed is true only for Delete, which the user has already
                    // confirmed in the destroy prompt.
                    equipRecord.destroyConfirmed = (this._equipmentActions[slot] == AutoEquipActionChangedEvent.Action.Delete);
                    equipRecords.Add(equipRecord);
                }
            }
        }
        List<RxHero_EquipJewelRecord> jewelRecords = new List<RxHero_EquipJewelRecord>();
        foreach (KeyValuePair<RxGukey, AutoEquipActionChangedEvent.Action> jewelAction in this._jewelActions)
        {
            if (jewelAction.Value == AutoEquipActionChangedEvent.Action.Equip)
            {
                RxGukey jewelID = jewelAction.Key;
                JewelContextInfo jewelContextInfo = this._jewelContextMap[jewelID];
                RxEquipment_SlotType equipmentSlotType = jewelContextInfo.GetEquipmentSlotType();
                AutoEquipActionChangedEvent.Action action = this._equipmentActions[equipmentSlotType];
                // Same jewel rule as in Refresh, so the jewels counted there are the jewels sent
                // here.
                if ((this._proposedEquipmentIDs.ContainsKey(equipmentSlotType) && this._currentEquipmentIDs.ContainsKey(equipmentSlotType) && this._proposedEquipmentIDs[equipmentSlotType] == this._currentEquipmentIDs[equipmentSlotType]) || action == AutoEquipActionChangedEvent.Action.Delete || action == AutoEquipActionChangedEvent.Action.Equip || action == AutoEquipActionChangedEvent.Action.Swap)
                {
                    RxHero_EquipJewelRecord jewelRecord = new RxHero_EquipJewelRecord();
                    jewelRecord.jewelID = jewelID;
                    jewelRecord.equipmentID = jewelContextInfo.GetEquipmentID();
                    // The socket index is the jewel's position in the proposal's jewelIDs list,
                    // recorded by SetData.
                    jewelRecord.slot = jewelContextInfo.GetJewelSlotIndex();
                    jewelRecords.Add(jewelRecord);
                }
            }
        }
        // With no records at all, nothing is sent and the dialog stays open.
        if (equipRecords.Count > 0 || jewelRecords.Count > 0)
        {
            RxHero_EquipEquipmentMultiRequest request = new RxHero_EquipEquipmentMultiRequest();
            request.heroId = this._focusedCharacter.uniqueID;
            request.equipRecords = equipRecords;
            request.jewelRecords = jewelRecords;
            CommsManager.Instance.RequestServerResponse<RxHero_EquipEquipmentMultiResponse>(request, delegate (bool receivedResponse, RxHero_EquipEquipmentMultiResponse response)
            {
                if (receivedResponse)
                {
                    if (response.success)
                    {
                        RxLog.Log("equip success", RxLog.ReportingMethod.LocalOnly, true, null);
                        // The refresh event fires before this dialog is popped, and only then does
                        // the success dialog appear and the tutorial equip count advance.
                        EventManager.fire(new RefreshEquipmentScreenEvent());
                        Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.PopDialog();
                        BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_auto_equip_success_title", "equipment_inventory_auto_equip_success_message", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                        TutorialManager.Instance.CountItemEquips();
                    }
                    else
                    {
                        RxLog.Log("equip failure", RxLog.ReportingMethod.LocalOnly, true, null);
                        BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_auto_equip_failure_title", "equipment_inventory_auto_equip_failure_message", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                    }
                }
                else
                {
                    RxLog.Log("equip timeout", RxLog.ReportingMethod.LocalOnly, true, null);
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
                }
            }, true, 10f);
        }
    }

    /// <summary>
    /// A balance change can switch between the confirm button and the store button.
    /// </summary>
    private void OnAccountCurrencyUpdated(AccountCurrencyData.Updated updatedEvent)
    {
        this.Refresh();
    }

    /// <summary>
    /// Fixed at construction: where a proposed jewel goes, given as its socket index, its host
    /// equipment ID and that equipment's slot, which links jewel actions back to slot actions.
    /// </summary>
    private class JewelContextInfo
    {
        private int _jewelSlotIndex;

        private RxGukey _equipmentID;

        private RxEquipment_SlotType _equipmentSlotType;

        public JewelContextInfo(int slotIndex, RxGukey equipmentID, RxEquipment_SlotType equipmentSlotType)
        {
            this._jewelSlotIndex = slotIndex;
            this._equipmentID = equipmentID;
            this._equipmentSlotType = equipmentSlotType;
        }

        public int GetJewelSlotIndex()
        {
            return this._jewelSlotIndex;
        }

        public RxGukey GetEquipmentID()
        {
            return this._equipmentID;
        }

        public RxEquipment_SlotType GetEquipmentSlotType()
        {
            return this._equipmentSlotType;
        }
    }
}
