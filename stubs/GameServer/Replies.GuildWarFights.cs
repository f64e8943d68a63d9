// Stand-in of the game's server.
// The server's answers about the guild war's fights: the defenders' teams, the player's defense of
// their guild's nodes, attacking a node (guild war energy) and its result, the banners a taken node
// leaves the player to claim for the guild's score, and the player's defense messages. After each
// change the war's state goes to the client again.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.guild;
using Messages.guildwar;
using Messages.hero;
using Messages.item;
using Messages.mission;
using Messages.pvp;
using Messages.reward;

namespace GameServer
{
	public sealed partial class Replies
	{
		const string GuildWarEnergy = "guild_war_energy";

		/// <summary>The war battles begun and not yet reported, by ticket: the node attacked.</summary>
		readonly Dictionary<RxGukey, RxGuildWar_Node> m_warBattles = new Dictionary<RxGukey, RxGuildWar_Node>();

		/// <summary>The war of the player's guild, or null.</summary>
		RxGuildWar_RefreshStateMessage MyWar()
		{
			RxGuild mine = m_player.Guild();
			RxGuildWar_RefreshStateMessage state;
			return mine != null && m_player.guildWars.TryGetValue(mine.guildID.ToString(), out state) ? state : null;
		}

		static RxGuildWar_Node WarNode(RxGuildWar_RefreshStateMessage state, string nodeID)
		{
			return state == null ? null : state.war.territories.SelectMany(t => t.nodes).FirstOrDefault(n => n.nodeID == nodeID);
		}

		/// <summary>The heroes of a defense (the player's own or the other players' shared heroes); all must be known.</summary>
		RxNetMessageBase On(RxGuildWar_GetTeamRequest request)
		{
			RxGuildWar_GetTeamResponse response = new RxGuildWar_GetTeamResponse { success = true };
			foreach (RxGukey id in request.characterIDs)
			{
				RxItem_HeroItem mine = m_player.Hero(id);
				Messages.friends.RxFriends_FriendInfo other = m_player.players.FirstOrDefault(p => p.platformHero.uniqueID == id);
				if (mine == null && other == null) return Failed<RxGuildWar_GetTeamResponse>("error_no_such_hero");
				response.team.heroRefs.Add(id);
				response.team.heroes.Add(mine != null ? new RxItem_PlatformHeroItem { type = RxItem_InventoryType.Hero, uniqueID = id, quantity = 1, hero = mine } : other.platformHero);
			}
			return response;
		}

		/// <summary>
		/// Defends a node the player's guild holds, undefended or the player's, with the player's heroes and
		/// airship; no heroes take the player's defense off it.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxGuildWar_SetDefenseRequest request)
		{
			RxGuildWar_RefreshStateMessage state = MyWar();
			RxGuildWar_Node node = WarNode(state, request.nodeID);
			RxGuild mine = m_player.Guild();
			string refused = node == null ? "guildwar_error_no_such_node"
				: node.controllingGuildID != mine.guildID ? "guildwar_error_not_your_node"
				: node.controllingPlayerID != default(RxGukey) && node.controllingPlayerID != m_player.Gukey ? "guildwar_error_node_defended"
				: request.characterIDs.Any(id => m_player.Hero(id) == null) ? "error_no_such_hero" : null;
			if (refused != null)
			{
				yield return Failed<RxGuildWar_SetDefenseResponse>(refused);
				yield break;
			}
			bool defending = request.characterIDs.Count > 0;
			node.controllingPlayerID = defending ? m_player.Gukey : default(RxGukey);
			node.controllingTeamIDs = defending ? new List<RxGukey>(request.characterIDs) : new List<RxGukey>();
			node.controllingAirshipID = defending ? request.airshipID : default(RxGukey);
			node.versionNumber++;
			yield return new RxGuildWar_SetDefenseResponse { success = true };
			yield return state;
		}

		/// <summary>
		/// Attacks a node of a territory the player's guild may attack (its home, one it holds or one next to
		/// one it holds; else "guildwar_error_cantattack"), for the node's guild war energy.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxGuildWar_BeginMissionRequest request)
		{
			RxGuildWar_RefreshStateMessage state = MyWar();
			RxGuildWar_Node node = WarNode(state, request.nodeID);
			RxGuild mine = m_player.Guild();
			string xml = node == null ? null : m_tables.XmlText(node.missionXML);
			RxMission_FailReasonCode code = RxMission_FailReasonCode.WorldMapNodeNotFound;
			string refused = node == null ? "guildwar_error_no_such_node"
				: !GuildCanAttack(state, mine.guildID, node.territoryID) ? "guildwar_error_cantattack"
				: node.controllingGuildID == mine.guildID ? "guildwar_error_own_node"
				: request.characterIDs.Count == 0 || request.characterIDs.Any(id => m_player.Hero(id) == null) ? "error_no_such_hero"
				: xml == null ? "error_server" : null;
			if (refused == null && !m_player.AlterCurrency(GuildWarEnergy, -node.energyCost))
			{
				code = RxMission_FailReasonCode.NotEnoughEnergy;
				refused = "error_not_enough_guild_war_energy";
			}
			if (refused != null)
			{
				RxGuildWar_BeginMissionResponse failed = Failed<RxGuildWar_BeginMissionResponse>(refused);
				failed.failReasonCode = code;
				yield return failed;
				yield break;
			}
			RxMission_Ticket ticket = new RxMission_Ticket
			{
				ticket = RxGukey.NewRandom(),
				characterIDs = request.characterIDs,
				airshipID = request.airshipID,
				dateTime = DateTime.UtcNow,
				nodeKey = node.nodeID
			};
			m_warBattles[ticket.ticket] = node;
			node.lastAttackBeginTime = DateTime.UtcNow;
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxGuildWar_BeginMissionResponse
			{
				success = true,
				ticketID = ticket.ticket,
				missionInfo = new RxMission_MissionInfo { ticket = ticket, missionName = node.missionXML, missionXMLString = xml }
			};
		}

