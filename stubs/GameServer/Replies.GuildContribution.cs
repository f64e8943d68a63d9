// Stand-in of the game's server.
// The server's answer to a contribution to the player's guild: a "guild_xp_contribution_*" offer is
// paid, its items granted to the player, and its guild currency raises the guild's experience; each
// guild level reached (guild_levels) pays its reward (guild_levels_rewards) and is announced.
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.guild;
using Messages.store;

namespace GameServer
{
	public sealed partial class Replies
	{
		const string ContributionOfferPrefix = "guild_xp_contribution_";
		const string GuildXpCurrency = "guild_currency";

		IEnumerable<RxNetMessageBase> On(RxGuild_DoContributionRequest request)
		{
			RxGuild guild = m_player.Guild();
			RxStore_OfferItem offer = m_player.offers.FirstOrDefault(o => o.offerID == request.contributionOfferID && o.offerID.StartsWith(ContributionOfferPrefix));
			if (guild == null)
			{
				yield return Failed<RxGuild_DoContributionResponse>("notInGuild");
				yield break;
			}
			if (offer == null)
			{
				yield return Failed<RxGuild_DoContributionResponse>("error_no_such_offer");
				yield break;
			}
			if (!m_player.CanAfford(offer.price.currencyPairs))
			{
				yield return Failed<RxGuild_DoContributionResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(offer.price.currencyPairs);
			foreach (Messages.item.RxItem_ItemDefinition item in offer.items.Where(i => !string.IsNullOrEmpty(i.currencyKey)))
			{
				m_player.AlterCurrency(item.currencyKey, item.quantity);
			}

			int before = guild.xp;
			guild.xp += (int)offer.items.Where(i => i.currencyKey == GuildXpCurrency).Sum(i => (long)i.quantity);
			guild.guildXP = guild.xp;
			RxGuild_LevelUpMessage levelUp = null;
			for (int level = GuildLevel(before) + 1; level <= GuildLevel(guild.xp); level++)
			{
				levelUp = levelUp ?? new RxGuild_LevelUpMessage { previousGuildXp = before, newGuildXp = guild.xp };
				Dictionary<string, string> rewards = m_tables.Row("guild_levels_rewards", level.ToString());
				foreach (string pair in (rewards == null ? "" : rewards["rewardItems"]).Split(',').Where(p => p.Trim().Length > 0))
				{
					string[] parts = pair.Trim().Split(' ');
					m_player.AlterCurrency(parts[1], long.Parse(parts[0]));
					levelUp.rewards.currencyAwarded.Add(new RxCurrency_Pair { currencyKey = parts[1], currencyAmount = long.Parse(parts[0]) });
				}
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxGuild_GuildXPUpdateMessage { guildXPTotal = guild.xp };
			if (levelUp != null) yield return levelUp;
			yield return new RxGuild_DoContributionResponse { success = true };
		}

		/// <summary>The guild level of an amount of guild experience: the highest whose xpRequired it reaches.</summary>
		int GuildLevel(int xp)
		{
			return m_tables.Rows("guild_levels").Where(r => GameTables.Number(r, "xpRequired") <= xp).Select(r => (int)GameTables.Number(r, "guildLevel")).DefaultIfEmpty(1).Max();
		}
	}
}
