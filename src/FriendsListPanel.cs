/*
 * Shows the local player's friends as a sortable scroll list and lets the player mark friends for
 * removal and delete them in one request. ParentScreenDidBegin wires the buttons and sort
 * dropdown, applies the first sort style and enters Normal state. Refresh and selection rebuild
 * the summary list from the friends manager, sort it with the current sorter and recreate every
 * cell. In Manage state, cells report marks and unmarks through callbacks into a set of gukeys.
 * Save confirms, sends a batch delete and returns to Normal on success. Each state change is
 * broadcast through EventManager.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using Messages.account;
using Messages.friends;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// FriendsListPanel.
// Implements the friend list panel.
public class FriendsListPanel : FriendsScreenController.FriendsBasePanel, IScrollViewContentControllerDataSource
{
    /// <summary>
    /// Normal shows the manage, find and gift-all controls. Manage swaps them for save and cancel
    /// while friends are marked for deletion.
    /// </summary>
    public enum State
	{		
        Normal,
        Manage
	}

    /// <summary>
    /// Event fired by SetState carrying the state just entered.
    /// </summary>
    public class SetStateEvent: EventManagerEvent
    {
        State _state;
        public SetStateEvent(State state)
        {
            _state = state;
        }

        public State GetState()
        {
            return _state;
        }
    }

    #region Outlets
    public ScrollViewContentController friendsListScrollViewContentController;

    public TextMeshProUGUI statusText;
    public Dropdown sortDropdown;
    public TextMeshProUGUI sortDropdownText;
    public Button sortDirectionButton;
    public Image sortDirectionImage;

    public Button giftAllButton;
    public Button findFriendsButton;

    public Button manageButton;
    public Button saveButton;
    public Button cancelButton;
    #endregion Outlets

    private State _state = State.Normal;

    /// <summary>
    /// Friend summaries in display order; rows index into this list. It is rebuilt from the friends
    /// manager and then sorted on every refresh.
    /// </summary>
    List<Messages.account.RxAccount_PlayerSummary> _summaries = new List<Messages.account.RxAccount_PlayerSummary>();

    /// <summary>
    /// Gukeys marked for deletion in Manage state. Being a set, marking the same friend twice keeps
    /// one entry. It is cleared on every state change.
    /// </summary>
    HashSet<RxGukey> _friendGukeysToDelete = new HashSet<RxGukey>();

    override public void ParentScreenDidBegin()
    {
        if (statusText.NonNull())
        {
            statusText.NullSafeSetActive(false);
        }

        if (manageButton.NonNull())
        {
            manageButton.onClick.AddListener(OnManageButtonClicked);
        }

        if (saveButton.NonNull())
        {
            saveButton.onClick.AddListener(OnSaveButtonClicked);
        }

        if (cancelButton.NonNull())
        {
            cancelButton.onClick.AddListener(OnCancelButtonClicked);
        }

        if (giftAllButton.NonNull())
        {
            giftAllButton.onClick.AddListener(OnGiftAllButtonClicked);
        }

        // Sort styles must exist before the dropdown options are built from them and before
        // OnSortValueChanged indexes into them.
        BuildSortStyleInfo();

        // Setup sort dropdown.
        if (sortDropdown.NonNull())
        {
            sortDropdown.ClearOptions();

            var sortOptions = new List<Dropdown.OptionData>();

            // Dropdown options follow the order of the sort style list, so a dropdown value is a
            // direct index into that list.
            foreach (SortStyleInfo info in _sortStyleInfos)
            {
                string localizedName = GameDataManager.getLocalizedString(info.GetStringID());
                sortOptions.Add(new Dropdown.OptionData(localizedName));
            }

            sortDropdown.AddOptions(sortOptions);

            sortDropdown.onValueChanged.AddListener(OnSortValueChanged);
        }

        // Setup sort direction.
        if (sortDirectionButton.NonNull())
        {
            sortDirectionButton.onClick.AddListener(OnSortDirectionButtonClicked);
        }

        // Called directly so the first sort style and its sorter are in place and the list is
        // sorted before the first refresh.
        OnSortValueChanged(0);

        SetState(State.Normal);
    }

    override public void ParentScreenDidRefresh()
    {
        RxLog.Log("FriendsListPanel.ParentScreenDidRefresh", RxLog.ReportingMethod.LocalOnly, true);

        Refresh();
    }

    override public void OnSelected()
    {
        RxLog.Log("FriendsListPanel.OnSelected", RxLog.ReportingMethod.LocalOnly, true);

        Refresh();
    }

    #region ScrollViewContentControllerDataSource
    public int NumberOfCellsInTable()
    {
        return _summaries.Count;
    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        var c = cell as FriendContentCell;
        // The first callback marks the friend and the second unmarks them. Either way, Save is
        // enabled only while at least one friend is marked.
        c.SetData(
            _summaries[index],
            (RxGukey playerGukey) =>
            {
                _friendGukeysToDelete.Add(playerGukey);
                if (saveButton.NonNull())
                {
                    saveButton.interactable = (_friendGukeysToDelete.Count > 0);
                }
            },
            (RxGukey playerGukey) =>
            {
                _friendGukeysToDelete.Remove(playerGukey);
                if (saveButton.NonNull())
                {
                    saveButton.interactable = (_friendGukeysToDelete.Count > 0);
                }
            });
    }

    public void CellSelected(ScrollViewContentCell cell, int index)
    {
    }
    #endregion ScrollViewContentControllerDataSource

    void SetState(State state)
    {
        // Both branches clear the marked set, so any state change discards pending marks and
        // leaves Save disabled.
        switch (state)
        {
            case State.Normal:
                _friendGukeysToDelete.Clear();
                manageButton.NullSafeSetActive(true);
                saveButton.NullSafeSetActive(false);
                cancelButton.NullSafeSetActive(false);
                var manager = ClientAccountData.LocalPlayer.GetFriendsManager();
                // Find Friends appears only while the friend count is below the manager's maximum:
                // 49 of 50 shows it, 50 of 50 hides it.
                findFriendsButton.NullSafeSetActive(manager.GetNumFriends() < manager.GetMaxNumFriends());
                // Gift All visibility follows the last game launch's AllowFriendGifting. Whether
                // it can be clicked is set separately in Refresh.
                giftAllButton.NullSafeSetActive(LoginManager.Instance.lastGameLaunch.AllowFriendGifting);
                break;

            case State.Manage:
                _friendGukeysToDelete.Clear();
                manageButton.NullSafeSetActive(false);
                saveButton.NullSafeSetActive(true);
                cancelButton.NullSafeSetActive(true);
                findFriendsButton.NullSafeSetActive(false);
                giftAllButton.NullSafeSetActive(false);
                break;
        }

        _state = state;

        if (saveButton.NonNull())
        {
            saveButton.interactable = (_friendGukeysToDelete.Count > 0);
        }

        // Fired after _state is updated, carrying the state just applied.
        EventManager.fire(new SetStateEvent(_state));
    }

    #region Callbacks
    void OnManageButtonClicked()
    {
        SetState(State.Manage);
    }

    void OnCancelButtonClicked()
    {
        SetState(State.Normal);
    }

    void OnGiftAllButtonClicked()
    {
        ClientAccountData.LocalPlayer.GetFriendsManager().SendGiftAll();
    }

    void OnSaveButtonClicked()
    {
        RxLog.Log("FriendsListPanel.OnSaveButtonClicked", RxLog.ReportingMethod.LocalOnly, true);

        // An empty set does nothing.
        if (_friendGukeysToDelete.Count > 0)
        {
            string title;
            string message;

            // NOTE: Localization softcoded string.
            title = GameDataManager.getLocalizedString("panel_friends_delete_confirm_title");

            // NOTE: Localization softcoded string with param.
            if (_friendGukeysToDelete.Count == 1)
            {
                // One marked friend gets the singular text. Two or more get the multi text, with
                // the count passed as its parameter.
                message = GameDataManager.getLocalizedString("panel_friends_delete_confirm_message");
            }
            else
            {
                message = GameDataManager.getLocalizedString("panel_friends_delete_multi_confirm_message", _friendGukeysToDelete.Count);
            }

            // Runs once the confirmation dialog exists and hooks the delete onto its Confirm
            // button, so nothing is sent unless the player confirms. The captured title and
            // message variables are reused for the result dialog.
            BasicDialogPresenter.OnBasicDialogControllerOperationCompleted confirmationPresenterCompletedOperation = (basicDialog) =>
            {
                basicDialog.ConfirmButton.onClick.AddListener(() =>
                    {
                        // The request is built when Confirm is pressed, from the set as it stands
                        // at that moment.
                        var request = new RxFriends_DeleteFriendshipMultiRequest();
                        foreach (RxGukey gukey in _friendGukeysToDelete)
                        {
                            request.friendAccountGukeys.Add(gukey);
                        }
                        CommsManager.Instance.RequestServerResponse<RxFriends_DeleteFriendshipMultiResponse>(request, (success, response) =>
                        {
                            if (success)
                            {
                                if (response.success)
                                {
                                    title = GameDataManager.getLocalizedString("panel_friends_delete_success_title");

                                    // NOTE: Localization softcoded string with param.
                                    if (_friendGukeysToDelete.Count == 1)
                                    {
                                        // The count is read before SetState below clears the set.
                                        // In the reverse order, the multi text would show a count
                                        // of zero.
                                        message = GameDataManager.getLocalizedString("panel_friends_delete_success_message");
                                    }
                                    else
                                    {
                                        message = GameDataManager.getLocalizedString("panel_friends_delete_multi_success_message", _friendGukeysToDelete.Count);
                                    }

                                    BasicDialogPresenter.PresentDefaultBasicDialog(title, message, null,  false, GameDataManager.getLocalizedString("default_dialog_confirm_button_title"), GameDataManager.getLocalizedString("default_dialog_cancel_button_title"), true, false, true);

                                    SetState(State.Normal);
                                }
                                else
                                {
                                    // On a server failure no state change happens, so the panel
                                    // stays in Manage with the marks kept.
                                    title = GameDataManager.getLocalizedString("panel_friends_delete_failure_title");

                                    if (_friendGukeysToDelete.Count == 1)
                                    {
                                        message = GameDataManager.getLocalizedString("panel_friends_delete_failure_message");
                                    }
                                    else
                                    {
                                        message = GameDataManager.getLocalizedString("panel_friends_delete_multi_failure_message", _friendGukeysToDelete.Count);
                                    }

                                    BasicDialogPresenter.PresentDefaultBasicDialog(title, message, null, false, GameDataManager.getLocalizedString("default_dialog_confirm_button_title"), GameDataManager.getLocalizedString("default_dialog_cancel_button_title"), true, false, true);
                                }
                            }
                            else
                            {
                                // A transport failure also leaves the state and marks unchanged.
                                BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
                            }
                        });
                    });
            };

            BasicDialogPresenter.PresentDefaultBasicDialog(title, message, confirmationPresenterCompletedOperation, true,
                GameDataManager.getLocalizedString("default_dialog_confirm_button_title"),
                GameDataManager.getLocalizedString("default_dialog_cancel_button_title"),
                true, false, true);
        }
    }

    public void OnSortValueChanged(int sortIndex)
    {
        // sortIndex indexes the sort style list directly, matching the dropdown option order.
        SortStyleInfo info = _sortStyleInfos[sortIndex];

        RxLog.Log("OnSortValueChanged " + sortIndex + " " + info.GetSortType().ToString(), RxLog.ReportingMethod.LocalOnly, true);

        if (sortDropdownText.NonNull())
        {
            string localizedName = info.GetStringID(); 
            sortDropdownText.text = GameDataManager.getLocalizedString(localizedName);
        }

        _currentSortStyleInfo = info;

        // The sorter is rebuilt from the chosen style before sorting, then every cell is recreated
        // to show the new order.
        BuildSorter();

        SortSummaries();
        friendsListScrollViewContentController.RecreateAllCells();
    }

    public void OnSortDirectionButtonClicked()
    {
        float rotationZ = 0f;
        // Each press flips the direction. The arrow image is left upright for descending and
        // turned 180 degrees for ascending.
        switch(_sortDirection)
        {
            case SortDirection.Ascending:
                _sortDirection = SortDirection.Descending;
                rotationZ = 0f;
                break;

            case SortDirection.Descending:
                _sortDirection = SortDirection.Ascending;
                rotationZ = 180f;
                break;

            // Any other value is logged remotely and the direction is left unchanged, with the
            // arrow reset to upright.
            default:
                var log_keyValues = new Dictionary<string, string>();
                log_keyValues.Add("sortDirection", _sortDirection.ToString());
                RxLog.Log("invalid sort direction", RxLog.ReportingMethod.LocalAndRemote, log_keyValues);
                break;
        }

        RxLog.Log("OnSortDirectionButtonClicked " + _sortDirection.ToString(), RxLog.ReportingMethod.LocalOnly, true);

        if (sortDirectionImage.NonNull())
        {
            sortDirectionImage.transform.localRotation = Quaternion.Euler(0f, 0f, rotationZ);
        }

        BuildSorter();

        SortSummaries();
        friendsListScrollViewContentController.RecreateAllCells();
    }
    #endregion Callbacks

    #region Helpers
    void Refresh()
    {
        RefreshListFriends();

        if (giftAllButton.NonNull())
        {
            // Gift All can be clicked only when the friends manager reports that gifts can be
            // sent; its visibility is set separately in SetState.
            giftAllButton.interactable = ClientAccountData.LocalPlayer.GetFriendsManager().CanSendGifts();
        }
    }

    void RefreshListFriends()
    {
        var manager = ClientAccountData.LocalPlayer.GetFriendsManager();
        List<RxFriends_FriendInfo> friendInfos = manager.GetFriends();

        // The list is cleared and refilled from the friends manager on every call, so the rows
        // follow its current friend list.
        _summaries.Clear();
        foreach (var info in friendInfos)
        {
            _summaries.Add(info.accountSummary);
        }
        SortSummaries();

        friendsListScrollViewContentController.RecreateAllCells();
    }

    void SortSummaries()
    {
        // Without a sorter, the summaries keep the order in which the friends manager returned
        // them.
        if (_sorter.NonNull())
        {
            _summaries.Sort(_sorter);
        }
    }
    #endregion Helpers
}
