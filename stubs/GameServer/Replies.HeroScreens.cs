// The server's answers for the hero screens beside the barracks' info and equipment: the players'
// ratings of a hero and the player's own vote, a player's heroes (a visit to their barracks) and the
// rank-up of a hero.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Engine.Network;
using Messages.@base;
using Messages.account;
using Messages.equipment;
using Messages.hero;
using Messages.item;
using Messages.store;

namespace GameServer
{
	public sealed partial class Replies
	{
		// The votes a hero can get (HeroRatingPanel).
		static readonly string[] s_heroRatings = { "global_high_hero_ratings", "global_mid_hero_ratings", "global_low_hero_ratings" };

		RxNetMessageBase On(RxHero_GetPlayerHeroRatingsRequest request)
		{
			return new RxHero_GetPlayerHeroRatingsResponse { success = true, ratedHeroes = m_player.heroRatings.Select(r => r.key).ToList(), heroRatings = m_player.heroRatings.Select(r => r.value).ToList() };
		}

		RxNetMessageBase On(RxHero_GetHeroRatingRequest request)
		{
			if (m_tables.Row("heroes", request.xmlName) == null) return Failed<RxHero_GetHeroRatingResponse>("error_no_such_hero");
			return new RxHero_GetHeroRatingResponse
			{
				success = true,
				rating = new RxHero_HeroRating { highRatingCount = RatingCount(request.xmlName, s_heroRatings[0]), midRatingCount = RatingCount(request.xmlName, s_heroRatings[1]), lowRatingCount = RatingCount(request.xmlName, s_heroRatings[2]) }
			};
		}

		/// <summary>
		/// The player's vote on a hero the player has collected: it replaces the player's earlier vote on it in
		/// the players' votes.
		/// </summary>
		RxNetMessageBase On(RxHero_ReportHeroRatingRequest request)
		{
			if (m_tables.Row("heroes", request.xmlName) == null) return Failed<RxHero_ReportHeroRatingResponse>("error_no_such_hero");
			if (!s_heroRatings.Contains(request.rating)) return Failed<RxHero_ReportHeroRatingResponse>("error_invalid_rating");
			if (m_player.heroes.All(h => h.heroKey != request.xmlName)) return Failed<RxHero_ReportHeroRatingResponse>("error_hero_not_collected");
			RxTextProperty vote = m_player.heroRatings.FirstOrDefault(r => r.key == request.xmlName);
			if (vote == null)
			{
				vote = new RxTextProperty { key = request.xmlName };
				m_player.heroRatings.Add(vote);
			}
			else
			{
				AddRatingCount(request.xmlName, vote.value, -1);
			}
			vote.value = request.rating;
			AddRatingCount(request.xmlName, request.rating, 1);
			return new RxHero_ReportHeroRatingResponse { success = true };
		}

		int RatingCount(string heroKey, string rating)
		{
			RxProperty count = m_player.heroRatingCounts.FirstOrDefault(c => c.key == heroKey + "/" + rating);
			return count == null ? 0 : count.value;
		}

		void AddRatingCount(string heroKey, string rating, int votes)
		{
			RxProperty count = m_player.heroRatingCounts.FirstOrDefault(c => c.key == heroKey + "/" + rating);
			if (count == null)
			{
				count = new RxProperty { key = heroKey + "/" + rating };
				m_player.heroRatingCounts.Add(count);
			}
			count.value += votes;
		}
	
		/// <summary>
		/// A player's heroes, as their barracks show them: the player's own with their equipment, or the hero
		/// another player shares.
		/// </summary>
		RxNetMessageBase On(RxHero_GetHeroListRequest request)
		{
			if (request.playerGukey == m_player.Gukey)
			{
				return new RxHero_GetHeroListResponse { success = true, platformHeroes = m_player.heroes.Select(PlatformHero).ToList() };
			}
			Messages.friends.RxFriends_FriendInfo other = m_player.Player(request.playerGukey.ToString());
			if (other == null) return Failed<RxHero_GetHeroListResponse>("error_no_such_player");
			return new RxHero_GetHeroListResponse { success = true, platformHeroes = new List<RxItem_PlatformHeroItem> { other.platformHero } };
		}

