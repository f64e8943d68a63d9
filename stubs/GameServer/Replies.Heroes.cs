// Stand-in of the game's server.
// The server's answers for the heroes and their gear: fusion (materials used up, the target gains
// their experience), evolution (a star more) and the sale of items, from the game's tables as the
// client reckons them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.equipment;
using Messages.hero;
using Messages.item;
using Messages.store;

namespace GameServer
{
	public sealed partial class Replies
	{
		IEnumerable<RxNetMessageBase> On(RxHero_FusionRequest request)
		{
			RxItem_HeroItem target = m_player.Hero(request.targetHeroId);
			List<RxItem_HeroItem> materials = request.heroIds.Select(id => m_player.Hero(id)).ToList();
			if (target == null || materials.Count == 0 || materials.Contains(null))
			{
				yield return Failed<RxHero_FusionResponse>("error_no_such_hero");
				yield break;
			}
			if (materials.Any(m => m == target || m.isLocked) || materials.Distinct().Count() != materials.Count)
			{
				yield return Failed<RxHero_FusionResponse>("error_invalid_material");
				yield break;
			}
			// Each material is priced by the fuse offer for the target's and its stars (Character.GetFuseOfferID).
			List<RxStore_OfferItem> offers = materials.Select(m => m_player.offers.FirstOrDefault(o => o.offerID == "fuse_target_" + target.stars + "star_material_" + m.stars + "star")).ToList();
			if (offers.Contains(null))
			{
				yield return Failed<RxHero_FusionResponse>("error_offer_not_available");
				yield break;
			}
			List<Messages.currency.RxCurrency_Pair> price = offers.SelectMany(o => o.price.currencyPairs).ToList();
			if (!m_player.CanAfford(price.GroupBy(p => p.currencyKey).Select(g => new Messages.currency.RxCurrency_Pair { currencyKey = g.Key, currencyAmount = g.Sum(p => p.currencyAmount) })))
			{
				yield return Failed<RxHero_FusionResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(price);

			// The target gains the materials' experience, up to its stars' top level; a material of its
			// archetype, or a skill hero, also upgrades one of its abilities that is not at its top.
			long xp = materials.Sum(m => SacrificeXp(m, target));
			target.xp = Math.Min(target.xp + xp, XpRequired(MaxLevel(target.stars), target.stars));
			Dictionary<string, string> targetRow = m_tables.Row("heroes", target.heroKey);
			foreach (RxItem_HeroItem material in materials)
			{
				Dictionary<string, string> row = m_tables.Row("heroes", material.heroKey);
				if (targetRow != null && row != null && (row["archetype"] == targetRow["archetype"] || Flag(row, "skillHero")))
				{
					UpgradeAbility(target, targetRow);
				}
			}

			foreach (RxNetMessageBase removed in UseUpHeroes(materials)) yield return removed;
			yield return new RxHero_UpdateMessage { hero = target };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxHero_FusionResponse { success = true, bonusXPMultiplier = 0f };
		}

		IEnumerable<RxNetMessageBase> On(RxHero_EvolveRequest request)
		{
			RxItem_HeroItem target = m_player.Hero(request.targetHeroId);
			List<RxItem_HeroItem> materials = request.heroIds.Select(id => m_player.Hero(id)).ToList();
			if (target == null || materials.Contains(null))
			{
				yield return Failed<RxHero_EvolveResponse>("error_no_such_hero");
				yield break;
			}
			// A hero at its stars' top level evolves with as many heroes of its stars as it has stars
			// (FusionScreenController.SendEvolveRequest), none an experience, skill or rank hero.
			Dictionary<string, string> stars = m_tables.Row("hero_stars", target.stars.ToString(CultureInfo.InvariantCulture));
			Dictionary<string, string> next = m_tables.Row("hero_stars", (target.stars + 1).ToString(CultureInfo.InvariantCulture));
			if (stars == null || next == null || Level(target) < MaxLevel(target.stars))
			{
				yield return Failed<RxHero_EvolveResponse>("error_cannot_evolve");
				yield break;
			}
			if (materials.Count != target.stars || materials.Distinct().Count() != materials.Count || materials.Any(m => m == target || m.isLocked || m.stars != target.stars || IsMaterialHero(m)))
			{
				yield return Failed<RxHero_EvolveResponse>("error_invalid_material");
				yield break;
			}
			// Priced by the evolution offer of the hero's stars (hero_stars evolutionOffer).
			RxStore_OfferItem offer = m_player.offers.FirstOrDefault(o => o.offerID == stars["evolutionOffer"]);
			if (offer == null)
			{
				yield return Failed<RxHero_EvolveResponse>("error_offer_not_available");
				yield break;
			}
			if (!m_player.CanAfford(offer.price.currencyPairs))
			{
				yield return Failed<RxHero_EvolveResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(offer.price.currencyPairs);

			// The hero starts over at the first level of its new stars.
			target.stars++;
			target.xp = XpRequired(1, target.stars);
			foreach (RxNetMessageBase removed in UseUpHeroes(materials)) yield return removed;
			yield return new RxHero_UpdateMessage { hero = target };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxHero_EvolveResponse { success = true };
		}

		/// <summary>Takes heroes used up (as materials) from the player and the teams, telling the game of each.</summary>
		IEnumerable<RxNetMessageBase> UseUpHeroes(List<RxItem_HeroItem> heroes)
		{
			foreach (RxItem_HeroItem hero in heroes)
			{
				m_player.heroes.Remove(hero);
				foreach (RxTeam_TeamData team in m_player.teams) team.heroes.Remove(hero.uniqueID);
				yield return new RxHero_RemovedMessage { uniqueID = hero.uniqueID };
			}
		}

		bool IsMaterialHero(RxItem_HeroItem hero)
		{
			Dictionary<string, string> row = m_tables.Row("heroes", hero.heroKey);
			return row != null && (Flag(row, "xpHero") || Flag(row, "skillHero") || Flag(row, "rankHero"));
		}

		IEnumerable<RxNetMessageBase> On(RxItem_SellItemsRequest request)
		{
			List<RxItem_EquipmentItem> equipment = m_player.equipment.Where(e => request.itemIDs.Contains(e.uniqueID)).ToList();
			List<RxItem_JewelItem> jewels = m_player.jewels.Where(j => request.itemIDs.Contains(j.uniqueID)).ToList();
			if (equipment.Count + jewels.Count != request.itemIDs.Distinct().Count())
			{
				yield return Failed<RxItem_SellItemsResponse>("error_no_such_item");
				yield break;
			}
			if (equipment.Any(e => e.equippedHeroID != new RxGukey()) || jewels.Any(j => j.equippedEquipmentID != new RxGukey()))
			{
				yield return Failed<RxItem_SellItemsResponse>("error_item_equipped");
				yield break;
			}
			// An item sells with the jewels set in it (Equipment.getSellPrice).
			jewels.AddRange(equipment.SelectMany(e => e.jewelSlots).Select(slot => m_player.Jewel(slot.jewelID)).Where(j => j != null));
			foreach (RxItem_EquipmentItem item in equipment)
			{
				string currency;
				long price = SellPrice(item, out currency);
				m_player.AlterCurrency(currency, price);
				m_player.equipment.Remove(item);
			}
			foreach (RxItem_JewelItem jewel in jewels)
			{
				string currency;
				long price = SellPrice(jewel, out currency);
				m_player.AlterCurrency(currency, price);
				m_player.jewels.Remove(jewel);
			}
			yield return new RxEquipment_ItemsRemovedMessage { itemIDs = equipment.Select(e => e.uniqueID).Concat(jewels.Select(j => j.uniqueID)).ToList() };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxItem_SellItemsResponse { success = true };
		}

		/// <summary>
		/// An item's price (Equipment.getSellPrice): its level row's sell price in its currency (crown currency
		/// for a crown, artifact experience for an artifact, else gold) times its rarity's sell modifier.
		/// </summary>
		long SellPrice(RxItem_EquipmentItem item, out string currency)
		{
			bool crown = item.slotType == RxEquipment_SlotType.crown;
			bool artifact = !string.IsNullOrEmpty(item.artifactKey);
			currency = crown ? "crown_currency" : artifact ? "artifact_xp" : "soft_currency";
			Dictionary<string, string> row = m_tables.Row("equipment_levels", (crown ? "crown_" : "") + item.stars + "_" + item.level);
			Dictionary<string, string> rarity = m_tables.Row("equipment_rarity", item.rarity.ToString());
			if (row == null || rarity == null) return 0;
			return (long)((float)Fraction(row, crown ? "crown_currency_sellPrice" : artifact ? "artifact_xp_sellPrice" : "sellPrice", 0) * (float)Fraction(rarity, "sellPriceMod", 0));
		}

		/// <summary>A jewel's price (Jewel.getSellPrice): its level row's sell price, in crown currency for an ability jewel.</summary>
		long SellPrice(RxItem_JewelItem jewel, out string currency)
		{
			bool ability = jewel.primaryStat == RxEquipment_StatType.ability;
			currency = ability ? "crown_currency" : "soft_currency";
			Dictionary<string, string> row = m_tables.Row("jewel_levels", jewel.stars + "_" + jewel.level);
			return row == null ? 0 : GameTables.Number(row, ability ? "crown_currency_sellPrice" : "sellPrice");
		}

		/// <summary>
		/// The experience a material gives (Character.sacrificeXPFusingIntoHero): its level's sacrifice
		/// experience times its fusion bonus, and an experience hero's same element bonus.
		/// </summary>
		long SacrificeXp(RxItem_HeroItem material, RxItem_HeroItem target)
		{
			Dictionary<string, string> levelRow = m_tables.Row("hero_levels", material.stars + "_" + Level(material));
			Dictionary<string, string> heroRow = m_tables.Row("heroes", material.heroKey);
			if (levelRow == null || heroRow == null) return 0;
			double bonus = Fraction(heroRow, material.isAscended ? "ascendedFusionXpBonus" : "fusionXpBonus", 1.0);
			long xp = (long)Math.Round(GameTables.Number(levelRow, "sacrificeXp") * (float)bonus, MidpointRounding.ToEven);
			Dictionary<string, string> targetRow = m_tables.Row("heroes", target.heroKey);
			if (Flag(heroRow, "xpHero") && targetRow != null && heroRow["element"] == targetRow["element"])
			{
				xp = (long)Math.Round(xp * (float)m_tables.Definition("sameElementNonBattleHeroFusionBonus", 0), MidpointRounding.ToEven);
			}
			return xp;
		}

		/// <summary>The hero's level: the highest of its stars whose required experience it has.</summary>
		int Level(RxItem_HeroItem hero)
		{
			int level = 1;
			for (int l = 2; l <= MaxLevel(hero.stars); l++)
			{
				if (XpRequired(l, hero.stars) <= hero.xp) level = l;
			}
			return level;
		}

		int MaxLevel(int stars)
		{
			Dictionary<string, string> row = m_tables.Row("hero_stars", stars.ToString(CultureInfo.InvariantCulture));
			return row == null ? 0 : (int)GameTables.Number(row, "maxLevel");
		}

		long XpRequired(int level, int stars)
		{
			Dictionary<string, string> row = m_tables.Row("hero_levels", stars + "_" + level);
			return row == null ? long.MaxValue : GameTables.Number(row, "xpRequired");
		}

		/// <summary>One more upgrade for the first ability below its top (the hero table's ability upgrades).</summary>
		static void UpgradeAbility(RxItem_HeroItem hero, Dictionary<string, string> heroRow)
		{
			for (int i = 0; heroRow.ContainsKey("ability" + (i + 1) + "upgrades"); i++)
			{
				while (hero.abilityUpgradeCount.Count <= i) hero.abilityUpgradeCount.Add(0);
				if (hero.abilityUpgradeCount[i] < GameTables.Number(heroRow, "ability" + (i + 1) + "upgrades"))
				{
					hero.abilityUpgradeCount[i]++;
					return;
				}
			}
		}

		static bool Flag(Dictionary<string, string> row, string column)
		{
			string cell;
			return row.TryGetValue(column, out cell) && string.Equals(cell, "true", StringComparison.OrdinalIgnoreCase);
		}

		static double Fraction(Dictionary<string, string> row, string column, double defaultValue)
		{
			string cell;
			double value;
			return row.TryGetValue(column, out cell) && double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}
	}
}
