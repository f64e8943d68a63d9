using System;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.EquipmentManagement;
using Messages.item;

/// <summary>
/// Checks an inventory has room before an action that adds to it. With room the action runs at
/// once; without, the player is offered more capacity, and the action runs once a purchase leaves
/// room. If no more capacity can be bought, or the player declines, the action does not run.
/// </summary>
public class BuyInventoryCapacityDialogPresenter
{
	/// <summary>
	/// onNotEnoughCapacity, if given, runs when the action is not taken.
	/// </summary>
	public static void ConsiderPresentBuyInventoryDialog(RxItem_InventoryType inventoryType, int numNewItems, Action onEnoughCapacity, Action onNotEnoughCapacity = null)
	{
		InventoryData inventoryData = ClientAccountData.LocalPlayer.GetInventoryData();
		if (inventoryData.HasSufficientInventoryCapacity(inventoryType, numNewItems))
		{
			onEnoughCapacity();
			return;
		}

		if (!inventoryData.CanAddInventoryCapacity(inventoryType))
		{
			string fullKey = InventoryFullKeyPrefix(inventoryType);
			BasicDialogPresenter.PresentDefaultBasicDialog(fullKey + "_title", fullKey + "_message");
			if (onNotEnoughCapacity != null)
			{
				onNotEnoughCapacity();
			}
			return;
		}

		ScreenDirector.Director.PushDialogWithKey("BuyInventoryCapacityDialog", (ScreenDialogController controller) =>
		{
			BuyInventoryCapacityDialogController buyDialog = controller as BuyInventoryCapacityDialogController;
			buyDialog.SetInventoryType(inventoryType);
			buyDialog.onDialogConfirmed.AddListener((ScreenDialogController sdc) =>
			{
				if (ClientAccountData.LocalPlayer.GetInventoryData().HasSufficientInventoryCapacity(inventoryType, numNewItems))
				{
					onEnoughCapacity();
				}
				else if (onNotEnoughCapacity != null)
				{
					onNotEnoughCapacity();
				}
			});
			buyDialog.onDialogCancelled.AddListener((ScreenDialogController sdc) =>
			{
				if (onNotEnoughCapacity != null)
				{
					onNotEnoughCapacity();
				}
			});
		});
	}

	/// <summary>
	/// The same "inventory full" texts the mission launch uses.
	/// </summary>
	private static string InventoryFullKeyPrefix(RxItem_InventoryType inventoryType)
	{
		switch (inventoryType)
		{
			case RxItem_InventoryType.Hero:
			case RxItem_InventoryType.HeroInactive:
				return "hero_inventory_full";
			case RxItem_InventoryType.Equipment:
				return "equipment_inventory_full";
			default:
				return "jewel_inventory_full";
		}
	}
}
