using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.EquipmentManagement;
using Messages.equipment;
using UnityEngine;

/// <summary>
/// The jewel picker for one jewel slot of a piece of equipment: the player's unequipped jewels of
/// the slot's type, best first. Each cell's equip button sends the jewel to that slot.
/// </summary>
public class EquipJewelScrollView : MonoBehaviour, IScrollViewContentControllerDataSource
{
	public ScrollViewContentController scrollView;

	private int _slotNum;
	private RxEquipment_JewelType _jewelType;
	private Equipment _forItem;
	private List<Jewel> _jewels = new List<Jewel>();
	private JewelListSorter _sortFunc = new JewelList_SortByBest();

	public void InitializeForSlot(int slotNum, RxEquipment_JewelType jewelType, Equipment forItem)
	{
		_slotNum = slotNum;
		_jewelType = jewelType;
		_forItem = forItem;
		Refresh();
	}

	public void Refresh()
	{
		_jewels = ClientAccountData.LocalPlayer.getJewelsByType(_jewelType, true);
		_jewels.Sort(_sortFunc);
		scrollView.RecreateAllCells();
	}

	public int NumberOfCellsInTable()
	{
		return _jewels.Count;
	}

	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		JewelScrollViewCell jewelCell = cell as JewelScrollViewCell;
		if (jewelCell != null)
		{
			jewelCell.SetJewel(_jewels[index], _jewelType, _forItem, _slotNum, false);
		}
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
	{
	}
}
