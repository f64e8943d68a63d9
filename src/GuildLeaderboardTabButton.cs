/*
 * Tab button that stores a leaderboard suffix string for callers to set and read back.
 */
using UnityEngine;

using Assets.Scripts.Game.Shared;

public class GuildLeaderboardTabButton : TabButton
{
	private string _leaderboardSuffix;
	public void SetLeaderboardSuffix(string value) 
	{
		_leaderboardSuffix = value;
	}

	public string GetLeaderboardSuffix() 
	{
		return _leaderboardSuffix;
	}
}
