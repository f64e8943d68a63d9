/*
 * Context menu for an item cell that offers to unequip equipment or a jewel. SetInfo must run
 * first to set the owning cell and the item, which it sorts into equipment or jewel by cast. A
 * click dismisses the owner's menu and opens a confirmation dialog priced in soft currency. On
 * confirmation it sends the matching unequip request and fires RefreshEquipmentScreenEvent on
 * success.
 */
using UnityEngine;
using UnityEngine.UI;

using Messages.hero;
using Messages.equipment;
using Engine.Network;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Core_Library.Screen_Management;


namespace Assets.Scripts.Game.EquipmentManagement
{
	public class ItemInfoViewCellContextMenu : MonoBehaviour
	{
		public Button unequipButton;
		
		IItemInfoViewCellWithContextMenu owner; // A reference to my parent cell
		InventoryItem forItem;
		Equipment forEquipmentItem;
		Jewel forJewelItem;

		void Start()
		{
			if(unequipButton != null)
			{
				unequipButton.onClick.AddListener(onUnequipButtonClicked);
			}


		}

		public void SetInfo(IItemInfoViewCellWithContextMenu owner, InventoryItem forItem)
		{
			this.owner = owner;
			this.forItem = forItem;
			// These casts choose both the cost formula and the request. Equipment is checked
			// before jewel in each place, and an item that is neither gets cost 0 and sends
			// nothing on confirm.
			this.forEquipmentItem = forItem as Equipment;
			this.forJewelItem = forItem as Jewel;
		}
		
		void onUnequipButtonClicked()
		{
			// The menu is closed before the dialog opens; with a null owner or item nothing else
			// happens.
			if(owner != null)
				owner.DismissContextMenu();
			
			if(forItem != null && owner != null)
			{
				Director.PushDialogWithKey(
					"UnequipConfirm",
					(ScreenDialogController controller)=>{
						// The dialog pushed under the UnequipConfirm key is cast without a check,
						// so that key has to produce an UnequipConfirmDialog.
						UnequipConfirmDialog dialog = controller as UnequipConfirmDialog;
						
						int cost = 0;
						if(forEquipmentItem != null)
						{
							cost = GameDataManager.getUnequipCostForEquipment(forEquipmentItem.stars, forEquipmentItem.level, forEquipmentItem.IsCrown());
							
							dialog.setCost(cost);
						}
						else if(forJewelItem != null)
						{
							cost = GameDataManager.getUnequipCostForJewel(forJewelItem.stars, forJewelItem.level);
							
							dialog.setCost(cost);
						}
						if(dialog.confirmButton != null)
						{
							// Confirm is enabled only when the held soft currency covers the cost:
							// a cost of 50 with 40 held disables it, while 50 held allows it.
							if(cost <= ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency"))
								dialog.confirmButton.interactable = true;
							else
								dialog.confirmButton.interactable = false;
						}

						dialog.onDialogConfirmed.AddListener((ScreenDialogController controller2)=>{
							sendUnequipMessageToServer();
						});




					});
			}
			
		}
		
		void sendUnequipMessageToServer()
		{
			if(forEquipmentItem != null)
			{
				RxHero_UnequipEquipmentRequest unequipEquipmentRequest = new RxHero_UnequipEquipmentRequest();
				// Both IDs come from the item, so the request names the hero it is currently
				// equipped on.
				unequipEquipmentRequest.heroId = forEquipmentItem.equippedHeroID;
				unequipEquipmentRequest.equipmentId = forEquipmentItem.uniqueID;
				
				CommsManager.Instance.RequestServerResponse<RxHero_UnequipEquipmentResponse>(unequipEquipmentRequest, (receivedResponse, response)=>{
					// A server failure or a timeout is only logged; no event fires and the player
					// sees nothing.
					if(receivedResponse)
					{
						if(response.success)
						{
							EventManager.fire(new RefreshEquipmentScreenEvent());
						} 
						else 
						{
							RxLog.Error("** unequip item error: " + response.failReasonStr);
						}
					} 
					else 
					{
						RxLog.Error("** unequip item error: timed out");
					}
				});
			}
			else if(forJewelItem != null)
			{
				RxEquipment_UnequipJewelRequest unequipJewelRequest = new RxEquipment_UnequipJewelRequest();
				// A jewel is removed from the equipment holding it, so this request carries that
				// equipment's ID instead of a hero ID.
				unequipJewelRequest.equipmentID = forJewelItem.equippedEquipmentID;
				unequipJewelRequest.jewelID = forJewelItem.uniqueID;
				
				CommsManager.Instance.RequestServerResponse<RxEquipment_UnequipJewelResponse>(unequipJewelRequest, (receivedResponse, response)=>{
					if(receivedResponse)
					{
						if(response.success)
						{
							EventManager.fire(new RefreshEquipmentScreenEvent());
						} 
						else 
						{
							RxLog.Error("** unequip jewel error: " + response.failReasonStr);
						}
					} 
					else 
					{
						RxLog.Error("** unequip jewel error: timed out");
					}
				});
			}

		}
		
		// Update is called once per frame
		void Update()
		{
			
		}
		
	}
}
