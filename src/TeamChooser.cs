/*
 * Shows the local player's teams in a scroll view, sorted by a user-chosen style and direction,
 * and reports a picked team through a callback set in init. Every state change only raises
 * _needsRefresh, and Update turns that into a single refresh per frame: rebuild and sort the list,
 * optionally prepend a "Create New Team" entry, then recreate the cells. The scroll view pulls
 * rows through NumberOfCellsInTable and ConfigureCellForIndex. Teams with a member in
 * busyCharacterIDs are marked busy and cannot be selected.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TeamChooser : MonoBehaviour, IScrollViewContentControllerDataSource
{
    public Dropdown sortStyleDropdown;
    public Button sortDirectionButton;
    public Image sortDirectionImage;
    /// <summary>
    /// Either 1 or -1; copied into each new sorter's dir and used to flip the direction icon.
    /// </summary>
    private int _currentSortDir = 1;

    public ScrollViewContentController scrollView;

    Team _selectedTeam;

    public Team SelectedTeam
    {
        get { return _selectedTeam; }
        set
        {
            _selectedTeam = value;
        }
    }

    [HideInInspector]
    public ClientAccountData.BusyContext busyContext;

    [HideInInspector]
    public List<RxGukey> busyCharacterIDs = new List<RxGukey>();

    public List<Team> teamsToDisplay = new List<Team>();

    public delegate void TeamSelectFunc(Team c, bool selected);
    TeamSelectFunc _teamSelectFunc;
    private TeamSorter _sortTeamFunc = new SortTeamByName();
    private bool editMode = false;

    public void Awake()
    {
        if (sortStyleDropdown.NonNull())
        {
            sortStyleDropdown.onValueChanged.AddListener(delegate (int i)
            {
                // Index 0 sorts by name and 1 by stars; any other index keeps the current sorter,
                // which is still re-synced and refreshed.
                switch (i)
                {
                    case 0:
                        _sortTeamFunc = new SortTeamByName();
                        break;
                    case 1:
                        _sortTeamFunc = new SortTeamByStars();
                        break;
                    default:
                        break;
                }


                // A new sorter starts with dir 1, so the current direction is copied in; otherwise
                // switching style would silently reset a descending order.
                _sortTeamFunc.dir = _currentSortDir;
                _needsRefresh = true;
            });

        }

        if (sortDirectionButton.NonNull())
        {
            sortDirectionButton.onClick.AddListener(delegate ()
            {
                _currentSortDir *= -1;
                _sortTeamFunc.dir = _currentSortDir;
                if (sortDirectionImage.NonNull())
                {
                    // Math.Abs removes any earlier sign, so the icon's y scale always matches the
                    // direction: positive for 1 and mirrored for -1.
                    sortDirectionImage.transform.localScale = new Vector3(
                        sortDirectionImage.transform.localScale.x,
                        Math.Abs(sortDirectionImage.transform.localScale.y) * _currentSortDir,
                        sortDirectionImage.transform.localScale.z
                        );
                }
                _needsRefresh = true;
            });
        }

        // Adding or removing a team only flags a refresh. These listeners are removed in
        // OnDestroy, so the pair must stay matched.
        EventManager.addListener<TeamRemovedMessage>(OnTeamRemovedMessage);
        EventManager.addListener<TeamAddedMessage>(OnTeamAddedMessage);

        // Placeholder shown first in edit mode, built with a fresh random ID so it does not share
        // a key with a stored team.
        emptyTeam = new Team(RxGukey.NewRandom(), "Create New Team");
    }

    private void OnDestroy()
    {
        EventManager.removeListener<TeamRemovedMessage>(OnTeamRemovedMessage);
        EventManager.removeListener<TeamAddedMessage>(OnTeamAddedMessage);
    }

    public int NumberOfCellsInTable()
    {
        return teamsToDisplay.Count;
    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        TeamPortraitContentCell tcell = (TeamPortraitContentCell)cell;

        tcell.Owner = this;

        tcell.teamPortrait.setTeam(teamsToDisplay[index]);

        // Stops at the first busy member; the full busy list is passed so the portrait can work
        // out which members are busy.
        foreach (Character ch in teamsToDisplay[index].getCharacters())
        {
            if (busyCharacterIDs.Contains(ch.uniqueID))
            {
                tcell.teamPortrait.setBusy(true, busyCharacterIDs);
                break;
            }
        }

        tcell.SetButtonState();

        // A team with the default key gets its cell's minimum and preferred height forced to 60.
        if (tcell.teamPortrait.team.teamID == default(RxGukey))
        {
            tcell.gameObject.GetComponent<LayoutElement>().minHeight = tcell.gameObject.GetComponent<LayoutElement>().preferredHeight = 60f;
        }
    }

    public void forceSelectTeam(Team team)
    {
        if (team != null)
        {
            // Matches by teamID against the currently displayed list, which may be stale if a
            // refresh is still pending for the next Update.
            for (int i = 0; i < teamsToDisplay.Count; i++)
            {
                if (teamsToDisplay[i].teamID == team.teamID)
                {
                    // When the team is found, selection goes through the scroll view and
                    // SelectedTeam is not assigned here.
                    scrollView.SelectCell(i);
                    return;
                }
            }
        }

        // Reached for null or for a team not on display, so null clears the selection directly.
        SelectedTeam = team;

    }

    public void CellSelected(ScrollViewContentCell cell, int index)
    {
        TeamPortraitContentCell tcell = (TeamPortraitContentCell)cell;

        // Busy teams ignore clicks: the selection does not change and no callback fires.
        if (tcell.teamPortrait.isBusy)
            return;

        SelectedTeam = tcell.teamPortrait.team;
        if (SelectedTeam == null)
            return;

        if (_teamSelectFunc != null)
        {
            // Invoked only with true; this class never calls the callback with false.
            _teamSelectFunc(SelectedTeam, true);
        }

    }

    public void init(TeamSelectFunc func, bool editMode = false)
    {
        _teamSelectFunc = func;
        this.editMode = editMode;
        // Clears the previous selection and schedules a rebuild so the edit-mode entry appears or
        // disappears.
        SelectedTeam = null;
        _needsRefresh = true;
    }

    private void OnEnable()
    {
        // With no local player there are no teams to read, and refresh would dereference a null
        // player.
        if (ClientAccountData.LocalPlayer == null)
            return;

        _needsRefresh = true;
    }

    public void setBusyCharacterIDs(List<RxGukey> busyCharacterIDs, bool doRefresh = true)
    {
        // The list is stored by reference, so changes the caller makes later show up on the next
        // refresh.
        this.busyCharacterIDs = busyCharacterIDs;
        if (doRefresh)
            _needsRefresh = true;
    }
    void OnTeamAddedMessage(TeamAddedMessage msg)
    {
        _needsRefresh = true;
    }

    void OnTeamRemovedMessage(TeamRemovedMessage msg)
    {
        _needsRefresh = true;
    }

    Team emptyTeam;

    public void refresh()
    {
        // Returns without rebuilding when inactive. Update clears the flag anyway, so the request
        // is dropped until OnEnable flags a new one.
        if (!gameObject.activeSelf)
        {
            return;
        }
        teamsToDisplay = new List<Team>(ClientAccountData.LocalPlayer.teams.Values);
        // Sorting happens before the placeholder is inserted, so the "Create New Team" entry
        // always stays at index 0 whatever the sort order.
        teamsToDisplay.Sort(_sortTeamFunc);

        if (editMode)
            teamsToDisplay.Insert(0, emptyTeam);

        scrollView.RecreateAllCells(false, false);

        RxLog.Log("** booty **", RxLog.ReportingMethod.LocalOnly, true, null);
    }

    bool _needsRefresh = false;

    void Update()
    {
        // Several requests in one frame, such as a sort change plus a team-added message, collapse
        // into one rebuild.
        if (_needsRefresh)
        {
            refresh();
            _needsRefresh = false;
        }
    }

    TextMeshProUGUI selectedTeamUI;
    public void SetSelectedTeamLabel(TextMeshProUGUI label)
    {
        selectedTeamUI = label;
    }

    public void UpdateSelectedTeamLabelText(string txt)
    {
        // Does nothing until SetSelectedTeamLabel has supplied a label.
        if (selectedTeamUI != null)
        {
            selectedTeamUI.text = txt;
        }
    }
}
