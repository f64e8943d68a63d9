/*
 * Builds and shows a sorted list of the local player's unequipped, non-artifact equipment for a
 * scroll view, and lets the player mark items for sale. Filter setters change the stored slot, set
 * and rarity sets, and buildFilteredEquipmentList turns them into concrete filters when
 * RefreshList runs. Items come from a slot query and are then dropped by star, rarity and set-type
 * or archetype checks. In sell mode, selecting a cell toggles the item's unique ID in the mark
 * list and fires SellEquipmentClickEvent. A refresh listener is added in Start and removed in
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.equipment;
using TMPro;

namespace Assets.Scripts.Game.EquipmentManagement
{
    /// <summary>
    /// Lists unequipped, non-artifact gear filtered by slot, set, rarity and stars; an empty filter
    /// set means no restriction on that field.
    /// </summary>
    public class InventoryEquipmentScrollView : BaseInventoryScrollView, IFilterableEquipmentCollection, IFilterableStarLevelCollection
    {
        /// <summary>
        /// Supplies the focused character whose archetype decides which character artifacts match;
        /// it may be unassigned, in which case the archetype stays null.
        /// </summary>
        [SerializeField]
        private EquippedItemsPanel _equippedItemsPanel;

        /// <summary>
        /// Hidden at the start of every rebuild and shown again only when a focused character
        /// exists.
        /// </summary>
        [SerializeField]
        private Image _characterArtifactSortIcon;

        /// <summary>
        /// Its text is replaced on every play-mode rebuild, whatever the result count.
        /// </summary>
        [SerializeField]
        private TMP_Text _noItemsMessage;

        #region variables
        /// <summary>
        /// Decides whether cells show sale marks and whether selecting a cell toggles a mark.
        /// </summary>
        protected bool _sellModeActive;

        protected List<Equipment> _filteredEquipmentList = new List<Equipment>();
        /// <summary>
        /// An empty set here means no restriction; the build step never fills these stored sets, so
        /// they stay empty.
        /// </summary>
        protected HashSet<RxEquipment_SetType> _equipmentSetTypeFilters = new HashSet<RxEquipment_SetType>(new RxEquipment_SetTypeComparer());
        protected HashSet<RxEquipment_SlotType> _equipmentSlotTypeFilters = new HashSet<RxEquipment_SlotType>(new RxEquipment_SlotTypeComparer());
        protected HashSet<RxEquipment_Rarity> _equipmentRarityTypeFilters = new HashSet<RxEquipment_Rarity>(new RxEquipment_RarityComparer());

        /// <summary>
        /// The comparer used to order the filtered list after every build.
        /// </summary>
        protected EquipmentListSorter _sortFunc = new EquipmentList_SortByBest();

        /// <summary>
        /// Holds item unique IDs; CellSelected adds an ID only when it is absent, so each ID
        /// appears at most once.
        /// </summary>
        protected List<RxGukey> _equipmentIDsMarkedForSale = new List<RxGukey>();
        #endregion
        
        /// <summary>
        /// Sets the same sorter as the field initializer, so the list order starts as best-first.
        /// </summary>
        private void Awake()
        {
            _sortFunc = new EquipmentList_SortByBest();
        }

        public override void Start()
        {
            base.Start();
            // Must stay paired with the removal in OnDestroy so a destroyed view is not called by
            // later refresh events.
            EventManager.addListener<RefreshEquipmentScollViewEvent>(onRefreshEvent);
        }

        protected override void OnDestroy()
        {
            EventManager.removeListener<RefreshEquipmentScollViewEvent>(onRefreshEvent);
            base.OnDestroy();
        }

        /// <summary>
        /// Example: with filters {X}, passing X turns it into none and clears the set, so all slots
        /// show; passing Y instead gives {Y}.
        /// </summary>
        public void SetInventorySlotTypeFilter(RxEquipment_SlotType slotType)
        {
            // Choosing the only active slot again toggles the filter off.
            if (_equipmentSlotTypeFilters.Count == 1 && 
                _equipmentSlotTypeFilters.Contains(slotType))
            {
                slotType = RxEquipment_SlotType.none;
            }
                        
            // Clearing first means this setter leaves at most one slot filter, even if several
            // were added before.
            _equipmentSlotTypeFilters.Clear();
            if (slotType != RxEquipment_SlotType.none)
            {
                _equipmentSlotTypeFilters.Add(slotType);
            }
            
            // Filter setters only flag a refresh rather than rebuilding immediately.
            if (gameObject.activeSelf)
            {
                _needsRefresh = true;
            }
        }

        private void onRefreshEvent(RefreshEquipmentScollViewEvent evt)
        {
            // An inactive view defers the rebuild until it is shown again.
            if (gameObject.activeSelf)
            {
                RefreshList();
            }
            else
            {
                _needsRefresh = true;
            }
        }

        /// <summary>
        /// Calling with the current mode does nothing, so existing marks survive a repeated call.
        /// </summary>
        public override void SetSellMode(bool sellModeActive)
        {
            if (_sellModeActive != sellModeActive)
            {
                _sellModeActive = sellModeActive;
                // Marks are cleared on every mode change so none carry over from a previous sell
                // session.
                _equipmentIDsMarkedForSale.Clear();
                RefreshList();
            }
        }

        /// <summary>
        /// Rebuilds even outside sell mode, where cells show no marks anyway.
        /// </summary>
        public void ClearMarkedForSaleList()
        {
            _equipmentIDsMarkedForSale.Clear();
            RefreshList();
        }

        protected override void RefreshList()
        {
            buildFilteredEquipmentList();
            // The rebuild resets the scroll bookkeeping and shows the nav panel again, because the
            // new list starts at the top.
            setNavScrollOffHeightPct = 0.0f;
            inventoryScrollableContentSize = 0;
            onSetNavPanelClickedEvent(null);
            // Cells are recreated only while the scroll view is active in the hierarchy.
            if (scrollView.gameObject.activeInHierarchy)
            {
                scrollView.RecreateAllCells();
            }
            
            if (navigationPanel != null)
            {
                navigationPanel.Unhide();
            }
        }

        /// <summary>
        /// Virtual so a subclass can choose a different item set; here only the artifact key
        /// decides.
        /// </summary>
        protected virtual bool isValidEquipmentForScrollView(Equipment equipment)
        {
            bool equipValid = true;
            // Inverse of the artifact view's check: here artifacts are excluded.
            if (!equipment.artifactKey.IsNullOrEmpty())
            {
                equipValid = false;
            }
            return equipValid;
        }

        /// <summary>
        /// The list is rebuilt only in play mode; otherwise the previous contents are just sorted
        /// again.
        /// </summary>
        protected virtual void buildFilteredEquipmentList()
        {
            if (Application.isPlaying)
            {
                _filteredEquipmentList.Clear();

                //build the actual filter based on list of selected filters 
                //if no filters specified, use all filters
                HashSet<RxEquipment_SlotType> slotTypesToUse = _equipmentSlotTypeFilters.Count == 0 
                    ? new HashSet<RxEquipment_SlotType>(new RxEquipment_SlotTypeComparer()) 
                    : _equipmentSlotTypeFilters;
                if (slotTypesToUse.Count == 0)
                {
                    // Enum.GetValues returns every declared value, including none.
                    RxEquipment_SlotType[] allSlotTypes = (RxEquipment_SlotType[])Enum.GetValues(typeof(RxEquipment_SlotType));
                    for (int i = 0; i < allSlotTypes.Length; i++)
                    {
                        slotTypesToUse.Add(allSlotTypes[i]);
                    }
                }

                HashSet<RxEquipment_SetType> setTypesToUse = _equipmentSetTypeFilters.Count == 0 
                    ? new HashSet<RxEquipment_SetType>(new RxEquipment_SetTypeComparer()) 
                    : _equipmentSetTypeFilters;
                if (setTypesToUse.Count == 0)
                {
                    RxEquipment_SetType[] allSetTypes = (RxEquipment_SetType[])Enum.GetValues(typeof(RxEquipment_SetType));
                    for (int i = 0; i < allSetTypes.Length; i++)
                    {
                        setTypesToUse.Add(allSetTypes[i]);
                    }
                }

                //character artifacts checks
                bool showCharacterArtifactsOnly = setTypesToUse.Count == 1 && setTypesToUse.Contains(RxEquipment_SetType.characterArtifact);
                // Stays null without a focused character, so character artifacts then match only
                // items whose required archetype is null.
                string archetype = null;
                _characterArtifactSortIcon.NullSafeSetActive(false);
                if (_equippedItemsPanel != null)
                {
                    Character focusedCharacter = _equippedItemsPanel.GetFocusedCharacter();
                    if (focusedCharacter != null)
                    {
                        archetype = focusedCharacter.archetype;
                        _characterArtifactSortIcon.NullSafeSetActive(true);
                        _characterArtifactSortIcon.SafeSetSpriteAsync("atlas-avatars", focusedCharacter.bundle);
                    }
                }
                if (_noItemsMessage != null)
                {
                    // The empty-list message depends on whether only character artifacts are being
                    // shown.
                    _noItemsMessage.SetText(GameDataManager.getLocalizedString(showCharacterArtifactsOnly ? "artifact_no_character_items" : "artifact_no_set_items"));
                }

                //use the filter to get filtered list of equipment
                List<Equipment> slotQueryResultList = ClientAccountData.LocalPlayer.getEquipmentBySlots(slotTypesToUse);

                foreach (Equipment equip in slotQueryResultList)
                {
                    if (!isValidEquipmentForScrollView(equip))
                    {
                        continue;
                    }

                    // Hide equipped gear
                    if (equip.equippedHeroID != default(RxGukey)) continue;

                    // The star filter comes from the base class; when empty, every star level
                    // passes.
                    if (_starLevelFilters.Count != 0 && !_starLevelFilters.Contains(equip.stars))
                    {
                        continue;
                    }

                    if (_equipmentRarityTypeFilters.Count != 0 && !_equipmentRarityTypeFilters.Contains(equip.rarity))
                    {
                        continue;
                    }

                    // Character artifacts match by archetype instead of set type.
                    if (setTypesToUse.Count == 1 && setTypesToUse.Contains(RxEquipment_SetType.characterArtifact))
                    {
                        if (equip.GetRequiredArchetype() != archetype)
                        {
                            continue;
                        }
                    }
                    else if (!setTypesToUse.Contains(equip.setType))
                    {
                        continue;
                    }


                    _filteredEquipmentList.Add(equip);
                }

            }

            // Sorts even outside play mode, where the list is not rebuilt.
            _filteredEquipmentList.Sort(_sortFunc);
        }

        /// <summary>
        /// Matches the filtered list, so it reflects the last rebuild, not the current filters.
        /// </summary>
        public override int NumberOfCellsInTable()
        {
            return _filteredEquipmentList.Count;
        }

        public override void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            // An index past the list end leaves the cell as it was.
            if (index < _filteredEquipmentList.Count)
            {
                EquipmentScrollViewCell equipmentCell = cell as EquipmentScrollViewCell;
                if (equipmentCell != null)
                {
                    Equipment item = _filteredEquipmentList[index];
                    equipmentCell.SetItem(item, _sellModeActive);
                    if (_sellModeActive)
                    {
                        // Marks are looked up by unique ID, so a rebuilt Equipment object with the
                        // same ID stays marked.
                        equipmentCell.SetMarkedForSale(_equipmentIDsMarkedForSale.Contains(item.uniqueID));
                    }
                    else
                    {
                        equipmentCell.SetMarkedForSale(false);
                    }
                }
            }
        }

        /// <summary>
        /// Outside sell mode, or for a cell of another type, selection has no effect here.
        /// </summary>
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
                    // Fired after the toggle, so listeners see the updated mark state.
                    EventManager.fire(new SellEquipmentClickEvent(eqp, item));
                }
            }
        }


        /// <summary>
        /// Adding a set already present does nothing and flags no refresh.
        /// </summary>
        public void EnableSetType(RxEquipment_SetType setType)
        {
            if (!_equipmentSetTypeFilters.Contains(setType))
            {
                _equipmentSetTypeFilters.Add(setType);
                if (gameObject.activeSelf)
                {
                    _needsRefresh = true;
                }
            }
        }
        /// <summary>
        /// Passing none clears the set, which the build step reads as all set types.
        /// </summary>
        public void SetEnabledSetType(RxEquipment_SetType setType)
        {
            _equipmentSetTypeFilters.Clear();
            if (setType != RxEquipment_SetType.none)
            {
                _equipmentSetTypeFilters.Add(setType);
            }
            if (gameObject.activeSelf)
            {
                _needsRefresh = true;
            }
        }
        /// <summary>
        /// Removing the last set type leaves the filter empty, so every set type passes again.
        /// </summary>
        public void DisableSetType(RxEquipment_SetType setType)
        {
            if (_equipmentSetTypeFilters.Contains(setType))
            {
                _equipmentSetTypeFilters.Remove(setType);
                if (gameObject.activeSelf)
                {
                    _needsRefresh = true;
                }
            }
        }

        /// <summary>
        /// Like EnableSetType, a duplicate rarity is ignored and flags no refresh.
        /// </summary>
        public void EnableRarity(RxEquipment_Rarity rarity)
        {
            if (!_equipmentRarityTypeFilters.Contains(rarity))
            {
                _equipmentRarityTypeFilters.Add(rarity);
                if (gameObject.activeSelf)
                {
                    _needsRefresh = true;
                }
            }
        }
        public void SetEnabledRarity(RxEquipment_Rarity rarity)
        {
            _equipmentRarityTypeFilters.Clear();
            // Unlike SetEnabledSetType, this has no none case, so the value passed always becomes
            // the only filter.
            _equipmentRarityTypeFilters.Add(rarity);
            if (gameObject.activeSelf)
            {
                _needsRefresh = true;
            }
        }
        /// <summary>
        /// When the view is inactive, this and the other setters leave the refresh flag untouched.
        /// </summary>
        public void DisableRarity(RxEquipment_Rarity rarity)
        {
            if (_equipmentRarityTypeFilters.Contains(rarity))
            {
                _equipmentRarityTypeFilters.Remove(rarity);
                if (gameObject.activeSelf)
                {
                    _needsRefresh = true;
                }
            }
        }
    }
}
