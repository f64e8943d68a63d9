/*
 * Supplies a scroll view with a sorted, filtered list of battleships and keeps a set of selected
 * ship IDs within min and max limits. Init stores the callbacks and saved sort options, builds the
 * list and asks for a full cell rebuild. Later changes to selection, busy state, filters or
 * sorting only raise _reconfigCells or _recreateCells, and Update applies them once per frame.
 * Each cell is configured by index from _displayedBattleships and shows selected and busy state
 * taken from _selectedShipIDs and _busyBattleshipIDs. The sort controls stay disabled until the
 * scroll view has finished loading.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Battleships
{
    public class BattleshipChooserScrollViewController : MonoBehaviour, IScrollViewContentControllerDataSource
    {
        #region Public Nested Types
        public delegate ICollection<Battleship> BattleshipListFunc();

        public delegate void BattleshipSelectFunc(Battleship bs, bool selected);
        #endregion

        #region Private Fields
        [SerializeField]
        protected ScrollViewContentController scrollView;

        [SerializeField]
        protected Dropdown sortStyleDropdown;
        [SerializeField]
        protected TextMeshProUGUI sortStyleDropdownText;

        [SerializeField]
        protected Button sortDirectionButton;

        [SerializeField]
        protected TextMeshProUGUI shipCountText;
        [SerializeField]
        protected Image sortDirectionImage;

        private bool _busyIfBattleshipIsLocked;
        private bool _busyIfBattleshipIsDuplicate;
        private BattleshipSelectFunc _battleshipSelectFunc;
        /// <summary>
        /// Called instead of the normal select callback when a busy ship that is not selected is
        /// tapped; the selection itself is left unchanged.
        /// </summary>
        private BattleshipSelectFunc _battleshipSelectWhenBusyFunc;
        private BattleshipListFunc _battleshipListFunc;
        private List<BattleshipFilter> _battleshipFilters;
        private CharacterChooserOptions _sortOptions;
        private bool _reconfigCells;
        private bool _recreateCells;
        protected List<Battleship> _displayedBattleships = new List<Battleship>();
        /// <summary>
        /// Selection is kept by unique ID rather than by object, so it survives the list being
        /// re-read and re-sorted.
        /// </summary>
        private HashSet<RxGukey> _selectedShipIDs = new HashSet<RxGukey>();
        private List<RxGukey> _busyBattleshipIDs = new List<RxGukey>();
        #endregion
    
        /// <summary>
        /// Defaults to a single required selection that is replaced on a new pick; Init overwrites
        /// the min and max.
        /// </summary>
        public BattleshipChooserScrollViewController()
        {
            MinSelectedBattleships = 1;
            MaxSelectedBattleships = 1;
            ReplaceSelectedBattleships = true;
        }

        #region Public Properties
        public int MinSelectedBattleships { get; set; }
        public int MaxSelectedBattleships { get; set; }
        /// <summary>
        /// When true and the max is 1, picking a different ship swaps it in instead of being
        /// refused.
        /// </summary>
        public bool ReplaceSelectedBattleships { get; set; }

        /// <summary>
        /// Must run before the first Update, which relies on the list function and sort options set
        /// here. A maxSelected of 1 keeps one ship always selected; any other value allows zero,
        /// and -1 removes the upper limit.
        /// </summary>
        public void Init(int maxSelected, string optionsContext, BattleshipSelectFunc selectFunc, BattleshipListFunc listFunc, List<RxGukey> busyBattleshipIDs = null, List<BattleshipFilter> filters = null, List<string> optionStrings = null)
        {
            _sortOptions = new CharacterChooserOptions(optionsContext);
            _busyBattleshipIDs = busyBattleshipIDs.NonNull() ? busyBattleshipIDs : new List<RxGukey>();
            MaxSelectedBattleships = maxSelected;
            if (maxSelected == 1)
            {
                MinSelectedBattleships = 1;
            }
            else
            {
                MinSelectedBattleships = 0;
            }
            _battleshipSelectFunc = selectFunc;
            _battleshipListFunc = listFunc;
            _battleshipFilters = filters;

            // The saved sort settings are applied before the listeners below are attached, so
            // setting the dropdown value here cannot trigger a reconfigure.
            _SetSortDirection(_sortOptions.SortDirection);
            _SetSortStyle(_sortOptions.SortStyle);
            if (!optionStrings.IsNull())
            {
                sortStyleDropdown.options.Clear();
                sortStyleDropdown.AddOptions(optionStrings);
            }

            if (sortStyleDropdown != null)
            {
                // Labels the dropdown with its first option; after each change the listener
                // relabels it with the option actually chosen. A non-null optionStrings must
                // therefore hold at least one entry.
                sortStyleDropdownText.NullSafeSetText(sortStyleDropdown.options[0].text);
                sortStyleDropdown.onValueChanged.AddListener((int i) =>
                {
                    // The option index is cast straight to the sort style, so the option strings
                    // must be given in the enum's order.
                    _SetSortStyle((CharacterChooserScrollViewController.CharacterChooserSortStyle)i);
                    ReconfigureAllCells();

                    sortStyleDropdownText.NullSafeSetText(sortStyleDropdown.options[i].text);
                });

                // Stays disabled until WaitForLoading sees the scroll view finish loading.
                sortStyleDropdown.interactable = false;
            }
            if (sortDirectionButton != null)
            {
                sortDirectionButton.onClick.AddListener(() =>
                {
                    // Flipping the direction means negating its integer value, so the two
                    // directions must be each other's negatives, for example 1 and -1.
                    _SetSortDirection((CharacterChooserScrollViewController.CharacterChooserSortDirection)((int)_sortOptions.SortDirection * -1));
                    ReconfigureAllCells();
                });

                sortDirectionButton.interactable = false;
            }

            // The list is built right away; the flag makes Update rebuild the cells on the next
            // frame.
            _SortAndFilter();
            _recreateCells = true;
        }

        /// <summary>
        /// Replaces the whole busy list, treating null as empty; cells pick up the change on the
        /// next frame.
        /// </summary>
        public void SetBusyBattleships(List<RxGukey> busyBattleshipIDs, bool busyIfBattleshipIsLocked = false)
        {
            _busyBattleshipIDs = busyBattleshipIDs.NonNull() ? busyBattleshipIDs : new List<RxGukey>();
            _busyIfBattleshipIsLocked = busyIfBattleshipIsLocked;
            _reconfigCells = true;
        }

        public void ShowShipCountText(bool show, string text = "")
        {
            shipCountText.NullSafeSetActive(show);
            shipCountText.NullSafeSetText(text);
        }

        /// <summary>
        /// Returns null for any out-of-range index, which covers every index when the list is
        /// empty.
        /// </summary>
        public Battleship GetBattleshipAtIndex(int i)
        {
            if (i < 0 || i >= _displayedBattleships.Count)
            {
                return null;
            }

            return _displayedBattleships[i];
        }
        #endregion

        #region IScrollViewContentControllerDataSource
        public int NumberOfCellsInTable()
        {
            return _displayedBattleships.Count;
        }

        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            var battleshipCell = cell as BattleshipChooserScrollViewContentCell;
            if (battleshipCell != null)
            {
                Battleship battleship = _displayedBattleships[index];
                // SetBusy must follow SetBattleship, because the portrait's busy handling reads
                // the ship stored here.
                battleshipCell.SetBattleship(battleship);
                battleshipCell.SetSelected(_selectedShipIDs.Contains(battleship.uniqueID));
                battleshipCell.SetBusy(IsBattleshipBusy(battleship));
            }

            // Starts a new coroutine for each configured cell; each one ends once loading stops
            // and then re-enables the sort controls.
            StartCoroutine(WaitForLoading());
        }

        public virtual void CellSelected(ScrollViewContentCell cell, int index)
        {

            var charCell = cell as BattleshipChooserScrollViewContentCell;
            if (charCell != null)
            {
                Battleship battleship = _displayedBattleships[index];
                _selectBattleship(battleship, charCell.IsActiveForSelection);
            }
        }
        #endregion
        #region Public Methods/Properties

        /// <summary>
        /// Adds the ID without checking the max or calling any callback, unlike _selectBattleship.
        /// </summary>
        public void SelectBattleshipByID(RxGukey uniqueID)
        {
            _selectedShipIDs.Add(uniqueID);
            _reconfigCells = true;
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the selection through it.
        /// </summary>
        public List<RxGukey> SelectedShipIDs { get { return new List<RxGukey>(_selectedShipIDs); } }

        public void SetSelectedShipIDs(List<RxGukey> selectedShipIDs)
        {
            _selectedShipIDs.Clear();
            foreach (RxGukey entry in selectedShipIDs)
            {
                _selectedShipIDs.Add(entry);
            }
            _reconfigCells = true;
        }

        public void DeselectBattleship(RxGukey id)
        {
            _selectedShipIDs.Remove(id);
            _reconfigCells = true;
        }

        public void DeselectBattleship(Battleship battleship)
        {
            DeselectBattleship(battleship.uniqueID);
        }

        public void SelectBattleship(Battleship bs, bool invokesSelectionFunction = true)
        {
            _selectBattleship(bs, true, invokesSelectionFunction);
        }

        public void SetSelectWhenBusyFunc(BattleshipSelectFunc func)
        {
            _battleshipSelectWhenBusyFunc = func;
        }

        /// <summary>
        /// setActive true asks to select and false asks to deselect. Example with Max 1, Min 1 and
        /// ReplaceSelectedBattleships: ship A is selected and B is tapped. The count of 1 is not
        /// below the max, so the set becomes {B} and the callback gets (B, true). Tapping A while
        /// it is the only selection asks to deselect, but a count of 1 is not above the min, so
        /// nothing happens. A request that fits no branch changes nothing and calls nothing.
        /// </summary>
        protected void _selectBattleship(Battleship bs, bool setActive, bool sendSelectMessage = true)
        {
            if (bs == null)
            {
                return;
            }

            // A busy ship that is already selected skips this branch, so it can still be
            // deselected.
            if (!_selectedShipIDs.Contains(bs.uniqueID) && IsBattleshipBusy(bs))
            {
                if (_battleshipSelectWhenBusyFunc != null)
                {
                    _battleshipSelectWhenBusyFunc(bs, setActive);
                }
            }
            else if (setActive)
            {
                if (!_selectedShipIDs.Contains(bs.uniqueID))
                {
                    if (_selectedShipIDs.Count < MaxSelectedBattleships || MaxSelectedBattleships == -1)
                    {
                        _selectedShipIDs.Add(bs.uniqueID);
                        if (_battleshipSelectFunc != null && sendSelectMessage)
                        {
                            _battleshipSelectFunc(bs, true);
                        }
                        _reconfigCells = true;
                    }
                    else if (MaxSelectedBattleships == 1 && ReplaceSelectedBattleships)
                    // We attempted to add more than allowed, but the requirement is to replace instead
                    {
                        // The ship that is dropped here gets no deselect callback.
                        _selectedShipIDs.Clear();
                        _selectedShipIDs.Add(bs.uniqueID);
                        if (_battleshipSelectFunc != null && sendSelectMessage)
                        {
                            _battleshipSelectFunc(bs, true);
                        }
                        _reconfigCells = true;
                    }
                }
            }
            else if (_selectedShipIDs.Contains(bs.uniqueID) && _selectedShipIDs.Count > MinSelectedBattleships)
            {
                _selectedShipIDs.Remove(bs.uniqueID);
                if (_battleshipSelectFunc != null && sendSelectMessage)
                {
                    _battleshipSelectFunc(bs, false);
                }
                _reconfigCells = true;
            }
        }

        public void ClearSelectedBattleships()
        {
            _selectedShipIDs.Clear();
            _reconfigCells = true;
        }

        /// <summary>
        /// The list is refilled from the list function each time; each filter edits it in place in
        /// the order given, and then the whole list is sorted with the current options.
        /// </summary>
        private void _SortAndFilter()
        {
            _displayedBattleships.Clear();

            _displayedBattleships.AddRange(_battleshipListFunc());

            if (_battleshipFilters != null)
            {
                foreach (BattleshipFilter battleshipFilter in _battleshipFilters)
                {
                    battleshipFilter.filter(_displayedBattleships);
                }
            }

            _displayedBattleships.Sort(_sortOptions.BattleshipSorter);
        }

        public void AddFilters(List<BattleshipFilter> filters)
        {
            // When there are no filters yet, the caller's list itself is stored, and later calls
            // append to that same list.
            if (_battleshipFilters == null)
            {
                _battleshipFilters = filters;
            }
            else
            {
                _battleshipFilters.AddRange(filters);
            }

            RecreateAllCells();
        }

        /// <summary>
        /// Both this method and RecreateAllCells re-sort now; this one refreshes the existing
        /// cells, while RecreateAllCells rebuilds them.
        /// </summary>
        public void ReconfigureAllCells()
        {
            _SortAndFilter();
            _reconfigCells = true;
        }

        public void RecreateAllCells()
        {
            _SortAndFilter();
            _recreateCells = true;
        }

        private void _SetSortStyle(CharacterChooserScrollViewController.CharacterChooserSortStyle style)
        {
            _sortOptions.SortStyle = style;
            if (sortStyleDropdown != null)
            {
                sortStyleDropdown.value = (int)_sortOptions.SortStyle;
            }
        }

        private void _SetSortDirection(CharacterChooserScrollViewController.CharacterChooserSortDirection direction)
        {
            _sortOptions.SortDirection = direction;
            if (sortDirectionImage != null)
            {
                // This uses Euler angles around the z axis.
                sortDirectionImage.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, _sortOptions.SortDirection == CharacterChooserScrollViewController.CharacterChooserSortDirection.Ascending ? 0.0f : 180.0f);
            }
        }

        /// <summary>
        /// IsLocked is the server-side lock, so every locked ship counts as busy on top of the
        /// listed IDs.
        /// </summary>
        private bool IsBattleshipBusy(Battleship ship)
        {
            return _busyBattleshipIDs.Contains(ship.uniqueID) || ship.IsLocked;
        }

        /// <summary>
        /// Matches by blueprint name, not unique ID, so the first cell holding any copy of that
        /// blueprint wins. The index counts only cells that are battleship cells with a portrait.
        /// Returns false when there is no scroll view or no match.
        /// </summary>
        public bool FocusOnBattleship(string shipID)
        {
            var focusedToBattleship = false;
            if (scrollView != null)
            {
                LinkedList<ScrollViewContentCell> cells = scrollView.GetCells();
                int index = 0;
                foreach (ScrollViewContentCell cell in cells)
                {
                    BattleshipChooserScrollViewContentCell battleshipCell = cell as BattleshipChooserScrollViewContentCell;
                    if (battleshipCell != null && battleshipCell.battleshipPortraitContainer != null)
                    {
                        BattleshipChooserPortraitContainer pc = battleshipCell.battleshipPortraitContainer;
                        if (pc != null && pc.Battleship() != null && pc.Battleship().BaseXMLName == shipID)
                        {
                            scrollView.ScrollToIndex(index);
                            focusedToBattleship = true;
                            break;
                        }

                        index++;
                    }
                }
            }

            return focusedToBattleship;
        }

        /// <summary>
        /// Will force the cells to recreate themselves.
        /// Useful when you want to tell the chooser to give new BattleshipChooserPortraitContainers.
        /// </summary>
        public void ForceRefresh()
        {
            _recreateCells = true;
        }

        private void Update()
        {
            // A rebuild clears both flags because it configures every cell anyway. Flags raised
            // several times within one frame lead to a single refresh.
            if (_recreateCells)
            {
                _reconfigCells = false;
                _recreateCells = false;
                scrollView.RecreateAllCells(false);
            }
            if (_reconfigCells)
            {
                _reconfigCells = false;
                scrollView.ReconfigureAllCells();
            }
        }
        #endregion

        /// <summary>
        /// Checks once per frame until the scroll view reports it is no longer loading.
        /// </summary>
        private IEnumerator WaitForLoading()
        {
            // Wait for the cells to load.
            while (scrollView.IsLoading)
            {
                yield return null;
            }

            if (sortStyleDropdown != null)
            {
                sortStyleDropdown.interactable = true;
            }
            if (sortDirectionButton != null)
            {
                sortDirectionButton.interactable = true;
            }
        }

    }
}
