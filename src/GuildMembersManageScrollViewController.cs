/*
 * Backs the guild member management list. It loads the member set and guild XP ranks, feeds rows
 * to the scroll view as its data source, collects the edits the rows report, and sends them to the
 * server on save. Refresh copies memberships from the local player's guild data, asks for
 * leaderboard ranks, then fetches player summaries before recreating cells. While enabled, it
 * listens for the row events and stores pending grade changes, removals and one requested owner.
 * OnSave, after an optional ownership warning, runs DoSave, which chains the owner change, the
 * grade changes and the removals, each starting the next only on success.
 */
using System.Collections.Generic;
using Messages.account;
using UnityEngine;
using Messages.guild;
using Messages.leaderboard;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using System;

public class GuildMembersManageScrollViewController : MonoBehaviour, IScrollViewContentControllerDataSource
{
    public ScrollViewContentController scrollView;

	/// <summary>
	/// _summaries holds the rows in display order. _members and _ranks are keyed by player ID and
	/// give each row its grade and guild XP.
	/// </summary>
	private List<RxAccount_PlayerSummary> _summaries = new List<RxAccount_PlayerSummary>();
    private Dictionary<string, RxGuildMembership> _members = new Dictionary<string, RxGuildMembership>();
    private Dictionary<string, Messages.leaderboard.RxLeaderboardRank> _ranks = new Dictionary<string, Messages.leaderboard.RxLeaderboardRank>();

    /// <summary>
    /// Pending edits collected from row events until DoSave sends them: a grade per player, the
    /// players to remove, and at most one player to become owner (null when none).
    /// </summary>
    private Dictionary<string, string> _requestedGradeChanges = new Dictionary<string, string>();
    private List<string> _requestedRemoves = new List<string>();
    private string _requestedOwner;

    private OnSaveCallback _onSaveCallback;
    private OnCancelCallback _onCancelCallback;

    /// <summary>
    /// Holds the save steps still to run after the owner step; each step dequeues and calls the
    /// next one when it succeeds.
    /// </summary>
    private Queue<GuildMembersManageCallback> _callbacksQueue;

    // -----------------------------------------------------------------------------------
    // delegates
    // -----------------------------------------------------------------------------------
    private delegate void GuildMembersManageCallback();
    private delegate void RequestGradeChangesCallback();

    public delegate void OnSaveCallback(List<string> playerIds);
    public delegate void OnCancelCallback();

    // -----------------------------------------------------------------------------------
    // Refresh
    // -----------------------------------------------------------------------------------
    public void Refresh()
    {
        string leaderboardID = "guild-leaderboard-xp";

        // The member map is rebuilt from scratch, and summaries of players no longer in it are
        // dropped at once. This keeps the rows consistent with _members while the requests below
        // are pending.
        _members.Clear();
        List<string> playerIDsToQuery = new List<string>();
        foreach (var member in ClientAccountData.LocalPlayer.guildData.members)
        {
            RxLog.Log(member.playerID + " " + member.grade);
            _members.Add(member.playerID, member);
            playerIDsToQuery.Add(member.playerID);
        }
        _summaries.RemoveAll(s => !_members.ContainsKey(s.playerID));

        //request for the ranks 
        CommsManager.Instance.RequestServerResponse(
            new RxLeaderboard_GetRankRequest()
            {
                entityID = ClientAccountData.LocalPlayer.RumplayerGukey.ToString(),
                leaderboardID = ClientAccountData.FormatLeaderboardID(ClientAccountData.LocalPlayer.guildData.guildID.ToString(), leaderboardID),
                limit = 500
            },
            (bool requestSuccess, RxLeaderboard_GetRankResponse response) =>
            {
                // Ranks are requested for the guild's XP leaderboard with a limit of 500 and a 10
                // second timeout. A failure or timeout is only logged, which leaves the summaries
                // as trimmed above.
                if (requestSuccess)
                {
                    if (response.success)
                    {
                        RxLog.Log("found " + response.ranks.Count + " ranks requests for leaderboard");
                        
                        // An empty rank list keeps the previous ranks. Rank entity IDs join the
                        // member IDs in the summary query, so an ID can appear twice; the filter
                        // below keeps only current members.
                        if (response.ranks.Count > 0)
                        {
                            _ranks.Clear();
                            foreach (Messages.leaderboard.RxLeaderboardRank rank in response.ranks)
                            {
                                _ranks.Add(rank.entityID, rank);
                                playerIDsToQuery.Add(rank.entityID);
                            }
                        }

                        //refresh the rest
                        GlobalDataCache.getPlayerData(playerIDsToQuery, (success, results) =>
                        {
                            // Summaries are replaced only when results came back. Null entries and
                            // non-members are skipped, so every summary in the list has a
                            // membership entry.
                            if (success && results.Count > 0)
                            {
                                _summaries.Clear();
                                foreach (RxAccount_PlayerSummary summary in results)
                                {
                                    if (summary != null && _members.ContainsKey(summary.playerID))
                                    {
                                        _summaries.Add(summary);
                                    }
                                }
                                scrollView.RecreateAllCells();
                            }
                        });
                    }
                    else
                    {
                        RxLog.Log("failed RxLeaderboard_GetRankRequest: " + response.failReasonStr);
                    }
                }
                else
                {
                    RxLog.Log("timeout failed RxLeaderboard_GetRankRequest ");
                }
            }, false, 10f);           
     }

