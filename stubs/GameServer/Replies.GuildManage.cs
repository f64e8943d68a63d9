// Stand-in of the game's server.
// The server's answers to a guild's leaders about their guild: its name (for the "guild_change_name"
// offer's price), motto, announcement, emblem and openness.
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
		RxNetMessageBase On(RxGuild_SetNameRequest request)
		{
			RxGuild guild = m_player.Guild();
			if (MyGrade(guild) != (int)RxGuild_Grade.owner) return Failed<RxGuild_SetNameResponse>("notAllowed");
			if (!NameAvailable(guild, request.name)) return Failed<RxGuild_SetNameResponse>("nameUnavailable");
			guild.name = request.name;
			return new RxGuild_SetNameResponse { success = true };
		}

		RxNetMessageBase On(RxGuild_SetMottoRequest request)
		{
			RxGuild guild = m_player.Guild();
			if (MyGrade(guild) < (int)RxGuild_Grade.officer) return Failed<RxGuild_SetMottoResponse>("notAllowed");
			guild.motto = request.motto ?? "";
			return new RxGuild_SetMottoResponse { success = true };
		}

		RxNetMessageBase On(RxGuild_SetAnnouncementRequest request)
		{
			RxGuild guild = m_player.Guild();
			if (MyGrade(guild) < (int)RxGuild_Grade.officer) return Failed<RxGuild_SetAnnouncementResponse>("notAllowed");
			guild.announcement = request.announcement ?? "";
			return new RxGuild_SetAnnouncementResponse { success = true };
		}

		/// <summary>The owner's choice among the game data's guild emblems.</summary>
		RxNetMessageBase On(RxGuild_SetEmblemRequest request)
		{
			RxGuild guild = m_player.Guild();
			if (MyGrade(guild) != (int)RxGuild_Grade.owner) return Failed<RxGuild_SetEmblemResponse>("notAllowed");
			if (!m_tables.Rows("emblems").Any(r => r["emblemID"] == request.emblemID && r["type"] == "guild")) return Failed<RxGuild_SetEmblemResponse>("error_no_such_emblem");
			guild.emblemID = request.emblemID;
			return new RxGuild_SetEmblemResponse { success = true };
		}

		/// <summary>
		/// The manage dialog's save: motto, announcement and openness from an owner or officer; a name,
		/// sent only when the owner changed it, must be free and not empty ("nameUnavailable") and costs
		/// the "guild_change_name" offer's price. The members screen's save sends a new owner (a member),
		/// from the owner only.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxGuild_UpdateGuildRequest request)
		{
			RxGuild guild = m_player.Guild();
			int grade = MyGrade(guild);
			if (grade < (int)RxGuild_Grade.officer || (request.name != null && grade != (int)RxGuild_Grade.owner))
			{
				yield return Failed<RxGuild_UpdateGuildResponse>("notAllowed");
				yield break;
			}
			RxGuildMembership newOwner = string.IsNullOrEmpty(request.owner) ? null : guild.members.FirstOrDefault(m => m.playerID == request.owner && m.playerID != m_player.playerGukey);
			if (!string.IsNullOrEmpty(request.owner) && (grade != (int)RxGuild_Grade.owner || newOwner == null))
			{
				yield return Failed<RxGuild_UpdateGuildResponse>("notAllowed");
				yield break;
			}
			RxStore_OfferItem rename = null;
			if (request.name != null && request.name != guild.name)
			{
				if (!NameAvailable(guild, request.name))
				{
					yield return Failed<RxGuild_UpdateGuildResponse>("nameUnavailable");
					yield break;
				}
				rename = m_player.offers.FirstOrDefault(o => o.offerID == "guild_change_name");
				if (rename != null && !m_player.CanAfford(rename.price.currencyPairs))
				{
					yield return Failed<RxGuild_UpdateGuildResponse>("error_not_enough_currency");
					yield break;
				}
				guild.name = request.name;
			}
			guild.motto = request.motto ?? "";
			guild.announcement = request.announcement ?? "";
			guild.open = request.open;
			if (newOwner != null)
			{
				// The owner hands the guild over and stays as an officer.
				newOwner.grade = RxGuild_Grade.owner.convertToString();
				guild.members.First(m => m.playerID == m_player.playerGukey).grade = RxGuild_Grade.officer.convertToString();
			}
			if (rename != null)
			{
				m_player.Pay(rename.price.currencyPairs);
				yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			}
			yield return new RxGuild_UpdateGuildResponse { success = true };
		}

		/// <summary>The player's grade in the guild (as a number); -1 when not in it.</summary>
		int MyGrade(RxGuild guild)
		{
			RxGuildMembership me = guild == null ? null : guild.members.FirstOrDefault(m => m.playerID == m_player.playerGukey);
			return me == null ? -1 : (int)GeneralUtils.convertToEnum<RxGuild_Grade>(me.grade);
		}

		bool NameAvailable(RxGuild guild, string name)
		{
			return !string.IsNullOrEmpty(name) && !m_player.guilds.Any(g => g != guild && string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase));
		}
	}
}
