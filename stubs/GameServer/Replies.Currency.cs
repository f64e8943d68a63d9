// Stand-in of the game's server.
// The currencies' answers: the refills the mission launches offer (the gems the game's definitions price
// for each unit missing up to the currency's maximum, then the currency filled to it), and the fusions
// of one currency into another by the recipes of the game's data (essence_fusion).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.message;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Replies
	{
		IEnumerable<RxNetMessageBase> On(RxCurrency_RefillEnergyRequest request)
		{
			return Refill<RxCurrency_RefillEnergyResponse>("energy", (long)PerkTotal(RxAccount_PerkType.MaxEnergy), "energy_gem_cost_per_currency", 0);
		}

		IEnumerable<RxNetMessageBase> On(RxCurrency_RefillArenaEnergyRequest request)
		{
			return Refill<RxCurrency_RefillArenaEnergyResponse>("arena_energy", (long)PerkTotal(RxAccount_PerkType.MaxArenaTokens), "arena_energy_gem_cost_per_currency", 0);
		}

		IEnumerable<RxNetMessageBase> On(RxCurrency_RefillGuildWarEnergyRequest request)
		{
			return Refill<RxCurrency_RefillGuildWarEnergyResponse>("guild_war_energy", (long)PerkTotal(RxAccount_PerkType.MaxGuildWarEnergy), "guildwar_energy_gem_cost_per_currency", 1);
		}

		IEnumerable<RxNetMessageBase> On(RxCurrency_RefillHeroEventEnergyRequest request)
		{
			return Refill<RxCurrency_RefillHeroEventEnergyResponse>("hero_event_energy", (long)m_tables.Definition("maxHeroEventEnergy", 0), "hero_event_energy_gem_cost_per_currency", 0);
		}

		IEnumerable<RxNetMessageBase> On(RxCurrency_RefillTempleKeyRequest request)
		{
			return Refill<RxCurrency_RefillTempleKeyResponse>("temple_key", (long)PerkTotal(RxAccount_PerkType.MaxKeys), "temple_key_gem_cost_per_currency", 0);
		}

		IEnumerable<RxNetMessageBase> On(RxCurrency_RefillCoopDungeonEnergyRequest request)
		{
			return Refill<RxServerResponse>("coop_dungeon_energy", (long)m_tables.Definition("maxCoopDungeonEnergy", 0), "coop_dungeon_energy_gem_cost_per_currency", 0);
		}

		/// <summary>
		/// A recipe done as many times as asked: its source and its price (less the player's fusion cost
		/// perk, rounded as the game shows it) taken that many times, its destination given; refused if the
		/// player cannot pay it all.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxCurrency_CurrencyFusionRequest request)
		{
			Dictionary<string, string> recipe = request.fusionRecipeID == null ? null : m_tables.Row("essence_fusion", request.fusionRecipeID);
			int times = Math.Max(1, request.operationCount);
			if (recipe == null)
			{
				yield return Failed<RxCurrency_CurrencyFusionResponse>("error_no_such_recipe");
				yield break;
			}
			long cost = Mathf.RoundToInt(float.Parse(recipe["cost_currency_count"], CultureInfo.InvariantCulture) * (1.0f - PerkTotal(RxAccount_PerkType.EssenceFusionCostDecrease)));
			List<RxCurrency_Pair> price = new[]
			{
				new RxCurrency_Pair { currencyKey = recipe["source_currency_key"], currencyAmount = GameTables.Number(recipe, "source_currency_count") * times },
				new RxCurrency_Pair { currencyKey = recipe["cost_currency_key"], currencyAmount = cost * times }
			}.GroupBy(p => p.currencyKey).Select(g => new RxCurrency_Pair { currencyKey = g.Key, currencyAmount = g.Sum(p => p.currencyAmount) }).ToList();
			if (!m_player.CanAfford(price))
			{
				yield return Failed<RxCurrency_CurrencyFusionResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(price);
			m_player.AlterCurrency(recipe["destination_currency_key"], GameTables.Number(recipe, "destination_currency_count") * times);
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxCurrency_CurrencyFusionResponse { success = true };
		}

		/// <summary>
		/// Fills a currency up to its maximum for the gems the game's definitions price each missing unit at
		/// (rounded as the launch screen quotes it); too few gems are refused and nothing is spent.
		/// </summary>
		IEnumerable<RxNetMessageBase> Refill<T>(string currencyKey, long max, string gemCostDefinition, double defaultGemCost) where T : RxServerResponse, new()
		{
			long missing = max - m_player.GetCurrency(currencyKey);
			if (missing > 0)
			{
				long gems = Mathf.RoundToInt((float)m_tables.Definition(gemCostDefinition, defaultGemCost) * missing);
				if (m_player.GetCurrency("hard_currency") < gems)
				{
					yield return Failed<T>("error_not_enough_currency");
					yield break;
				}
				m_player.AlterCurrency("hard_currency", -gems);
				m_player.AlterCurrency(currencyKey, missing);
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new T { success = true };
		}

		/// <summary>The player's amount of a perk: the sum of its mods, as the game's perk manager counts it.</summary>
		float PerkTotal(RxAccount_PerkType perkType)
		{
			return m_player.perks.Where(p => p.perkType == perkType).SelectMany(p => p.mods).Sum(m => m.data);
		}
	}
}
