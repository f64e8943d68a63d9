/*
 * Lists only equipment with a non-empty artifact key, sorted by an artifact ranking that can be
 * tuned to an archetype. In sell mode, tapping a cell toggles that item's unique ID in the sale
 * set and fires a SellEquipmentClickEvent, and cell setup shows the mark from that set. Outside
 * sell mode cells are shown unmarked and taps do nothing here. The filtered list, sell-mode flag
 * and sale set come from InventoryEquipmentScrollView.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.equipment;

namespace Assets.Scripts.Game.EquipmentManagement
{
    public class InventoryArtifactScrollView : InventoryEquipmentScrollView
    {
        private void Awake()
        {
            _sortFunc = new ArtifactList_SortByBest();
        }

        public void SetArchetype(string archetype)
        {
            // The cast gives null when _sortFunc is not an ArtifactList_SortByBest, and the
            // archetype is then ignored.
            var sortFunc = _sortFunc as ArtifactList_SortByBest;
            if(sortFunc != null)
            {
                sortFunc.SetArchetype(archetype);
            }
        }

        protected override bool isValidEquipmentForScrollView(Equipment equipment)
        {
            bool equipValid = true;
            if (equipment.artifactKey.IsNullOrEmpty())
            {
                equipValid = false;
            }
            return equipValid;
        }

        public override void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            // Indexes past the end of the filtered list leave the cell unchanged.
            if (index < _filteredEquipmentList.Count)
            {
                EquipmentScrollViewCell equipmentCell = cell as EquipmentScrollViewCell;
                if (equipmentCell != null)
                {
                    Equipment item = _filteredEquipmentList[index];
                    equipmentCell.SetItem(item, _sellModeActive);
                    if (_sellModeActive)
                    {
                        // Marks are keyed on uniqueID, so a mark stays with its item even if
                        // sorting moves it to another index.
                        equipmentCell.SetMarkedForSale(_equipmentIDsMarkedForSale.Contains(item.uniqueID));
                    }
                    else
                    {
                        equipmentCell.SetMarkedForSale(false);
                    }
                }
            }
        }

        public override void CellSelected(ScrollViewContentCell cell, int index)
        {
            EquipmentScrollViewCell item = cell as EquipmentScrollViewCell;
            if (item != null && _sellModeActive)
            {
                Equipment eqp = item.GetItem();
                if (eqp != null)
                {
                    if (_equipmentIDsMarkedForSale.Contains(eqp.uniqueID))
                    {
                        _equipmentIDsMarkedForSale.Remove(eqp.uniqueID);
                    }
                    else
                    {
                        _equipmentIDsMarkedForSale.Add(eqp.uniqueID);
                    }
                    // The event fires after the toggle, so listeners see the updated sale set.
                    EventManager.fire(new SellEquipmentClickEvent(eqp, item));
                }
            }
        }
    }
}
