/*
 * Shows the local player's guild ranked on two leaderboards, with a tab for each board.
 * BeginScreen labels and shows the first two tab buttons, then Init fetches the guild's member
 * list and calls RefreshLeaderboard, and selecting a tab calls it again. RefreshLeaderboard asks
 * the server for up to 500 ranks on the board named by the selected tab's suffix, then fetches a
 * player summary for each ranked entity. The scroll view reads _ranks and _summaries through the
 * data source methods, and its cells are rebuilt only once both are filled for the new board.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using Engine.Network;
using Messages.account;
using Messages.guild;
using Messages.leaderboard;
using System.Collections.Generic;
using UnityEngine.Events;

public class ViewGuildLeaderboardScreenController : ScreenController, IScrollViewContentControllerDataSource
{
    #region required objects for this screen controller
    [RequiredForScreen]
    public TabButtonGroup tabGroup;

    [RequiredForScreen]
    public TMPro.TextMeshProUGUI descriptionText;

    [RequiredForScreen]
    public ScrollViewContentController scrollViewContentController;
    #endregion

    private string _selectedCategory = null;

    /// <summary>
    /// Player summaries keyed by playerID, filled from getPlayerData and read by
    /// ConfigureCellForIndex for each rank's entityID.
    /// </summary>
    private Dictionary<string, RxAccount_PlayerSummary> _summaries = new Dictionary<string, RxAccount_PlayerSummary>();
    /// <summary>
    /// Ranks in the order the server returned them; the count is the number of cells, and each
    /// index maps straight to a cell.
    /// </summary>
    private List<RxLeaderboardRank> _ranks = new List<RxLeaderboardRank>();
    /// <summary>
    /// Guild members keyed by playerID, rebuilt on each Init from the first guild in the response.
    /// </summary>
    private Dictionary<string, RxGuildMembership> _members = new Dictionary<string, RxGuildMembership>();

    public ViewGuildLeaderboardScreenController() : base() { }

    #region ScreenController Overrides

    public override void BeginScreen()
    {
        base.BeginScreen();

        List<string> leaderboardSuffixList = new List<string>() {
            "guild-leaderboard-xp",
            "guild-leaderboard-temple-progression"
        };

        List<string> tabNames = new List<string>() {
            "XP",
            "Temple"
        };

        // Every tab button is hidden first, so any button past the two configured below stays
        // hidden.
        foreach(TabButton button in tabGroup.tabButtonList)
        {
            button.NullSafeSetActive(false);
        }

        // The suffix and name lists are parallel by index, and the group must hold at least two
        // GuildLeaderboardTabButton instances, or the index throws out of range or the cast
        // throws.
        for(int i = 0; i < leaderboardSuffixList.Count; i++)
        {
            GuildLeaderboardTabButton tabButton = (GuildLeaderboardTabButton)tabGroup.tabButtonList[i];
            tabButton.SetLeaderboardSuffix(leaderboardSuffixList[i]);
            tabButton.tabText.text = tabNames[i];
            tabButton.NullSafeSetActive(true);
        }

        Init();

        // Any tab selection requests the board again, so switching between XP and Temple always
        // fetches fresh ranks.
        tabGroup.onSelected.AddListener((ITabButton button) =>
        {
            RefreshLeaderboard();
        });
    }

    #endregion

    #region data

    private void Init()
    {
        // The request names only the local player's guild, so the handler reads that one guild at
        // index 0.
        CommsManager.Instance.RequestServerResponse<RxGuild_GetGuildInfoResponse>(
            new RxGuild_GetGuildInfoRequest() { guildGukeys = { ClientAccountData.LocalPlayer.guildData.guildID.ToString() } },
            new CommsManagerNetMessageResponse<RxGuild_GetGuildInfoResponse>((guildInfoSuccess, guildInfoResponse) =>
            {
                if (!guildInfoSuccess)
                {
                    RxLog.Log("failed guild info request");
                    return;
                }
                else if (guildInfoResponse.guilds == null || guildInfoResponse.guilds.Count == 0)
                {
                    RxLog.Log("no guilds returned by RxGuild_GetGuildInfoRequest");
                    return;
                }

                var guild = guildInfoResponse.guilds[0];
                RxLog.Log("found " + guild.members.Count + " members in guild");

                _members.Clear();
                List<string> members = new List<string>();
                foreach (var mem in guild.members)
                {
                    RxLog.Log("    member ( " + mem.playerID + " )  grade ( " + mem.grade + ")");
                    // Add throws if the same playerID appears twice in the member list.
                    _members.Add(mem.playerID, mem);
                    members.Add(mem.playerID);
                }

                RefreshLeaderboard();

            }));
    }

    private void RefreshLeaderboard()
    {
        // The selected tab's suffix names the board and is combined with the guild ID to form the
        // leaderboardID.
        GuildLeaderboardTabButton currentTab = (GuildLeaderboardTabButton)tabGroup.CurrentlySelectedTabButton;
        string boardName = currentTab.GetLeaderboardSuffix();
        string categoryName = null;
        // Known suffixes map to a description; for any other suffix categoryName stays null and
        // the previous description text is kept.
        switch(boardName)
        {
            case "guild-leaderboard-xp":
                categoryName = "XP contributions";
                break;
            case "guild-leaderboard-temple-progression":
                categoryName = "Temple progress";
                break;
        }

        if(categoryName.NonNull())
        {
            descriptionText.text = categoryName;
        }

        // entityID is the local player, and limit caps the reply at 500 ranks.
        var req = new RxLeaderboard_GetRankRequest()
        {
            entityID = ClientAccountData.LocalPlayer.RumplayerGukey.ToString(),
            leaderboardID = ClientAccountData.FormatLeaderboardID(ClientAccountData.LocalPlayer.guildData.guildID.ToString(), boardName),
            limit = 500,
            leaderboardTimestamp = -1
        };

        CommsManager.Instance.RequestServerResponse<RxLeaderboard_GetRankResponse>(
            req,
            new CommsManagerNetMessageResponse<RxLeaderboard_GetRankResponse>((requestSuccess, response) =>
        {
            if (!requestSuccess)
            {
                RxLog.Log("failed RxLeaderboard_GetRankRequest: " + response.failReasonStr);
                return;
            }

            RxLog.Log("found " + response.ranks.Count + " ranks requests for leaderboard " + req.ToString());
            // Both caches are cleared on each successful reply, so entries from the previously
            // selected board do not mix with the new one.
            _ranks.Clear();
            _summaries.Clear();

            if (response.ranks.Count > 0)
            {
                List<string> ranks = new List<string>();
                foreach (var rank in response.ranks)
                {
                    _ranks.Add(rank);
                    ranks.Add(rank.entityID);
                }

                // Cells are rebuilt only after the summaries arrive, because ConfigureCellForIndex
                // looks up a summary for each rank it shows; if this request fails, the old cells
                // are left as they are.
                GlobalDataCache.getPlayerData(ranks, (summarySuccess, list) =>
                {
                    if (!summarySuccess)
                    {
                        RxLog.Log("failed to get player summaries ");
                        return;
                    }

                    RxLog.Log("found " + list.Count + " summaries");
                    foreach (var mem in list)
                    {
                        RxLog.Log("    summary ( " + mem.playerID + " )");
                        _summaries.Add(mem.playerID, mem);
                    }

                    scrollViewContentController.RecreateAllCells();
                });
            }
            else
            {
                // With no ranks the list is still rebuilt, so the cells from the previous board
                // are cleared.
                scrollViewContentController.RecreateAllCells();
            }
        }));
    }

    #endregion

    #region IScrollViewContentControllerDataSource
    public void CellSelected(ScrollViewContentCell cell, int index)
    {

    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        var rank = _ranks[index];
        // The dictionary indexer needs getPlayerData to have returned a summary for this entityID.
        var summary = _summaries[rank.entityID];
        ((cell as GuildLeaderboardContentCell)).SetInfo(summary, rank.rank, rank.score);
    }

    public int NumberOfCellsInTable()
    {
        return _ranks.Count;
    }
    #endregion
}
