// Stand-in of the game's server.
// The server's answers for raids: a raid of a story node runs its battles one after another as a
// timed task. The game plays (simulates) the battles when the raid begins and reports their results
// and lengths; the server lays the segments out from then on and ends the raid when the last one
// is over, telling the game through a world map update. Speeding up (for hard currency) ends it at
// once; stopping keeps what was raided so far. Ending it hands out the won segments' rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.mission;
using Messages.raid;
using Messages.region;
using Messages.reward;
using Messages.worldmap;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>Sends a message the game did not ask for, such as a timed task's end; set by the connection.</summary>
		public Action<RxNetMessageBase> Push;

		/// <summary>Ends a raid when its last segment is over.</summary>
		Timer m_raidTimer;

		/// <summary>Now, to the second, which is all a message's dates keep.</summary>
		static DateTime Now()
		{
			DateTime now = DateTime.UtcNow;
			return new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
		}

		RxWorldMap_ServerStoryRegion StoryRegion(RxGukey regionID)
		{
			return m_player.worldMap.storyRegions.FirstOrDefault(r => r.regionID == regionID);
		}

		/// <summary>The region a raid runs in: a story region, a temple (a daily region) or a hero event region.</summary>
		RxWorldMap_BaseServerRegion RaidRegion(RxGukey regionID)
		{
			return (RxWorldMap_BaseServerRegion)StoryRegion(regionID) ?? (RxWorldMap_BaseServerRegion)m_player.worldMap.dailyRegions.FirstOrDefault(r => r.regionID == regionID) ?? m_player.worldMap.heroEventRegions.FirstOrDefault(r => r.regionID == regionID);
		}

		static RxGukey IDForKey(string key)
		{
			return new RxGukey(Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(key))).ToLowerInvariant());
		}

		IEnumerable<RxNetMessageBase> On(RxWorldMap_RaidStoryRegionRequest request)
		{
			RxWorldMap_ServerStoryRegion region = StoryRegion(request.regionID);
			if (region == null)
			{
				yield return Failed<RxWorldMap_RaidRegionResponse>("error_no_such_region");
				yield break;
			}
			// As the game offers it (StoryRegion.IsRaidable): a difficulty already beaten, one raid at a time.
			if (!region.completedDifficulties.Contains(region.currentDifficulty) || !region.raidTask.isNull)
			{
				yield return Failed<RxWorldMap_RaidRegionResponse>("error_region_not_raidable");
				yield break;
			}
			string refused = RaidRefused(request);
			if (refused != null)
			{
				yield return Failed<RxWorldMap_RaidRegionResponse>(refused);
				yield break;
			}
			// Each battle costs the node's energy, as the game prices it (StoryRegion.EnergyCostForNodeKey).
			Dictionary<string, string> node = m_tables.Row("node_types", request.nodeKey);
			Dictionary<string, string> difficulty = m_tables.Row("storyDifficulties", region.currentDifficulty);
			if (node == null || difficulty == null)
			{
				yield return Failed<RxWorldMap_RaidRegionResponse>("error_no_such_node");
				yield break;
			}
			long cost = (long)(GameTables.Number(difficulty, "energyCost") * Decimal(node, "currencyCostMult")) * request.raidAmount;
			if (!m_player.AlterCurrency("energy", -cost))
			{
				yield return Failed<RxWorldMap_RaidRegionResponse>("error_not_enough_energy");
				yield break;
			}

			foreach (RxNetMessageBase message in BeginRaid(region, request.nodeKey, IDForKey(request.nodeKey), request)) yield return message;
		}

		/// <summary>
		/// Begins the raid the request asks on a region's node: the heroes' xp and levels at its start, and a
		/// segment a battle, whose times are laid out once the game has played the battles.
		/// </summary>
		IEnumerable<RxNetMessageBase> BeginRaid(RxWorldMap_BaseServerRegion region, string nodeKey, RxGukey nodeID, RxWorldMap_RaidRegionRequest request)
		{
			RxWorldMap_RaidTask task = DataBinder.Fill(new RxWorldMap_RaidTask
			{
				regionID = region.regionID,
				nodeKey = nodeKey,
				raidState = RxWorldMap_RaidState.Active,
				maxSegments = request.raidAmount,
				beginDate = Now(),
				attackOrder = request.attackOrder,
				startSessionId = ""
			});
			task.participantIDs = request.heroParticipantIDs;
			foreach (RxGukey id in request.heroParticipantIDs)
			{
				task.heroStartXPs.Add(m_player.Hero(id).xp);
				task.heroStartLevels.Add(HeroLevel(m_player.Hero(id)));
			}
			for (int i = 0; i < request.raidAmount; i++)
			{
				task.segments.Add(DataBinder.Fill(new RxWorldMap_RaidTaskSegment { nodeID = nodeID, beginDate = task.beginDate, endDate = task.beginDate.AddYears(1) }));
			}
			region.raidTask = task;
			region.lastUsedTeam = request.heroParticipantIDs;
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxWorldMap_RaidRegionResponse { success = true, regionID = region.regionID, participants = request.heroParticipantIDs, raidTask = task };
		}

		/// <summary>Why a raid's amount (up to the raid perks' limit) or its heroes are refused; null when they may raid.</summary>
		string RaidRefused(RxWorldMap_RaidRegionRequest request)
		{
			if (request.raidType != RxWorldMap_RaidType.NTimes || request.raidAmount < 1 || request.raidAmount > RaidAmountLimit())
			{
				return "error_bad_raid_amount";
			}
			if (request.heroParticipantIDs.Count == 0 || request.heroParticipantIDs.Any(id => m_player.Hero(id) == null))
			{
				return "error_no_such_hero";
			}
			return null;
		}

		/// <summary>How many battles one raid may take: the player's raid amount perks.</summary>
		float RaidAmountLimit()
		{
			return m_player.perks.Where(p => p.perkType == RxAccount_PerkType.RaidAmountLimit || p.perkType == RxAccount_PerkType.RaidAmountLimitIncrease).SelectMany(p => p.mods).Sum(m => m.data);
		}

		int HeroLevel(Messages.hero.RxItem_HeroItem hero)
		{
			int level = 1;
			for (Dictionary<string, string> row; (row = m_tables.Row("hero_levels", hero.stars + "_" + (level + 1))) != null && GameTables.Number(row, "xpRequired") <= hero.xp;) level++;
			return level;
		}

		RxNetMessageBase On(RxWorldMap_RaidCompletePrecomputeRequest request)
		{
			RxWorldMap_BaseServerRegion region = RaidRegion(request.regionID);
			if (region == null || region.raidTask.isNull || (region.raidTask.raidState != RxWorldMap_RaidState.Active && region.raidTask.raidState != RxWorldMap_RaidState.Stopped) || request.results.Count != region.raidTask.segments.Count)
			{
				return Failed<RxWorldMap_RaidCompletePrecomputeResponse>("error_no_raid");
			}
			// The battles follow one another from now, each as long as the game says it lasted; a raid
			// stopped before the game sent them keeps what ended before its stop, which is none of them.
			RxWorldMap_RaidTask task = region.raidTask;
			DateTime at = Now();
			for (int i = 0; i < task.segments.Count; i++)
			{
				RxWorldMap_RaidTaskSegment segment = task.segments[i];
				RxMission_MissionResultInfo result = request.results[i];
				segment.result = result.result;
				segment.ticket = result.ticket;
				segment.lastStage = result.lastStage;
				segment.rewards = result.result == RxMission_MissionResult.Victory ? RaidSegmentRewards(task.nodeKey) : DataBinder.Fill(new RxReward_RewardDefinition());
				segment.beginDate = at;
				at = at.AddSeconds(Math.Max(1, Math.Ceiling(result.duration / 1000.0)));
				segment.endDate = at;
			}
			if (task.raidState == RxWorldMap_RaidState.Active) ScheduleRaidEnd(region, at);
			return new RxWorldMap_RaidCompletePrecomputeResponse { success = true, raidTask = task };
		}

		/// <summary>A won raid battle's rewards: the node's, as for the battle played (node_types: soft currency, hero xp).</summary>
		RxReward_RewardDefinition RaidSegmentRewards(string nodeKey)
		{
			Dictionary<string, string> node = m_tables.Row("node_types", nodeKey);
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			long softCurrency = GameTables.Number(node, "softCurrencyReward");
			if (softCurrency > 0) rewards.currencyAwarded.Add(new RxCurrency_Pair { currencyKey = "soft_currency", currencyAmount = softCurrency });
			rewards.heroXPReward = GameTables.Number(node, "heroXpReward");
			return rewards;
		}

		/// <summary>Ends the raid when its last segment is over, unless it has ended otherwise by then.</summary>
		void ScheduleRaidEnd(RxWorldMap_BaseServerRegion region, DateTime lastEnd)
		{
			RxWorldMap_RaidTask task = region.raidTask;
			m_raidTimer?.Dispose();
			m_raidTimer = new Timer(_ =>
			{
				lock (m_player)
				{
					if (region.raidTask != task || task.raidState != RxWorldMap_RaidState.Active) return;
					EndRaidAt(task, lastEnd);
				}
				Push?.Invoke(DataBinder.Fill(new RxWorldMap_UpdateWorldMessage { map = m_player.worldMap }));
			}, null, (lastEnd - DateTime.UtcNow).Add(TimeSpan.FromSeconds(1)) > TimeSpan.Zero ? (lastEnd - DateTime.UtcNow).Add(TimeSpan.FromSeconds(1)) : TimeSpan.Zero, Timeout.InfiniteTimeSpan);
		}

		/// <summary>The raid ran its course: it counts as stopped just after its last segment, which thus counts as over.</summary>
		static void EndRaidAt(RxWorldMap_RaidTask task, DateTime lastEnd)
		{
			task.raidState = RxWorldMap_RaidState.Ended;
			task.stoppedDate = lastEnd.AddSeconds(1);
		}

		IEnumerable<RxNetMessageBase> On(RxWorldMap_RaidSpeedUpRequest request)
		{
			RxWorldMap_BaseServerRegion region = RaidRegion(request.regionID);
			if (region == null || region.raidTask.isNull || region.raidTask.raidState != RxWorldMap_RaidState.Active)
			{
				yield return Failed<RxWorldMap_RaidSpeedUpResponse>("error_no_raid");
				yield break;
			}
			// Priced as the game shows it (RxRaidTask.GetSpeedUpCost): per segment not yet over.
			RxWorldMap_RaidTask task = region.raidTask;
			DateTime now = Now();
			int left = task.segments.Count(s => s.endDate > now);
			if (!m_player.AlterCurrency("hard_currency", -(long)m_tables.Definition("mission_raid_speed_up_cost", 5) * left))
			{
				yield return Failed<RxWorldMap_RaidSpeedUpResponse>("error_not_enough_currency");
				yield break;
			}
			foreach (RxWorldMap_RaidTaskSegment segment in task.segments.Where(s => s.endDate > now))
			{
				if (segment.beginDate > now) segment.beginDate = now;
				segment.endDate = now;
			}
			EndRaidAt(task, now);
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxWorldMap_RaidSpeedUpResponse { success = true, raidTask = task };
		}

		RxNetMessageBase On(RxWorldMap_StopRaidRegionRequest request)
		{
			RxWorldMap_BaseServerRegion region = RaidRegion(request.regionID);
			if (region == null || region.raidTask.isNull || region.raidTask.raidState != RxWorldMap_RaidState.Active)
			{
				return Failed<RxWorldMap_StopRaidRegionResponse>("error_no_raid");
			}
			// What was raided until now is kept; the segments still to come are not fought.
			region.raidTask.raidState = RxWorldMap_RaidState.Stopped;
			region.raidTask.stoppedDate = Now();
			return new RxWorldMap_StopRaidRegionResponse { success = true, raidTask = region.raidTask };
		}

		IEnumerable<RxNetMessageBase> On(RxWorldMap_RaidRegionEndConfirmedRequest request)
		{
			RxWorldMap_BaseServerRegion region = RaidRegion(request.regionID);
			if (region == null || region.raidTask.isNull || region.raidTask.raidState == RxWorldMap_RaidState.Active)
			{
				yield return Failed<RxWorldMap_RaidRegionEndConfirmedResponse>("error_raid_not_over");
				yield break;
			}
			// The battles won before the raid stopped give their rewards; the heroes share each battle's xp.
			RxWorldMap_RaidTask task = region.raidTask;
			foreach (RxWorldMap_RaidTaskSegment segment in task.segments.Where(s => s.endDate < task.stoppedDate && s.result == RxMission_MissionResult.Victory))
			{
				foreach (RxCurrency_Pair pair in segment.rewards.currencyAwarded) m_player.AlterCurrency(pair.currencyKey, pair.currencyAmount);
				foreach (RxGukey id in task.participantIDs) m_player.Hero(id).xp = Math.Min(m_player.Hero(id).xp + segment.rewards.heroXPReward, XpRequired(MaxLevel(m_player.Hero(id).stars), m_player.Hero(id).stars));
			}
			region.raidTask = DataBinder.Fill(new RxWorldMap_RaidTask());
			region.raidTask.isNull = true;
			m_raidTimer?.Dispose();
			foreach (RxGukey id in task.participantIDs) yield return new Messages.hero.RxHero_UpdateMessage { hero = m_player.Hero(id) };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxWorldMap_RaidRegionEndConfirmedResponse { success = true };
		}
	}
}
