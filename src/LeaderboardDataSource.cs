using UnityEngine;
using Messages.leaderboard;
using System;
using System.Collections.Generic;
using Messages.account;
using Messages.guild;
using System.Linq;

public delegate void LeaderboardDataSourceLoadedCallback(LeaderboardDataSource dataSource, bool requestSuccess);

/// <summary>
/// The data source for the both the focused scrollview (player and nearby players) and the Top 100 leaderboard. This holds the initial information for 
/// the total in the leaderboard and the top100ranks.
/// </summary>
public class LeaderboardDataSource : CoroutineExecutor
{
    // populated when this object as executed at least one loadWithCallback method
    public RxLeaderboardRank entityRank;
    private string _leaderboardID = string.Empty;
    public List<RxLeaderboardRank> entityFocusedRanks = new List<RxLeaderboardRank>();  
    public List<RxLeaderboardRank> top100ranks = new List<RxLeaderboardRank>();    
    // populated when this object as executed at least one loadWithCallback method

    /// <summary>
    /// the total count of the leaderboard, -1 indicates that the leaderboard has not yet loaded
    /// </summary>
    public int total = -1;

    public DateTime startDate = new DateTime();
    public DateTime endDate = new DateTime();

    //check if downloaded within the last 30 seconds
    private float lastLoaded = -1000000.0f;
    private long lastTimestamp = -1;
    private int lastPeriodOffset = 0;

    public UnityEngine.Events.UnityEvent StatsLoaded = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent RanksLoaded = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent Top100RanksLoaded = new UnityEngine.Events.UnityEvent();

    //because of our caching mechanism, load() will execute synchronously when it's cached, so wait briefly before invoking the events
    private WaitForSeconds invokeDelay = new WaitForSeconds(0.1f);

    public LeaderboardDataSource(string leaderboardID)
    {
        _leaderboardID = leaderboardID;
    }

    System.Collections.IEnumerator doInvokes()
    {
        yield return invokeDelay;
        StatsLoaded.Invoke();
        RanksLoaded.Invoke();
        Top100RanksLoaded.Invoke();
    }

    public bool IsGuildEntityLeaderboard()
    {
        return (_leaderboardID == "global_guild_leaderboard_conquest" || _leaderboardID == "global_guild_rating" || _leaderboardID == "global_guildwar_rating");
    }

