// Stand-in of the game's server.
// The server's answers about the guild war: the war the player's guild is in, against the other guilds
// the server knows, on the first war map of the game data (guildwar_territory).
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.guild;
using Messages.guildwar;

namespace GameServer
{
	public sealed partial class Replies
	{
		const string HomeTerritoryPrefix = "home_";
		const int NodesPerTerritory = 3;
		const string NodeMission = "guildwar_node";

		/// <summary>
		/// The war of the player's guild (slot 1) and up to two other guilds, running since an hour ago
		/// for a day. Each guild holds the home territory of its slot (home_1, home_2, ...) and its
		/// nodes; the other territories and their nodes are neutral. A player in no guild has no war.
		/// </summary>
		RxNetMessageBase On(RxGuildWar_GetStateRequest request)
		{
			RxGuild mine = m_player.Guild();
			if (mine == null) return Failed<RxGuildWar_RefreshStateMessage>("guildwar_no_guild");
			RxGuildWar_RefreshStateMessage state;
			if (!m_player.guildWars.TryGetValue(mine.guildID.ToString(), out state))
			{
				state = NewWar(mine);
				m_player.guildWars[mine.guildID.ToString()] = state;
			}
			return state;
		}

		/// <summary>
		/// A new war of the guild: the other guilds' home nodes are defended by their owners (the first
		/// node, with the owner's shared hero).
		/// </summary>
		RxGuildWar_RefreshStateMessage NewWar(RxGuild mine)
		{

			List<RxGuild> guilds = new List<RxGuild> { mine };
			guilds.AddRange(m_player.guilds.Where(g => g != mine).Take(2));
			List<Dictionary<string, string>> map = m_tables.Rows("guildwar_territory");
			string warMapID = map.Count > 0 ? map[0]["warMapID"] : "";

			RxGuildWar_War war = new RxGuildWar_War
			{
				activityID = new RxGukey("d3000000000000000000000000000001"),
				scheduleID = "",
				warMapID = warMapID,
				lastTickTime = DateTime.UtcNow,
				warTierID = "",
				guilds = guilds.Select(g => new RxGuildWar_GuildInfo { guildID = g.guildID, score = 0 }).ToList(),
				players = new List<RxGuildWar_PlayerInfo> { new RxGuildWar_PlayerInfo { playerID = m_player.Gukey, freeArtifactPoints = 0 } }
			};
			foreach (Dictionary<string, string> row in map.Where(r => r["warMapID"] == warMapID))
			{
				string territoryID = row["territoryID"];
				int slot;
				RxGukey home = territoryID.StartsWith(HomeTerritoryPrefix) && int.TryParse(territoryID.Substring(HomeTerritoryPrefix.Length), out slot) && slot <= guilds.Count
					? guilds[slot - 1].guildID
					: default(RxGukey);
				RxGuildWar_Territory territory = new RxGuildWar_Territory { territoryID = territoryID, nodeTypeID = "", lastTickTime = DateTime.UtcNow, controllingGuildID = home, homeGuildID = home };
				for (int i = 1; i <= NodesPerTerritory; i++)
				{
					RxGuildWar_Node node;
					territory.nodes.Add(node = new RxGuildWar_Node
					{
						territoryID = territoryID,
						nodeID = territoryID + "_node" + i,
						missionXML = NodeMission,
						nodeLevel = 1,
						takenTimestamp = DateTime.UtcNow.AddHours(-1),
						lastAttackBeginTime = DateTime.UtcNow.AddHours(-1),
						homeGuildID = home,
						controllingGuildID = home,
						bannersPerTick = 1,
						energyCost = 1,
						health = 1f
					});
					RxGuildMembership owner = home == default(RxGukey) || home == mine.guildID || i > 1 ? null : guilds.First(g => g.guildID == home).members.FirstOrDefault(m => m.grade == RxGuild_Grade.owner.convertToString());
					Messages.friends.RxFriends_FriendInfo defender = owner == null ? null : m_player.Player(owner.playerID);
					if (defender != null)
					{
						node.controllingPlayerID = new RxGukey(owner.playerID);
						node.controllingTeamIDs.Add(defender.platformHero.uniqueID);
					}
				}
				war.territories.Add(territory);
			}

			DateTime start = DateTime.UtcNow.AddHours(-1);
			return new RxGuildWar_RefreshStateMessage
			{
				success = true,
				war = war,
				startTime = start,
				endTime = start.AddDays(1),
				prepTimeInMins = 30,
				postTimeInMins = 60,
				doubleBannerTimeInMins = 120
			};
		}
	}
}
