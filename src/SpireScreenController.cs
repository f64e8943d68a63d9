/*
 * Shows guild leaderboards split into rating leagues. BeginScreen shows the loader and requests up
 * to 500 ranks of the global guild rating. Ranks are then split into leagues by rating band, guild
 * data is fetched for the first three guilds of each league, and the cells are filled before the
 * loader is hidden. The fields carry state from the split to the display. A failed rank request
 * hides the loader, while an empty result or failed guild data fetch leaves it showing.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.leaderboard;
using UnityEngine;

public class SpireScreenController : ScreenController
{
    public SpireLeaderboardLeagueContentCell masterTopThreeGuilds;
    public SpireLeaderboardLeagueContentCell[] leagueCells;
    public GameObject loader;
    
    /// <summary>
    /// Index into GameDataManager.leagueRanksData; 0 is both the lowest league and the value when
    /// the local guild was not found.
    /// </summary>
    private int myGuildsLeague;
    private int myGuildScore;
    /// <summary>
    /// Starts as the total rank count, is overwritten with the guild's global rank, then reduced to
    /// its rank within its league.
    /// </summary>
    private int myGuildRank;

    // leaderboard rankings
    List<RxLeaderboardRank> _ranks = new List<RxLeaderboardRank>();
    /// <summary>
    /// Keyed by league row; rebuilt on each refresh.
    /// </summary>
    Dictionary<CSVDataRow, List<RxLeaderboardRank>> _leagueLeaderboards = new Dictionary<CSVDataRow, List<RxLeaderboardRank>>();
    /// <summary>
    /// IDs of the first three guilds in each league, filled during the split and sent to
    /// GlobalDataCache.getGuildData.
    /// </summary>
    List<string> entityIDsToQuery = new List<string>();
    
    public override void BeginScreen()
    {
        base.BeginScreen();
        loader.NullSafeSetActive(true);
        refreshLeaderboardData();
    }

    private void refreshLeaderboardData()
    {
        RxLeaderboard_GetRankRequest request = new RxLeaderboard_GetRankRequest()
        {
            entityID = string.Empty,
            leaderboardID = "global_guild_rating",
            limit = 500,
            leaderboardTimestamp = -1L
        };
        
        CommsManager.Instance.RequestServerResponse(request, new CommsManagerNetMessageResponse<RxLeaderboard_GetRankResponse>((bool requestSuccess, RxLeaderboard_GetRankResponse response) =>
        {
            if (requestSuccess == false)
            {
                RxLog.Log("failed RxLeaderboard_GetRankRequest: " + response.failReasonStr, RxLog.ReportingMethod.LocalOnly, true);
                loader.NullSafeSetActive(false);
            }
            else
            {
                RxLog.Log("found " + response.ranks.Count + " ranks requests for leaderboard " + request, RxLog.ReportingMethod.LocalOnly, true);
                // An empty response keeps the previous ranks and leaves the loader showing.
                if (response.ranks.Count > 0)
                {
                    _ranks.Clear();
                    foreach (RxLeaderboardRank rank in response.ranks)
                    {
                        _ranks.Add(rank);
                    }
                    initializeLeagueLeaderboards();

                    GlobalDataCache.getGuildData(entityIDsToQuery, (summarySuccess, results) =>
                    {
                        if (summarySuccess == false)
                        {
                            RxLog.Log("failed to get guild summaries", RxLog.ReportingMethod.LocalOnly, true);
                        }
                        else
                        {
                            initializeLeagues();
                            loader.NullSafeSetActive(false);
                        }
                    }, false);
                }
            }
        }), true);
    }
    
    /// <summary>
    /// Walks leagues from the last index down, consuming ranks in list order; a league takes ranks
    /// only while each rank's score lies in its band. A rank that fits no band leaves it and every
    /// later rank unassigned.
    /// </summary>
    private void initializeLeagueLeaderboards()
    {
        if (_ranks.Count > 0)
        {
            _leagueLeaderboards = new Dictionary<CSVDataRow, List<RxLeaderboardRank>>();
            int numLeagues = GameDataManager.leagueRanksData.Count;
            
            myGuildsLeague = 0;
            myGuildScore = 0;
            myGuildRank = _ranks.Count;
            entityIDsToQuery = new List<string>();
            
            CSVDataRow leagueData;
            int rankIndex = 0;
            
            // Example: with bands index 2 = 2000–9999 and index 1 = 1000–1999, scores 2500, 2100,
            // 1500 put the first two in league 2 and the third in league 1.
            for (int leaguesIndex = numLeagues - 1; leaguesIndex >= 0; --leaguesIndex)
            {
                leagueData = GameDataManager.leagueRanksData[leaguesIndex];
                int minRating = leagueData.GetIntWithDefault("minRating", 0);
                int maxRating = leagueData.GetIntWithDefault("maxRating", 0);
                
                _leagueLeaderboards.Add(leagueData, new List<RxLeaderboardRank>());
                
                while(rankIndex < _ranks.Count && _ranks[rankIndex].score <= maxRating && _ranks[rankIndex].score >= minRating)
                {
                    //add to the league
                    _leagueLeaderboards[leagueData].Add(_ranks[rankIndex]);
                    
                    //determine which league my guild is in
                    if(ClientAccountData.LocalPlayer.HasGuild && myGuildsLeague <= 0 && _ranks[rankIndex].entityID == ClientAccountData.LocalPlayer.guildData.guildID.ToString())
                    {
                        // Records the league index plus the global rank and score for the local
                        // guild.
                        myGuildsLeague = leaguesIndex;
                        myGuildRank = _ranks[rankIndex].rank;
                        myGuildScore = _ranks[rankIndex].score;
                    }
                    
                    // Checked after the add, so only the first three guilds in each league are
                    // queued for guild data.
                    if(_leagueLeaderboards[leagueData].Count < 4)
                    {
                        entityIDsToQuery.Add(_ranks[rankIndex].entityID);
                    }
                    ++rankIndex;
                }
            }
            
            //calculate my guilds rank inside the league
            for(int i = numLeagues - 1; i > myGuildsLeague; --i)
            {
                // Subtracts the guild counts of all higher leagues. Example: global rank 12,
                // higher leagues with 5 and 4 guilds, giving 12 - 5 - 4 = 3 inside its league.
                myGuildRank -= _leagueLeaderboards[GameDataManager.leagueRanksData[i]].Count;
            }
        }
    }

    private void initializeLeagues()
    {
        if(_ranks.Count > 0)
        {
            int numLeagues = GameDataManager.leagueRanksData.Count;
            
            masterTopThreeGuilds.NullSafeSetActive(true);
            // The last league index feeds masterTopThreeGuilds; the other leagues go to
            // leagueCells at the same index.
            masterTopThreeGuilds.SetLeague(GameDataManager.leagueRanksData[numLeagues - 1], _leagueLeaderboards[GameDataManager.leagueRanksData[numLeagues - 1]]);
            
            for(int i = 0; i < numLeagues - 1 && i < leagueCells.Length; ++i)
            {
                leagueCells[i].NullSafeSetActive(true);
                leagueCells[i].SetLeague(GameDataManager.leagueRanksData[i], _leagueLeaderboards[GameDataManager.leagueRanksData[i]]);
            }
            
            if(ClientAccountData.LocalPlayer.HasGuild)
            {
               // The highlight goes to the cell at myGuildsLeague, the index found during the
               // split.
               leagueCells[myGuildsLeague].ShowMyGuild(myGuildRank, myGuildScore);
            }
        }
    }
}