    /// <summary>
    /// start loading the data for this data source. both the data in focusedRanks and all global ranks will be updated
    /// not thread safe - all callbacks will be executed on the main thread - do not invoke from another thread
    /// </summary>
    /// <param name="statsLoadedCallback">delegate to be called when the total count has been loaded, bool indictes if the request was successful</param>
    /// <param name="ranksLoadedCallback">delegate to be called when the focused ranks have been loaded, bool indictes if the request was successful</param>
    /// <param name="topRanksLoadedCallback">delegate to be called when the top ranked players have been loaded, bool indictes if the request was successful</param>
    public void loadWithCallback(LeaderboardDataSourceLoadedCallback statsLoadedCallback, LeaderboardDataSourceLoadedCallback ranksLoadedCallback, LeaderboardDataSourceLoadedCallback topRanksLoadedCallback, long timestamp = -1, bool forceReload = false, int periodOffset = 0)
    {
        // Results count as fresh for 30 seconds of Time.time after the last network load of the
        // same timestamp and period offset. lastLoaded starts far in the past, so the first call
        // always goes to the server. forceReload skips the check.
        if (!forceReload && Time.time - lastLoaded < 30 && timestamp == lastTimestamp && periodOffset == lastPeriodOffset)
        {
            // On a cache hit all three callbacks run synchronously with success=true, even if the
            // earlier requests failed. Callers must be able to handle a callback that fires before
            // loadWithCallback returns.
            if (statsLoadedCallback != null)
            {
                statsLoadedCallback(this, true);
            }

            if (ranksLoadedCallback != null)
            {
                ranksLoadedCallback(this, true);
            }

            if (topRanksLoadedCallback != null)
            {
                topRanksLoadedCallback(this, true);
            }

            // The UnityEvents fire only after invokeDelay (0.1s), so listeners that subscribe
            // right after calling load still get them on a cached load.
            StartCoroutine(doInvokes());
        }
        else
        {
            // The timestamp is stamped before the requests go out, so a second call for the same
            // period within 30 seconds is served from cache while these requests are still pending.
            lastLoaded = UnityEngine.Time.time;
            lastTimestamp = timestamp;
            lastPeriodOffset = periodOffset;
            // Only the focused ranks and the total are reset here. top100ranks keeps its old
            // contents until the top request succeeds.
            entityFocusedRanks.Clear();
            total = -1;
            // By default the player's own key is used. Guild leaderboards below switch it to the
            // guild ID, or to an empty ID when the player has no guild.
            string entityID = ClientAccountData.LocalPlayer.NorlarioGukey.ToString();

            //-----------------------------------------------------------------------------------
            if (IsGuildEntityLeaderboard())
            {
                if (ClientAccountData.LocalPlayer.HasGuild)
                {
                    entityID = ClientAccountData.LocalPlayer.guildData.guildID.ToString();
                }
                else
                {
                    entityID = string.Empty;
                }
            }

            //-----------------------------------------------------------------------------------
            RxLeaderboard_GetStatsRequest statsRequest = new RxLeaderboard_GetStatsRequest();
            statsRequest.leaderboardTimestamp = timestamp;
            statsRequest.leaderboardID = _leaderboardID;
            statsRequest.periodOffset = periodOffset;
            CommsManager.Instance.RequestServerResponse<RxLeaderboard_GetStatsResponse>(statsRequest, delegate (bool requestSuccess, RxLeaderboard_GetStatsResponse response)
            {
                //STATS REQUEST
                if (!requestSuccess || !response.success)
                {
                    RxLog.Log("failed RxLeaderboard_GetStatsRequest: " + (response == null ? string.Empty : response.failReasonStr), RxLog.ReportingMethod.LocalOnly);
                }
                else
                {
                    // total stays at -1 when the stats request fails, which is how listeners tell
                    // "not loaded" apart from an empty leaderboard.
                    total = response.stats.total;

                    // A value of 0 means the server sent no date, so the earlier startDate/endDate
                    // are kept.
                    if (response.stats.startDate != 0)
                    {
                        startDate = TimeTools.JavaMillisecondsToDateTime(response.stats.startDate);
                    }

                    if (response.stats.endDate != 0)
                    {
                        endDate = TimeTools.JavaMillisecondsToDateTime(response.stats.endDate);
                    }
                }

                if (statsLoadedCallback != null)
                {
                    statsLoadedCallback(this, requestSuccess);
                }

                StatsLoaded.Invoke();
            });

            //-----------------------------------------------------------------------------------
            RxLeaderboard_GetRankRequest rankRequest = new RxLeaderboard_GetRankRequest();
            // An empty entityID on guild boards asks for ranks without a focus entity. That is the
            // same form the top request uses.
            rankRequest.entityID = entityID;
            rankRequest.leaderboardTimestamp = timestamp;
            rankRequest.leaderboardID = _leaderboardID;
            rankRequest.limit = 150;
            rankRequest.periodOffset = periodOffset;
            CommsManager.Instance.RequestServerResponse<RxLeaderboard_GetRankResponse>(rankRequest, delegate (bool requestSuccess, RxLeaderboard_GetRankResponse response)
            {
                //FOCUSED RANKINGS REQUEST
                if (!requestSuccess)
                {
                    RxLog.Log("timed out RxLeaderboard_GetRankRequest", RxLog.ReportingMethod.LocalOnly);
                }
                else
                {
                    // requestSuccess only means a reply came back. The server can still report
                    // failure through response.success. The callback still receives requestSuccess
                    // in that case.
                    if (!response.success)
                    {
                        RxLog.Log("failed RxLeaderboard_GetRankRequest: " + response.failReasonStr, RxLog.ReportingMethod.LocalOnly);
                    }
                    else
                    {
                        entityRank = response.entityRank;

                        if (response.ranks.Count > 0)
                        {
                            List<string> entityIDsToQuery = new List<string>();
                            if (IsGuildEntityLeaderboard())
                            {
                                foreach (RxLeaderboardRank rank in response.ranks)
                                {
                                    entityIDsToQuery.Add(rank.entityID);
                                }

                                // On guild boards a rank is added to entityFocusedRanks only
                                // inside this callback, after summaries arrive, so the ranks are
                                // reported loaded from there.
                                GlobalDataCache.getGuildData(entityIDsToQuery, delegate (bool summarySuccess, List<RxGuild_Summary> results)
                                {
                                    //SERVERROOM: this can timeout but the leaderboard will still show the correct thing, no need to error check it
                                    if (!summarySuccess)
                                    {
                                        RxLog.Log("failed to get guild summaries", RxLog.ReportingMethod.LocalOnly);
                                    }
                                    else
                                    {
                                        // This assumes results lines up index-for-index with
                                        // entityIDsToQuery and response.ranks. Ranks whose summary
                                        // is null are dropped, so entityFocusedRanks can be
                                        // shorter than response.ranks.
                                        for (int i = 0; i < entityIDsToQuery.Count; i++)
                                        {
                                            if (results[i] != null)
                                            {
                                                entityFocusedRanks.Add(response.ranks[i]);
                                            }
                                        }
                                    }

                                    if (ranksLoadedCallback != null)
                                    {
                                        ranksLoadedCallback(this, requestSuccess);
                                    }

                                    RanksLoaded.Invoke();
                                });
                                return;
                            }
                            else
                            {
                                // For player boards the ranks are added right away, and the
                                // summary fetch only warms GlobalDataCache for the cells.
                                foreach (RxLeaderboardRank rank in response.ranks)
                                {
                                    entityFocusedRanks.Add(rank);
                                    entityIDsToQuery.Add(rank.entityID);
                                }

                                GlobalDataCache.getPlayerData(entityIDsToQuery, delegate (bool summarySuccess, List<RxAccount_PlayerSummary> list)
                                {
                                    //SERVERROOM: this can timeout but the leaderboard will still show the correct thing, no need to error check it
                                    if (!summarySuccess)
                                    {
                                        RxLog.Log("failed to get player summaries ", RxLog.ReportingMethod.LocalOnly);
                                    }
                                });
                            }
                        }
                    }
                }

                if (ranksLoadedCallback != null)
                {
                    ranksLoadedCallback(this, requestSuccess);
                }

                RanksLoaded.Invoke();

            });

            //-----------------------------------------------------------------------------------
            RxLeaderboard_GetRankRequest topRequest = new RxLeaderboard_GetRankRequest();
            // An empty entityID requests the ranks from the top without centring on anyone.
            topRequest.entityID = string.Empty; //this specific entities rank is repeated in focusedRanks, so it is possible to acquire it from there
            topRequest.leaderboardTimestamp = timestamp;
            topRequest.leaderboardID = _leaderboardID;
            topRequest.limit = 150;
            topRequest.periodOffset = periodOffset;
            CommsManager.Instance.RequestServerResponse<RxLeaderboard_GetRankResponse>(topRequest, delegate (bool requestSuccess, RxLeaderboard_GetRankResponse response)
            {
                //TOP REQUEST
                if (!requestSuccess)
                {
                    RxLog.Log("timed out RxLeaderboard_GetRankRequest", RxLog.ReportingMethod.LocalOnly);
                }
                else
                {
                    if (!response.success)
                    {
                        RxLog.Log("failed RxLeaderboard_GetRankRequest: " + response.failReasonStr, RxLog.ReportingMethod.LocalOnly);
                    }
                    else
                    {
                        // The list is cleared only on a successful reply, so a failed refresh
                        // keeps showing the previous top ranks.
                        top100ranks.Clear();
                        if (response.ranks.Count > 0)
                        {
                            List<string> ids = new List<string>(response.ranks.Count);
                            foreach (RxLeaderboardRank rank in response.ranks)
                            {
                                top100ranks.Add(rank);
                                ids.Add(rank.entityID);
                            }

                            if (IsGuildEntityLeaderboard())
                            {
                                GlobalDataCache.getGuildData(ids, delegate (bool summarySuccess, List<RxGuild_Summary> results)
                                {
                                    //SERVERROOM: this can timeout but the leaderboard will still show the correct thing, no need to error check it

                                    if (!summarySuccess)
                                    {
                                        RxLog.Log("failed to get guild summaries", RxLog.ReportingMethod.LocalOnly);
                                    }
                                });
                            }
                            else
                            {
                                GlobalDataCache.getPlayerData(ids, delegate (bool summarySuccess, List<RxAccount_PlayerSummary> list)
                                {
                                    //SERVERROOM: this can timeout but the leaderboard will still show the correct thing, no need to error check it
                                    if (!summarySuccess)
                                    {
                                        RxLog.Log("failed to get player summaries ", RxLog.ReportingMethod.LocalOnly);
                                    }
                                });
                            }
                        }
                    }
                }

                if (topRanksLoadedCallback != null)
                {
                    topRanksLoadedCallback(this, requestSuccess);
                }

                Top100RanksLoaded.Invoke();
            });
        }
    }

    /// <summary>
    /// This is the same as loadWithCallback with no per-call callbacks. Results arrive only through
    /// the UnityEvents.
    /// </summary>
    public void load(long timestamp = -1, bool forceReload = false, int periodOffset = 0)
    {
        loadWithCallback(null, null, null, timestamp, forceReload, periodOffset);
    }
}
