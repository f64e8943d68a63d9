/*
 * Fills one guild row: score and rank go to this cell's texts, while guildInfoVis gets the summary
 * without a score, so its score element stays unchanged.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.guild;
using TMPro;
using UnityEngine;

public class GuildLeaderboardGuildContentCell : ScrollViewContentCell
{
	public TextMeshProUGUI scoreText;
	public TextMeshProUGUI rankText;

	public GuildInfoVis guildInfoVis;

	[HideInInspector] public string _guildID;

	public void SetInfo(RxGuild_Summary summary, int rank, int score)
	{
		scoreText.text = GameDataManager.getLocalizedString ("guild_leaderboard_points_value", score);
		rankText.text = rank.ToString ();
		guildInfoVis.SetInfo (summary);
	}
}
