/*
 * Shows one jewel in an auto-equip confirmation list, chooses whether that jewel is proposed for
 * Equip or Cancel, and keeps an equip toggle in step with that choice. SetData sets the jewel on
 * jewelVis, picks the starting action and then calls Refresh. Every action change goes through
 * SetAction, which stores it and fires an AutoUpgrade-style AutoEquipActionChangedEvent keyed by
 * the jewel's uniqueID. Toggle changes come back through OnEquipButtonClicked, and a flag stops
 * the nested callback that RefreshAction causes when it writes isOn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class AutoEquipConfirmJewelItemCell : MonoBehaviour
{
	public Assets.Scripts.Game.EquipmentManagement.JewelVis jewelVis;
	public Toggle equipButton;
	public Assets.Scripts.Game.Shared.TabButtonGroup tabButtons;

	/// <summary>
	/// Last action chosen; RefreshAction reads it to decide the toggle state.
	/// </summary>
	private AutoEquipActionChangedEvent.Action _action;

	/// <summary>
	/// True only while OnEquipButtonClicked runs, because RefreshAction's write to isOn raises
	/// onValueChanged again and the nested call must return early.
	/// </summary>
	private bool _inEquipClickedListener = false;


	// Unity Callbacks
	//----------------
	private void Start()
	{
		if (equipButton != null)
		{
			// Both user clicks and code writes to isOn arrive here as onValueChanged.
			equipButton.onValueChanged.AddListener(OnEquipButtonClicked);
		}

		if (tabButtons.NonNull()) {
			tabButtons.onSelected.AddListener(OnActionButtonSelected);
		}

	}


	// Public Interface
	//-----------------
	public void SetData(int jewelSlotIndex, Jewel jewel, Equipment equipment, Character character)
	{
		if (jewelVis.NonNull()) {
			// A null jewel still needs a type for setJewel, so Power is used as the fallback.
			Messages.equipment.RxEquipment_JewelType type = (jewel.NonNull()) ? jewel.jewelType : Messages.equipment.RxEquipment_JewelType.Power;
			jewelVis.setJewel(jewel, type);
		}

		// Four outcomes: no jewel hides the tab buttons; a jewel already on some equipment becomes
		// Cancel; a jewel whose target slot is occupied hides the toggle and becomes Cancel; a
		// jewel for an empty slot shows the toggle and defaults to Equip.
		if (jewel == null) {
			tabButtons.NullSafeSetActive(false);

			// hide all buttons

		} else if (jewel.equippedEquipmentID != default(RxGukey)) {
			// jewel is on an equipment already
			SetAction(AutoEquipActionChangedEvent.Action.Cancel);

		} else {

			tabButtons.NullSafeSetActive(true);

			// jewel is not on an equipment
			Jewel oldJewel = equipment.jewelSlots[jewelSlotIndex].jewel;
			if (oldJewel.NonNull()) {
				// jewel is being replaced

				equipButton.NullSafeSetActive(false);

				SetAction(AutoEquipActionChangedEvent.Action.Cancel);

			} else {
				// jewel is not being replaced

				equipButton.NullSafeSetActive(true);

				// default action
				SetAction(AutoEquipActionChangedEvent.Action.Equip);
			}
		}

		// Runs after SetAction so the toggle matches the action just chosen.
		Refresh();

	}

	
	// Internal Interface
	//-------------------
	private void Refresh()
	{
		// show/hide auto jewel equip toggle
		Jewel jewel = jewelVis.jewel;
		if (jewel.NonNull())
		{
			// nothing
		}
		else
		{
			equipButton.NullSafeSetActive(false);
		}

		// update action toggle
		RefreshAction();

	}

	private void SetAction(AutoEquipActionChangedEvent.Action action)
	{
		_action = action;
		// Reads the jewel from jewelVis rather than a parameter, so setJewel in SetData has to run
		// before this.
		EventManager.fire(new AutoEquipActionChangedEvent(jewelVis.jewel.uniqueID, Messages.item.RxItem_InventoryType.Jewel, _action));
	}

	private void RefreshAction()
	{
		// Cancel and Unknown turn the toggle off, Equip turns it on, and Delete and Swap leave it
		// alone. Any other value is logged both locally and remotely.
		switch (_action)
		{
			case AutoEquipActionChangedEvent.Action.Cancel:
			{
				// Writing only on a real change avoids raising onValueChanged for nothing.
				if (equipButton.NonNull() && (equipButton.isOn == true))
				{
					equipButton.isOn = false;
				}

			} break;

			case AutoEquipActionChangedEvent.Action.Delete:
			{
			} break;

			case AutoEquipActionChangedEvent.Action.Equip:
			{

				if (equipButton.NonNull() && (equipButton.isOn == false))
				{
					equipButton.isOn = true;
				}

			} break;

			case AutoEquipActionChangedEvent.Action.Swap:
			{
			} break;

			case AutoEquipActionChangedEvent.Action.Unknown:
			{
				if (equipButton.NonNull() && (equipButton.isOn == true))
				{
					equipButton.isOn = false;
				}

			} break;

			default:
			{
				Dictionary<string, string> data = new Dictionary<string, string>();
				data["action"] = _action.ToString();
				RxLog.Error("invalid auto equip action", RxLog.ReportingMethod.LocalAndRemote, true, data);
			} break;
		}
	}


	// State Management
	//-----------------
	private void OnEquipButtonClicked(bool on)
	{
		RxLog.Log("AutoEquipConfirm2JewelItemCell.OnEquipButtonClicked", RxLog.ReportingMethod.LocalOnly, true, null);

		if (InListener())
		{
			RxLog.Log("already handling click", RxLog.ReportingMethod.LocalOnly, true, null);
			return;
		}

		_inEquipClickedListener = true;

		if (on)
		{
			SetAction(AutoEquipActionChangedEvent.Action.Equip);
		}
		else
		{
			SetAction(AutoEquipActionChangedEvent.Action.Cancel);
		}

		// refresh action button visual states
		RefreshAction();

		_inEquipClickedListener = false;
	}

	private bool InListener()
	{
		return _inEquipClickedListener;
	}

	private void OnActionButtonSelected(Assets.Scripts.Game.Shared.ITabButton button)
	{
	}
}
