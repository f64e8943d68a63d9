/*
 * Shows an auto-equip proposal as two rows of cells, the proposed items and the items the
 * character wears now, and tracks one chosen action for each equipment slot. BeginScreen must fill
 * _actions before SetData or any action event arrives, because Refresh and the confirm path look
 * up every slot in it. Each AutoEquipActionChangedEvent updates one slot's action and recomputes
 * the swap cost shown in priceText. On confirm, the Swap slots are first checked against the
 * soft-currency balance and unequipped in one server request. Only after that succeeds does
 * DoEquip send one equip request for the remaining proposed items, and its success refreshes the
 * equipment screen and closes the dialog.
 */
using System;
using System.Collections.Generic;
using Messages.equipment;
using Messages.hero;
using TMPro;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;

using Engine.Network;
using Messages.item;


public class AutoEquipConfirmDialogController_Old : ScreenDialogController {

	/// <summary>
	/// Cells for the items worn now. A slot's cell sits at the slot's value minus one, as
	/// GetSlotIndex computes.
	/// </summary>
	[RequiredForScreen]
	public AutoEquipConfirmItemCell_Old[] currentEquipment;
	[RequiredForScreen]
	public AutoEquipConfirmItemCell_Old[] proposedEquipment;

	private Character _focusedCharacter;

	/// <summary>
	/// Holds the chosen action for every slot except none. Swap adds that slot's unequip cost and
	/// unequips the worn item, Cancel skips the slot in DoEquip, and Delete sets destroyConfirmed
	/// on the slot's equip record.
	/// </summary>
	private Dictionary<RxEquipment_SlotType, AutoEquipActionChangedEvent.Action> _actions = new Dictionary<RxEquipment_SlotType, AutoEquipActionChangedEvent.Action>();

	/// <summary>
	/// Holds the ID of the item worn in each slot when SetData ran. Slots with nothing worn have no
	/// entry, so they add no swap cost.
	/// </summary>
	private Dictionary<RxEquipment_SlotType, RxGukey> _currentEquipmentIDs;
	/// <summary>
	/// Holds the ID of the proposed item for each slot. If two proposals share a slot, the later
	/// one overwrites the earlier.
	/// </summary>
	private Dictionary<RxEquipment_SlotType, RxGukey> _proposedEquipmentIDs;


	[RequiredForScreen]
	public Button confirmButton;

    [RequiredForScreen]
    public TextMeshProUGUI priceText;


