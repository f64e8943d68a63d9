// Stand-in of the game's server.
// The server's answers for the hero screens beside the barracks' info and equipment: the players'
// ratings of a hero and the player's own vote, a player's heroes (a visit to their barracks), the
// rank-up of a hero, its ascension (its awakening, then each stat's), the reserve barracks and the
// crafting of a hero by its recipe.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Engine.Network;
using Messages.@base;
using Messages.account;
using Messages.equipment;
using Messages.hero;
using Messages.inventory;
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
			foreach (RxNetMessageBase removed in UseUpHeroes(materials)) yield return removed;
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
	
		/// <summary>
		/// With no stat, the awakening of a hero that has an ascended form, for the first row of its ascension
		/// cost table (AscensionPanel); with a stat, a level more of that stat's ascension for an ascended hero,
		/// below the stat's top in the ascension data and the player's ascension level perk, for the row of the
		/// level it reaches (ScrollViewCellStatAscension).
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxHero_AscendStatRequest request)
		{
			RxItem_HeroItem hero = m_player.Hero(request.heroId);
			Dictionary<string, string> row = hero == null ? null : m_tables.Row("heroes", hero.heroKey);
			if (hero == null || row == null)
			{
				yield return Failed<RxHero_AscendStatResponse>("error_no_such_hero");
				yield break;
			}
			string stat = string.IsNullOrEmpty(request.stat) ? null : request.stat;
			int level = 0;
			RxFloatProperty count = null;
			if (stat == null)
			{
				if (hero.isAscended || string.IsNullOrEmpty(row["ascendedXmlName"]))
				{
					yield return Failed<RxHero_AscendStatResponse>("error_cannot_ascend");
					yield break;
				}
			}
			else
			{
				Dictionary<string, string> data = m_tables.Rows("hero_ascension_data").FirstOrDefault(r => r["statType"] == stat);
				count = hero.statAscensionCount.FirstOrDefault(c => c.key == stat);
				level = count == null ? 0 : (int)count.value;
				if (!hero.isAscended || data == null)
				{
					yield return Failed<RxHero_AscendStatResponse>("error_cannot_ascend");
					yield break;
				}
				if (level >= GameTables.Number(data, "maxLevel") || level >= PerkData(RxAccount_PerkType.MaxAscensionLevel))
				{
					yield return Failed<RxHero_AscendStatResponse>("error_max_level");
					yield break;
				}
				level++;
			}
			List<Dictionary<string, string>> costs = m_tables.Group("hero_ascension_costs", row["ascensionCostTable"]);
			if (level >= costs.Count)
			{
				yield return Failed<RxHero_AscendStatResponse>("error_max_level");
				yield break;
			}
			List<Messages.currency.RxCurrency_Pair> price = costs[level]["cost"].Split(',').Select(p => p.Trim().Split(' '))
				.Select(p => new Messages.currency.RxCurrency_Pair { currencyAmount = long.Parse(p[0], CultureInfo.InvariantCulture), currencyKey = p[1] }).ToList();
			if (!m_player.CanAfford(price))
			{
				yield return Failed<RxHero_AscendStatResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(price);

			if (stat == null)
			{
				hero.isAscended = true;
			}
			else
			{
				if (count == null)
				{
					count = new RxFloatProperty { key = stat };
					hero.statAscensionCount.Add(count);
				}
				count.value = level;
			}
			yield return new RxHero_UpdateMessage { hero = hero };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxHero_AscendStatResponse { success = true, hero = hero };
		}

		/// <summary>The sum of the player's perk's mods (PerkManager.getPerkData), none expiring here.</summary>
		float PerkData(RxAccount_PerkType type)
		{
			RxAccount_Perk perk = m_player.perks.FirstOrDefault(p => p.perkType == type);
			return perk == null ? 0 : perk.mods.Sum(m => m.data);
		}
	
		/// <summary>
		/// The heroes the player keeps in the reserve, with the items they wear, which the login leaves out (the
		/// reserve barracks, and the profile's export of the barracks).
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxHero_LoadReserveBarracksRequest request)
		{
			List<RxItem_HeroItem> reserve = m_player.heroes.Where(h => !h.isActive).ToList();
			List<RxItem_EquipmentItem> equipment = reserve.SelectMany(h => h.equippedSlots).Select(slot => m_player.Equipment(slot.itemID)).Where(e => e != null).ToList();
			yield return new RxHero_BatchUpdateMessage { heros = reserve };
			yield return new RxEquipment_BatchUpdateMessage { updatedEquipmentBatch = equipment };
			yield return new RxEquipment_BatchJewelUpdateMessage { updatedJewelBatch = equipment.SelectMany(e => e.jewelSlots).Select(j => m_player.Jewel(j.jewelID)).Where(j => j != null).ToList() };
			yield return new RxHero_LoadReserveBarracksResponse { success = true };
		}
	
		/// <summary>
		/// A hero made by its recipe (the game data's hero crafting table): the player's heroes given, one a
		/// needed hero in the recipe's order, each of that hero at least of the needed stars and level (its
		/// ascension too where needed; Character.meetsOrExceedsTemplate) and not locked, are used up with the
		/// recipe's gold, for the recipe's hero.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxInventory_CraftHeroRequest request)
		{
			Dictionary<string, string> recipe = m_tables.Row("hero_crafting", request.recipeID ?? "");
			if (recipe == null)
			{
				yield return Failed<RxInventory_CraftHeroResponse>("error_no_such_recipe");
				yield break;
			}
			List<string[]> needed = Enumerable.Range(1, 4).Select(i => recipe["hero" + i]).Where(h => h.Length > 0).Select(h => h.Split(' ')).ToList();
			List<RxItem_HeroItem> heroes = request.heroIDs.Select(id => m_player.Hero(id)).ToList();
			if (heroes.Count != needed.Count || heroes.Contains(null) || heroes.Distinct().Count() != heroes.Count
				|| heroes.Where((h, i) => !h.isActive || h.isLocked || !MeetsTemplate(h, needed[i])).Any())
			{
				yield return Failed<RxInventory_CraftHeroResponse>("error_missing_recipe_heroes");
				yield break;
			}
			List<Messages.currency.RxCurrency_Pair> price = new List<Messages.currency.RxCurrency_Pair> { new Messages.currency.RxCurrency_Pair { currencyKey = "soft_currency", currencyAmount = GameTables.Number(recipe, "cost") } };
			if (!m_player.CanAfford(price))
			{
				yield return Failed<RxInventory_CraftHeroResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(price);

			foreach (RxNetMessageBase removed in UseUpHeroes(heroes)) yield return removed;
			// The recipe's hero as its string says: key, stars, level, ascended (Character.factoryFromHeroString).
			string[] output = recipe["output_hero"].Split(' ');
			int stars = int.Parse(output[1], CultureInfo.InvariantCulture);
			RxItem_HeroItem made = DataBinder.Fill(new RxItem_HeroItem
			{
				type = RxItem_InventoryType.Hero,
				uniqueID = RxGukey.NewRandom(),
				quantity = 1,
				heroKey = output[0],
				stars = stars,
				xp = XpRequired(int.Parse(output[2], CultureInfo.InvariantCulture), stars),
				isAscended = output[3] == "true",
				rank = output.Length >= 5 ? int.Parse(output[4], CultureInfo.InvariantCulture) : 1,
				isActive = true
			});
			m_player.heroes.Add(made);
			yield return new RxItem_AddMessage { itemJson = HeroJson(made) };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxInventory_CraftHeroResponse { success = true };
		}

		/// <summary>Whether a hero is at least the hero a recipe's string names (Character.meetsOrExceedsTemplate).</summary>
		bool MeetsTemplate(RxItem_HeroItem hero, string[] template)
		{
			int stars = int.Parse(template[1], CultureInfo.InvariantCulture);
			if (hero.heroKey != template[0] || hero.stars < stars) return false;
			if (hero.stars == stars && Level(hero) < int.Parse(template[2], CultureInfo.InvariantCulture)) return false;
			return template[3] != "true" || hero.isAscended;
		}
	}
}
