/*
 * Shows a list of accounts returned by the server as candidates to befriend. Selecting the panel
 * sends a find-accounts request. A successful reply replaces the held list, caches each account
 * summary globally and rebuilds the scroll view. The view then pulls its row count and per-row
 * data back through the data source methods. Transport and server failures each show their own
 * dialog and leave the previous list in place.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using Messages.friends;
using System.Collections.Generic;
using UnityEngine;

// FriendsAddPanel.
// Implements the add friends panel.
public class FriendsAddPanel : FriendsScreenController.FriendsBasePanel, IScrollViewContentControllerDataSource
{
    public ScrollViewContentController friendsAddScrollViewContentController;

    /// <summary>
    /// Backing list for the scroll view: its count is the row count and rows index straight into
    /// it. Each successful search replaces it wholesale.
    /// </summary>
    List<RxFriends_FriendInfo> _accountInfos = new List<RxFriends_FriendInfo>();

    override public void ParentScreenDidBegin()
    {
    }

    override public void ParentScreenWillEnd()
    {
    }

    override public void ParentScreenDidRefresh()
    {
        Refresh();
    }

    override public void OnSelected()
    {
        RxLog.Log("FriendsAddPanel.OnSelected", RxLog.ReportingMethod.LocalOnly, true);

        // Each selection sends a new search, so the list is fetched again every time the panel is
        // opened. Rows only change once the reply arrives.
        OnSearchButtonClicked();

        Refresh();
    }

    #region ScrollViewContentControllerDataSource
    public int NumberOfCellsInTable()
    {
        return _accountInfos.Count;
    }

    /// <summary>
    /// Rows are filled by index, so index must lie within the count returned by
    /// NumberOfCellsInTable.
    /// </summary>
    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        var c = cell as FriendAddContentCell;
        c.SetData(_accountInfos[index]);
    }

    public void CellSelected(ScrollViewContentCell cell, int index)
    {
    }
    #endregion ScrollViewContentControllerDataSource

    public void Refresh()
    {
    }

    #region Callbacks
    public void OnSearchButtonClicked()
    {
        RxLog.Log("FriendsAddPanel.OnSearchButtonClicked", RxLog.ReportingMethod.LocalOnly, true);

        // The request is sent with no fields set.
        RxFriends_FindAccountsRequest request = new RxFriends_FindAccountsRequest();
        CommsManager.Instance.RequestServerResponse<RxFriends_FindAccountsResponse>(request, (success, response) =>
        {
            if (success)
            {
                if (response.success)
                {
                    RxLog.Log("find accounts success", RxLog.ReportingMethod.LocalOnly, true);
                    RxLog.Log("num infos " + response.accountInfos.Count, RxLog.ReportingMethod.LocalOnly, true);

                    _accountInfos = response.accountInfos;

                    foreach (RxFriends_FriendInfo info in _accountInfos)
                    {
                        // Each returned summary is added to GlobalDataCache before the cells are
                        // rebuilt.
                        GlobalDataCache.addPlayerSummary(info.accountSummary);
                    }

                    friendsAddScrollViewContentController.RecreateAllCells();
                }
                else
                {
                    RxLog.Log("find accounts failure", RxLog.ReportingMethod.LocalOnly, true);
                    BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_find_failure_title", "panel_friends_find_failure_message");
                }
            }
            else
            {
                // A false transport flag is handled as a timeout and shows the generic connection
                // error dialog.
                RxLog.Log("find accounts timeout", RxLog.ReportingMethod.LocalOnly, true);
                BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
            }
        });
    }
    #endregion Callbacks
}
