// Stand-in of the game's server.
// The server's answers for the co-op dungeon: the player starts a two-player session (as its
// leader) for a floor of the co-op region; the server plays the other party, a guildmate (the first
// other member of the player's guild, with the hero it shares) whose team joins the session once the
// leader has reported a team of its own, and who readies with the leader. Leaving ends the session. The battle begun from it costs co-op energy and is the region's
// co-op task: the leader's game computes it and reports its replay, and ending the task pays the
// floor's rewards (a victory defeats the floor).
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.coop;
using Messages.currency;
using Messages.mission;
using Messages.multiplayer;
using Messages.region;
using Messages.reward;

namespace GameServer
{
	public sealed partial class Replies
	{
		RxNetMessageBase On(RxMultiplayer_StartMultiplayerRequest request)
		{
			if (m_player.coopSession != null)
			{
				return Failed<RxMultiplayer_MultiplayerSessionReadyResponse>("multiplayer_err_already_in_session");
			}
			// The room holds the leader's team, empty until the leader reports its heroes.
			m_player.coopSession = new RxMultiplayer_State
			{
				leaderGukey = m_player.Gukey,
				missionXML = request.missionXML,
				metaData = request.metaData,
				gameStartTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)
			};
			m_player.coopSession.teams.Add(DataBinder.Fill(new RxMultiplayer_Team { ownerGukey = m_player.Gukey }));
			DataBinder.Fill(m_player.coopSession);
			return new RxMultiplayer_MultiplayerSessionReadyResponse { success = true, failReasonStr = "", state = m_player.coopSession };
		}

		/// <summary>
		/// The leader's team: it replaces the one it had. The partner, waiting for a room with heroes in
		/// it, joins with the first.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxMultiplayer_ReportTeamGukeysMessage report)
		{
			RxMultiplayer_State session = m_player.coopSession;
			if (session == null) yield break;
			RxMultiplayer_Team team = new RxMultiplayer_Team
			{
				ownerGukey = m_player.Gukey,
				heroes = report.heroGukeys.Select(id => new Messages.hero.RxItem_PlatformHeroItem { type = Messages.item.RxItem_InventoryType.Hero, uniqueID = id, quantity = 1, hero = m_player.Hero(id) }).ToList(),
				indices = new List<int>(report.indices)
			};
			DataBinder.Fill(team);
			session.teams[session.teams.FindIndex(t => t.ownerGukey == m_player.Gukey)] = team;
			session.reportID = report.reportID;
			RxMultiplayer_Team partner = session.leaderGukey == m_player.Gukey ? CoopPartner() : null;
			if (partner != null && !session.teams.Any(t => t.ownerGukey == partner.ownerGukey))
			{
				session.teams.Add(partner);
			}
			yield return new RxMultiplayer_StateMessage { state = session };
		}

		RxNetMessageBase On(RxMultiplayer_LeaveCurrentMultiplayerSessionRequest request)
		{
			// A guildmate's session the player joined stays open to others, without the player's team.
			if (m_player.coopSession != null) m_player.coopSession.teams.RemoveAll(t => t.ownerGukey == m_player.Gukey && m_player.coopSession.leaderGukey != m_player.Gukey);
			m_player.coopSession = null;
			// The game sends it as the launch screen ends and waits for no answer.
			return null;
		}

		/// <summary>The leader is ready: so is the partner, and the battle starts in two seconds.</summary>
		RxNetMessageBase On(RxMultiplayer_ReadyMessage ready)
		{
			RxMultiplayer_State session = m_player.coopSession;
			if (session == null) return null;
			session.readyPlayers = session.teams.Select(t => t.ownerGukey).ToList();
			session.gameStartTime = System.DateTime.UtcNow.AddSeconds(2);
			session.reportID = DataBinder.Fill(new RxMultiplayer_ReportID());
			return new RxMultiplayer_StateMessage { state = session };
		}

		RxNetMessageBase On(RxMultiplayer_UnreadyMessage unready)
		{
			RxMultiplayer_State session = m_player.coopSession;
			if (session == null) return null;
			session.readyPlayers.Clear();
			return new RxMultiplayer_StateMessage { state = session };
		}

		IEnumerable<RxNetMessageBase> On(RxCoop_BeginCoopRequest request)
		{
			RxWorldMap_CoopRegion region = m_player.worldMap.coopRegions.FirstOrDefault(r => r.regionID == request.regionID);
			if (region == null || !region.coopTask.isNull)
			{
				yield return Failed<RxCoop_BeginCoopResponse>("coop_dungeon_err_cant_find_region");
				yield break;
			}
			long cost = (long)m_tables.Definition("coop_dungeon_energy_cost", 2);
			if (!m_player.AlterCurrency("coop_dungeon_energy", -cost))
			{
				yield return Failed<RxCoop_BeginCoopResponse>("coop_dungeon_err_not_enough_energy");
				yield break;
			}
			region.floorsAttempted++;
			region.regionState = RxWorldMap_ServerRegionState.RiftRegionRaiding;
			// The task: the leader's chosen heroes (its participants) with the partners' teams as allies.
			region.coopTask = DataBinder.Fill(new RxCoop_CoopTask
			{
				leaderID = m_player.Gukey,
				regionID = region.regionID,
				nodeID = request.nodeID,
				teams = request.teams,
				coopState = RxCoop_CoopState.PreComputing,
				beginDate = System.DateTime.UtcNow,
				replayID = "",
				participantIDs = new List<RxGukey>(request.characterIDs)
			});
			region.coopTask.result = RxMission_MissionResult.None;
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return CoopProgress(region);
			yield return new RxCoop_BeginCoopResponse { success = true, failReasonStr = "", coopTask = region.coopTask };
		}