		/// <summary>
		/// A war battle's result: the guild scores the progress the game reports (the foes beaten, 4 for a
		/// win); a win takes the node for the player's guild (a territory whose nodes all are the guild's is
		/// the guild's) and leaves the node's banners for the player to claim.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxGuildWar_BattleResultsRequest request)
		{
			RxGuildWar_Node node;
			if (!m_warBattles.TryGetValue(request.ticket, out node))
			{
				yield return new RxMission_MissionResultsResponse { success = false, failReasonStr = "error_invalid_ticket", failReasonCode = RxMission_FailReasonCode.InvalidTicketNumber };
				yield break;
			}
			m_warBattles.Remove(request.ticket);
			RxGuildWar_RefreshStateMessage state = MyWar();
			RxGuild mine = m_player.Guild();
			RxGuildWar_GuildInfo me = state.war.guilds.First(g => g.guildID == mine.guildID);
			me.score += (int)Math.Min(4f, Math.Max(0f, request.progress));
			if (request.result == RxMission_MissionResult.Victory)
			{
				node.controllingGuildID = mine.guildID;
				node.controllingPlayerID = default(RxGukey);
				node.controllingTeamIDs = new List<RxGukey>();
				node.controllingAirshipID = default(RxGukey);
				node.takenTimestamp = DateTime.UtcNow;
				node.versionNumber++;
				RxGuildWar_Node_UnclaimedBanners banners = node.unclaimedBanners.FirstOrDefault(b => b.playerID == m_player.Gukey);
				if (banners == null) node.unclaimedBanners.Add(banners = new RxGuildWar_Node_UnclaimedBanners { playerID = m_player.Gukey });
				banners.banners += node.bannersPerTick;
				RxGuildWar_Territory territory = state.war.territories.First(t => t.territoryID == node.territoryID);
				if (territory.nodes.All(n => n.controllingGuildID == mine.guildID)) territory.controllingGuildID = mine.guildID;
			}
			yield return new RxMission_MissionResultsResponse { success = true, result = request.result, rewards = DataBinder.Fill(new RxReward_RewardDefinition()) };
			yield return state;
		}

		/// <summary>The player's banners left on the territory's nodes go to the guild's score.</summary>
		IEnumerable<RxNetMessageBase> On(RxGuildWar_ClaimPointsRequest request)
		{
			RxGuildWar_RefreshStateMessage state = MyWar();
			RxGuildWar_Territory territory = state == null ? null : state.war.territories.FirstOrDefault(t => t.territoryID == request.territoryID);
			int banners = territory == null ? 0 : territory.nodes.SelectMany(n => n.unclaimedBanners).Where(b => b.playerID == m_player.Gukey).Sum(b => b.banners);
			if (banners == 0)
			{
				yield return Failed<RxGuildWar_ClaimPointsResponse>("guildwar_error_no_points");
				yield break;
			}
			foreach (RxGuildWar_Node node in territory.nodes) node.unclaimedBanners.RemoveAll(b => b.playerID == m_player.Gukey);
			state.war.guilds.First(g => g.guildID == m_player.Guild().guildID).score += banners;
			yield return new RxGuildWar_ClaimPointsResponse { success = true };
			yield return state;
		}

		/// <summary>A defense message read by the player is gone.</summary>
		RxNetMessageBase On(RxGuildWar_ClearDefenseMessageRequest request)
		{
			RxGuildWar_RefreshStateMessage state = MyWar();
			if (state == null || state.events.RemoveAll(e => e.messageID == request.messageID) == 0) return Failed<RxGuildWar_ClearDefenseMessageResponse>("guildwar_error_no_such_message");
			return new RxGuildWar_ClearDefenseMessageResponse { success = true };
		}

		/// <summary>As the game decides it (GuildWarData.guildCanAttackTerritory), from the war map's adjacency.</summary>
		bool GuildCanAttack(RxGuildWar_RefreshStateMessage state, RxGukey guildID, string territoryID)
		{
			RxGuildWar_Territory territory = state.war.territories.FirstOrDefault(t => t.territoryID == territoryID);
			if (territory == null) return false;
			if (territory.homeGuildID == guildID || territory.controllingGuildID == guildID) return true;
			Dictionary<string, string> row = m_tables.Rows("guildwar_territory").FirstOrDefault(r => r["warMapID"] == state.war.warMapID && r["territoryID"] == territoryID);
			return row != null && row["adjacentTerritoryIDs"].Split(',').Any(a => state.war.territories.Any(t => t.territoryID == a.Trim() && t.controllingGuildID == guildID));
		}
	}
}
