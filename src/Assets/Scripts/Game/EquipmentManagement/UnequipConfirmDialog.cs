/*
 * Confirmation dialog for unequipping that shows a cost. It closes itself with an explanation if
 * game events update while it is open. The listener is added in Start and removed in OnDestroy, so
 * it never outlives the dialog.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine.UI;
using TMPro;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class UnequipConfirmDialog : ScreenDialogController
	{
		public TextMeshProUGUI costText;

		public Button confirmButton;
				
		// Use this for initialization
		public void Start()
		{
			EventManager.addListener<EventsUpdatedEvent>(OnEventsUpdated);
		}

		public void OnDestroy()
		{
			EventManager.removeListener<EventsUpdatedEvent>(OnEventsUpdated);
		}


		public void setCost(int cost)
		{
			costText.text = GameDataManager.getLocalizedString("label_number", cost);
		}

		private void OnEventsUpdated(EventsUpdatedEvent updatedEvent)
		{
			// The dialog is cancelled first, then a basic dialog explains that event data changed.
			DialogDidCancel();
			BasicDialogPresenter.PresentDefaultBasicDialog("unequip_event_updated_title", "unequip_event_updated_message");
		}
	}
}
