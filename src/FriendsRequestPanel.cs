/*
 * Shows the friend invitations the local player has received as a sortable scrolling list.
 * Selecting the panel, or an InvitationsUpdated event, asks FriendsManager for the invitation
 * list, then fetches a player summary for each sender's gukey through GlobalDataCache. The
 * summaries replace _summaries, get sorted, and the cells are rebuilt. The sort dropdown and the
 * direction button change the sort state shared through FriendsBasePanel, rebuild the sorter and
 * re-sort the same list. ParentScreenDidBegin must run before any sort, since it builds the style
 * list and, through OnSortValueChanged(0), the first sorter.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.account;
using Messages.friends;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Logic;

#pragma warning disable 0219

public class FriendsRequestPanel : FriendsScreenController.FriendsBasePanel , IScrollViewContentControllerDataSource
{
    // content
    public ScrollViewContentController friendsRequestScrollViewContentController;

    // sort and filter
    public Dropdown sortDropdown;
    public TextMeshProUGUI sortDropdownText;
    public Button sortDirectionButton;
    public Image sortDirectionImage;

	/// <summary>
	/// Player summaries that back the cells, in display order; each reply rebuilds the list, and
	/// each sort change reorders it in place.
	/// </summary>
	private List<RxAccount_PlayerSummary> _summaries = new List<RxAccount_PlayerSummary>();

	public override void ParentScreenDidBegin()
    {
        // Must come first: the dropdown options and OnSortValueChanged below both index
        // _sortStyleInfos, and the dropdown index matches the list index because options are added
        // in list order.
        BuildSortStyleInfo();

        if(sortDropdown.NonNull())
        {
            sortDropdown.ClearOptions();
            List<Dropdown.OptionData> dropdownOptionDatas = new List<Dropdown.OptionData>();
            foreach(SortStyleInfo sortStyleInfo in _sortStyleInfos)
            {
                string sortStyleString = GameDataManager.getLocalizedString(sortStyleInfo.GetStringID());
                dropdownOptionDatas.Add(new Dropdown.OptionData(sortStyleString));
            }

            sortDropdown.AddOptions(dropdownOptionDatas);
            sortDropdown.onValueChanged.AddListener(OnSortValueChanged);
        }

        if(sortDirectionButton.NonNull())
        {
            sortDirectionButton.onClick.AddListener(OnSortDirectionButtonClicked);
        }

        // Selects the first style (Level) so _currentSortStyleInfo and _sorter are set before any
        // reply or direction click uses them; with the default Descending direction this builds a
        // Level sorter with direction -1.
        OnSortValueChanged(0);

        EventManager.addListener<FriendsManager.InvitationsUpdated>(OnInvitationsUpdated);
    }

	public override void ParentScreenWillEnd()
    {
        // Pairs with the addListener call in ParentScreenDidBegin, so invitation updates stop
        // reaching this panel once the parent screen ends.
        EventManager.removeListener<FriendsManager.InvitationsUpdated>(OnInvitationsUpdated);
	}

    public override void ParentScreenDidRefresh()
    {
        Refresh();
    }

    public override void OnSelected()
    {
        RxLog.Log("FriendsRequestPanel.OnSelected");
        RequestListInvitations();
        Refresh();
    }

    public int NumberOfCellsInTable ()
    {
        // The scroll view reads this again on each RecreateAllCells, so the row count follows
        // _summaries.
        return _summaries.Count;
    }
	
    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		FriendRequestContentCell requestContentCell = cell as FriendRequestContentCell;
		requestContentCell.SetData(_summaries[index]);
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
    {
	}

	private void OnInvitationsUpdated(FriendsManager.InvitationsUpdated updatedEvent)
	{
		RxLog.Log("FriendsRequestPanel.OnInvitationsUpdated");
        RequestListInvitations();
    }

	private void Refresh()
	{

	}

	private void RequestListInvitations()
	{
		FriendsManager friendsManager =  ClientAccountData.LocalPlayer.GetFriendsManager();

        // List Invitatoins
        friendsManager.RequestListInvitations(() => 
        {
            RxLog.Log("num invitations " + friendsManager.GetNumReceivedInvitations());
            List<RxFriends_InvitationInfo> receivedInvitations = friendsManager.GetReceivedInvitations();
            List<String> neededIDs = new List<String>();
            foreach (var receivedInvitation in receivedInvitations)
            {
                RxLog.Log("gukey " + receivedInvitation.friendAccountGukey.ToString());
                neededIDs.Add(receivedInvitation.friendAccountGukey.ToString());
            }

            // Summaries are looked up by the sender gukeys as strings, and the returned list, not
            // receivedInvitations, is what fills the cells.
            GlobalDataCache.getPlayerData(neededIDs, (bool getPlayerDataSuccess,List<RxAccount_PlayerSummary> results) => 
                {
                    // view went away?
                    if (this == null)
                    {
                        // Unity's overloaded equality makes a destroyed panel compare equal to
                        // null, so a reply that arrives after the panel is gone changes nothing.
                        return;
                    }

                    // On a failed lookup the previous list stays on screen unchanged.
                    if (getPlayerDataSuccess)
                    {
                        // this is needed because the view can be opened after the request has gone
                        _summaries.Clear();

                        foreach (var summary in results)
                        {
                            // Replies are collected first and then sorted by the current style
                            // and direction.
                            _summaries.Add(summary);
                        }

                        SortSummaries();

                        friendsRequestScrollViewContentController.RecreateAllCells(false);
                    }
                }
                ,false
            );
        });
	}

	#region sort

	private void SortSummaries()
	{
		// _sorter is null when BuildSorter met an unknown style; the list then keeps the order the
		// lookup returned.
		if (_sorter.NonNull())
		{
			_summaries.Sort(_sorter);
		}
	}

	public void OnSortValueChanged(int sortIndex)
	{
		// sortIndex comes from the dropdown, whose options were built from _sortStyleInfos in
		// order, so it indexes that list directly.
		SortStyleInfo sortStyleInfo = _sortStyleInfos[sortIndex];
		RxLog.Log("OnSortValueChanged " + sortIndex + " " + sortStyleInfo.GetSortType().ToString());

		if (sortDropdownText.NonNull())
		{
			string sortString = sortStyleInfo.GetStringID();
			sortDropdownText.text = GameDataManager.getLocalizedString(sortString);
		}

		_currentSortStyleInfo = sortStyleInfo;

		BuildSorter();
		SortSummaries();

		friendsRequestScrollViewContentController.RecreateAllCells(false);
	}

	public void OnSortDirectionButtonClicked()
	{
		// The arrow image is rotated 180 degrees for Ascending and 0 for Descending; toggling from
		// the default Descending gives Ascending at 180.
		float angle = 0;

		switch (_sortDirection)
		{
			case SortDirection.Ascending:
				_sortDirection = SortDirection.Descending;
				angle = 0;
				break;
			case SortDirection.Descending:
				_sortDirection = SortDirection.Ascending;
				angle = 180;
				break;
			default:
                Dictionary<string,string> properties = new Dictionary<string,string>();
                properties.Add("sortDirection", _sortDirection.ToString());
                RxLog.Log("invalid sort direction", RxLog.ReportingMethod.LocalAndRemote, properties);
				break;
		}

		RxLog.Log("OnSortDirectionButtonClicked " + _sortDirection.ToString());

		if (sortDirectionImage.NonNull())
		{
            // angle is given in degrees around the z axis.
            sortDirectionImage.transform.localRotation = Quaternion.Euler(0, 0, angle);
        }
        // The new direction only takes effect once the sorter is rebuilt with it; the current list
        // is then re-sorted and redrawn.
        BuildSorter();
        SortSummaries();

        friendsRequestScrollViewContentController.RecreateAllCells(false);
	}

	#endregion
}
