// Stand-in of the game's server.
// The server's answers about a guild's members: asking to join a closed guild (a pending request the
// guild's leaders see), the leaders accepting or declining the requests, and promoting or demoting
// the members below them.
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.guild;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>
		/// Asks to join a closed guild: a pending request, once; a player in a guild ("alreadyInGuild"),
		/// an open guild's ("guildOpen": it is joined at once) or a full guild's ("guildFull") is refused.
		/// </summary>
		RxNetMessageBase On(RxGuild_JoinGuildRequest request)
		{
			RxGuild guild = m_player.guilds.FirstOrDefault(g => g.guildID.ToString() == request.guildID);
			if (guild == null) return Failed<RxGuild_JoinGuildResponse>("noSuchGuild");
			if (m_player.Guild() != null) return Failed<RxGuild_JoinGuildResponse>("alreadyInGuild");
			if (guild.open) return Failed<RxGuild_JoinGuildResponse>("guildOpen");
			if (guild.members.Count >= guild.maxMembers) return Failed<RxGuild_JoinGuildResponse>("guildFull");
			if (m_player.guildRequests.Any(r => r.guildID == request.guildID && r.playerID == m_player.playerGukey)) return Failed<RxGuild_JoinGuildResponse>("alreadyRequested");
			m_player.guildRequests.Add(new RxGuildRequest { guildID = request.guildID, playerID = m_player.playerGukey, status = "pending" });
			return new RxGuild_JoinGuildResponse { success = true };
		}

		/// <summary>
		/// An owner or officer accepts (the requester, in no guild, becomes a member while there is room)
		/// or declines the named players' requests to join the player's guild; either way the requests end.
		/// </summary>
		RxNetMessageBase On(RxGuild_ManageGuildRequestsRequest request)
		{
			RxGuild guild = m_player.Guild();
			if (MyGrade(guild) < (int)RxGuild_Grade.officer) return Failed<RxGuild_ManageGuildRequestsResponse>("notAllowed");
			string guildID = guild.guildID.ToString();
			List<string> affected = new List<string>();
			foreach (string playerID in request.playerIDs)
			{
				RxGuildRequest pending = m_player.guildRequests.FirstOrDefault(r => r.guildID == guildID && r.playerID == playerID);
				if (pending == null) continue;
				if (request.accept)
				{
					if (guild.members.Count >= guild.maxMembers || m_player.guilds.Any(g => g.members.Any(m => m.playerID == playerID))) continue;
					guild.members.Add(new RxGuildMembership { guildID = guildID, playerID = playerID, grade = RxGuild_Grade.member.convertToString() });
					guild.memberCount = guild.members.Count;
					m_player.guildRequests.RemoveAll(r => r.playerID == playerID);
				}
				else
				{
					m_player.guildRequests.Remove(pending);
				}
				affected.Add(playerID);
			}
			if (affected.Count == 0) return Failed<RxGuild_ManageGuildRequestsResponse>("notAllowed");
			return new RxGuild_ManageGuildRequestsResponse { success = true, playerIDsAffected = affected };
		}

		/// <summary>
		/// Grade changes of the player's guild's members: an owner makes members officers and officers
		/// members, an officer only pledges members; the changes allowed are made and answered.
		/// </summary>
		RxNetMessageBase On(RxGuild_ManageGuildMembersGradeRequest request)
		{
			RxGuild guild = m_player.Guild();
			int myGrade = MyGrade(guild);
			if (myGrade < (int)RxGuild_Grade.officer) return Failed<RxGuild_ManageGuildMembersGradeResponse>("notAllowed");
			List<RxGuildGradeChange> allowed = new List<RxGuildGradeChange>();
			foreach (RxGuildGradeChange change in request.changes)
			{
				RxGuildMembership member = guild.members.FirstOrDefault(m => m.playerID == change.playerID);
				RxGuild_Grade wanted;
				if (member == null || !System.Enum.TryParse(change.grade, out wanted)) continue;
				int grade = (int)GeneralUtils.convertToEnum<RxGuild_Grade>(member.grade);
				if (grade >= myGrade || (int)wanted >= myGrade) continue;
				member.grade = wanted.convertToString();
				allowed.Add(new RxGuildGradeChange { playerID = member.playerID, grade = member.grade });
			}
			return new RxGuild_ManageGuildMembersGradeResponse { success = true, changesAllowed = allowed };
		}
	}
}