		/// <summary>The leader's game computed the battle and uploaded its replay: the task holds its result.</summary>
		RxNetMessageBase On(RxCoop_ReportReplayCompletedRequest request)
		{
			RxWorldMap_CoopRegion region = m_player.worldMap.coopRegions.FirstOrDefault(r => !r.coopTask.isNull && r.coopTask.leaderID == request.leaderID);
			if (region == null) return null;
			region.coopTask.replayID = request.replayID;
			region.coopTask.result = request.result;
			region.coopTask.coopState = RxCoop_CoopState.ReplayCompleted;
			region.coopTask.rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			if (request.result == RxMission_MissionResult.Victory)
			{
				// The floor's rewards (node_types), shown with the replay's end and paid when the task ends.
				string nodeKey = NodeKeyOf(region, region.coopTask.nodeID);
				long softCurrency = GameTables.Number(m_tables.Row("node_types", nodeKey), "softCurrencyReward");
				if (softCurrency > 0)
				{
					region.coopTask.rewards.currencyAwarded.Add(new RxCurrency_Pair { currencyKey = "soft_currency", currencyAmount = softCurrency });
				}
			}
			return new RxCoop_ReportReplayCompletedResponse { success = true, failReasonStr = "", leaderID = request.leaderID, coopTask = region.coopTask };
		}

		IEnumerable<RxNetMessageBase> On(RxCoop_EndCoopRequest request)
		{
			RxWorldMap_CoopRegion region = m_player.worldMap.coopRegions.FirstOrDefault(r => !r.coopTask.isNull && r.coopTask.leaderID == request.leaderID && r.coopTask.coopState == RxCoop_CoopState.ReplayCompleted);
			if (region == null)
			{
				yield return Failed<RxCoop_EndCoopResponse>("coop_dungeon_err_no_task");
				yield break;
			}
			foreach (RxCurrency_Pair pair in region.coopTask.rewards.currencyAwarded)
			{
				m_player.AlterCurrency(pair.currencyKey, pair.currencyAmount);
			}
			if (region.coopTask.result == RxMission_MissionResult.Victory)
			{
				region.floorsDefeated = System.Math.Max(region.floorsDefeated, NodeIndexOf(region, region.coopTask.nodeID) + 1);
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return CoopProgress(region);
			region.coopTask.isNull = true;
			region.regionState = RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed;
			yield return new RxCoop_EndCoopResponse { success = true, failReasonStr = "" };
		}

		/// <summary>The region's floors attempted and defeated, for the players of its co-op task.</summary>
		RxNetMessageBase CoopProgress(RxWorldMap_CoopRegion region)
		{
			List<RxGukey> participants = new List<RxGukey> { m_player.Gukey };
			participants.AddRange(region.coopTask.teams.Select(t => t.ownerGukey));
			return new Messages.worldmap.RxWorldMap_UpdateCoopDungeonRegionProgressMessage { coopRegionKey = region.regionKey, floorsAttempted = region.floorsAttempted, floorsDefeated = region.floorsDefeated, leader = m_player.Gukey, participants = participants };
		}

		/// <summary>The partner: the first other member of the player's guild, with the hero that player shares; none without a guild.</summary>
		RxMultiplayer_Team CoopPartner()
		{
			Messages.guild.RxGuild guild = m_player.Guild();
			Messages.guild.RxGuildMembership member = guild == null ? null : guild.members.FirstOrDefault(m => m.playerID != m_player.playerGukey);
			Messages.friends.RxFriends_FriendInfo other = member == null ? null : m_player.Player(member.playerID);
			if (other == null) return null;
			return DataBinder.Fill(new RxMultiplayer_Team { ownerGukey = new RxGukey(member.playerID), heroes = new List<Messages.hero.RxItem_PlatformHeroItem> { other.platformHero }, indices = new List<int> { 0 } });
		}

		static List<JsonObject> CoopNodes(RxWorldMap_CoopRegion region)
		{
			return new JsonObject(region.nodesJsonData).GetJsonArray("nodes").Cast<JsonObject>().ToList();
		}

		static int NodeIndexOf(RxWorldMap_CoopRegion region, RxGukey nodeID)
		{
			return CoopNodes(region).FindIndex(n => new RxGukey(n.GetString("nodeID")) == nodeID);
		}

		static string NodeKeyOf(RxWorldMap_CoopRegion region, RxGukey nodeID)
		{
			return CoopNodes(region)[NodeIndexOf(region, nodeID)].GetString("nodeKey");
		}
	}
}