    public override void BeginScreen ()
	{
		// Every real slot starts as Delete, so a slot with no event keeps Delete through confirm.
		foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType))) {
			if (slot != RxEquipment_SlotType.none) {
				_actions.Add(slot, AutoEquipActionChangedEvent.Action.Delete);
			}
		}

		EventManager.addListener<AutoEquipActionChangedEvent>(OnActionChanged);
	}


	public override void EndScreen ()
	{
		EventManager.removeListener<AutoEquipActionChangedEvent>(OnActionChanged);
	}


    public void SetData(Character character, List<RxGukey> proposedEquipmentIDs)
    {
		_focusedCharacter = character;
		_proposedEquipmentIDs = new Dictionary<RxEquipment_SlotType, RxGukey>();
        _currentEquipmentIDs = new Dictionary<RxEquipment_SlotType, RxGukey>();

        foreach (RxGukey proposedEquipmentID in proposedEquipmentIDs) {
			// Each proposed ID is resolved against the local player's inventory to learn its slot,
			// since the list itself carries only IDs.
			Equipment proposedEquipment = ClientAccountData.LocalPlayer.getEquipmentByID(proposedEquipmentID);
			RxLog.Log(proposedEquipment.uniqueID + "  " + proposedEquipment.equipmentKey + "  " + proposedEquipment.slot.ToString() + "  " + proposedEquipment.setType.ToString() + "  stars " + proposedEquipment.stars + "  rarity " + proposedEquipment.rarity.ToString() + "  level " + proposedEquipment.level);

			_proposedEquipmentIDs[proposedEquipment.slot] = proposedEquipment.uniqueID;

			int slotIndex = GetSlotIndex(proposedEquipment.slot);
			RxLog.Log(proposedEquipment.slot.ToString() + "  " + slotIndex);

			// The cell is skipped if its index is past the array, but the ID is still recorded
			// above and DoEquip still equips it.
			if (slotIndex < this.proposedEquipment.Length) {
				this.proposedEquipment[slotIndex].setEquipment(proposedEquipment);
			}
		}

		// Every real slot's current cell is set, even when nothing is worn. That passes null to
		// setEquipment, which hides the cell's tabs and rarity.
		foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType))) {
			if (slot != RxEquipment_SlotType.none) {
				Equipment currentEquipment = _focusedCharacter.getEquipmentInSlot(slot);

				if (currentEquipment.NonNull()) {
					_currentEquipmentIDs[currentEquipment.slot] = currentEquipment.uniqueID;
				}

				int slotIndex = GetSlotIndex(slot);

				if (0 <= slotIndex && slotIndex < this.currentEquipment.Length) {
					this.currentEquipment[slotIndex].setEquipment(currentEquipment);
				}
			}
		}

		// Shows the cost for the actions held at this point.
		Refresh();
	}


    public void Refresh()
    {
		// Only worn items count. For example, two Swap slots whose worn items cost 100 and 250 to
		// unequip give 350. A Swap slot with nothing worn adds nothing because it has no entry in
		// _currentEquipmentIDs.
		long swapCost = 0;

		foreach (KeyValuePair<RxEquipment_SlotType, RxGukey> currentEquipmentKVP in _currentEquipmentIDs)
		{
			RxEquipment_SlotType slot = currentEquipmentKVP.Key;
			RxGukey equipmentID = currentEquipmentKVP.Value;

			Equipment currentEquipment = ClientAccountData.LocalPlayer.getEquipmentByID(equipmentID);

			if (_actions[slot] == AutoEquipActionChangedEvent.Action.Swap)
			{
				swapCost += GameDataManager.getUnequipCostForEquipment(currentEquipment.stars, currentEquipment.level, currentEquipment.IsCrown());
			}
		}

		if (this.priceText.NonNull()) {
            string currencyKey = "soft_currency";
            string iconStringKey = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");
            // The localized format receives the currency icon string and the summed cost.
            this.priceText.text = GameDataManager.getLocalizedString("equipment_inventory_auto_equip_cost", GameDataManager.getLocalizedString(iconStringKey), swapCost);

        }
    }



    /// <summary>
    /// Slot values start at 1 after none, so slot 1 maps to cell index 0 and slot 3 to
    /// index 2.
    /// </summary>
    private int GetSlotIndex(RxEquipment_SlotType slot)
	{
		return (int)slot - 1;
	}


	private void OnActionChanged(AutoEquipActionChangedEvent actionChangedEvent)
	{
		// The event carries an item ID, not a slot. The slot comes from the looked-up item, so
		// events from a slot's current cell and its proposed cell write the same entry.
		Equipment equipment = ClientAccountData.LocalPlayer.getEquipmentByID(actionChangedEvent.GetItemID());

		_actions[equipment.slot] = actionChangedEvent.GetAction();

		Refresh();
	}





    public void OnConfirmButtonClicked()
    {
		List<RxGukey> unequipEquipmentIds = new List<RxGukey>();

		// This sum uses the same per-item cost as Refresh, taken again here so the check matches
		// the actions at click time.
		long swapCost = 0;

		foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType)))
		{
			if (slot != RxEquipment_SlotType.none)
			{
				int slotIndex = GetSlotIndex(slot);
				RxLog.Log("  " + slotIndex + "  " + slot.ToString() + "  " + _actions[slot].ToString());

				if (_actions[slot] == AutoEquipActionChangedEvent.Action.Swap)
				{
					RxGukey equipmentID = _currentEquipmentIDs[slot];
					unequipEquipmentIds.Add(equipmentID);


					Equipment currentEquipment = ClientAccountData.LocalPlayer.getEquipmentByID(equipmentID);
					swapCost += GameDataManager.getUnequipCostForEquipment(currentEquipment.stars, currentEquipment.level, currentEquipment.IsCrown());
				}
			}
		}

		string currencyKey = "soft_currency";
		long softCurrency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);

		// Equal values pass: a cost of 350 against a balance of 350 goes ahead. When the balance
		// is short, nothing is sent and only a log line is written.
		if (swapCost > softCurrency)
		{
            RxLog.Log("can not afford to unequip, need " + swapCost + " have " + softCurrency);
			return;
		}


		RxLog.Log("unequipEquipmentIds.Count " + unequipEquipmentIds.Count);

		if (unequipEquipmentIds.Count > 0)
		{
			RxHero_UnequipEquipmentMultiRequest request = new RxHero_UnequipEquipmentMultiRequest();
			request.heroId = _focusedCharacter.uniqueID;
			request.equipmentIds = unequipEquipmentIds;

			// receivedResponse false means no reply arrived, which shows the connection error
			// dialog. DoEquip runs only after a successful unequip, so equips always follow the
			// unequips.
			CommsManager.Instance.RequestServerResponse<RxHero_UnequipEquipmentMultiResponse>(request, (receivedResponse, response) => {
				if (receivedResponse) {
					if (response.success) {
						RxLog.Log("unequip success");
						DoEquip();
					} else {
						RxLog.Log("unequip failure"); //unlikely

					}

				} else {
					RxLog.Log("unequip timeout"); //unlikely

					BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
				}
			});
		}
		else
		{
			// With no Swap slots there is no cost to check against and no unequip request, so
			// equipping starts at once.
			RxLog.Log("nothing to unequip");
			DoEquip();
		}
	}


	/// <summary>
	/// Builds one equip record per slot unless the slot has no proposed item, is Cancel, or the
	/// proposed item is already the one worn.
	/// </summary>
	private void DoEquip()
	{
		List<RxHero_EquipEquipmentRecord> equipEquipment = new List<RxHero_EquipEquipmentRecord>();

		foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType)))
		{
			if (slot != RxEquipment_SlotType.none)
			{
				int slotIndex = GetSlotIndex(slot);
				RxLog.Log("  " + slotIndex + "  " + slot.ToString() + "  " + _actions[slot].ToString());

				if (_actions[slot] == AutoEquipActionChangedEvent.Action.Cancel)
				{
					continue;
				}

				// A slot is skipped when it has no proposal, or when the proposal matches the worn
				// item. For example, proposed A with A worn is skipped, while proposed B with
				// nothing worn gets a record.
				if (!_proposedEquipmentIDs.ContainsKey(slot) || (_currentEquipmentIDs.ContainsKey(slot) && _proposedEquipmentIDs[slot] == _currentEquipmentIDs[slot])) {
                    continue;
                }

				RxHero_EquipEquipmentRecord record = new RxHero_EquipEquipmentRecord();
				record.equipmentId = _proposedEquipmentIDs[slot];
				record.slot = slot;
				// Only Delete marks the record as destroy-confirmed. Swap and Equip records leave
				// it false.
				record.destroyConfirmed = _actions[slot] == AutoEquipActionChangedEvent.Action.Delete;

				equipEquipment.Add(record);
			}
		}

		RxLog.Log("equipEquipment.Count " + equipEquipment.Count);

		// When no record remains, no request is sent and the dialog stays open.
		if (equipEquipment.Count > 0)
		{
			RxHero_EquipEquipmentMultiRequest request = new RxHero_EquipEquipmentMultiRequest();
			request.heroId = _focusedCharacter.uniqueID;
			request.equipRecords = equipEquipment;

			CommsManager.Instance.RequestServerResponse<RxHero_EquipEquipmentMultiResponse>(request, (receivedResponse, response) => {
				if (receivedResponse) {
					if (response.success) {
						RxLog.Log("equip success");
						// The screen is refreshed before the dialog is popped, and the success
						// dialog opens after that.
						EventManager.fire(new RefreshEquipmentScreenEvent());
						ScreenDirector.Director.PopDialog();

						BasicDialogPresenter.PresentDefaultBasicDialog("auto equip", "auto equip success", null);
					} else {
						RxLog.Log("equip failure"); //unlikely
					}

				} else {
					RxLog.Log("equip timeout"); //unlikely

					BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
				}
			});
		}
	}
}
