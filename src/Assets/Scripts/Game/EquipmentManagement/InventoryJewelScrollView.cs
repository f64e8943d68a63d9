/*
 * Lists the local player's jewels, filtered by shape and star level and sorted best-first. Shape
 * filters are added or removed one at a time, or replaced by a single shape; these calls only set
 * the refresh flag. RefreshList rebuilds the list, resets the scroll and nav panel state and
 * recreates the cells. In sell mode, tapping a cell toggles its jewel in a sale list and fires
 * SellJewelClickEvent. Switching mode or clearing empties that list and refreshes at once.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.equipment;
using UnityEngine;

namespace Assets.Scripts.Game.EquipmentManagement
{
    public class InventoryJewelScrollView : BaseInventoryScrollView, IFilterableJewelCollection, IFilterableStarLevelCollection
    {
        private bool _sellModeActive;

        private List<Jewel> _filteredJewelList = new List<Jewel>();
        /// <summary>
        /// An empty set means no shape filtering: buildFilteredJewelList then queries every shape.
        /// </summary>
        private HashSet<RxEquipment_JewelShape> _jewelSetTypeFilters = new HashSet<RxEquipment_JewelShape>();

        private JewelListSorter _sortFunc = new JewelList_SortByBest();

        /// <summary>
        /// Entries are Jewel objects, not IDs, and are matched with Jewel's own equality when
        /// checking and toggling marks.
        /// </summary>
        private List<Jewel> _jewelsMarkedForSale = new List<Jewel>();

        public override void SetSellMode(bool isSellMode)
        {
            // This guard keeps a repeated call with the same mode from discarding marks and
            // rebuilding.
            if (_sellModeActive != isSellMode)
            {
                _sellModeActive = isSellMode;
                _jewelsMarkedForSale.Clear();
                RefreshList();
            }
        }

        public void ClearMarkedForSaleList()
        {
            _jewelsMarkedForSale.Clear();
            RefreshList();
        }

        public void SetJewelTypeFilter(RxEquipment_JewelShape shape)
        {
            _jewelSetTypeFilters.Clear();
            _jewelSetTypeFilters.Add(shape);
            // Only flags a refresh; the list is rebuilt later in RefreshList.
            _needsRefresh = true;
        }

        protected override void RefreshList()
        {
            buildFilteredJewelList();
            // A rebuild resets the scroll offset and content size, passes null to the nav-panel
            // click handler, then fully shows the navigation panel again.
            setNavScrollOffHeightPct = 0.0f;
            inventoryScrollableContentSize = 0;
            onSetNavPanelClickedEvent(null);
            // Cells are recreated only while the scroll view is active in the hierarchy.
            if (scrollView.gameObject.activeInHierarchy)
            {
                scrollView.RecreateAllCells();
            }
            
            navigationPanel.Unhide();
        }

        private void buildFilteredJewelList()
        {
            // Outside play mode the existing list is left as it is.
            if (Application.isPlaying)
            {

                _filteredJewelList = new List<Jewel>();

                //build the actual filter based on list of selected filters 
                HashSet<RxEquipment_JewelShape> setTypesToUse = _jewelSetTypeFilters.Count == 0 
                    ? new HashSet<RxEquipment_JewelShape>() 
                    : _jewelSetTypeFilters;
                // With no shape filters, a fresh set of every RxEquipment_JewelShape value is
                // queried. With filters such as {X}, the filter set itself is passed.
                if (setTypesToUse.Count == 0)
                {
                    RxEquipment_JewelShape[] allSetTypes = (RxEquipment_JewelShape[])Enum.GetValues(typeof(RxEquipment_JewelShape));
                    for (int i = 0; i < allSetTypes.Length; i++)
                    {
                        setTypesToUse.Add(allSetTypes[i]);
                    }
                }

                //use the filter to get filtered list of jewels
                List<Jewel> shapeQueryResultList = ClientAccountData.LocalPlayer.getJewelsByShapes(setTypesToUse, true);


                for (int i = 0; i < shapeQueryResultList.Count; i++)
                {
                    Jewel j = shapeQueryResultList[i];

                    // An empty star filter passes every jewel. Otherwise a jewel is kept only if
                    // its star count is in the filter, so the filter {4, 5} drops a 3-star jewel.
                    if (_starLevelFilters.Count != 0 && !_starLevelFilters.Contains(j.stars))
                    {
                        continue;
                    }

                    _filteredJewelList.Add(j);
                }

                // Sorting runs after filtering, so indexes used by ConfigureCellForIndex refer to
                // the sorted order.
                _filteredJewelList.Sort(_sortFunc);
            }
        }

        public override int NumberOfCellsInTable()
        {
            return _filteredJewelList.Count;
        }

        public override void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            if (index < _filteredJewelList.Count)
            {
                JewelScrollViewCell jewelCell = cell as JewelScrollViewCell;
                if (jewelCell != null)
                {
                    jewelCell.SetJewel(_filteredJewelList[index], _filteredJewelList[index].jewelType, null, 0, _sellModeActive);
                    if (_sellModeActive)
                    {
                        jewelCell.SetMarkedForSale(_jewelsMarkedForSale.Contains(_filteredJewelList[index]));
                    }
                    else
                    {
                        jewelCell.SetMarkedForSale(false);
                    }
                }
            }
        }

        public override void CellSelected(ScrollViewContentCell cell, int index)
        {
            JewelScrollViewCell item = cell as JewelScrollViewCell;
            if (item != null && _sellModeActive)
            {
                Jewel jwl = item.GetJewel();
                if (jwl != null)
                {
                    if (_jewelsMarkedForSale.Contains(jwl))
                    {
                        _jewelsMarkedForSale.Remove(jwl);
                    }
                    else
                    {
                        _jewelsMarkedForSale.Add(jwl);
                    }
                    EventManager.fire(new SellJewelClickEvent(jwl, item));
                }
            }
        }


        /// <summary>
        /// Adds the shape only if it is new, so repeated calls do not flag a refresh.
        /// </summary>
        public void EnableJewelShape(RxEquipment_JewelShape shape)
        {
            if (!_jewelSetTypeFilters.Contains(shape))
            {
                _jewelSetTypeFilters.Add(shape);
                _needsRefresh = true;
            }
        }
        /// <summary>
        /// Same as SetJewelTypeFilter: it replaces every shape filter with this one.
        /// </summary>
        public void SetEnabledJewelShape(RxEquipment_JewelShape shape)
        {
            SetJewelTypeFilter(shape);
        }
        /// <summary>
        /// Removing the last shape empties the set, which shows all shapes rather than none.
        /// </summary>
        public void DisableJewelShape(RxEquipment_JewelShape shape)
        {
            if (_jewelSetTypeFilters.Contains(shape))
            {
                _jewelSetTypeFilters.Remove(shape);
                _needsRefresh = true;
            }
        }
    }
}