		RxItem_PlatformHeroItem PlatformHero(RxItem_HeroItem hero)
		{
			return new RxItem_PlatformHeroItem
			{
				type = RxItem_InventoryType.Hero,
				uniqueID = hero.uniqueID,
				quantity = 1,
				hero = hero,
				equippedEquipment = hero.equippedSlots.Select(slot => m_player.Equipment(slot.itemID)).Where(e => e != null)
					.Select(e => new RxItem_PlatformEquipmentItem { type = RxItem_InventoryType.Equipment, uniqueID = e.uniqueID, quantity = 1, equipment = e, equippedJewels = e.jewelSlots.Select(j => m_player.Jewel(j.jewelID)).Where(j => j != null).ToList() }).ToList()
			};
		}

		/// <summary>
		/// A rank more for an ascended hero at the top of the top stars, all its abilities at their top and below
		/// the top rank (FusionScreenController's ranking), for rank heroes used up, each priced by the rank-up
		/// offer of the hero's rank (Character.GetRankupOfferID).
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxHero_RankUpRequest request)
		{
			RxItem_HeroItem target = m_player.Hero(request.targetHeroId);
			List<RxItem_HeroItem> materials = request.heroIds.Select(id => m_player.Hero(id)).ToList();
			if (target == null || materials.Count == 0 || materials.Contains(null))
			{
				yield return Failed<RxHero_RankUpResponse>("error_no_such_hero");
				yield break;
			}
			Dictionary<string, string> row = m_tables.Row("heroes", target.heroKey);
			int topStars = m_tables.Rows("hero_stars").Max(r => (int)GameTables.Number(r, "starCount"));
			if (!target.isAscended || target.stars < topStars || Level(target) < MaxLevel(target.stars) || target.rank >= (int)m_tables.Definition("max_hero_rank", 0) || !MaxSkilled(target, row))
			{
				yield return Failed<RxHero_RankUpResponse>("error_cannot_rank_up");
				yield break;
			}
			if (materials.Distinct().Count() != materials.Count || materials.Any(m => m == target || m.isLocked || !Flag(m_tables.Row("heroes", m.heroKey) ?? new Dictionary<string, string>(), "rankHero")))
			{
				yield return Failed<RxHero_RankUpResponse>("error_invalid_material");
				yield break;
			}
			RxStore_OfferItem offer = m_player.offers.FirstOrDefault(o => o.offerID == "rankup_target_" + target.rank.ToString(CultureInfo.InvariantCulture));
			if (offer == null)
			{
				yield return Failed<RxHero_RankUpResponse>("error_offer_not_available");
				yield break;
			}
			List<Messages.currency.RxCurrency_Pair> price = offer.price.currencyPairs.Select(p => new Messages.currency.RxCurrency_Pair { currencyKey = p.currencyKey, currencyAmount = p.currencyAmount * materials.Count }).ToList();
			if (!m_player.CanAfford(price))
			{
				yield return Failed<RxHero_RankUpResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(price);

			target.rank++;
			foreach (RxItem_HeroItem material in materials)
			{
				m_player.heroes.Remove(material);
				foreach (RxTeam_TeamData team in m_player.teams) team.heroes.Remove(material.uniqueID);
				yield return new RxHero_RemovedMessage { uniqueID = material.uniqueID };
			}
			yield return new RxHero_UpdateMessage { hero = target };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxHero_RankUpResponse { success = true };
		}

		/// <summary>Whether each ability has its upgrades' top (the hero table's, "A" columns for an ascended hero; Character.isMaxSkilled).</summary>
		static bool MaxSkilled(RxItem_HeroItem hero, Dictionary<string, string> heroRow)
		{
			for (int i = 0; i < hero.abilityUpgradeCount.Count; i++)
			{
				if (heroRow != null && GameTables.Number(heroRow, "ability" + (i + 1) + "upgrades" + (hero.isAscended ? "A" : "")) > hero.abilityUpgradeCount[i]) return false;
			}
			return true;
		}
	}
}