    // -----------------------------------------------------------------------------------
    // OnEnable
    // -----------------------------------------------------------------------------------
    private void OnEnable()
    {
        // Cells are rebuilt from the data already held. The listeners stay subscribed only while
        // the component is enabled, so row events fired while it is disabled are not recorded.
        RecreateAllCells();

        EventManager.addListener<ViewGuildMembers_ChangeMemberGrade>(OnViewGuildMembers_ChangeMemberGrade);
        EventManager.addListener<ViewGuildMembers_RemoveMember>(OnViewGuildMembers_RemoveMember);
    }

    // -----------------------------------------------------------------------------------
    // OnDisable
    // -----------------------------------------------------------------------------------
    private void OnDisable()
    {
        EventManager.removeListener<ViewGuildMembers_ChangeMemberGrade>(OnViewGuildMembers_ChangeMemberGrade);
        EventManager.removeListener<ViewGuildMembers_RemoveMember>(OnViewGuildMembers_RemoveMember);
    }

    // -----------------------------------------------------------------------------------
    // SetOnSaveCallback
    // -----------------------------------------------------------------------------------
    public void SetOnSaveCallback(OnSaveCallback callback)
    {
        _onSaveCallback = callback;
    }

    // -----------------------------------------------------------------------------------
    // SetOnCancelCallback
    // -----------------------------------------------------------------------------------
    public void SetOnCancelCallback(OnCancelCallback callback)
    {
        _onCancelCallback = callback;
    }

