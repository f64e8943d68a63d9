/*
 * Drives a scrollable character picker. It pulls characters from a supplied list function, runs
 * filters and a persisted sorter over them, and serves the result as the data source for a
 * ScrollViewContentController. Selection is kept as a set of unique IDs, checked against min and
 * max limits, busy lists, locked heroes and duplicate base names, with callbacks fired on changes.
 * Most mutating calls only raise flags, and Update then recreates or reconfigures cells at most
 * once per frame, with recreation taking priority. Init must run first, because it creates the
 * options store and list function that sorting uses.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Characters;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CharacterChooserScrollViewController : MonoBehaviour, IScrollViewContentControllerDataSource
{
    public enum CharacterChooserSortDirection
    {
        /// <summary>
        /// Values of 1 and -1 let a flip be done by multiplying by -1, and the int is handed
        /// straight to sorters.
        /// </summary>
        Ascending = 1,
        Descending = -1,
    }

    public enum CharacterChooserSortStyle
    {
        /// <summary>
        /// Style values double as dropdown indices: the dropdown listener casts the selected index
        /// straight to this enum.
        /// </summary>
        SortByStars,
        SortByLevel,
        SortByFactor,
        SortByHero,
    }

    /// <summary>
    /// A max-selected value that removes the cap in _selectCharacter.
    /// </summary>
    public const int UNLIMITED_SELECTED = -1;

    public delegate ICollection<Character> CharacterListFunc();

    public delegate void CharacterSelectFunc(Character c, bool selected);

    public ScrollViewContentController scrollView;
    public Dropdown sortStyleDropdown;
    public TextMeshProUGUI sortStyleDropdownText;
    public Button sortDirectionButton;
    public TextMeshProUGUI heroCountText;
    public Image sortDirectionImage;

    /// <summary>
    /// The filtered, sorted list; its indices are the cell indices used by the data-source methods.
    /// </summary>
    protected List<Character> _displayedCharacters = new List<Character>();

    private bool _characterHealthBarsEnabled;
    private bool _busyIfHeroIsLocked;
    private bool _busyIfHeroIsDuplicate;

    private CharacterSelectFunc _characterSelectFunc;
    private CharacterSelectFunc _characterSelectWhenBusyFunc;

    private CharacterListFunc _characterListFunc;
    private List<CharacterFilter> _characterFilters;

    /// <summary>
    /// Selection is kept by ID, so it survives re-sorting and re-filtering of the displayed list.
    /// </summary>
    private HashSet<RxGukey> _selectedCharacterIDs = new HashSet<RxGukey>();
    /// <summary>
    /// Characters with no entry here are shown at full health (1f).
    /// </summary>
    private Dictionary<RxGukey, float> _characterHealthFractions = new Dictionary<RxGukey, float>();
    private CharacterChooserOptions _sortOptions;

    private int _minSelectedCharacters = 1;
    private int _maxSelectedCharacters = 1;
    /// <summary>
    /// When the max is 1, picking another character swaps it in instead of being refused.
    /// </summary>
    private bool _replaceSelectedCharacter = true;

    private List<RxGukey> _busyCharacterIDs = new List<RxGukey>();
    private List<RxGukey> _skillUpCharacterIDs = new List<RxGukey>();
    public HashSet<string> _duplicateCharacterBaseXmlNames = new HashSet<string>();

    /// <summary>
    /// Dirty flags consumed by Update so several changes in one frame cause a single refresh.
    /// </summary>
    private bool _reconfigCells;
    private bool _recreateCells;

    public void Init(
        int maxSelected,
        string optionsContext, 
        CharacterSelectFunc selectFunc, 
        CharacterListFunc listFunc, 
        List<RxGukey> busyCharacterIDs = null, 
        List<CharacterFilter> filters = null, 
        Dictionary<RxGukey, float> characterHealthFractions = null,
        bool characterHealthBarsEnabled = false,
        List<string> optionStrings = null
        )
    {
        // Options must exist before the two sort setters below, which read and write them.
        _sortOptions = new CharacterChooserOptions(optionsContext);
        _busyCharacterIDs = busyCharacterIDs.NonNull() ? busyCharacterIDs : new List<RxGukey>();
        _skillUpCharacterIDs = new List<RxGukey>();

        _maxSelectedCharacters = maxSelected;
        // A single-select chooser cannot drop to zero selected; a multi-select one may be emptied.
        if (maxSelected == 1)
        {
            _minSelectedCharacters = 1;
        }
        else
        {
            _minSelectedCharacters = 0;
        }

        _characterSelectFunc = selectFunc;
        _characterListFunc = listFunc;
        _characterFilters = filters;

        if (characterHealthFractions.NonNull())
        {
            _characterHealthFractions = characterHealthFractions;
        }
        else
        {
            _characterHealthFractions = new Dictionary<RxGukey, float>();
        }

        _characterHealthBarsEnabled = characterHealthBarsEnabled;

        // Passing the stored values through the setters re-saves them and updates the arrow
        // rotation and dropdown value.
        _SetSortDirection(_sortOptions.SortDirection);
        _SetSortStyle(_sortOptions.SortStyle);

        // Custom labels replace the dropdown entries; their order must match the style enum, since
        // indices are cast to it.
        if (optionStrings.IsNull() == false)
        {
            sortStyleDropdown.options.Clear();
            sortStyleDropdown.AddOptions(optionStrings);
        }
            

        if (sortStyleDropdown != null)
        {
            // The label starts at the first option's text. The listener below runs only for later
            // changes, because the stored style was applied before it was attached.
            sortStyleDropdownText.NullSafeSetText(sortStyleDropdown.options[0].text);
            sortStyleDropdown.onValueChanged.AddListener((i) => 
            { 
                _SetSortStyle((CharacterChooserSortStyle)i);
                ReconfigureAllCells();
                sortStyleDropdownText.NullSafeSetText(sortStyleDropdown.options[i].text);
            });

            // The controls stay disabled until WaitForLoading sees the scroll view finish loading.
            sortStyleDropdown.interactable = false;
        }
            
        if (sortDirectionButton != null)
        {
            sortDirectionButton.onClick.AddListener(() =>
            {
                // Flips the direction, for example Ascending (1) times -1 gives Descending (-1),
                // then re-sorts.
                _SetSortDirection((CharacterChooserSortDirection)((int)_sortOptions.SortDirection * -1));
                ReconfigureAllCells();
            });

            sortDirectionButton.interactable = false;
        }

        // The list is built now; the cells themselves are built on the next Update.
        _SortAndFilter();
        _recreateCells = true;
    }

    public void SetMinSelectedCharacters(int minSelectedCharacters)
    {
        _minSelectedCharacters = minSelectedCharacters;
    }

    public void SetMaxSelectedCharacters(int maxSelectedCharacters)
    {
        _maxSelectedCharacters = maxSelectedCharacters;
    }

    public void SetReplaceSelectedCharacter(bool replaceSelectedCharacter)
    {
        _replaceSelectedCharacter = replaceSelectedCharacter;
    }

    /// <summary>
    /// Replaces the whole busy list; a null list is treated as no busy characters.
    /// </summary>
    public void SetBusyCharacters(List<RxGukey> busyCharacterIDs, bool busyIfHeroIsLocked = false)
    {
        _busyCharacterIDs = busyCharacterIDs.NonNull() ? busyCharacterIDs : new List<RxGukey>();
        _busyIfHeroIsLocked = busyIfHeroIsLocked;
        
        _reconfigCells = true;
    }
    // Add characters to the _duplicateCharacterBaseXmlNames HashSet; these will be marked as busy
    public void SetLockDuplicates(List<Character> characters)
    {
        _busyIfHeroIsDuplicate = true;
        _duplicateCharacterBaseXmlNames.Clear();
        characters.ForEach(c => _duplicateCharacterBaseXmlNames.Add(c.baseXMLName));
        _reconfigCells = true;
    }
    /// <summary>
    /// Unlike the other setters this raises no flag, so skill-up icons change only when cells are
    /// next configured.
    /// </summary>
    public void SetSkillUpCharacters(List<RxGukey> skillUpCharaterIDs)
    {
        _skillUpCharacterIDs = skillUpCharaterIDs;
    }

    public Character GetCharacterDisplayedAtIndex(int i)
    {
        // Out-of-range indices return null instead of throwing.
        if (i < 0 || i >= _displayedCharacters.Count)
        {
            return null;
        }

        return _displayedCharacters[i];
    }

    //
    // IScrollViewContentControllerDataSource Implementation
    //
    public int NumberOfCellsInTable()
    {
        return _displayedCharacters.Count;
    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        // Cells of other types are left untouched, but the loading coroutine still starts; every
        // call starts a new one.
        var characterChooserCell = cell as CharacterChooserScrollViewContentCell; 
        if (characterChooserCell != null)
        {
            Character character = _displayedCharacters[index];
            characterChooserCell.SetCharacter(character);
            if (_characterHealthFractions.ContainsKey(character.uniqueID))
            {
                characterChooserCell.SetCharacterHealthFraction(_characterHealthFractions[character.uniqueID], _characterHealthBarsEnabled);
            }
            else
            {
                characterChooserCell.SetCharacterHealthFraction(1f, _characterHealthBarsEnabled);
            }
            characterChooserCell.SetSelected(_selectedCharacterIDs.Contains(character.uniqueID));
            characterChooserCell.SetBusy(IsHeroBusy(character));
            characterChooserCell.SetSkillUp(IsHeroSkillUpHero(character));
        }

        StartCoroutine(WaitForLoading());
    }

    public virtual void CellSelected(ScrollViewContentCell cell, int index)
    {
        var characterChooserCell = cell as CharacterChooserScrollViewContentCell; 
        if (characterChooserCell != null)
        {
            Character character = _displayedCharacters[index];
            // An unselected cell (checkmark hidden) is selected on tap, and a selected one is
            // deselected.
            _selectCharacter(character, characterChooserCell.IsActiveForSelection);
        }
    }

    //
    // Public Functions
    //
    public void SelectCharacterByID(RxGukey uniqueID)
    {
        // Adds directly, bypassing limits, busy checks and the select callback.
        _selectedCharacterIDs.Add(uniqueID);
        _reconfigCells = true;
    }

    public List<RxGukey> SelectedCharacterIDs
    {
        // Returns a copy, so callers cannot change the selection through it.
        get { return new List<RxGukey>(_selectedCharacterIDs); }
    }
    
    public void SetSelectedCharacterIDs(List<RxGukey> SelectedCharacterIDs)
    {
        // Replaces the selection outright, with no limit checks or callbacks.
        _selectedCharacterIDs.Clear();
        foreach(RxGukey id in SelectedCharacterIDs)
        {
            _selectedCharacterIDs.Add(id);
        }
        _reconfigCells = true;
    }
    
    public void DeselectCharacterWithID(RxGukey id)
    {
        _selectedCharacterIDs.Remove(id);
        _reconfigCells = true;
    }

    public void DeselectCharacter(Character hero)
    {
        DeselectCharacterWithID(hero.uniqueID);
    }
    
    public void SelectCharacter(Character c, bool invokesSelectionFunction = true)
    {
        // Always a select request; the callback can be suppressed.
        _selectCharacter(c, true, invokesSelectionFunction);
    }

    public void SetSelectWhenBusyFunc(CharacterSelectFunc func)
    {
        _characterSelectWhenBusyFunc = func;
    }

    protected void _selectCharacter(Character c, bool setActive, bool sendSelectMessage = true)
    {
        if (c == null)
        {
            return;
        }

        // Only unselected busy heroes are refused, so a busy hero that is already selected can
        // still be deselected. The busy callback receives the requested state.
        if (_selectedCharacterIDs.Contains(c.uniqueID) == false && IsHeroBusy(c))
        {
            if (_characterSelectWhenBusyFunc != null)
            {
                _characterSelectWhenBusyFunc.Invoke(c, setActive);
            }

            return;
        }

        if (setActive)
        {
            if (_selectedCharacterIDs.Contains(c.uniqueID) == false)
            {
                // Example: with a max of 3 and 3 selected, a fourth tap fails this test, and
                // unless the max is 1 nothing happens.
                if (_selectedCharacterIDs.Count < _maxSelectedCharacters || _maxSelectedCharacters == UNLIMITED_SELECTED)
                {
                    _selectedCharacterIDs.Add(c.uniqueID);

                    if (_characterSelectFunc != null && sendSelectMessage)
                    {
                        _characterSelectFunc.Invoke(c, true);
                    }

                    _reconfigCells = true;
                }
                else if (_maxSelectedCharacters == 1 && _replaceSelectedCharacter)
                {
                    // Swapping clears the old choice without a deselect callback; only the new
                    // character is reported.
                    _selectedCharacterIDs.Clear();
                    _selectedCharacterIDs.Add(c.uniqueID);

                    if (_characterSelectFunc != null && sendSelectMessage)
                    {
                        _characterSelectFunc.Invoke(c, true);
                    }

                    _reconfigCells = true;
                }
            }
        }
        else
        {
            // The minimum is enforced here: in single-select mode with one hero chosen, 1 is not
            // greater than 1, so the hero stays selected.
            if (_selectedCharacterIDs.Contains(c.uniqueID) && _selectedCharacterIDs.Count > _minSelectedCharacters)
            {
                _selectedCharacterIDs.Remove(c.uniqueID);

                if (_characterSelectFunc != null && sendSelectMessage)
                {
                    _characterSelectFunc.Invoke(c, false);
                }

                _reconfigCells = true;
            }
        }
    }

    public void ClearSelectedCharacters()
    {
        _selectedCharacterIDs.Clear();
        _reconfigCells = true;
    }

    //
    // Private Functions
    //
    private void _SortAndFilter()
    {
        // The list is rebuilt from the list function on every call; filters then change it in
        // place, in their list order.
        _displayedCharacters.Clear();
        _displayedCharacters.AddRange(_characterListFunc());

        if (_characterFilters != null)
        {
            foreach (CharacterFilter filter in _characterFilters)
            {
                filter.filter(_displayedCharacters);
            }
        }

        // The sorter is rebuilt from the current options on every sort.
        _displayedCharacters.Sort(_sortOptions.CharacterSorter);
    }

    public void AddFilters(List<CharacterFilter> filters)
    {
        if (_characterFilters == null)
        {
            // The caller's list is kept rather than copied, so later AddFilters calls append to
            // that same list.
            _characterFilters = filters;
        }
        else
            _characterFilters.AddRange(filters);

        RecreateAllCells();
    }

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

    private void _SetSortStyle(CharacterChooserSortStyle style)
    {
        // Round-trips through the options so the dropdown shows the value actually stored.
        _sortOptions.SortStyle = style;
        
        if (sortStyleDropdown != null)
        {
            sortStyleDropdown.value = (int)_sortOptions.SortStyle;
        }
    }

    private void _SetSortDirection(CharacterChooserSortDirection direction)
    {
        _sortOptions.SortDirection = direction;

        if (sortDirectionImage != null)
        {
            // Euler angles: ascending leaves the arrow unrotated, descending turns it 180° about Z.
            sortDirectionImage.transform.localRotation = Quaternion.Euler(0f, 0f, (_sortOptions.SortDirection == CharacterChooserSortDirection.Ascending ? 0f : 180f));
        }
    }

    /// <summary>
    /// A hero is busy if it is in the busy list, or it is locked or is the local player's
    /// representative hero while locking is on, or it is unselected and shares a base name with the
    /// duplicate set.
    /// </summary>
    private bool IsHeroBusy(Character hero)
    {
        return _busyCharacterIDs.Contains(hero.uniqueID)
               ||
               ((hero.IsLocked || ClientAccountData.LocalPlayer.GetFriendsManager().GetLocalRepresentativeHeroGukey() == hero.uniqueID) && _busyIfHeroIsLocked != false)
               ||
               (_selectedCharacterIDs.Contains(hero.uniqueID) == false && _busyIfHeroIsDuplicate && _duplicateCharacterBaseXmlNames.Contains((hero.baseXMLName)));
    }

    private bool IsHeroSkillUpHero(Character hero)
    {
        return _skillUpCharacterIDs.Contains(hero.uniqueID);
    }

    public bool FocusOnCharacter(string characterID)
    {
        bool found = false; 

        if (scrollView != null)
        {
            LinkedList<ScrollViewContentCell> cells = scrollView.GetCells();
            int index = 0;
            // Matches base XML names against the cells that already exist; the index counts only
            // chooser cells. It returns false when there is no scroll view or no match.
            foreach (ScrollViewContentCell cell in cells)
            {
                CharacterChooserScrollViewContentCell c = cell as CharacterChooserScrollViewContentCell;
                if (c != null && c.characterPortraitContainer != null)
                {
                    var container = c.characterPortraitContainer;
                    if (container != null && container.character != null && container.character.baseXMLName == characterID)
                    {
                        scrollView.ScrollToIndex(index);
                        found = true;
                        break;
                    }
                    index++;
                }
            }
        }

        return found;
    }

    public void ForceRefresh()
    {
        _recreateCells = true;
    }

    void Update()
    {
        if (_recreateCells)
        {
            // A recreate clears both flags, so a frame never also runs a reconfigure.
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

    private IEnumerator WaitForLoading()
    {
        // Polls once per frame until the scroll view reports it has finished loading, then enables
        // the sort controls.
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
