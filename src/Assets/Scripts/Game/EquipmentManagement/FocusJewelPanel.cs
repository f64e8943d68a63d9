/*
 * Shows one jewel in a detail panel and lets the player ask the server to upgrade it or, after a
 * confirmation dialog, remove it from its equipment slot. setJewel stores the jewel and its slot,
 * then refresh redraws the visual, the upgrade cost label and which buttons are visible. A jewel
 * update message from the server calls refresh again on the stored jewel. Awake registers the
 * button handlers and the message listener, and OnDestroy removes that listener.
 */
using Engine.Network;
using Messages.equipment;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class FocusJewelPanel : MonoBehaviour
	{
		public Button closeButton;
		public JewelVis jewelVis;
		public Text upgradeText;
		public Button upgradeButton;
		public Button unequipButton;
		public Text upgradeButtonCostText;

		/// <summary>
		/// Null when the jewel is not in a slot; refresh then hides the unequip button. The unequip
		/// request reads the equipment ID from this slot.
		/// </summary>
		private JewelSlot jewelSlot;
		private Jewel jewel;

		private void Awake()
		{
			if (upgradeButton != null)
			{
				upgradeButton.onClick.AddListener(() => 
				{
					// The jewel is read at click time, not when the listener is added, so the
					// request uses whatever setJewel last stored.
					CommsManager.Instance.SendServerMessage(new RxEquipment_UpgradeJewelRequest() { jewelID = jewel.uniqueID });
				});
			}
			if (unequipButton != null)
			{
                unequipButton.onClick.AddListener(() =>
                {
                    // This callback sets up the pushed dialog: it shows the unequip cost from
                    // stars and level, and the request is sent only if the player confirms.
                    ScreenDirector.Director.PushDialogWithKey("UnequipConfirm", _sdc => { (_sdc as UnequipConfirmDialog).setCost(GameDataManager.getUnequipCostForJewel(jewel.stars, jewel.level));
                            _sdc.onDialogConfirmed.AddListener(delegate (ScreenDialogController controller)
                            {
                                CommsManager.Instance.SendServerMessage(new RxEquipment_UnequipJewelRequest() { equipmentID = jewelSlot.equipment.uniqueID, jewelID = jewel.uniqueID });
                            });
                        }
                        );
                });
            }
			CommsManager.Instance.AddServerMessageListener<RxEquipment_JewelUpdateMessage>(OnJewelUpdateMessage);
		}

		void OnDestroy()
		{
			CommsManager.Instance.RemoveServerMessageListener<RxEquipment_JewelUpdateMessage>(OnJewelUpdateMessage);
		}

		private void OnJewelUpdateMessage(RxEquipment_JewelUpdateMessage msg)
		{
			refresh();
		}

		public void refresh()
		{
			// Nothing is drawn until setJewel has supplied a jewel.
			if(jewel == null) return;

			jewelVis.setJewel(jewel, jewel.jewelType);

			if(upgradeText != null)
			{
				upgradeText.gameObject.SetActive(false);
			}
			// The last argument is true only for Ability jewels. A cost of 0 hides the upgrade
			// button below.
			int upgradeCost = GameDataManager.getUpgradeCostForJewel(jewel.stars, jewel.level, (jewel.jewelType == RxEquipment_JewelType.Ability));
			upgradeButtonCostText.text = GameDataManager.getLocalizedString("label_number", upgradeCost);
			if(upgradeCost == 0)
			{
				upgradeButton.gameObject.SetActive(false);
			} 
			else
			{
				upgradeButton.gameObject.SetActive(true);
			}
			if( jewelSlot != null )
			{
				unequipButton.gameObject.SetActive(true);
			}
			else
			{
				unequipButton.gameObject.SetActive(false);
			}
		}

		public void setJewel(Jewel j, JewelSlot jewelSlot)
		{
			this.jewelSlot = jewelSlot;
			this.jewel = j;
			refresh();
		}
	}
}
