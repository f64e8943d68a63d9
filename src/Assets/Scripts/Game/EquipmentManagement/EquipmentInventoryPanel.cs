/*
 * Shows the local player's equipment for one slot as a scrolling grid that can be sorted, filtered
 * by set and by equipped state, and switched into a sell mode. Awake restores the sort style,
 * direction and set filter from a JSON string in PlayerPrefs and wires the controls. Each later
 * change saves the options again and calls refresh, which rebuilds _currentList. The scroll view
 * then pulls cells back through the data-source methods. In sell mode, taps collect items into
 * sellEquipmentList until confirmSell sends their IDs to the server. The sorter classes at the end
 * of the file supply the ordering.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using Messages.equipment;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
    //  A panel that displays a sortable grid of Equipment of a given type.
    public class EquipmentInventoryPanel : MonoBehaviour, IScrollViewContentControllerDataSource
    {
        //  Sorting
        private Messages.equipment.RxEquipment_SlotType _currentSlot;
        /// <summary>
        /// Sorted and filtered view rebuilt by refresh. It stays null until the first refresh, and
        /// the data-source methods treat that as an empty grid.
        /// </summary>
        private List<Equipment> _currentList;
		/// <summary>
		/// Items picked while in sell mode. It is cleared whenever sell mode is left, so a
		/// selection never carries into normal browsing.
		/// </summary>
		private readonly List<Equipment> sellEquipmentList = new List<Equipment>();
        /// <summary>
        /// Starts as the star sorter to match the default sort index 0; Awake replaces it with the
        /// saved style.
        /// </summary>
        private EquipmentSorter _sortFunc = new Equipment_SortByStars();
        /// <summary>
        /// The direction button keeps this at 1 or -1. It is multiplied into every comparer result,
        /// so -1 reverses the whole ordering.
        /// </summary>
        private int _currentSortDir = 1;
        /// <summary>
        /// When true, refresh drops any item whose equippedHeroID is set. The button that flips it
        /// is hidden in Awake.
        /// </summary>
        private bool _excludeEquippedEquipment = true;
        
        //  Inspector References

        public ScrollViewContentController content;

        public Dropdown sortStyleDropdown;
        public Button   sortDirectionButton;
        public Image    sortDirectionImage;

        public Button   filterEquippedButton;

        public Dropdown filterSetDropdown;
        /// <summary>
        /// Unknown means no set filter; any other value keeps only items of that set.
        /// </summary>
        private RxEquipment_SetType _equipmentFilter;

        public Button sellButton;
        public Button cancelSellButton;
        public GameObject sellFooter;
        public Button sellFooterButton;
        public Text   sellFooterQuantityText;
        public Text   sellFooterPriceText;
        //  Sort Settings

        private JsonObject sortOptions;

        /// <summary>
        /// Read by ConfigureCellForIndex and CellSelected to decide whether a tap selects an item
        /// for sale.
        /// </summary>
        private bool sellMode = false;

        private void Awake()
        {
            //  Load the saved settings object
            if (PlayerPrefs.GetString("equipment_panel_options", String.Empty) != String.Empty)
            {
                // A non-empty saved string is parsed as the stored options; the sort, dir and
                // filter keys are read from it below.
                sortOptions = new JsonObject(PlayerPrefs.GetString("equipment_panel_options"));
            }
            else
            {
                // First-run defaults: star sort, direction 1, filter index 0 (all sets).
                sortOptions = new JsonObject();
                sortOptions.PutInt("sort", 0);
                sortOptions.PutInt("dir", 1);
                sortOptions.PutInt("filter", 0);
            }


            //parts for sort by set type
            filterSetDropdown.ClearOptions();
            // Index 0 is the all-sets entry carrying Unknown, so a saved filter of 0 turns set
            // filtering off in refresh.
            filterSetDropdown.options.Add(new EquipmentSetDropdown(RxEquipment_SetType.Unknown, "Filter: All Sets"));
            // The remaining entries follow Enum.GetValues order, which is sorted by underlying
            // value. Saved filter indices rely on this order staying the same.
            foreach (RxEquipment_SetType setType in Enum.GetValues(typeof(RxEquipment_SetType))){
                if (setType == RxEquipment_SetType.Unknown)
                    continue;

                filterSetDropdown.options.Add(new EquipmentSetDropdown(setType, "Filter: " + GameDataManager.getLocalizedString("equipment_set_displayname_"+setType)));

                
            }
            filterSetDropdown.value = 1;    // Workaround the bug
            filterSetDropdown.value = 0;

            // Restored before the listener below is attached, so setting the dropdown value here
            // does not call refresh.
            setFilter(sortOptions.GetInt("filter"));

            filterSetDropdown.onValueChanged.AddListener((int i) => {
                setFilter(i);
                refresh();
            });

            //  Setup the sort style dropdown
            sortStyleDropdown.value = sortOptions.GetInt("sort");
            setSortStyle(sortOptions.GetInt("sort"));
            // Like the filter, the style listener is attached only after the saved value is
            // applied, so restoring it does not trigger a refresh.
            sortStyleDropdown.onValueChanged.AddListener((int i) =>
            {
                setSortStyle(i);
                refresh();
            });

            //  Setup the sort dir button
            sortDirectionButton.onClick.AddListener(() =>
            {
                // Negating the current value toggles between 1 and -1. setSortDirection then
                // updates the sorter, the arrow image and the saved options.
                setSortDirection(_currentSortDir * -1);
                refresh();
            });
            setSortDirection(sortOptions.GetInt("dir"));
            
            if (filterEquippedButton != null) {
                // The button is hidden here, so while it stays hidden the equipped filter keeps
                // its default of true.
                filterEquippedButton.gameObject.SetActive(false);
                filterEquippedButton.onClick.AddListener(() =>
                    {
                        _excludeEquippedEquipment = !_excludeEquippedEquipment;
                        if (_excludeEquippedEquipment)
                        {
                            filterEquippedButton.GetComponentInChildren<Text>().text = "Only Unequipped";
                        }
                        else {
                            filterEquippedButton.GetComponentInChildren<Text>().text = "All Equipment";
                        }
                        refresh();
                    });
            }

            sellButton.onClick.AddListener(() => {
                flipSellMode(true);
            });
            
            cancelSellButton.onClick.AddListener(() =>
            {
                flipSellMode(false);
            });

            sellFooterButton.onClick.AddListener(() => {  
                confirmSell();
            });
            
            // The sell-mode controls start hidden to match sellMode being false.
            cancelSellButton.gameObject.SetActive(false);
            sellFooter.gameObject.SetActive(false);
        }

        private void saveSortOptions()
        {
            // Called on every option change, so the saved string always holds the whole
            // sortOptions object.
            PlayerPrefs.SetString( "equipment_panel_options", sortOptions.ToJson() );
        }

        private void setSortDirection(int value)
        {
            _currentSortDir = value;
            _sortFunc.dir = _currentSortDir;
            
            // Only the sign of the y scale changes. The new y is abs(y) times the direction, so -1
            // mirrors the arrow vertically and 1 restores it, whatever sign y had before.
            sortDirectionImage.transform.localScale = new Vector3(sortDirectionImage.transform.localScale.x, Math.Abs(sortDirectionImage.transform.localScale.y) * _currentSortDir, sortDirectionImage.transform.localScale.z);
            sortOptions.PutInt("dir", _currentSortDir);
            saveSortOptions();
        }

        private void setFilter (int value){

            // value indexes the options built in Awake, so it must be within range.
            EquipmentSetDropdown setDropdown = filterSetDropdown.options[value] as EquipmentSetDropdown;
            if ( RxExtensions.NonNull(setDropdown) ) {

                _equipmentFilter = setDropdown.type;
                
                // The dropdown is set only when it differs, which keeps it in step when this is
                // called from code. When called from the listener, the values already match.
                if (value != filterSetDropdown.value)
                    filterSetDropdown.value = value;
                sortOptions.PutInt("filter", value);

                saveSortOptions();
            }
        }

        private void setSortStyle(int value)
        {
            // Indices follow the sort style dropdown's option order. An unknown index keeps the
            // previous sorter but is still saved.
            switch (value)
            {
                case 0:
                    _sortFunc = new Equipment_SortByStars();
                    break;
                case 1:
                    _sortFunc = new Equipment_SortByLevel();
                    break;
                case 2:
                    _sortFunc = new Equipment_SortBySet();
                    break;
                case 3:
                    _sortFunc = new Equipment_SortByStat();
                    break;
                
                default:
                    break;
            }

            // A new sorter starts with dir 1, so the current direction is copied onto it.
            _sortFunc.dir = _currentSortDir;

            if (value != sortStyleDropdown.value)
                sortStyleDropdown.value = value;
            _sortFunc.dir = _currentSortDir;

            sortOptions.PutInt("sort", value);

            saveSortOptions();
        }

        private void flipSellMode(bool sellMode){
            this.sellMode = sellMode;
            sellButton.gameObject.SetActive(!sellMode);
            cancelSellButton.gameObject.SetActive(sellMode);
            sellFooter.gameObject.SetActive(sellMode);
            if(sellMode){
                // The footer is recomputed on entry because it reads the current selection.
                refreshSellAmounts();
            }
            else
				sellEquipmentList.Clear();
			// Every visible cell is reconfigured so its checkmark and sell state match the new
			// mode and any cleared selection.
			content.ReconfigureAllCells();
        }

        private void confirmSell(){
            // The uniqueID of every selected item, equipped or not, goes into one request.
            List<RxGukey> idToSell = new List<RxGukey>();
            foreach (Equipment equip in sellEquipmentList){
                idToSell.Add(equip.uniqueID);
            }

            CommsManager.Instance.RequestServerResponse(new Messages.item.RxItem_SellItemsRequest{ itemIDs = idToSell }, new CommsManagerNetMessageResponse<Messages.item.RxItem_SellItemsResponse>((bool success, Messages.item.RxItem_SellItemsResponse response) =>
            {
                // Both outcomes leave sell mode, which clears the selection, and reload the list
                // from account data. A failed sale only adds a log entry.
                if (success && response.success)
                {
                    flipSellMode(false);
                    this.refresh();
                }
                else
                {
                    RxLog.Error("sell equipment error");
                    flipSellMode(false);
                    this.refresh();
                }
            }), true, 10f);
        }
        
        public void setSlot( Messages.equipment.RxEquipment_SlotType slot )
        {
            _currentSlot = slot;
            // Rebuilds _currentList for the new slot without recreating cells.
            refresh(false);
        }
        
        public void refresh(bool reloadCells = true)
        {
            // Rebuilt from account data on each call, then sorted and filtered in place.
            _currentList = ClientAccountData.LocalPlayer.getEquipmentBySlot(_currentSlot);

            // Sorting happens before filtering. RemoveAt keeps the relative order of the remaining
            // items, so the result stays sorted.
            _currentList.Sort(_sortFunc);

            if( _excludeEquippedEquipment || _equipmentFilter != RxEquipment_SetType.Unknown)
            {
                int i = 0;
                // The index advances only when an item is kept, because RemoveAt shifts later
                // items down. Example with both filters on and [A equipped, B, C from another
                // set]: A is removed at i=0, B is kept and i becomes 1, then C is removed at i=1,
                // leaving [B].
                while (i < _currentList.Count)
                {
                    if (_excludeEquippedEquipment)
                    {
                        // An equippedHeroID equal to the default key means the item is not
                        // equipped.
                        if (_currentList[i].equippedHeroID != default(RxGukey))
                        {
                            _currentList.RemoveAt(i);
                            continue;
                        }
                    }
                    if( _equipmentFilter != RxEquipment_SetType.Unknown && _currentList[i].setType != _equipmentFilter ){
                        _currentList.RemoveAt(i);
                        continue;
                    }
                    i++;
                }
            }
            if (reloadCells)
            {
                // A full rebuild lets the scroll view pick up a changed cell count.
                content.RecreateAllCells();
            }
        }

        #region IScrollViewContentControllerDataSource
        
        public int NumberOfCellsInTable()
        {
            // Zero before the first refresh.
            if (_currentList == null) { return 0; }
            return _currentList.Count;
        }
        
        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            if (_currentList == null) { return; }

            // Assumes the scroll view's cells are EquipmentContentCell; index must be within
            // _currentList.
            EquipmentContentCell equipmentCell = cell as EquipmentContentCell;
            equipmentCell.setEquipment(_currentList[index]);
            // The second argument tells the cell whether this item is currently selected for sale.
            equipmentCell.setSellMode(sellMode, sellEquipmentList.Contains(equipmentCell.equipment));
        }


        public void CellSelected(ScrollViewContentCell cell, int index)
        {
            EquipmentContentCell equipmentCell = cell as EquipmentContentCell;
            Equipment equip = equipmentCell.equipment;
            if (sellMode)
            {
                // A tap toggles the item in or out of the sale selection. Only that cell is
                // redrawn, then the footer totals are rebuilt.
                if(sellEquipmentList.Contains(equip)){
                    sellEquipmentList.Remove(equip);
                    
                    
                }else{
                    sellEquipmentList.Add(equip);
                    
                }
                content.RefreshCell(index);
                refreshSellAmounts();
                return;
            }

            // Outside sell mode, a tap fires a comparison event for the item.
            EventManager.fire(new CompareEquipmentEvent(equip));
        }

        #endregion

        private void refreshSellAmounts(){
            // {0} is filled with the number of selected items.
            string sellText = "Sell {0} items for";
            
            Dictionary<string, int> priceChange = new Dictionary<string, int>();
            foreach ( var item in sellEquipmentList)
            {
                // Each item's sell price is a per-currency dictionary, merged into priceChange so
                // each currency key appears once.
                priceChange.SumDictionary(item.getSellPrice());
            }
            sellFooterQuantityText.text = string.Format(sellText,  sellEquipmentList.Count);
            sellFooterPriceText.text = string.Empty;
            foreach (var item in priceChange)
            {
                // A space separates currency entries, with none before the first.
                if ( sellFooterPriceText.text.Length > 0 )
                    sellFooterPriceText.text += " ";
                // The currency's inline sprite string, or an empty string, is looked up by key and
                // placed before the amount.
                string spriteString = GameDataManager.currencyData[item.Key].GetStringWithDefault("inlineSpriteString", string.Empty);

                sellFooterPriceText.text += GameDataManager.getLocalizedString("inline_sprite",spriteString) + item.Value.ToString();
            }
        }
    }
}
    
    
//
//  Sorting classes
//

public abstract class EquipmentSorter : IComparer<Equipment>
{
    public abstract int Compare(Equipment x, Equipment y);
    /// <summary>
    /// Comparers multiply their result by dir. Callers set it after construction: 1 for the listed
    /// order and -1 to reverse it.
    /// </summary>
    public int dir = 1;
}

public class Equipment_SortByStars : EquipmentSorter
{
    public override int Compare(Equipment x, Equipment y)
    {
        // Orders by stars descending, then level descending, then set type ascending, all flipped
        // when dir is -1. Example with 5 stars against 3 and dir 1: 3.CompareTo(5) is -1, so the
        // 5-star item sorts first; with dir -1 it sorts last.
        if (x.stars != y.stars) { return dir * y.stars.CompareTo(x.stars); }
        if (x.level != y.level) { return dir * y.level.CompareTo(x.level); }
        return dir * x.setType.CompareTo(y.setType);
    }
}

public class Equipment_SortByLevel : EquipmentSorter
{
    public override int Compare(Equipment x, Equipment y)
    {
        // Same keys as the star sorter, with level compared first.
        if (x.level != y.level) { return dir * y.level.CompareTo(x.level); }
        if (x.stars != y.stars) { return dir * y.stars.CompareTo(x.stars); }
        return dir * x.setType.CompareTo(y.setType);
    }
}

public class Equipment_SortBySet : EquipmentSorter
{
    public override int Compare(Equipment x, Equipment y)
    {
        // Orders by set type ascending first, then stars and level descending.
        if (x.setType != y.setType) { return dir * x.setType.CompareTo(y.setType); }
        if (x.stars != y.stars) { return dir * y.stars.CompareTo(x.stars); }
        return dir * y.level.CompareTo(x.level);
    }
}

public class Equipment_SortByStat : EquipmentSorter
{
    public override int Compare(Equipment x, Equipment y)
    {
        // Groups by the primary stat's type, then orders by stars and level descending.
        if (x.primaryStat.equipmentStatType != y.primaryStat.equipmentStatType) { return dir * x.primaryStat.equipmentStatType.CompareTo(y.primaryStat.equipmentStatType); }
        if (x.stars != y.stars) { return dir * y.stars.CompareTo(x.stars); }
        return dir * y.level.CompareTo(x.level);
    }
}
