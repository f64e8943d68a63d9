/*
 * Shows one jewel inside an equipment row of the auto-upgrade dialog, with a cost label and an
 * upgrade toggle. SetData sets the jewel on jewelVis. Only when the jewel sits on equipment does
 * it show the toggle and cost and default to Upgrade. That choice is fired as a Jewel-type
 * AutoUpgradeActionChangedEvent with the jewel's uniqueID, which the dialog records per jewel.
 * Refresh hides the toggle when there is no jewel and syncs it to the action. Toggle changes come
 * back through a guarded handler, as in the equipment cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Assets.Scripts.Core_Library.UI_Elements;

public class AutoUpgradeJewelItemCell : ScrollViewContentCell
{
	public Assets.Scripts.Game.EquipmentManagement.JewelVis jewelVis;
	public Toggle upgradeButton;
	public TextMeshProUGUI upgradeButtonText;

	private AutoUpgradeActionChangedEvent.Action _action;

	/// <summary>
	/// Guards against the nested onValueChanged that RefreshAction's isOn write raises.
	/// </summary>
	private bool _inUpgradeClickedListener = false;


	// Unity Callbacks
	//----------------
	private void Start()
	{
		if (upgradeButton != null)
		{
			upgradeButton.onValueChanged.AddListener(OnUpgradeButtonClicked);
		}
	}


	// Public Interface
	//-----------------
	public void SetData(int jewelSlotIndex, Jewel jewel, int proposedLevel, Equipment equipment, Character character)
	{
		if (jewelVis.NonNull())
		{
			Messages.equipment.RxEquipment_JewelType type = (jewel.NonNull()) ? jewel.jewelType : Messages.equipment.RxEquipment_JewelType.Power;
			jewelVis.setJewel(jewel, type);
		}

		// Null jewel: nothing is set here; Refresh then hides the toggle.
		if (jewel == null)
		{

		}
		else if (jewel.equippedEquipmentID != default(RxGukey))
		{
			// jewel is on an equipment already
			upgradeButton.NullSafeSetActive(true);

			if (upgradeButtonText.NonNull())
			{
				// Same arguments as the dialog's jewel pricing, so the label matches what is
				// totaled. The Ability type selects the ability pricing flag.
				long upgradeCost = GameDataManager.getUpgradeCostForJewel(jewel.stars, jewel.level, proposedLevel, (jewel.jewelType == Messages.equipment.RxEquipment_JewelType.Ability));

				// The label uses the same currency key the dialog totals jewel cost under.
				string currencyKey = jewel.GetUpgradeCurrency();
				// The currency's icon string is localized and then filled, with the cost, into the
				// with-cost template.
				string spriteIcon = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");

				upgradeButtonText.text = GameDataManager.getLocalizedString("equipment_inventory_auto_upgrade_with_cost", new object[] { GameDataManager.getLocalizedString(spriteIcon), upgradeCost });
				upgradeButtonText.NullSafeSetActive(true);
			}

			// Defaults to Upgrade so the dialog counts this jewel unless the toggle is switched
			// off.
			SetAction(AutoUpgradeActionChangedEvent.Action.Upgrade);

		}
		else
		{
			// jewel is not on an equipment

			// leave disabled
		}

		// An unequipped jewel fires no event here, so _action keeps whatever value it already held
		// when RefreshAction reads it.
		Refresh();

	}

	
	// Internal Interface
	//-------------------
	private void Refresh()
	{
		// show/hide auto jewel upgrade toggle
		Jewel jewel = jewelVis.jewel;
		if (jewel.NonNull())
		{
			// nothing
		}
		else
		{
			upgradeButton.NullSafeSetActive(false);
		}

		// update action toggle
		RefreshAction();

	}

	private void SetAction(AutoUpgradeActionChangedEvent.Action action)
	{
		_action = action;
		// Reads the jewel from jewelVis, so setJewel must have run in SetData first.
		EventManager.fire(new AutoUpgradeActionChangedEvent(jewelVis.jewel.uniqueID, Messages.item.RxItem_InventoryType.Jewel, _action));
	}

	private void RefreshAction()
	{
		RxLog.Log("AutoUpgradeJewelItemCell.RefreshAction " + _action.ToString(), RxLog.ReportingMethod.LocalOnly, true, null);

		// Cancel and Unknown turn the toggle off, Upgrade turns it on, and other values are logged
		// remotely as errors.
		switch (_action)
		{
			case AutoUpgradeActionChangedEvent.Action.Cancel:
			{
				if (upgradeButton.NonNull() && (upgradeButton.isOn == true))
				{
					upgradeButton.isOn = false;
				}

			} break;

			case AutoUpgradeActionChangedEvent.Action.Upgrade:
			{

				if (upgradeButton.NonNull() && (upgradeButton.isOn == false))
				{
					upgradeButton.isOn = true;
				}

			} break;

			case AutoUpgradeActionChangedEvent.Action.Unknown:
			{
				if (upgradeButton.NonNull() && (upgradeButton.isOn == true))
				{
					upgradeButton.isOn = false;
				}

			} break;

			default:
			{
				Dictionary<string, string> data = new Dictionary<string, string>();
				data["action"] = _action.ToString();
				RxLog.Error("invalid auto upgrade action", RxLog.ReportingMethod.LocalAndRemote, true, data);
			} break;
		}
	}


	// State Management
	//-----------------
	private void OnUpgradeButtonClicked(bool on)
	{
		RxLog.Log("AutoUpgradeJewelItemCell.OnUpgradeButtonClicked", RxLog.ReportingMethod.LocalOnly, true, null);

		// A nested call caused by RefreshAction's isOn write returns here without changing the
		// action.
		if (InListener())
		{
			RxLog.Log("already handling click", RxLog.ReportingMethod.LocalOnly, true, null);
			return;
		}

		_inUpgradeClickedListener = true;

		if (on)
		{
			SetAction(AutoUpgradeActionChangedEvent.Action.Upgrade);
		}
		else
		{
			SetAction(AutoUpgradeActionChangedEvent.Action.Cancel);
		}

		// refresh action button visual states
		RefreshAction();

		_inUpgradeClickedListener = false;
	}

	private bool InListener()
	{
		return _inUpgradeClickedListener;
	}

	private void OnActionButtonSelected(Assets.Scripts.Game.Shared.ITabButton button)
	{
	}
}
