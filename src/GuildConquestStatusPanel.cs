/*
 * Shows how far the local player's guild has progressed toward the next temple contribution
 * reward, as a slider, a points-remaining label and a reset countdown. The first time the panel is
 * enabled, Init builds the guild leaderboard id and gets its data source. It then registers a
 * StatsLoaded listener that places the guild total between two reward thresholds. On later
 * enables, SetUpGuildContributionPanel only calls load() on the saved source; the listener is not
 * added a second time. A player with no guild gets an empty id, and the panel deactivates itself.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuildConquestStatusPanel : MonoBehaviour {
	public Slider        rewardSlider;
	public TextMeshProUGUI         rewardText;
	public TextMeshProUGUI         leaderboardTimeoutText;
	private LeaderboardDataSource _guildDataSource;

	private void OnEnable()
	{
		// The data source doubles as the "already initialised" flag; it is assigned only when Init
		// finds a guild.
		if(_guildDataSource == null)
		{
			Init();
		}
		else
		{
			SetUpGuildContributionPanel();
		}
	}

	private void Init()
	{
		//Get the guild leaderboard, looking for this week, this ID
		string leaderboardID = string.Empty;
		if(ClientAccountData.LocalPlayer.guildData != null)
		{
			leaderboardID = ClientAccountData.FormatLeaderboardID(ClientAccountData.LocalPlayer.guildData.guildID.ToString(), "guild-leaderboard-temple-progression");
		}

		if( leaderboardID != string.Empty)
		{
			// The slider and text show a loading state until StatsLoaded fires.
			rewardSlider.value = 0;
			rewardText.text = GameDataManager.getLocalizedString("worldmap_temple_guild_conquest_loading");

			_guildDataSource = ClientAccountData.LocalPlayer.getLeaderboardData(leaderboardID, -1);
			_guildDataSource.StatsLoaded.AddListener(()=>
			{
				LeaderboardRewardTable temple_contribution = LeaderboardRewardTable.getTable("temple_contribution");
				LeaderboardRewardTableEntry previous = null;
				LeaderboardRewardTableEntry next = null;
				// After the walk, previous is the last entry before the first one above the total,
				// and next is that first entry. With thresholds 100, 250 and 500 and a total of
				// 300, previous is 250 and next is 500.
				foreach (LeaderboardRewardTableEntry entry in temple_contribution.rewardEntries)
				{
					if(entry.threshold <= _guildDataSource.total)
					{
						previous = entry;
					}
					else if(entry.threshold > _guildDataSource.total)
					{
						next = entry;
						break;
					}
				}

				if(next != null)
				{
					float subtractor = 0;
					if(previous != null)
					{
						subtractor = previous.threshold;
					}

					// Progress is measured inside the current band only. Continuing the example:
					// totalDelta = 500 - 250 = 250 and yourDelta = 300 - 250 = 50, so the slider
					// reads 0.2 and 200 points remain. With no previous entry, the band starts at
					// 0.
					float totalDelta = next.threshold - subtractor;
					float yourDelta = _guildDataSource.total - subtractor;
					rewardSlider.value = yourDelta / totalDelta;

					rewardText.text = GameDataManager.getLocalizedString("guildconquest_points_until", totalDelta - yourDelta );

					leaderboardTimeoutText.text = GameDataManager.getLocalizedString("worldmap_temple_guild_conquest_reset", TimeTools.GetPrettyStringForSeconds( (float)(_guildDataSource.endDate - DateTime.UtcNow).TotalSeconds ) );
				}
				else
				{
					// No threshold lies above the total, so the bar is shown full and the
					// countdown is replaced by the no-more-rewards message.
					rewardSlider.value = 1;
					rewardText.text = string.Empty;
					leaderboardTimeoutText.text = GameDataManager.getLocalizedString("worldmap_temple_guild_conquest_no_more_rewards");
				}
				
			});
		}
		else
		{
			gameObject.SetActive(false);
		}
	}



	private void SetUpGuildContributionPanel()
	{
		_guildDataSource.load();
	}
}
