/*
 * Runs a confirmation dialog for auto-upgrading a character's equipment and the jewels set in it.
 * BeginScreen must come first: it seeds an Unknown action for each real slot, maps item cells by
 * slot and hides them, and subscribes to AutoUpgradeActionChangedEvent. SetData then seeds the
 * jewel actions and groups the proposed jewel upgrades by the equipment that holds them. It fills
 * the matching cells, whose own SetData fire action events that OnActionChanged records. Each
 * recorded change reruns Refresh, which totals cost per currency, rewrites the price text and
 * enables confirm only when something costs. Confirm sends every item marked Upgrade in one
 * request and reacts to the server's answer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.EquipmentManagement;
using Assets.Scripts.Game.Tutorial;

using System;

public class AutoUpgradeEquipmentAndJewelsConfirmDialogController : ScreenDialogController
{
	[RequiredForScreen]	public Button confirmButton;
	[RequiredForScreen]	public Button undeadConfirmButton;

	[RequiredForScreen]
	public TextMeshProUGUI priceText;

	public ScrollViewContentController proposedEquipmentScrollview;

	[RequiredForScreen]
	public List<AutoUpgradeEquipmentAndJewelsItemCell> proposedEquipments;

	/// <summary>
	/// Passed on to each item cell in SetData.
	/// </summary>
	private Character _focusedCharacter;

	// proposed equipment
	private Dictionary<Messages.equipment.RxEquipment_SlotType, AutoUpgradeActionChangedEvent.Action> _equipmentActions = new Dictionary<Messages.equipment.RxEquipment_SlotType, AutoUpgradeActionChangedEvent.Action>();
	/// <summary>
	/// Proposed equipment upgrades keyed by the slot of the equipment they target; Refresh walks
	/// its values to price equipment.
	/// </summary>
	private Dictionary<Messages.equipment.RxEquipment_SlotType, Messages.equipment.RxEquipment_AutoUpgradeInfo> _proposedEquipmentUpgradesMap = new Dictionary<Messages.equipment.RxEquipment_SlotType, Messages.equipment.RxEquipment_AutoUpgradeInfo>();
	/// <summary>
	/// Slot-to-cell lookup built from proposedEquipments in BeginScreen.
	/// </summary>
	private Dictionary<Messages.equipment.RxEquipment_SlotType, AutoUpgradeEquipmentAndJewelsItemCell> _proposedEquipmentMap = new Dictionary<Messages.equipment.RxEquipment_SlotType, AutoUpgradeEquipmentAndJewelsItemCell>();

	// proposed jewels
	private Dictionary<RxGukey, AutoUpgradeActionChangedEvent.Action> _jewelActions = new Dictionary<RxGukey, AutoUpgradeActionChangedEvent.Action>();
	/// <summary>
	/// Kept as given to SetData; Refresh and OnConfirmButtonClicked iterate both lists.
	/// </summary>
	private List<Messages.equipment.RxEquipment_AutoUpgradeInfo> _proposedEquipmentUpgrades;
	private List<Messages.equipment.RxEquipment_AutoUpgradeInfo> _proposedJewelUpgrades;

	// network listeners
	private static CommsManagerNetMessageResponse<Messages.equipment.RxEquipment_UpgradeMultiEquipmentAndJewelsResponse> NetResponse_Upgrade = null;


	// Unity Callbacks
	public override void BeginScreen()
	{
		// stuff everything into a table
		foreach (Messages.equipment.RxEquipment_SlotType slot in Enum.GetValues(typeof(Messages.equipment.RxEquipment_SlotType)))
		{
			// ignore
			if (slot == Messages.equipment.RxEquipment_SlotType.none)
			{
				// none is not a real slot, so it gets no action entry.
				continue;
			}

			// Seeding every real slot means Refresh and OnConfirmButtonClicked can index
			// _equipmentActions by slot without a missing key. Unknown never counts as Upgrade.
			_equipmentActions.Add(slot, AutoUpgradeActionChangedEvent.Action.Unknown);
		}

		foreach (AutoUpgradeEquipmentAndJewelsItemCell item in proposedEquipments)
		{
			// Dictionary.Add throws on a repeated key, so each cell in proposedEquipments needs a
			// distinct slot.
			_proposedEquipmentMap.Add(item.slot, item);

			// toggle off so that we can enable 'em later
			item.NullSafeSetActive(false);
		}


		if (confirmButton.NonNull())
		{
			// Click sends the upgrade request built from the current actions.
			confirmButton.onClick.AddListener(OnConfirmButtonClicked);
		}

		// Cells announce their Upgrade or Cancel choices through this event.
		EventManager.addListener<AutoUpgradeActionChangedEvent>(OnActionChanged);
	}

	public override void EndScreen()
	{
		// Unsubscribes so a closed dialog stops recording actions.
		EventManager.removeListener<AutoUpgradeActionChangedEvent>(OnActionChanged);
	}


	// Public Interface
	//-----------------
	public void SetData(Character character, List<Messages.equipment.RxEquipment_AutoUpgradeInfo> proposedEquipmentUpgrades, List<Messages.equipment.RxEquipment_AutoUpgradeInfo> proposedJewelUpgrades)
	{
		_focusedCharacter = character;

		// setup up upgrade list for jewels
		Dictionary<RxGukey, List<Messages.equipment.RxEquipment_AutoUpgradeInfo>> equipmentJewelSlotUpgradesList = new Dictionary<RxGukey, List<Messages.equipment.RxEquipment_AutoUpgradeInfo>>();

		// need to seed
		_proposedJewelUpgrades = proposedJewelUpgrades;
		// For each proposed jewel upgrade (its equipmentID field carries the jewel's ID), finds
		// the equipment holding the jewel. It places the proposal at the slot index where the
		// jewel sits, in a per-equipment list sized to that equipment's jewel slot count. Example:
		// a proposed jewel in slot 2 of a 3-slot item gives [null, null, info]. A repeated jewel
		// ID throws in the _jewelActions.Add below.
		foreach (Messages.equipment.RxEquipment_AutoUpgradeInfo proposedJewelUpgrade in _proposedJewelUpgrades)
		{
			RxGukey jewelID = proposedJewelUpgrade.equipmentID;
			Jewel jewel = ClientAccountData.LocalPlayer.getJewelByID(jewelID);

			// seed action
			_jewelActions.Add(jewelID, AutoUpgradeActionChangedEvent.Action.Unknown);

			// find the equipment holding the jewel
			RxGukey equipmentID = jewel.equippedEquipmentID;
			// The jewel must be on some equipment here, since its holder's jewelSlots are read
			// next.
			Equipment equipment = ClientAccountData.LocalPlayer.getEquipmentByID(equipmentID);
			int jewelSlotCount = equipment.jewelSlots.Count;

			// seed proposed jewel list
			if (equipmentJewelSlotUpgradesList.ContainsKey(equipmentID) == false)
			{
				// just initialize the list of the right size
				List<Messages.equipment.RxEquipment_AutoUpgradeInfo> jewelUpgrades = new List<Messages.equipment.RxEquipment_AutoUpgradeInfo>(new Messages.equipment.RxEquipment_AutoUpgradeInfo[jewelSlotCount]);
				// Starts as all nulls; the item cell skips null entries.
				equipmentJewelSlotUpgradesList.Add(equipmentID, jewelUpgrades);
			}
			List<Messages.equipment.RxEquipment_AutoUpgradeInfo> proposedJewels = equipmentJewelSlotUpgradesList[equipmentID];
			for (int jewelIndex = 0; jewelIndex < jewelSlotCount; jewelIndex++)
			{
				JewelSlot jewelSlot = equipment.jewelSlots[jewelIndex];
				// The first slot whose jewel matches the ID gets the proposal; if none matches,
				// the list stays all nulls for this jewel.
				if (jewelSlot.jewel.NonNull() && (jewelSlot.jewel.uniqueID == jewelID))
				{
					proposedJewels[jewelIndex] = proposedJewelUpgrade;
					break;
				}
			}
		}

		_proposedEquipmentUpgrades = proposedEquipmentUpgrades;
		// Registers each equipment proposal under its slot (a repeated slot throws in Add). It
		// hands the matching cell the per-slot jewel list, or an empty list when none of its
		// jewels has a proposal.
		foreach (Messages.equipment.RxEquipment_AutoUpgradeInfo proposedEquipmentUpgrade in _proposedEquipmentUpgrades)
		{
			Equipment equipment = ClientAccountData.LocalPlayer.getEquipmentByID(proposedEquipmentUpgrade.equipmentID);
			_proposedEquipmentUpgradesMap.Add(equipment.slot, proposedEquipmentUpgrade);

			List<Messages.equipment.RxEquipment_AutoUpgradeInfo> proposedJewelList = new List<Messages.equipment.RxEquipment_AutoUpgradeInfo>();
			if (equipmentJewelSlotUpgradesList.ContainsKey(proposedEquipmentUpgrade.equipmentID))
			{
				proposedJewelList = equipmentJewelSlotUpgradesList[proposedEquipmentUpgrade.equipmentID];
			}

			// A proposal whose slot has no cell stays in the map, but no cell here fires its
			// action, so it stays Unknown and adds no cost.
			if (_proposedEquipmentMap.ContainsKey(equipment.slot))
			{
				AutoUpgradeEquipmentAndJewelsItemCell itemCell = _proposedEquipmentMap[equipment.slot];
				itemCell.SetData(equipment, proposedEquipmentUpgrade.level, proposedJewelList, _focusedCharacter);
				itemCell.NullSafeSetActive(true);
			}
		}

		// Prices the seeded state; cell events recorded later call Refresh again.
		Refresh();
	}

	// Internal Interface
	//-------------------

	public void Refresh()
	{
		// Currency key to summed cost. Example: equipment upgrades of 100 and 50 in one currency
		// plus a jewel at 30 in another give {A: 150, B: 30}.
		Dictionary<string, int> cost = new Dictionary<string, int>();
		foreach (Messages.equipment.RxEquipment_AutoUpgradeInfo swap in _proposedEquipmentUpgradesMap.Values)
		{
			AutoUpgradeActionChangedEvent.Action action = _equipmentActions[swap.slot];
			if (action == AutoUpgradeActionChangedEvent.Action.Upgrade)
			{
				Equipment equipment = ClientAccountData.LocalPlayer.getEquipmentByID(swap.equipmentID);
				int upgradeCost = GameDataManager.getUpgradeCostForEquipment(equipment.stars, equipment.level, swap.level, equipment.artifactKey.IsNullOrEmpty() == false);
				
				// Non-positive costs create no key, so they neither show in the text nor enable
				// confirm.
				if (upgradeCost > 0)
				{
					string currencyKey = equipment.GetUpgradeCurrency();
					if (cost.ContainsKey(currencyKey))
					{
						cost[currencyKey] += upgradeCost;
					}
					else
					{
						cost[currencyKey] = upgradeCost;
					}
				}
			}
		}

		// Same totaling for jewels; _jewelActions has every key because SetData seeded it from
		// this same list.
		foreach (Messages.equipment.RxEquipment_AutoUpgradeInfo swap in _proposedJewelUpgrades)
		{
			RxGukey itemID = swap.equipmentID;
			AutoUpgradeActionChangedEvent.Action action = _jewelActions[itemID];
			if (action == AutoUpgradeActionChangedEvent.Action.Upgrade)
			{
				Jewel jewel = ClientAccountData.LocalPlayer.getJewelByID(itemID);
				int upgradeCost = GameDataManager.getUpgradeCostForJewel(jewel.stars, jewel.level, swap.level, (jewel.jewelType == Messages.equipment.RxEquipment_JewelType.Ability));

				if (upgradeCost > 0)
				{
					string currencyKey = jewel.GetUpgradeCurrency();
					if (cost.ContainsKey(currencyKey))
					{
						cost[currencyKey] += upgradeCost;
					}
					else
					{
						cost[currencyKey] = upgradeCost;
					}
				}
			}
		}

		if (priceText.NonNull())
		{
			// Rebuilt from scratch on every Refresh.
			priceText.text = string.Empty;

			// reset gold
			foreach (var kvp in cost)
			{
				// add space if there are more cost
				if (priceText.text.Length > 0)
				{
					priceText.text += " ";
				}

				// Each currency renders as its inline sprite followed by the amount, with entries
				// separated by spaces.
				string sprite = GameDataManager.currencyData[kvp.Key].GetStringWithDefault("inlineSpriteString", string.Empty);
				priceText.text += GameDataManager.getLocalizedString("inline_sprite", new object[] { sprite }) + kvp.Value;
			}

			// The suffix is added once, and only when at least one cost was shown.
			if (priceText.text.Length > 0)
			{
				priceText.text += " " + GameDataManager.getLocalizedString("equipment_inventory_auto_upgrade");
			}

		}

		if (confirmButton.NonNull())
		{
			// Confirm is enabled only when some currency has a positive total.
			confirmButton.interactable = (cost.Keys.Count > 0);
		}

	}

	private int GetSlotIndexFromType(Messages.equipment.RxEquipment_SlotType slot)
	{
		// Slot enum values start one above list indices, so value 1 maps to index 0.
		return ((int)slot) - 1;
	}

	private Messages.equipment.RxEquipment_SlotType GetSlotTypeFromIndex(int slotIndex)
	{
		// Inverse of GetSlotIndexFromType: index 0 maps back to value 1.
		return (Messages.equipment.RxEquipment_SlotType)(slotIndex + 1);
	}


	// State Management
	//-----------------
	private void OnActionChanged(AutoUpgradeActionChangedEvent actionChangedEvent)
	{
		// Equipment actions are keyed by slot, so the equipment is looked up by ID to find its
		// slot. Jewel actions are keyed by the ID directly. Other item types change nothing but
		// still refresh.
		switch (actionChangedEvent.GetItemType())
		{
			case Messages.item.RxItem_InventoryType.Equipment:
			{
				Equipment equipment = ClientAccountData.LocalPlayer.getEquipmentByID(actionChangedEvent.GetItemID());
				_equipmentActions[equipment.slot] = actionChangedEvent.GetAction();

			} break;

			case Messages.item.RxItem_InventoryType.Jewel:
			{
				// The indexer adds the key if it is missing, unlike the Add calls used for
				// seeding.
				_jewelActions[actionChangedEvent.GetItemID()] = actionChangedEvent.GetAction();
			} break;
			default:
			break;
		}

		Refresh();
	}


	// UI Input
	//---------
	public void OnConfirmButtonClicked()
	{

		// Only proposals currently marked Upgrade go into the request; Cancel and Unknown are left
		// out.
		Messages.equipment.RxEquipment_UpgradeMultiEquipmentAndJewelsRequest request = new Messages.equipment.RxEquipment_UpgradeMultiEquipmentAndJewelsRequest();
		foreach (Messages.equipment.RxEquipment_AutoUpgradeInfo proposedEquipmentUpgrade in _proposedEquipmentUpgrades)
		{
			Equipment equipment = ClientAccountData.LocalPlayer.getEquipmentByID(proposedEquipmentUpgrade.equipmentID);
			AutoUpgradeActionChangedEvent.Action action = _equipmentActions[equipment.slot];

			if (action == AutoUpgradeActionChangedEvent.Action.Upgrade)
			{
				request.equipmentUpgrades.Add(proposedEquipmentUpgrade);
			}
		}

		foreach (Messages.equipment.RxEquipment_AutoUpgradeInfo proposedJewelUpgrade in _proposedJewelUpgrades)
		{
			RxGukey jewelID = proposedJewelUpgrade.equipmentID;
			AutoUpgradeActionChangedEvent.Action action = _jewelActions[jewelID];

			if (action == AutoUpgradeActionChangedEvent.Action.Upgrade)
			{
				request.jewelUpgrades.Add(proposedJewelUpgrade);
			}
		}

		// success reports whether a response arrived; response.success is the server's verdict. On
		// full success the equipment screen is told to refresh, this dialog is popped, a success
		// dialog is shown and the tutorial counts the upgrades. In both failure paths this dialog
		// stays open.
		CommsManager.Instance.RequestServerResponse(request, new CommsManagerNetMessageResponse<Messages.equipment.RxEquipment_UpgradeMultiEquipmentAndJewelsResponse>((success, response) =>
		{
			if (success)
			{
				if (response.success)
				{
					// refresh after you swap		
					EventManager.fire(new RefreshEquipmentScreenEvent());

					// dismiss confirm dialog
					ScreenDirector.Director.PopDialog();

					// success
					BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_auto_upgrade_success_title", "equipment_inventory_auto_upgrade_success_message", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true);
					TutorialManager.Instance.CountItemUpgrades();
				}
				else
				{
					// handle failure
					BasicDialogPresenter.PresentDefaultBasicDialog("equipment_inventory_auto_equip_failure_title", "equipment_inventory_auto_equip_failure_message", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true);
				}
			}
			else
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog();
			}


		}));

	}
}
