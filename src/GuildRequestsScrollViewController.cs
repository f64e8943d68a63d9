/*
 * Shows pending requests to join the local player's guild in a scroll view and serves as that
 * view's data source. Refresh fetches the requests and keys them by playerID. It then fetches
 * player summaries for those IDs and rebuilds the rows from them, with each stage running in a
 * callback after the previous one succeeds. While the view is enabled, the controller listens for
 * RemoveGuildRequestsEvent and drops the rows of the listed players. Cell buttons are enabled only
 * for the owner and officer grades.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.account;
using Messages.guild;
using UnityEngine;

public class GuildRequestsScrollViewController : MonoBehaviour, IScrollViewContentControllerDataSource {

    public ScrollViewContentController scrollView;

    private ViewGuildMembersScreenController _owner;

    private List<RxAccount_PlayerSummary> _summaries = new List<RxAccount_PlayerSummary>();
    private Dictionary<string, RxGuildRequest> _requests = new Dictionary<string, RxGuildRequest>();

    public void SetOwner(ViewGuildMembersScreenController owner) {
        _owner = owner;
    }

    public void Refresh() {
        ClientAccountData.LocalPlayer.GetGuildRequests((getGuildRequestsSuccess, getGuildRequestsResults) => {
            if (getGuildRequestsSuccess) {
                RxLog.Log("GuildRequestsScrollViewController get guild requests success", RxLog.ReportingMethod.LocalOnly, true);
                RxLog.Log("found " + getGuildRequestsResults.Count + " pending requests for guild", RxLog.ReportingMethod.LocalOnly, true);
                // With zero pending requests both lists are cleared, so rows from an earlier
                // refresh leave the screen.
                if (getGuildRequestsResults.Count > 0) {
                    _requests.Clear();
                    List<string> playerIDs = new List<string>();
                    foreach (RxGuildRequest request in getGuildRequestsResults) {
                        // A duplicate playerID among the requests makes Add throw and stops the
                        // rebuild.
                        _requests.Add(request.playerID, request);
                        playerIDs.Add(request.playerID);
                    }

                    GlobalDataCache.getPlayerData(playerIDs, (getPlayerDataSuccess, getPlayerDataResults) => {
                        // If the summary lookup fails or returns nothing, the earlier rows stay,
                        // even though _requests already holds the new set.
                        if (getPlayerDataSuccess && getPlayerDataResults.Count > 0) {
                            _summaries.Clear();
                            foreach (var summary in getPlayerDataResults) {
                                _summaries.Add(summary);
                            }
                            scrollView.RecreateAllCells();
                        }
                    });
                }
                else {
                    _requests.Clear();
                    _summaries.Clear();
                    scrollView.RecreateAllCells();
                }
            }
            else {
                RxLog.Log("GuildRequestsScrollViewController get guild requests failure", RxLog.ReportingMethod.LocalOnly, true);
            }
        }, true);
    }

    private void OnEnable() {
        if (_owner != null) {
            // The request list hides both owner buttons, whereas the member list shows the refresh
            // button.
            _owner.SetRefreshButtonVisibility(false);
            _owner.SetManageButtonVisibility(false);
        }

        RecreateAllCells();

        // The listener is added here and removed in OnDisable, so the handler runs only while the
        // view is active and is not added twice across enable cycles.
        EventManager.addListener<RemoveGuildRequestsEvent>(OnRemoveGuildRequestsEvent);
    }

    private void OnDisable() {
        EventManager.removeListener<RemoveGuildRequestsEvent>(OnRemoveGuildRequestsEvent);
    }

    private void OnRemoveGuildRequestsEvent(RemoveGuildRequestsEvent evt) {
        // Only _summaries is pruned here, and _requests keeps the accepted entries until the next
        // Refresh.
        for (int i = 0; i < _summaries.Count; i++) {
            if (evt.playerIDsAccepted.Contains(_summaries[i].playerID)) {
                _summaries.RemoveAt(i);
                // Stepping back after RemoveAt re-checks the element that slid into slot i. With
                // rows A, B and C and with A and B accepted, i is 0 and A is removed, i drops to
                // -1, and the loop returns to 0 to remove B.
                i--;
            }
        }
        RecreateAllCells();
    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index) {
        var summary = _summaries[index];
        var requestCell = cell as GuildRequestContentCell;
        requestCell.SetPlayerInfo(summary);

        // This is recomputed for every cell, so each configure pass uses the current grade.
        var interactable = ClientAccountData.LocalPlayer.guildGrade == GeneralUtils.convertToString(Messages.guild.RxGuild_Grade.owner) ||
            ClientAccountData.LocalPlayer.guildGrade == GeneralUtils.convertToString(Messages.guild.RxGuild_Grade.officer);
        requestCell.SetButtonsInteractable(interactable);
	}

	public int NumberOfCellsInTable () {
        return _summaries.Count;
	}

    public void ReconfigureAllCells() {
        scrollView.ReconfigureAllCells();
    }

    public void RecreateAllCells() {
        scrollView.RecreateAllCells();
    }
    
	public void CellSelected (ScrollViewContentCell cell, int index) {}
}
