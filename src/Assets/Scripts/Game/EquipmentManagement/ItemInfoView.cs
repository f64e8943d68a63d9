/*
 * Shows one piece of equipment for a character: a title, an item cell, and a row of jewel cells
 * with a button that shows or hides them. SetItem stores the character and item, then Refresh
 * fills the title and item cell, lays out the jewel slots and forces the jewel row visible. A slot
 * whose jewel has an ability key goes to the separate crown cell instead of a regular cell.
 * Unequip events hide the view, and the jewel scroll view closing clears the slot highlight.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using Messages.equipment;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class ItemInfoView : MonoBehaviour
	{
		public TextMeshProUGUI titleTextTMP;
		[Tooltip("If set, this view is used to handle items the character currently has equipped.")]
		public Button closeScreenButton;
		public Button toggleJewelsButton;
		public TextMeshProUGUI toggleJewelsTextTMP;
		public Image toggleJewelsOnImage;
		public Image toggleJewelsOffImage;

		public ItemInfoViewItemCell itemCell;
		public List<ItemInfoViewJewelCell> jewelCells = new List<ItemInfoViewJewelCell>();
		public ItemInfoViewJewelCell crownJewelCell;

		protected Character forCharacter;
		protected Equipment item;
		/// <summary>
		/// Flipped by onToggleJewelsButtonClicked; Refresh sets it false just before toggling, so
		/// every refresh ends with the jewels shown.
		/// </summary>
		protected bool jewelSlotsVisible = true;
		protected const bool jewelSlotsVisibleInitState = true;

		
		void Start()
		{
			if(closeScreenButton != null)
			{
				closeScreenButton.onClick.AddListener(()=>{
					HideScreen();
				});
			}
			
			if(toggleJewelsButton != null)
			{
				toggleJewelsButton.onClick.AddListener(onToggleJewelsButtonClicked);
			}
			
			// These listeners are removed only in OnDestroy, so they stay registered while
			// HideScreen has the object deactivated.
			EventManager.addListener<EquipmentUnequippedEvent>(OnEquipmentUnequippedEvent);
			EventManager.addListener<ClosedEquipJewelScrollViewEvent>(OnClosedEquipJewelScrollViewEvent);
		}
		
		void OnDestroy()
		{
			EventManager.removeListener<EquipmentUnequippedEvent>(OnEquipmentUnequippedEvent);
			EventManager.removeListener<ClosedEquipJewelScrollViewEvent>(OnClosedEquipJewelScrollViewEvent);
		}

		void OnClosedEquipJewelScrollViewEvent (ClosedEquipJewelScrollViewEvent evt)
		{
			// Deselect the selected jewel slot I'm holding highlighted.
			SetSelectedJewelSlot(-1);
		}

		void HideScreen()
		{
			this.gameObject.SetActive(false); // Hide the view
			EventManager.fire(new CloseEquipJewelScollViewEvent()); // Close the jewel equip scroll view
		}
		
		void OnEquipmentUnequippedEvent (EquipmentUnequippedEvent evt)
		{
			HideScreen();
		}

		public Equipment GetItem()
		{
			return item;
		}
		
		// NOTE: This is used to display an item we already own even if it isn't currently equipped by the character.
		public void SetItem(Character forCharacter, Equipment itemToShow)
		{
			this.forCharacter = forCharacter;
			this.item = itemToShow;
			
			Refresh();
		}

		/// <summary>
		/// Highlights the regular jewel cell at index slotNum and clears the rest; any out-of-range
		/// value, such as the -1 used on scroll view close, clears them all. The crown cell is
		/// never touched here.
		/// </summary>
		public void SetSelectedJewelSlot(int slotNum)
		{
			for(int i = 0; i < jewelCells.Count; i++)
			{
				if(i == slotNum)
					jewelCells[i].SetSelected(true);
				else
					jewelCells[i].SetSelected(false);
			}
		}

		public virtual void Refresh()
		{
			if(titleTextTMP != null)
				titleTextTMP.text = item.name;

			if(itemCell != null)
			{
				itemCell.setEquipment(forCharacter, item);
			}

			setupJewelSlots();

			// False toggled once gives true, and because the toggle rebuilds the cells through
			// setupJewelSlots and updates the button art, the slots are laid out twice per
			// refresh.
			jewelSlotsVisible = false;
			onToggleJewelsButtonClicked(); // change value once, run the code once, and leaves it visible.

			if(toggleJewelsButton != null)
			{
				// The button is hidden only for a non-null item with no slots; a null item leaves
				// it shown.
				if(item != null && item.jewelSlots.Count == 0)
				{
					toggleJewelsButton.NullSafeSetActive(false);
				}
				else
				{
					toggleJewelsButton.NullSafeSetActive(true);
					
					setToggleJewelsButton();
				}
			}
		}
		
		/// <summary>
		/// Regular cells are filled in slot order, but a slot with an ability-key jewel takes the
		/// crown cell without using up a regular index. Example: 3 slots with the ability jewel in
		/// slot 1 and 4 regular cells gives slot 0 to cell 0, slot 1 to the crown cell, slot 2 to
		/// cell 1, and cells 2 and 3 are hidden.
		/// </summary>
		void setupJewelSlots()
		{
			bool hideCrownjewel = true;
			// Show the jewels the item item has equipped
			int jewelCellIndex = 0;
			for(int i = 0; i < item.jewelSlots.Count && jewelCellIndex < jewelCells.Count; i++)
			{
				JewelSlot slot = item.jewelSlots[i];
				
				ItemInfoViewJewelCell cell = jewelCells[jewelCellIndex];
				if(slot.jewel != null
				   && !String.IsNullOrEmpty(slot.jewel.abilityKey)
				   && crownJewelCell != null)
				{
					cell = crownJewelCell;
					hideCrownjewel = false;
				}
				else
				{
					jewelCellIndex++;
				}

				cell.SetInfo(this, slot.slotNumber, item.jewelSlots[i].slotType);
				cell.gameObject.SetActive(jewelSlotsVisible); // use current state of jewelCellsVisible
				cell.setJewel(slot.jewel, slot.slotType);
			}
			
			// Hide any extra jewel slots
			for(; jewelCellIndex < jewelCells.Count; jewelCellIndex++)
			{
				// Leftover cells get their own index and the HP type before being hidden.
				jewelCells[jewelCellIndex].SetInfo(this, jewelCellIndex, Messages.equipment.RxEquipment_JewelType.HP);
				jewelCells[jewelCellIndex].NullSafeSetActive(false);
			}

			if (hideCrownjewel)
				crownJewelCell.NullSafeSetActive(false);

			// if there are no jewels in your equipment, delete the ability to turn them on.
			if(item.jewelSlots.Count == 0)
			{
				toggleJewelsButton.NullSafeSetActive(false);
			}
		}

		void setToggleJewelsButton()
		{
			if(toggleJewelsOffImage != null)
			{
				// The off image shows while the jewels are visible and the on image while they are
				// hidden, matching the text, which names the action a click would take.
				toggleJewelsOffImage.NullSafeSetActive(jewelSlotsVisible);
			}
			
			if(toggleJewelsOnImage != null)
			{
				toggleJewelsOnImage.NullSafeSetActive(!jewelSlotsVisible);
			}
			
			if(toggleJewelsTextTMP != null)
			{
				if(jewelSlotsVisible)
				{
					toggleJewelsTextTMP.text = GameDataManager.getLocalizedString("equipment_inventory_hide_jewels");
				}
				else
				{
					toggleJewelsTextTMP.text = GameDataManager.getLocalizedString("equipment_inventory_show_jewels");
				}
			}
		}
		
		void onToggleJewelsButtonClicked()
		{
			jewelSlotsVisible = !jewelSlotsVisible;
			setToggleJewelsButton();

			// Toggle display of jewel cells
			if(!jewelSlotsVisible)
			{
				// Only the regular cells are hidden here; the crown cell keeps whatever state
				// setupJewelSlots left it in.
				for(int i = 0; i < jewelCells.Count; i++)
				{
					jewelCells[i].NullSafeSetActive(false);
				}
			}
			else
			{
				setupJewelSlots();
			}
		}
	}
}
