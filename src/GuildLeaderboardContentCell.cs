/*
 * Fills one player row of a guild leaderboard with the player's panel, the localized score and the
 * rank, and records the player's ID in _playerID.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using Messages.account;
using TMPro;
using UnityEngine;

public class GuildLeaderboardContentCell : ScrollViewContentCell
{
	public TextMeshProUGUI scoreText;
	public TextMeshProUGUI rankText;
	public PlayerInfoPanel playerInfoPanel;

	[HideInInspector] public string _playerID;

	public void SetInfo(RxAccount_PlayerSummary summary, int rank, int score)
	{
		// A null summary clears _playerID but is still passed on to the panel.
		if(summary == null)
		{
			_playerID = null;
		} else {
			_playerID = summary.playerID;
		}
		playerInfoPanel.setPlayer(summary, true);
		scoreText.text = GameDataManager.getLocalizedString ("guild_leaderboard_points_value", score);
		rankText.text = ""+rank;
	}
}
