/*
 * A jewel cell in the focus panel's radio group. On click it first calls the base clicked(), then
 * fires RequestViewJewelEvent with the slot. The event carries the jewel when one is set, or the
 * slot type when the slot is empty. setJewel stores the jewel and slot and passes them to the
 * JewelVis.
 */
using Assets.Scripts.Game.Shared;
using Messages.equipment;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class FocusItemPanel_JewelCell : RadioGroupMember
	{
		[HideInInspector] public Jewel jewel;
		public JewelSlot jewelSlot;
		public JewelVis jewelVis;
		[HideInInspector] public RxEquipment_JewelType type;

		public Image highlightBG;

		void Awake()
		{
			// event to notify focus/radiogroup that this was clicked, and wants to be selected
			this.GetComponent<Button>().onClick.AddListener(delegate {
					this.clicked ();

					if (jewel != null) {
						EventManager.fire(new RequestViewJewelEvent(jewel,jewelSlot));
					} else {
						EventManager.fire(new RequestViewJewelEvent(type,jewelSlot));
					}
				});

			if (this.highlightBG != null) {
				this.highlightBG.gameObject.SetActive (false);
			}
		}
			
		/// <summary>
		/// Left empty, so selection changes do not alter how the cell looks.
		/// </summary>
		public override void setSelected(bool selected)
		{
		}

		public void setJewel(Jewel jewel, JewelSlot jewelSlot)
		{
			this.jewel = jewel;
			this.jewelSlot = jewelSlot;
			this.type = jewelSlot.slotType;
			this.jewelVis.setJewel(jewel, jewelSlot.slotType);
		}
	}
}
