/*
 * Fills the guild war start dialog once in Start from the local player's guild war state: the rank
 * badge, the name and trophy count for the current tier, the reward list for each finishing place
 * and one info panel per competing guild. After that, Update rewrites the "ends in" countdown
 * about once per second. If there is no tier ID, the error is logged and the rank and reward
 * sections are left as they are, but the guild panels are still filled.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.guildwar;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuildWarStartDialogController : ScreenDialogController
{
	public Image currentRankImage;
	public TextMeshProUGUI currentRankNameText;
	public TextMeshProUGUI currentRankAmountText;
	public TextMeshProUGUI endsInText;

	public List<GuildInfoVis> guildInfos;
	public List<RewardItemsDataSource> rewardItemsDataSources;

	/// <summary>
	/// Starts at the one-second threshold so that the first Update call, made at the end of Start,
	/// refreshes the countdown straight away.
	/// </summary>
	private float UpdateLimiter = 1f; 

	private void Start()
	{
		GuildWarManager guildWarManager = ClientAccountData.LocalPlayer.guildWarManager;

		string tierID = guildWarManager.guildWar.GetWarTierID();
		if (tierID.IsNullOrEmpty())
		{
			RxLog.Error("No warTierID yet", RxLog.ReportingMethod.LocalOnly);
		}
		else
		{
			CSVDataRow tierRow = GameDataManager.guildWarTierData[tierID];

			currentRankImage.SafeSetSpriteAsync("arena-dynamic", tierRow.GetStringWithDefault("tierImage"));
			currentRankNameText.text = GameDataManager.getLocalizedString(tierRow.GetStringWithDefault("tierNameID"));
			currentRankAmountText.text = "...";
			// The trophy count shows "..." until the leaderboard callback arrives, and it stays
			// that way if loading fails; this != null uses Unity's destroyed-object check so a
			// closed dialog is not written to.
			ClientAccountData.LocalPlayer.getLeaderboardDataWithCallbacks("global_guildwar_rating", (LeaderboardDataSource dataSource, bool loadSucceeded) =>
			{
				if (this != null && loadSucceeded)
				{
					currentRankAmountText.text = GameDataManager.getLocalizedString("aw_trophycount_text", dataSource.entityRank == null ? 0 : dataSource.entityRank.score);
				}
			});

			for (int i = 0; i < rewardItemsDataSources.Count; i++)
			{
				RewardItemsDataSource dataSource = rewardItemsDataSources[i];
				// Places are 1-based, so entry 0 shows the "place1Rewards" column. The tier's
				// placement reward for that same place is then appended to that column's parsed
				// items.
				int place = i + 1;

				var rewards = GameDataManager.getRewardItemPairsFromString(GameDataManager.guildWarCompletionRewards[tierID].GetStringWithDefault("place" + place + "Rewards"));
                rewards.Add(GameDataManager.GetGuildWarPlacementRewardsForTierAndPlace(tierID, place));
				dataSource.SetRewards(rewards);
			}
		}

		List <RxGuildWar_GuildInfo> guilds = guildWarManager.guildWar.getGuilds();

		for (int i = 0; i < guildInfos.Count; i++)
		{
			GuildInfoVis info = guildInfos[i];

			// Panels beyond the number of guilds are hidden; for example, 4 panels and 3 guilds
			// hide only the fourth panel.
			if (guilds.Count <= i)
			{
				info.NullSafeSetActive(false);
			}
			else
			{
				info.NullSafeSetActive(true);
				info.LoadAndSetInfoForGukey(guilds[i].guildID);
			}
		}

		Update();
	}

	void Update()
	{
		UpdateLimiter += Time.deltaTime;
		if (UpdateLimiter >= 1f)
		{
			UpdateLimiter = 0f;
			var prestart = ClientAccountData.LocalPlayer.guildWarManager.guildWar.GetPostPhaseStart();
			// The countdown is the time left until the post phase begins, measured against the
			// client clock.
			endsInText.text = GameDataManager.getLocalizedString("guildwar_ends_in_text", TimeTools.GetPrettyStringForTime(prestart - ClientTime.CurrentTime()));
		}
	}
}
