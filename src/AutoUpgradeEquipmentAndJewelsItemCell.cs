/*
 * Shows one equipment slot row in the auto-upgrade dialog: the equipment, its rarity, a cost
 * label, an upgrade toggle, and child jewel cells for its proposed jewel upgrades. SetData sets
 * the equipment on equipmentVis, picks the starting action and fills the jewel cells. It then
 * calls Refresh to sync the toggle. Each SetAction fires an AutoUpgradeActionChangedEvent with the
 * equipment's uniqueID, which the dialog maps to this slot. Toggle changes come back through a
 * handler guarded against the nested callback that writing isOn causes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using System; // math

public class AutoUpgradeEquipmentAndJewelsItemCell : MonoBehaviour
{
	/// <summary>
	/// Key the dialog uses to match this cell to a proposal; it must be unique among the dialog's
	/// cells.
	/// </summary>
	public Messages.equipment.RxEquipment_SlotType slot;
	public Assets.Scripts.Game.EquipmentManagement.EquipmentVis equipmentVis;
	public TextMeshProUGUI rarityText;
	public Toggle upgradeButton;
	public TextMeshProUGUI upgradeButtonText;

	/// <summary>
	/// Positional: cell i shows the proposal for jewel slot i of the equipment.
	/// </summary>
	public List<AutoUpgradeJewelItemCell> jewels;

	private AutoUpgradeActionChangedEvent.Action _action;

	/// <summary>
	/// True only during OnUpgradeButtonClicked, so the onValueChanged raised by RefreshAction's
	/// isOn write returns early.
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
	public void SetData(Equipment equipment, int proposedLevel, List<Messages.equipment.RxEquipment_AutoUpgradeInfo> proposedJewelUpgrades, Character character)
	{
		if (equipmentVis.NonNull())
		{
			equipmentVis.setEquipment(equipment);
		}

		if (equipment == null)
		{
			// hide everything
			rarityText.NullSafeSetActive(false);
			upgradeButtonText.NullSafeSetActive(false);
			upgradeButton.NullSafeSetActive(false);
		}
		else
		{
			// hide jewel cells
			foreach (AutoUpgradeJewelItemCell jewel in jewels)
			{
				// All jewel cells are hidden first and only those with a proposal are shown again,
				// so cells left from earlier data stay hidden.
				jewel.NullSafeSetActive(false);
			}

			if (equipment.equippedHeroID != default(RxGukey))
			{
				// equipment is on a hero
				if (proposedLevel > equipment.level)
				{
					upgradeButton.NullSafeSetActive(true);
					// Upgrade is chosen only when the proposal raises the level. For example,
					// level 5 with a proposal of 7 gives Upgrade, while a proposal of 5 hides the
					// toggle and gives Cancel.
					SetAction(AutoUpgradeActionChangedEvent.Action.Upgrade);
				}
				else
				{
					upgradeButton.NullSafeSetActive(false);
					SetAction(AutoUpgradeActionChangedEvent.Action.Cancel);
				}

				// jewels
				int count = Math.Min(proposedJewelUpgrades.Count, jewels.Count);
				for (int i = 0; i < count; ++i)
				{
					Messages.equipment.RxEquipment_AutoUpgradeInfo proposedJewelUpgrade = proposedJewelUpgrades[i];
					if (proposedJewelUpgrade.NonNull())
					{
						Jewel jewel = ClientAccountData.LocalPlayer.getJewelByID(proposedJewelUpgrade.equipmentID);
						AutoUpgradeJewelItemCell cell = jewels[i];
						// Passes the jewel slot index i along with the jewel looked up from the
						// proposal's ID.
						cell.SetData(i, jewel, proposedJewelUpgrade.level, equipment, character);
						cell.NullSafeSetActive(true);
					}
				}

			}
			else
			{

			}

			rarityText.NullSafeSetActive(true);
			if (rarityText != null)
			{
				rarityText.text = GeneralUtils.convertToString(equipment.rarity);
			}

			if (upgradeButtonText.NonNull())
			{
				// Cost is from the current level to the proposed level, with the artifact flag set
				// when artifactKey is non-empty.
				int cost = GameDataManager.getUpgradeCostForEquipment(equipment.stars, equipment.level, proposedLevel, equipment.artifactKey.IsNullOrEmpty() == false);

				string currencyKey = equipment.GetUpgradeCurrency();
				string sprite = GameDataManager.currencyData[currencyKey].GetStringWithDefault("inlineSpriteString", string.Empty);
				// Label reads as the currency's inline sprite, then the cost, then the localized
				// auto-upgrade suffix.
				upgradeButtonText.text = GameDataManager.getLocalizedString("inline_sprite", new object[] { sprite }) + cost + " " + GameDataManager.getLocalizedString("equipment_inventory_auto_upgrade");

				upgradeButtonText.NullSafeSetActive(true);
			}
		}

		Refresh();

	}

	
	// Internal Interface
	//-------------------
	private void Refresh()
	{
		RefreshAction();

	}

	private void SetAction(AutoUpgradeActionChangedEvent.Action action)
	{
		// Logs the change from the old action to the new one before it is overwritten.
		RxLog.Log("SetAction " + action.ToString() + " from " + _action.ToString(), RxLog.ReportingMethod.LocalOnly, true, null);

		_action = action;
		// Reads the equipment back from equipmentVis, so setEquipment in SetData must run before
		// this.
		EventManager.fire(new AutoUpgradeActionChangedEvent(equipmentVis.GetEquipment().uniqueID, Messages.item.RxItem_InventoryType.Equipment, _action));
	}

	private void RefreshAction()
	{
		RxLog.Log("RefreshAction " + _action.ToString(), RxLog.ReportingMethod.LocalOnly, true, null);

		// Cancel and Unknown turn the toggle off and Upgrade turns it on; any other value is
		// logged locally and remotely.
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
				RxLog.Error("invalid auto equip action", RxLog.ReportingMethod.LocalAndRemote, true, data);
			} break;
		}
	}


	// State Management
	//-----------------
	private void OnUpgradeButtonClicked(bool on)
	{
		RxLog.Log("AutoUpgradeEquipmentAndJewelsItemCell.OnUpgradeButtonClicked", RxLog.ReportingMethod.LocalOnly, true, null);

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

}
