// Stand-in of the game's server.
// What the player's guildmates do on the server without the player's game asking: a guildmate opens a
// co-op session, which the player's game may then find among the open rooms and join.
using System.Linq;
using Engine.Network;
using Messages.multiplayer;
using Messages.region;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Server
	{
		/// <summary>
		/// A member of the player's guild opens a co-op session on a floor (1 the first) of the co-op region,
		/// with the hero that player shares as their team, as the game's own co-op start makes one (its mission,
		/// its region and node keys and a chat room key); null when the player is not in that player's guild.
		/// </summary>
		public RxMultiplayer_State OpenGuildmateCoopSession(string leaderID, int floor)
		{
			lock (Player)
			{
				Messages.guild.RxGuild guild = Player.Guild();
				Messages.friends.RxFriends_FriendInfo leader = Player.Player(leaderID);
				RxWorldMap_CoopRegion region = Player.worldMap.coopRegions.FirstOrDefault();
				if (guild == null || leader == null || region == null || !guild.members.Any(m => m.playerID == leaderID)) return null;
				JsonObject node = (JsonObject)new JsonObject(region.nodesJsonData).GetJsonArray("nodes")[floor - 1];
				JsonObject metaData = new JsonObject();
				metaData.PutString("regionKey", region.regionKey);
				metaData.PutString("nodeKey", node.GetString("nodeKey"));
				metaData.PutString("chatRoomKey", RxGukey.NewRandom().ToString());
				RxMultiplayer_State session = new RxMultiplayer_State
				{
					leaderGukey = new RxGukey(leaderID),
					missionXML = node.GetString("missionFileName"),
					metaData = metaData.ToString(),
					gameStartTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)
				};
				session.teams.Add(DataBinder.Fill(new RxMultiplayer_Team { ownerGukey = new RxGukey(leaderID), heroes = new System.Collections.Generic.List<Messages.hero.RxItem_PlatformHeroItem> { leader.platformHero }, indices = new System.Collections.Generic.List<int> { 0 } }));
				DataBinder.Fill(session);
				Player.openCoopSessions.RemoveAll(s => s.leaderGukey == session.leaderGukey);
				Player.openCoopSessions.Add(session);
				Debug.Log("GameServer: " + leader.accountSummary.accountName + " opened a co-op session on floor " + floor);
				return session;
			}
		}
	}
}
