/*
 * Shows the local player's guild members in a scroll view and serves as that view's data source.
 * Refresh rebuilds a playerID-to-membership map from the local guild data and drops summaries of
 * players no longer in it. It then fetches fresh player summaries asynchronously and swaps them
 * in. Each cell is built from the summary list in order, and its grade comes from a lookup in the
 * map. RemoveMembers edits the shared guild data and both local collections, and OnEnable sets the
 * owner's buttons only after SetOwner has been called.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.account;
using Messages.guild;
using UnityEngine;

public class GuildMembersScrollViewController : MonoBehaviour, IScrollViewContentControllerDataSource {

    public ScrollViewContentController scrollView;

    private ViewGuildMembersScreenController _owner;

    /// <summary>
    /// Row order and row count come from this list, and every entry must have a key in _members or
    /// the grade lookup in ConfigureCellForIndex throws.
    /// </summary>
    private List<RxAccount_PlayerSummary> _summaries = new List<RxAccount_PlayerSummary>();
    private Dictionary<string, RxGuildMembership> _members = new Dictionary<string, RxGuildMembership>();

    public void SetOwner(ViewGuildMembersScreenController owner) {
        _owner = owner;
    }

    public void Refresh() {
        _members.Clear();
        List<string> playerIDs = new List<string>();
        foreach (RxGuildMembership member in ClientAccountData.LocalPlayer.guildData.members) {
            RxLog.Log(member.playerID + " " + member.grade, RxLog.ReportingMethod.LocalOnly, true);
            // Dictionary.Add throws on a playerID that is already present, so each member ID must
            // appear only once in the guild data.
            _members.Add(member.playerID, member);
            playerIDs.Add(member.playerID);
        }
        // Pruning here, before the async fetch returns, keeps every remaining summary backed by a
        // _members entry, so a redraw that still holds old rows does not fail the grade lookup.
        if (_summaries.RemoveAll(s => !_members.ContainsKey(s.playerID)) > 0) {
            scrollView.RecreateAllCells();
        }

        GlobalDataCache.getPlayerData(playerIDs, (success, results) => {
            // A failed or empty lookup leaves the previous rows of current members in place rather
            // than clearing the list.
            if (success && results.Count > 0) {
                _summaries.Clear();
                foreach (var summary in results) {
                    _summaries.Add(summary);
                }
                scrollView.RecreateAllCells();
            }
        });
    }

    private void OnEnable() {
        if (_owner != null) {
            _owner.SetRefreshButtonVisibility(true);

            // Management is offered only when the grade string equals the converted owner or
            // officer value.
            var canManageMembers = (ClientAccountData.LocalPlayer.guildGrade == GeneralUtils.convertToString(Messages.guild.RxGuild_Grade.owner) ||
                ClientAccountData.LocalPlayer.guildGrade == GeneralUtils.convertToString(Messages.guild.RxGuild_Grade.officer));
            _owner.SetManageButtonVisibility(canManageMembers);

            RecreateAllCells();
        }
    }

    public void RemoveMembers(List<string> playerIDsRemoved) {
        RxLog.Log("GuildMembersScrollViewController.RemoveMembers", RxLog.ReportingMethod.LocalOnly, true);
        if (playerIDsRemoved != null) {
            foreach (string playerID in playerIDsRemoved) {
                // Only the first membership with a matching ID is removed from the shared guild
                // data.
                for (int i = 0; i < ClientAccountData.LocalPlayer.guildData.members.Count; i++) {
                    if (ClientAccountData.LocalPlayer.guildData.members[i].playerID == playerID) {
                        ClientAccountData.LocalPlayer.guildData.members.RemoveAt(i);
                        break;
                    }
                }

                RxLog.Log("   remove ( " + playerID + " )", RxLog.ReportingMethod.LocalOnly, true);

                if (_members.ContainsKey(playerID)) {
                    RxLog.Log("       found member", RxLog.ReportingMethod.LocalOnly, true);
                    _members.Remove(playerID);
                    foreach (RxAccount_PlayerSummary summary in _summaries) {
                        if (summary.playerID == playerID) {
                            RxLog.Log("       found summary", RxLog.ReportingMethod.LocalOnly, true);
                            // Removing from the list inside its foreach works here only because
                            // the break leaves the loop at once.
                            _summaries.Remove(summary);
                            break;
                        }
                    }
                }
            }
        }
    }

    public void ConfigureCellForIndex (ScrollViewContentCell cell, int index) {
        var summary = _summaries[index];
        var memberCell = cell as GuildMembersContentCell;
        memberCell.SetPlayerInfo(summary, summary.lastSessionStartDate, _members[summary.playerID].grade);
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
