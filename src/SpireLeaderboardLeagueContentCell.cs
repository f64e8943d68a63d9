using System.Collections.Generic;
using Messages.leaderboard;
using TMPro;
using UnityEngine;

/// <summary>
/// One rating league of the spire: its name and rating range, its first three guilds, and the
/// local guild's place when the guild is in this league. The guilds' summaries must already be in
/// the cache.
/// </summary>
public class SpireLeaderboardLeagueContentCell : MonoBehaviour
{
	public TextMeshProUGUI leagueNameText;
	public TextMeshProUGUI ratingRangeText;

	[Tooltip("Names of the league's first three guilds, best first; places past the league's guilds are hidden.")]
	public List<TextMeshProUGUI> topGuildNameTexts = new List<TextMeshProUGUI>();

	[Tooltip("Shown only in the local guild's league.")]
	public GameObject myGuildObject;
	public TextMeshProUGUI myGuildRankText;
	public TextMeshProUGUI myGuildScoreText;

	public void SetLeague(CSVDataRow leagueData, List<RxLeaderboardRank> ranks)
	{
		leagueNameText.NullSafeSetText(GameDataManager.getLocalizedString(leagueData.GetStringWithDefault("title")));
		ratingRangeText.NullSafeSetText(leagueData.GetIntWithDefault("minRating", 0) + " - " + leagueData.GetIntWithDefault("maxRating", 0));

		for (int i = 0; i < topGuildNameTexts.Count; i++)
		{
			bool hasGuild = i < ranks.Count;
			topGuildNameTexts[i].NullSafeSetActive(hasGuild);
			if (hasGuild)
			{
				var guild = GlobalDataCache.getGuildData(ranks[i].entityID);
				topGuildNameTexts[i].NullSafeSetText(guild != null ? guild.name : string.Empty);
			}
		}

		myGuildObject.NullSafeSetActive(false);
	}

	/// <summary>
	/// rank is the guild's place inside the league.
	/// </summary>
	public void ShowMyGuild(int rank, int score)
	{
		myGuildObject.NullSafeSetActive(true);
		myGuildRankText.NullSafeSetText(rank.ToString());
		myGuildScoreText.NullSafeSetText(score.ToString());
	}
}
