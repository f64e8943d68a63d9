/*
 * Shows an equipment item from chat. Setting equipment fills the item panel and one text per jewel
 * slot, while BeginScreen hides every jewel text first so that unused entries stay hidden.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Barracks;
using TMPro;
using UnityEngine;

public class ChatItemInfoDialog : ScreenDialogController
{
	[RequiredForScreen]
	public TextMeshProUGUI[] jewelStats;

	public EquipmentPanelItem equipmentPanel;

	private Equipment _equipment;

	/// <summary>
	/// Null is stored and returns with the panel and texts unchanged. Slot i writes jewelStats[i],
	/// so jewelStats needs at least as many entries as the equipment has jewel slots. An empty slot
	/// shows blank text but stays visible.
	/// </summary>
	public Equipment equipment
	{
		get
		{
			return this._equipment;
		}
		set
		{
			this._equipment = value;
			if (this.equipment != null)
			{
				this.equipmentPanel.setEquipment(this._equipment);
			}
			if (this._equipment == null)
			{
				return;
			}
			int slotIndex = 0;
			foreach (JewelSlot jewelSlot in this._equipment.jewelSlots)
			{
				this.jewelStats[slotIndex].NullSafeSetActive(true);
				if (jewelSlot.jewel != null)
				{
					this.jewelStats[slotIndex].text = jewelSlot.jewel.GetLocalizedStatAndAmountText();
				}
				else
				{
					this.jewelStats[slotIndex].text = string.Empty;
				}
				slotIndex++;
			}
		}
	}

	public override void BeginScreen()
	{
		base.BeginScreen();
		foreach (TextMeshProUGUI textMeshProUGUI in this.jewelStats)
		{
			textMeshProUGUI.NullSafeSetActive(false);
		}
	}
}
