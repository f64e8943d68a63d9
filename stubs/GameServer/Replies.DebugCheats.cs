// Stand-in of the game's server.
// The server's answers to the rest of the debug options (DebugManager, QuestManager): VIP levels, story regions locked
// and unlocked, a region spawned, quests and the Path of the Ancients begun anew, test equipment, guild war
// placement rewards in the inbox, and the account reset to the player's data file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine.Network;
using Messages.account;
using Messages.debug;
using Messages.guild;
using Messages.item;
using Messages.pathoftheancients;
using Messages.quest;
using Messages.region;
using Messages.reward;
using Messages.voucher;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>
		/// Every story region of the game data (story_regions) on the player's map, each with all its nodes
		/// won and all its difficulties completed.
		/// </summary>
		RxNetMessageBase On(RxDebug_UnlockAllStoryRegionsRequest request)
		{
			foreach (Dictionary<string, string> row in m_tables.Rows("story_regions"))
			{
				RxWorldMap_ServerStoryRegion region = StoryRegionOnMap(row["regionKey"]);
				List<string> nodes = StoryNodeKeys(region.regionKey);
				region.highestNode = nodes.Count;
				region.completedDifficulties = Enumerable.Range(0, nodes.Count).Select(i => StoryNodeDifficulty(region.regionKey, i)).Distinct().ToList();
			}
			return new RxDebug_UnlockAllStoryRegionsResponse { success = true, storyRegions = m_player.worldMap.storyRegions };
		}

		/// <summary>
		/// The story regions back to their start: only those open from the start (no unlockKey) stay on the map,
		/// at their first node and difficulty, nothing completed.
		/// </summary>
		RxNetMessageBase On(RxDebug_LockAllStoryRegionsRequest request)
		{
			m_player.worldMap.storyRegions.RemoveAll(r => m_tables.Row("story_regions", r.regionKey) == null || m_tables.Row("story_regions", r.regionKey)["unlockKey"] != "");
			foreach (Dictionary<string, string> row in m_tables.Rows("story_regions").Where(r => r["unlockKey"] == ""))
			{
				RxWorldMap_ServerStoryRegion region = StoryRegionOnMap(row["regionKey"]);
				region.highestNode = 0;
				region.completedDifficulties = new List<string>();
				region.currentDifficulty = StoryNodeDifficulty(region.regionKey, 0);
			}
			return new RxDebug_LockAllStoryRegionsResponse { success = true, storyRegions = m_player.worldMap.storyRegions };
		}

		/// <summary>The player's story region of the key, put on the map at its start if it is not there.</summary>
		RxWorldMap_ServerStoryRegion StoryRegionOnMap(string regionKey)
		{
			RxWorldMap_ServerStoryRegion region = m_player.worldMap.storyRegions.FirstOrDefault(r => r.regionKey == regionKey);
			if (region == null)
			{
				region = DataBinder.Fill(new RxWorldMap_ServerStoryRegion { regionKey = regionKey, regionLevel = 1, nodesJsonData = "{}", regionID = RxGukey.NewRandom(), currentDifficulty = StoryNodeDifficulty(regionKey, 0) });
				m_player.worldMap.storyRegions.Add(region);
			}
			return region;
		}

		/// <summary>A new unexplored rift region of the key (region_types rows a rift view shows) on the player's map.</summary>
		IEnumerable<RxNetMessageBase> On(RxDebug_SpawnRegionRequest request)
		{
			Dictionary<string, string> type = request.regionKey == null ? null : m_tables.Row("region_types", request.regionKey);
			if (type == null || type["baseExploreTime"] == "")
			{
				yield return Failed<RxDebug_SpawnRegionResponse>("error_unknown_region");
				yield break;
			}
			RxWorldMap_ServerRegion region = DataBinder.Fill(new RxWorldMap_ServerRegion
			{
				regionKey = request.regionKey,
				regionLevel = 1,
				nodesJsonData = "{\"nodes\": []}",
				regionID = RxGukey.NewRandom(),
				regionState = RxWorldMap_ServerRegionState.RiftRegionStateUnexplored
			});
			region.explorationTask.isNull = true;
			region.expirationTask.isNull = true;
			region.raidTask.isNull = true;
			m_player.worldMap.regions.Add(region);
			yield return new RxWorldMap_AddRegionMessage { type = RxWorldMap_RiftRegionType.RiftRegion, region = region };
			yield return new RxDebug_SpawnRegionResponse { success = true };
		}

		/// <summary>
		/// The quests begun anew: none completed or rewarded, the live quests without prerequisites active at
		/// their start, and those that wait on others waiting again. The client resets its own copy.
		/// </summary>
		RxNetMessageBase On(RxDebug_ResetQuestsRequest request)
		{
			RxQuest_QuestInstanceStatusMessage quests = m_player.quests;
			quests.completedInstances.Clear();
			quests.rewardedInstances.Clear();
			quests.activeInstances.Clear();
			long level = AccountLevel(m_player.account.accountXp);
			foreach (Dictionary<string, string> row in m_tables.Rows("quest"))
			{
				if (row["prereqQuestComplete"].Trim() != "" || !QuestFlag(row, "isLive") || level < GameTables.Number(row, "prereqAccountLevel")) continue;
				quests.activeInstances.Add(new RxQuest_QuestInstance { questKey = row["questKey"], questStatus = "0", newlyActive = true });
			}
			quests.dailyQuestCounts.dailyQuestsCompletedCount = 0;
			quests.dailyQuestCounts.allCompleted = false;
			return new RxDebug_ResetQuestsResponse { success = true };
		}

		/// <summary>
		/// Clears the player's store purchases; the client waits for the award currency reply to this request.
		/// </summary>
		RxNetMessageBase On(RxDebug_ClearStorePurchasesRequest request)
		{
			// The server counts no purchases of an offer (it limits none), so there is nothing to clear.
			return new RxDebug_AwardCurrencyResponse { success = true, currencyUpdateMessage = new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() } };
		}

		/// <summary>The player off the path: the next state request puts the player on the path open now, at its start.</summary>
		RxNetMessageBase On(RxPathOfTheAncients_DebugResetRequest request)
		{
			m_player.pathOfTheAncients.currentPathID = "";
			m_player.pathOfTheAncients.currentPhaseID = "";
			m_player.pathOfTheAncients.nodeData = new List<RxPathOfTheAncients_NodeData>();
			m_player.pathOfTheAncients.currentRank = 1;
			return new RxPathOfTheAncients_DebugResetResponse { success = true };
		}

		RxNetMessageBase On(RxDebug_GuildWarRebuildTerritoriesRequest request)
		{
			// The war map is built afresh from guildwar_territory at each state request (Replies.GuildWar.cs): nothing to rebuild.
			if (m_player.Guild() == null) return Failed<RxDebug_GuildWarRebuildTerritoriesResponse>("guildwar_no_guild");
			return new RxDebug_GuildWarRebuildTerritoriesResponse { success = true };
		}

		/// <summary>
		/// The guild war's reward for the place asked (guildwar_completion_rewards, first tier: its place column)
		/// as a gift in the player's inbox.
		/// </summary>
		RxNetMessageBase On(RxDebug_CheatGuildWarPlacementRewardsRequest request)
		{
			Dictionary<string, string> row = m_tables.Rows("guildwar_completion_rewards").FirstOrDefault();
			if (m_player.Guild() == null || row == null || request.place < 1 || !row.ContainsKey("place" + request.place + "GuildWarRating"))
			{
				return Failed<RxDebug_CheatGuildWarPlacementRewardsResponse>("error_invalid_place");
			}
			foreach (Messages.currency.RxCurrency_Pair pair in Amounts(row["place"]))
			{
				JsonObject item = new JsonObject();
				item.PutString("currencyKey", pair.currencyKey);
				item.PutInt("quantity", (int)pair.currencyAmount);
				m_player.vouchers.Add(DataBinder.Fill(new RxItem_VoucherItem
				{
					type = RxItem_InventoryType.Voucher,
					uniqueID = RxGukey.NewRandom(),
					quantity = 1,
					senderAccountName = "",
					voucherType = RxVoucher_VoucherType.Currency,
					itemQuantity = (int)pair.currencyAmount,
					serializedItemJSON = item.ToJson(),
					expirationTime = DateTime.UtcNow.AddDays(7),
					iconName = "inboxGift",
					subjectStringID = "voucher_subject_guildwar_placement",
					offerDisplayID = "",
					leaderboardLevel = request.place
				}));
			}
			return new RxDebug_CheatGuildWarPlacementRewardsResponse { success = true };
		}

		RxNetMessageBase On(RxGuild_CheatGuildConquestPointsRequest request)
		{
			// The server keeps no guild conquest points (no temple progression), so the cheat only needs a guild.
			if (m_player.Guild() == null) return Failed<RxGuild_CheatGuildConquestPointsResponse>("notInGuild");
			return new RxGuild_CheatGuildConquestPointsResponse { success = true };
		}

		RxNetMessageBase On(RxDebug_CheatTestQueueRequest request)
		{
			// The server keeps no matchmaking queue to put the player in; it answers as queued.
			return new RxDebug_CheatTestQueueResponse { success = true };
		}

		/// <summary>A test set: one piece of each equipment of the game data, at the group's stars (1 to 6), rare, with a flat power stat.</summary>
		IEnumerable<RxNetMessageBase> On(RxDebug_CheatEquipmentRequest request)
		{
			List<RxNetMessageBase> messages = new List<RxNetMessageBase>();
			foreach (Dictionary<string, string> row in m_tables.Rows("equipment"))
			{
				LootTableItem piece = new LootTableItem(new Dictionary<string, object> { { "equipment_key", row["equipmentKey"] }, { "stars", Math.Min(Math.Max(1, request.groupID), 6) }, { "rarity", Messages.equipment.RxEquipment_Rarity.Rare }, { "stat_type", Messages.equipment.RxEquipment_StatType.powerFlat } });
				GrantEquipment(piece, new RxReward_RewardDefinition(), messages);
			}
			foreach (RxNetMessageBase message in messages) yield return message;
			yield return new RxDebug_CheatEquipmentResponse { success = true };
		}

		/// <summary>
		/// Raises the account's VIP level by the levels asked (to the last level vip_levels has), as the VIP
		/// experience those levels need would: each level's reward and bonuses, and the level-up the client shows.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxDebug_CheatVIPLevelRequest request)
		{
			if (request.levels <= 0)
			{
				yield return Failed<RxDebug_CheatVIPLevelResponse>("error_invalid_levels");
				yield break;
			}
			long target = VIPLevel(m_player.account.accountVIPXp) + request.levels;
			Dictionary<string, string> row = m_tables.Rows("vip_levels").LastOrDefault(r => GameTables.Number(r, "vipLevel") <= target);
			List<RxNetMessageBase> updates = new List<RxNetMessageBase>();
			GrantVIPXp(Math.Max(0, GameTables.Number(row, "xpRequired") - m_player.account.accountVIPXp), updates);
			updates.Add(new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() });
			foreach (RxNetMessageBase update in updates) yield return update;
			yield return new RxDebug_CheatVIPLevelResponse { success = true, newVIPXPTotal = m_player.account.accountVIPXp };
		}

		/// <summary>
		/// A QA or developer player's account back to the player's data file, as a new account starts (the
		/// client then logs in again). Without those permissions nothing is reset and nothing answers.
		/// </summary>
		RxNetMessageBase On(RxAccount_ResetAccountRequest request)
		{
			if (!(m_player.permissions.qaPermissions || m_player.permissions.developerPermissions) || m_player.dataFile == null) return null;
			PlayerState fresh = PlayerState.Load(m_player.dataFile);
			foreach (FieldInfo field in typeof(PlayerState).GetFields(BindingFlags.Public | BindingFlags.Instance)) field.SetValue(m_player, field.GetValue(fresh));
			foreach (PropertyInfo property in typeof(PlayerState).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite)) property.SetValue(m_player, property.GetValue(fresh));
			Debug.Log("GameServer: " + m_player.account.accountName + "'s account was reset");
			return new RxAccount_ResetAccountResponse();
		}
	}
}
