// Stand-in of the game's server.
// The server's answers about guilds: the guilds it knows (PlayerState.guilds), the player's membership
// in one of them, which joining, founding, leaving and disbanding change.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.guild;
using Messages.store;

namespace GameServer
{
	public sealed partial class Replies
	{
		RxNetMessageBase On(RxGuild_GetMyGuildInfoRequest request)
		{
			// A player in no guild gets a guild with the default id.
			RxGuild guild = m_player.Guild();
			return new RxGuild_GetMyGuildInfoResponse { success = true, guild = guild ?? DataBinder.Fill(new RxGuild()), isLevelChanged = false };
		}

		/// <summary>The open guilds with room for the player.</summary>
		RxNetMessageBase On(RxGuild_SuggestGuildRequest request)
		{
			return new RxGuild_SuggestGuildResponse { success = true, guilds = m_player.guilds.Where(g => g.open && g.members.Count < g.maxMembers).ToList() };
		}

		/// <summary>The guilds whose name holds the searched name (any case).</summary>
		RxNetMessageBase On(RxGuild_FindGuildRequest request)
		{
			return new RxGuild_FindGuildResponse { success = true, guilds = m_player.guilds.Where(g => g.name.IndexOf(request.name ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToList() };
		}

		RxNetMessageBase On(RxGuild_GetGuildInfoRequest request)
		{
			return new RxGuild_GetGuildInfoResponse { success = true, guilds = m_player.guilds.Where(g => request.guildGukeys.Contains(g.guildID.ToString())).ToList() };
		}

		RxNetMessageBase On(RxGuild_GetGuildSummaryRequest request)
		{
			return new RxGuild_GetGuildSummaryResponse
			{
				success = true,
				guilds = m_player.guilds.Where(g => request.guildGukeys.Contains(g.guildID.ToString()))
					.Select(g => new RxGuild_Summary { guildID = g.guildID, name = g.name, emblemID = g.emblemID, xp = g.xp, memberCount = g.members.Count }).ToList()
			};
		}

		/// <summary>The pending requests to join the player's guild.</summary>
		RxNetMessageBase On(RxGuild_GetGuildRequestsRequest request)
		{
			RxGuild guild = m_player.Guild();
			string guildID = guild == null ? null : guild.guildID.ToString();
			return new RxGuild_GetGuildRequestsResponse { success = true, requests = m_player.guildRequests.Where(r => r.guildID == guildID).ToList() };
		}

		/// <summary>Joins an open guild with room, as a member, unless the player is in a guild.</summary>
		RxNetMessageBase On(RxGuild_AutoJoinGuildRequest request)
		{
			RxGuild guild = m_player.guilds.FirstOrDefault(g => g.guildID.ToString() == request.guildID);
			if (m_player.Guild() != null) return Failed<RxGuild_AutoJoinGuildResponse>("alreadyInGuild");
			if (guild == null || !guild.open) return Failed<RxGuild_AutoJoinGuildResponse>("guildClosed");
			if (guild.members.Count >= guild.maxMembers) return Failed<RxGuild_AutoJoinGuildResponse>("guildFull");
			AddMember(guild, RxGuild_Grade.member);
			return new RxGuild_AutoJoinGuildResponse { success = true };
		}

		/// <summary>
		/// Founds a guild with the player as its owner, for the price of the "guild_create" offer; a
		/// name in use fails ("nameUnavailable"), as does a player in a guild or short of the price.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxGuild_CreateGuildRequest request)
		{
			RxStore_OfferItem offer = m_player.offers.FirstOrDefault(o => o.offerID == "guild_create");
			if (m_player.Guild() != null || offer == null)
			{
				yield return Failed<RxGuild_CreateGuildResponse>("error_not_available");
				yield break;
			}
			if (string.IsNullOrEmpty(request.name) || m_player.guilds.Any(g => string.Equals(g.name, request.name, StringComparison.OrdinalIgnoreCase)))
			{
				yield return Failed<RxGuild_CreateGuildResponse>("nameUnavailable");
				yield break;
			}
			if (!m_player.CanAfford(offer.price.currencyPairs))
			{
				yield return Failed<RxGuild_CreateGuildResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(offer.price.currencyPairs);
			RxGuild guild = DataBinder.Fill(new RxGuild
			{
				guildID = RxGukey.NewRandom(),
				name = request.name,
				emblemID = request.emblemID ?? "",
				motto = request.motto ?? "",
				announcement = request.announcement ?? "",
				open = true,
				maxMembers = m_player.guildMaxMembers,
				queuedGuildWarScheduleID = ""
			});
			m_player.guilds.Add(guild);
			AddMember(guild, RxGuild_Grade.owner);
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxGuild_CreateGuildResponse { success = true };
		}

		/// <summary>
		/// Takes the named players out of the player's guild: the player may name only themselves (leaving),
		/// an owner or officer anyone below them. The owner cannot leave; the owner disbands.
		/// </summary>
		RxNetMessageBase On(RxGuild_RemoveGuildMembersRequest request)
		{
			RxGuild guild = m_player.Guild();
			if (guild == null) return Failed<RxGuild_RemoveGuildMembersResponse>("notInGuild");
			RxGuildMembership me = guild.members.First(m => m.playerID == m_player.playerGukey);
			RxGuild_Grade myGrade = GeneralUtils.convertToEnum<RxGuild_Grade>(me.grade);
			List<string> removed = new List<string>();
			foreach (string id in request.playerIDs)
			{
				RxGuildMembership member = guild.members.FirstOrDefault(m => m.playerID == id);
				if (member == null) continue;
				bool leaving = id == m_player.playerGukey && myGrade != RxGuild_Grade.owner;
				bool removing = myGrade >= RxGuild_Grade.officer && GeneralUtils.convertToEnum<RxGuild_Grade>(member.grade) < myGrade;
				if (!leaving && !removing) continue;
				guild.members.Remove(member);
				removed.Add(id);
			}
			if (removed.Count == 0) return Failed<RxGuild_RemoveGuildMembersResponse>("notAllowed");
			guild.memberCount = guild.members.Count;
			return new RxGuild_RemoveGuildMembersResponse { success = true, playerIDsRemoved = removed };
		}

		/// <summary>The owner ends the guild; its members are in no guild then.</summary>
		RxNetMessageBase On(RxGuild_DisbandGuildRequest request)
		{
			RxGuild guild = m_player.Guild();
			if (guild == null || guild.members.First(m => m.playerID == m_player.playerGukey).grade != RxGuild_Grade.owner.convertToString()) return Failed<RxGuild_DisbandGuildResponse>("notOwner");
			m_player.guilds.Remove(guild);
			return new RxGuild_DisbandGuildResponse { success = true };
		}

		void AddMember(RxGuild guild, RxGuild_Grade grade)
		{
			guild.members.Add(new RxGuildMembership { guildID = guild.guildID.ToString(), playerID = m_player.playerGukey, grade = grade.convertToString() });
			guild.memberCount = guild.members.Count;
		}
	}
}
