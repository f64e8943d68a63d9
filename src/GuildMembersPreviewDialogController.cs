/*
 * Fills a read-only dialog listing a guild's members. SetMembers sets the title and member count
 * at once, then fetches player summaries and recreates the scroll view cells when they arrive. As
 * the scroll view's data source, it reports one row per fetched summary. Each row is configured
 * from the membership and the summary at the same index.
 */
using System.Collections.Generic;
using Messages.account;
using UnityEngine;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.guild;

public class GuildMembersPreviewDialogController : ScreenDialogController, IScrollViewContentControllerDataSource
{
    public ScrollViewContentController scrollView;

    public TextMeshProUGUI membersCountlabel;
    public TextMeshProUGUI title;

    private List<RxGuildMembership> _guildMembers = new List<RxGuildMembership>();
    private List<RxAccount_PlayerSummary> _summaries = new List<RxAccount_PlayerSummary>();

    // -----------------------------------------------------------------------------------
    // SetMembers
    // -----------------------------------------------------------------------------------
    public void SetMembers(string guildName, List<RxGuildMembership> guildMembers)
    {
        title.text = GameDataManager.getLocalizedString("guildMainMembersPreview", guildName);
        // The caller's list is kept as given and read later by ConfigureCellForIndex.
        _guildMembers = guildMembers;

        List<string> playerIDsToQuery = new List<string>();
        foreach (RxGuildMembership membership in _guildMembers)
        {
            playerIDsToQuery.Add(membership.playerID);
        }

        //request for the accountNames 
        GlobalDataCache.getPlayerData(playerIDsToQuery, (success, results) =>
        {
            // Summaries are replaced only when the fetch succeeds with at least one result; until
            // then the table shows no rows.
            if (success && results.Count > 0)
            {
                _summaries.Clear();
                foreach (RxAccount_PlayerSummary summary in results)
                {
                    _summaries.Add(summary);
                }
                scrollView.RecreateAllCells();
            }
        });

        // The count label uses the membership list, so it shows the right number before the
        // summaries load.
        membersCountlabel.text = GameDataManager.getLocalizedString("guild_members_previes_count", _guildMembers.Count);
    }

    // -----------------------------------------------------------------------------------
    // NumberOfCellsInTable
    // -----------------------------------------------------------------------------------
    public int NumberOfCellsInTable()
    {
        return _summaries.Count;
    }

    // -----------------------------------------------------------------------------------
    // CellSelected
    // -----------------------------------------------------------------------------------
    public void CellSelected(ScrollViewContentCell cell, int index)
    {
    }

    // -----------------------------------------------------------------------------------
    // ConfigureCellForIndex
    // -----------------------------------------------------------------------------------
    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        // Row N pairs _guildMembers[N] with _summaries[N]. The grade shown beside a summary
        // therefore relies on both lists being in the same order, and _guildMembers must be at
        // least as long as _summaries.
        if (index < _summaries.Count)
        {
            RxGuildMembership guildMember = _guildMembers[index];
            RxAccount_PlayerSummary summary = _summaries[index];
            ((GuildMembersContentCell)cell).SetPlayerInfo(summary, summary.lastSessionStartDate, guildMember.grade);
        }
    }
}
