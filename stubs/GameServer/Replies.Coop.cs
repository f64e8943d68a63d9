// The server's answers for the co-op dungeon: the player starts a two-player session (as its
// leader) for a floor of the co-op region; the server plays the other party, a guildmate whose team
// joins the session once the leader has reported a team of its own. Leaving ends the session.
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.multiplayer;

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
			session.teams[0] = team;
			session.reportID = report.reportID;
			if (!session.teams.Any(t => t.ownerGukey == m_player.coopPartner.ownerGukey))
			{
				session.teams.Add(m_player.coopPartner);
			}
			yield return new RxMultiplayer_StateMessage { state = session };
		}

		RxNetMessageBase On(RxMultiplayer_LeaveCurrentMultiplayerSessionRequest request)
		{
			m_player.coopSession = null;
			return new RxMultiplayer_LeaveCurrentMultiplayerSessionResponse { success = true, failReasonStr = "" };
		}
	}
}