    // -----------------------------------------------------------------------------------
    // ConfigureCellForIndex
    // -----------------------------------------------------------------------------------
    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        // Indexes past the summary list are reported as errors instead of being configured. Guild
        // XP is the player's rank score, or 0 for a player without a rank entry.
        if (index < _summaries.Count)
        {
            RxAccount_PlayerSummary summary = _summaries[index];
            // Refresh keeps only the summaries of current members, so the lookup below finds each
            // one.
            int guildXP = _ranks.ContainsKey(summary.playerID) ? _ranks[summary.playerID].score : 0;
            ((GuildMembersManageContentCell)cell).SetPlayerInfo(summary, summary.lastSessionStartDate, _members[summary.playerID].grade, guildXP);
        }
        else
        {
            var details = new Dictionary<string, string>();
            details.Add("index", index.ToString());
            details.Add("numSummaries", _summaries.Count.ToString());
            RxLog.Error("can not configure guild members manage cell: invalid cell index", RxLog.ReportingMethod.LocalAndRemote, true, details);
        }
    }

    // -----------------------------------------------------------------------------------
    // NumberOfCellsInTable
    // -----------------------------------------------------------------------------------
    public int NumberOfCellsInTable()
    {
        // Taking the smaller count keeps row indexes inside _summaries. For example, 12 members
        // with 0 summaries before the first fetch returns gives no rows.
        return Math.Min(_members.Count, _summaries.Count);
    }

    // -----------------------------------------------------------------------------------
    // ReconfigureAllCells
    // -----------------------------------------------------------------------------------
    public void ReconfigureAllCells()
    {
        scrollView.ReconfigureAllCells();
    }

    // -----------------------------------------------------------------------------------
    // RecreateAllCells
    // -----------------------------------------------------------------------------------
    public void RecreateAllCells()
    {
        scrollView.RecreateAllCells();
    }

    // -----------------------------------------------------------------------------------
    // CellSelected
    // -----------------------------------------------------------------------------------
    public void CellSelected(ScrollViewContentCell cell, int index)
    {
    }

    // -----------------------------------------------------------------------------------
    // OnViewGuildMembers_ChangeMemberGrade
    // -----------------------------------------------------------------------------------
    private void OnViewGuildMembers_ChangeMemberGrade(ViewGuildMembers_ChangeMemberGrade msg)
    {
        // verify the member exists
        RxLog.Log("GuildMembersManageScrollViewController.OnViewGuildMembers_ChangeMemberGrade " + msg.requestedGrade + "  " + msg.playerID);

        // Events for players outside the current membership are rejected, and the guild and player
        // IDs are reported locally and remotely.
        if (!_members.ContainsKey(msg.playerID))
        {
            var details = new Dictionary<string, string>();
            details.Add("guildID", ClientAccountData.LocalPlayer.guildData.guildID.ToString());
            details.Add("playerID", msg.playerID);
            RxLog.Error("can not change guild member grade: unknown playerID", RxLog.ReportingMethod.LocalAndRemote, true, details);
            return;
        }

        // A member whose stored grade is owner cannot be regraded; ownership moves only by naming
        // a new owner.
        if (_members[msg.playerID].grade == RxGuild_Grade.owner.convertToString())
        {
            var details = new Dictionary<string, string>();
            details.Add("guildID", ClientAccountData.LocalPlayer.guildData.guildID.ToString());
            RxLog.Error("cannot change the grade of the guild owner!", RxLog.ReportingMethod.LocalAndRemote, true, details);
            return;
        }        

        // what is the new grade
        if (msg.requestedGrade == "owner")
        {
            // request owner
            if (ClientAccountData.LocalPlayer.guildGrade == RxGuild_Grade.owner.convertToString())
            {                
                //has the owner actually changed?
                if (_members[msg.playerID].grade != msg.requestedGrade)
                {
                    // Only an owner may name a new owner, and only for a player who is not already
                    // owner. The new choice replaces any earlier one. Each cell from
                    // scrollView.GetCells() is told, so a different row that had owner selected
                    // reverts.
                    _requestedOwner = msg.playerID;

                    foreach (ScrollViewContentCell scrollViewCell in scrollView.GetCells())
                    {
                        GuildMembersManageContentCell cell = ((GuildMembersManageContentCell)scrollViewCell);
                        cell.OnDesiredOwnerSelected(msg.playerID);
                    }
                }
            }
            else
            {
                // A non-owner asking for owner is reported as an access error, and nothing is
                // stored.
                var details = new Dictionary<string, string>();
                details.Add("guildID", ClientAccountData.LocalPlayer.guildData.guildID.ToString());
                details.Add("grade", ClientAccountData.LocalPlayer.guildGrade);
                RxLog.Error("can not change guild owner: invalid guild access", RxLog.ReportingMethod.LocalAndRemote, true, details);
                return;
            }
        }
        else
        {
            // Non-owner grades are upserted per player, so the latest choice for a player wins.
            if (!_requestedGradeChanges.ContainsKey(msg.playerID))
            {
                _requestedGradeChanges.Add(msg.playerID, msg.requestedGrade);
            }
            else
            {
                _requestedGradeChanges[msg.playerID] = msg.requestedGrade;
            }

            // if grade is the same just remove it
            if (_members[msg.playerID].grade == msg.requestedGrade)
            {
                // Example: an officer set to member is stored. If set back to officer, the entry
                // matches the current grade and is removed, so nothing is sent for that player.
                _requestedGradeChanges.Remove(msg.playerID);
            }
        }
    }

    // -----------------------------------------------------------------------------------
    // OnViewGuildMembers_RemoveMember
    // -----------------------------------------------------------------------------------
    private void OnViewGuildMembers_RemoveMember(ViewGuildMembers_RemoveMember msg)
    {
        // verify the member exists
        RxLog.Log("GuildMembersManageScrollViewController.OnViewGuildMembers_RemoveMember " + msg.remove + "  " + msg.playerID);

        if (!_members.ContainsKey(msg.playerID))
        {
            var details = new Dictionary<string, string>();
            details.Add("guildID", ClientAccountData.LocalPlayer.guildData.guildID.ToString());
            details.Add("playerID", msg.playerID);
            RxLog.Error("can not remove guild member: unknown playerID", RxLog.ReportingMethod.LocalAndRemote, true, details);
            return;
        }

        // Owner rows cannot be queued for removal.
        if (_members[msg.playerID].grade == RxGuild_Grade.owner.convertToString())
        {
            var details = new Dictionary<string, string>();
            details.Add("guildID", ClientAccountData.LocalPlayer.guildData.guildID.ToString());
            RxLog.Error("cannot remove the guild owner!", RxLog.ReportingMethod.LocalAndRemote, true, details);
            return;
        }

        // A player is added once when remove is true and taken out when it is false, so repeated
        // clicks never put duplicate IDs in the removal request.
        if (msg.remove && !_requestedRemoves.Contains(msg.playerID))
        {
            _requestedRemoves.Add(msg.playerID);
        }
        else if (!msg.remove && _requestedRemoves.Contains(msg.playerID))
        {
            _requestedRemoves.Remove(msg.playerID);
        }
    }

    // -----------------------------------------------------------------------------------
    // OnCancel
    // -----------------------------------------------------------------------------------
    public void OnCancel()
    {
        RxLog.Log("GuildMembersManageScrollViewController.OnCancel");

        // Cancelling only invokes the callback; the pending edits stay in the lists.
        if (_onCancelCallback.NonNull())
        {
            _onCancelCallback();
        }
    }
    
    // -----------------------------------------------------------------------------------
    // OnSave
    // -----------------------------------------------------------------------------------
    public void OnSave()
    {
        RxLog.Log("GuildMembersManageScrollViewController.OnSave");

        // Without a requested owner, the save starts at once. Otherwise the new owner's account
        // name is fetched and a warning dialog is shown, and DoSave runs only if the user
        // confirms. A failed fetch, a result count other than one, or an owner no longer in
        // _members shows nothing and saves nothing.
        if (_requestedOwner == null)
        {
            DoSave();
        }
        else
        {
            // only need to request other owner if we are different
            if (_members.ContainsKey(_requestedOwner))
            {
                // warn if changing ownership
                List<string> playerIDs = new List<string> { _requestedOwner };
                GlobalDataCache.getPlayerData(playerIDs, (success, results) => {
                    if (success && results.Count == 1)
                    {
                        string newOwnerAccountName = results[0].accountName;

                        string message = GameDataManager.getLocalizedString("guild_members_manage_save_change_owner_message", newOwnerAccountName);
                        BasicDialogPresenter.PresentDefaultBasicDialog("guild_members_manage_save_change_owner_title", message, dialog => {
                            dialog.onDialogConfirmed.AddListener(sdc => {
                                DoSave();
                            });
                        }, true);
                    }
                }, true, false);
            }
        }
    }
    
    // -----------------------------------------------------------------------------------
    // DoSave
    // -----------------------------------------------------------------------------------
    public void DoSave()
    {
        RxLog.Log("GuildMembersManageScrollViewController.DoSave");

        // Each save builds a fresh queue, fixing the order: owner change, then grade changes, then
        // removals. RequestChangeOwner runs first and hands on to the queue.
        _callbacksQueue = new Queue<GuildMembersManageCallback>();
        _callbacksQueue.Enqueue(RequestChangeGrades);
        _callbacksQueue.Enqueue(RequestRemoves);

        //we want to do this sequentually. 
        RequestChangeOwner();
    }

    // -----------------------------------------------------------------------------------
    // RequestChangeOwner
    // -----------------------------------------------------------------------------------
    private void RequestChangeOwner()
    {
        // With no owner change pending, this step is skipped. The next queued step runs, or, if
        // the queue is empty, the callback reports a save with no removals.
        if (_requestedOwner == null)
        {
            // do the next callback
            if (_callbacksQueue.NonNull() && _callbacksQueue.Count > 0)
            {
                GuildMembersManageCallback callback = _callbacksQueue.Dequeue();
                callback();
            }
            else
            {
                if (_onSaveCallback.NonNull())
                {
                    _onSaveCallback(null);
                }
            }

            return;
        }

        // The other guild fields are copied from the cached guild data, so the update carries
        // their current values with owner set to the chosen player.
        RxGuild_UpdateGuildRequest request = new RxGuild_UpdateGuildRequest();
        {
            request.owner = _requestedOwner;
            request.motto = ClientAccountData.LocalPlayer.guildData.motto;
            request.announcement = ClientAccountData.LocalPlayer.guildData.announcement;
            request.emblemID = ClientAccountData.LocalPlayer.guildData.emblemID;
            request.guildXP = ClientAccountData.LocalPlayer.guildData.xp;
        }

        CommsManager.Instance.RequestServerResponse(request,
            (bool success, RxGuild_UpdateGuildResponse response) => 
            {
                if (success)
                {
                    if (response.success)
                    {
                        RxLog.Log("change owner success");

                        //the server made this request (RxGuild_UpdateGuildRequest)...  dont refresh it or it fails (pending requests).... lets just update our lists
                        if (_members.ContainsKey(_requestedOwner))
                        {
                            // The local maps are updated by hand: the chosen player becomes owner,
                            // and the local player, if listed, becomes officer. Clearing
                            // _requestedOwner keeps a later save from repeating the change.
                            _members[_requestedOwner].grade = RxGuild_Grade.owner.ToString();
                        }

                        if (_members.ContainsKey(ClientAccountData.LocalPlayer.RumplayerGukey.ToString()))
                        {
                            _members[ClientAccountData.LocalPlayer.RumplayerGukey.ToString()].grade = RxGuild_Grade.officer.ToString();
                        }

                        _requestedOwner = null;

                        // do the next callback
                        if (_callbacksQueue.NonNull() && _callbacksQueue.Count > 0)
                        {
                            GuildMembersManageCallback callback = _callbacksQueue.Dequeue();
                            callback();
                        }         
                    }
                    else
                    {
                        // On failure or timeout the chain stops here. The queued steps do not run,
                        // and only a log entry is written.
                        RxLog.Log("change owner failure");
                    }
                }
                else
                {
                    RxLog.Log("change owner failure timeout");
                }
            }, true, 10f);
    }    

    // -----------------------------------------------------------------------------------
    // RequestChangeGrades
    // -----------------------------------------------------------------------------------
    private void RequestChangeGrades()
    {
        // With no grade changes, the next queued step runs, or, if the queue is empty, the
        // callback reports a finished save.
        if (_requestedGradeChanges.Count == 0)
        {
            // do the next callback
            if (_callbacksQueue.NonNull() && _callbacksQueue.Count > 0)
            {
                GuildMembersManageCallback callback = _callbacksQueue.Dequeue();
                callback();
            }
            else
            {
                if (_onSaveCallback.NonNull())
                {
                    _onSaveCallback(null);
                }
            }

            return;
        }

        // translate the dict
        List<RxGuildGradeChange> gradeChanges = new List<RxGuildGradeChange>();
        // The dictionary becomes one RxGuildGradeChange per player, sent in a single batched
        // request.
        foreach (string playerID in _requestedGradeChanges.Keys)
        {
            gradeChanges.Add(new RxGuildGradeChange()
            {
                playerID = playerID,
                grade = _requestedGradeChanges[playerID],
            });
        }

        CommsManager.Instance.RequestServerResponse(new RxGuild_ManageGuildMembersGradeRequest()
        {
            changes = gradeChanges,
        },
        (bool success, RxGuild_ManageGuildMembersGradeResponse response) =>
        {
            if (success && response.success)
            {
                RxLog.Log("success change request " + response.changesAllowed.Count);

                // Only the changes the server lists in changesAllowed are applied to _members. The
                // whole request set is then cleared, including entries that were not allowed, and
                // the cells are rebuilt to show the new grades.
                foreach (RxGuildGradeChange gradeChange in response.changesAllowed)
                {
                    if (_members.ContainsKey(gradeChange.playerID))
                    {
                        _members[gradeChange.playerID].grade = gradeChange.grade;
                    }
                }

                _requestedGradeChanges.Clear();

                scrollView.RecreateAllCells();

                // do the next callback
                if (_callbacksQueue.NonNull() && _callbacksQueue.Count > 0)
                {
                    GuildMembersManageCallback callback = _callbacksQueue.Dequeue();
                    callback();
                }
            }
            else
            {
                RxLog.Log("failed change request " + response.failReasonStr);

                // A failed grade request ends the save with a null result, so the removals are
                // never sent.
                if (_onSaveCallback.NonNull())
                {
                    _onSaveCallback(null);
                }
            }
        }, true, 10f);
    }
    
    // -----------------------------------------------------------------------------------
    // RequestRemoves
    // -----------------------------------------------------------------------------------
    private void RequestRemoves()
    {
        // As the last step, an empty removal set ends the save with a null result.
        if (_requestedRemoves.Count == 0)
        {         
            if (_onSaveCallback.NonNull())
            {
                _onSaveCallback(null);
            }

            return;
        }

        // The pending list object itself is sent as playerIDs.
        CommsManager.Instance.RequestServerResponse(new RxGuild_RemoveGuildMembersRequest()
        {
            playerIDs = _requestedRemoves,
        },
        (bool success, RxGuild_RemoveGuildMembersResponse response) =>
        {
            if (success && response.success)
            {
                RxLog.Log("success remove request " + response.playerIDsRemoved.Count);

                foreach (string playerID in response.playerIDsRemoved)
                {
                    if (_members.ContainsKey(playerID))
                    {
                        // Each removed player leaves _members and the first matching summary. The
                        // break ends the foreach right after List.Remove, because continuing to
                        // enumerate a modified list throws InvalidOperationException.
                        _members.Remove(playerID);

                        foreach (var summary in _summaries)
                        {
                            if (summary.playerID == playerID)
                            {
                                _summaries.Remove(summary);
                                break;
                            }
                        }
                    }
                }

                if (_onSaveCallback.NonNull())
                {
                    // The callback receives the requested ID list, not playerIDsRemoved. The same
                    // list object is cleared right after, so a callback that keeps it must copy it
                    // first.
                    _onSaveCallback(_requestedRemoves);
                }                

                _requestedRemoves.Clear();

                scrollView.RecreateAllCells();
            }
            else
            {
                RxLog.Log("failed remove request " + response.failReasonStr);

                if (_onSaveCallback.NonNull())
                {
                    _onSaveCallback(null);
                }
            }
        }, true, 10f);
    }
}
