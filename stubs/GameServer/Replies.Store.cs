// Stand-in of the game's server.
// The store's answers: the offers and shop layouts the player sees, purchases paid in game currency
// (which grant the offer's contents, rolling the game's loot tables for summons), and the vouchers of
// the player's inbox. Offers sold for real money go through the platform store's receipt, which this
// server never accepts.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Extensions;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.equipment;
using Messages.hero;
using Messages.inapppurchases;
using Messages.item;
using Messages.reward;
using Messages.store;
using Messages.voucher;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Replies
	{
		RxNetMessageBase On(RxStore_AvailableOffersRequest request)
		{
			return new RxStore_AvailableOffersResponse { offers = m_player.offers, shopLayouts = m_player.shopLayouts, iapProductIDSuffix = "" };
		}

		RxNetMessageBase On(RxStore_CheckOfferEligibilityRequest request)
		{
			if (m_player.offers.All(o => o.offerID != request.storeOfferID)) return Failed<RxStore_CheckOfferEligibilityResponse>("error_offer_not_available");
			return new RxStore_CheckOfferEligibilityResponse { success = true };
		}

		IEnumerable<RxNetMessageBase> On(RxStore_PurchaseOfferRequest request)
		{
			// Offers sold for real money go through the store's receipt, which this server never accepts.
			RxStore_OfferItem offer = m_player.offers.FirstOrDefault(o => o.offerID == request.offerID);
			if (offer == null || !string.IsNullOrEmpty(offer.iapProductID))
			{
				yield return Failed<RxStore_PurchaseOfferResponse>("error_offer_not_available");
				yield break;
			}
			if (!m_player.CanAfford(offer.price.currencyPairs))
			{
				yield return Failed<RxStore_PurchaseOfferResponse>("error_not_enough_currency");
				yield break;
			}
			// An inventory's capacity is bought from the offer its level sells (Replies.Equipment.cs).
			Messages.inventory.RxInventory_InventoryLevelRecord inventory = request.transactionType == RxItem_TransactionType.InventoryCapacityUpgrade ? InventorySelling(offer.offerID) : null;
			if (request.transactionType == RxItem_TransactionType.InventoryCapacityUpgrade && inventory == null)
			{
				yield return Failed<RxStore_PurchaseOfferResponse>("error_offer_not_available");
				yield break;
			}
			m_player.Pay(offer.price.currencyPairs);
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			List<RxNetMessageBase> added = new List<RxNetMessageBase>();
			if (inventory != null)
			{
				inventory.inventoryLevel++;
				added.Add(new Messages.inventory.RxInventory_InventoryDataMessage { inventoryData = m_player.inventory });
			}
			foreach (RxItem_ItemDefinition item in offer.items)
			{
				Grant(item, rewards, added);
			}
			GrantVIPXp(offer.vipPoints, added);
			foreach (RxNetMessageBase message in added)
			{
				yield return message;
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxStore_PurchaseOfferResponse { success = true, rewards = rewards };
		}

		RxNetMessageBase On(RxInAppPurchases_PurchaseStartMessage request)
		{
			// The client tells of a purchase it starts with the platform store; nothing is owed until a receipt is accepted.
			Debug.Log("GameServer: purchase of " + request.storeOfferID + " started");
			return null;
		}

		RxNetMessageBase On(RxInAppPurchases_PurchaseFailMessage request)
		{
			Debug.Log("GameServer: purchase of " + request.storeOfferID + " failed at the platform store: " + request.status);
			return null;
		}

		RxNetMessageBase On(RxInAppPurchases_ProcessPurchaseWithReceiptMessage request)
		{
			Debug.Log("GameServer: purchase receipt for " + request.productID + " refused");
			return Failed<RxInAppPurchases_PurchaseValidatedWithResult>("error_purchase_not_validated");
		}

		RxNetMessageBase On(RxInAppPurchases_LoadTransactionHistoryRequest request)
		{
			// No receipt is ever accepted, so the player has paid for nothing.
			return new RxInAppPurchases_LoadTransactionHistoryResponse { success = true };
		}

		IEnumerable<RxNetMessageBase> On(RxVoucher_VoucherDataRequest request)
		{
			foreach (RxItem_VoucherItem voucher in m_player.vouchers)
			{
				yield return new RxVoucher_UpdateMessage { voucher = voucher };
			}
			yield return new RxVoucher_VoucherDataResponse { success = true };
		}

		IEnumerable<RxNetMessageBase> On(RxVoucher_RedeemRequest request)
		{
			// Only vouchers of the player's own list, not yet expired, are redeemed; otherwise none is.
			List<RxItem_VoucherItem> vouchers = request.uniqueIDs.Select(id => m_player.vouchers.FirstOrDefault(v => v.uniqueID == id)).ToList();
			if (vouchers.Count == 0 || vouchers.Contains(null))
			{
				yield return Failed<RxVoucher_RedeemResponse>("error_no_such_voucher");
				yield break;
			}
			if (vouchers.Any(v => v.expirationTime < DateTime.UtcNow))
			{
				yield return Failed<RxVoucher_RedeemResponse>("error_voucher_expired");
				yield break;
			}
			List<RxNetMessageBase> added = new List<RxNetMessageBase>();
			RxVoucher_RedeemResponse response = new RxVoucher_RedeemResponse { success = true };
			foreach (RxItem_VoucherItem voucher in vouchers)
			{
				m_player.vouchers.Remove(voucher);
				response.uniqueIDs.Add(Redeem(voucher, added));
			}
			foreach (RxNetMessageBase message in added)
			{
				yield return message;
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return response;
		}

		/// <summary>
		/// Gives the player what a voucher holds, by its item JSON: currency ("currencyKey", "quantity"), or
		/// an item (a hero or a piece of equipment) that becomes the player's under a new id. Returns the
		/// new item's id, or the voucher's own for currency.
		/// </summary>
		RxGukey Redeem(RxItem_VoucherItem voucher, List<RxNetMessageBase> messages)
		{
			JsonObject json = new JsonObject(voucher.serializedItemJSON);
			if (voucher.voucherType == RxVoucher_VoucherType.Currency)
			{
				m_player.AlterCurrency(json.GetString("currencyKey"), json.GetIntWithDefault("quantity", 1));
				return voucher.uniqueID;
			}
			RxGukey id = RxGukey.NewRandom();
			json.PutString("uniqueID", id.ToString());
			if (json.GetString("type") == RxItem_InventoryType.Equipment.ToString())
			{
				RxItem_EquipmentItem equipment = new RxItem_EquipmentItem();
				Equipment.PopulateEquipmentItemFieldsFromJSON(equipment, json);
				m_player.equipment.Add(DataBinder.Fill(equipment));
			}
			else
			{
				RxItem_HeroItem hero = new RxItem_HeroItem();
				Character.PopulateHeroItemFieldsFromJSON(hero, json);
				m_player.heroes.Add(DataBinder.Fill(hero));
			}
			messages.Add(new RxItem_AddMessage { itemJson = json.ToJson() });
			return id;
		}

		/// <summary>
		/// Gives the player an item of an offer: currency, heroes, or what its loot table rolls that many
		/// times (a hero, currency or a piece of equipment). The messages that tell the client of new items
		/// are added to <paramref name="messages"/>.
		/// </summary>
		void Grant(RxItem_ItemDefinition item, RxReward_RewardDefinition rewards, List<RxNetMessageBase> messages)
		{
			if (!string.IsNullOrEmpty(item.lootTableKey))
			{
				LootTable table = new LootTable(item.lootTableKey, (IDictionary<string, object>)m_tables.Json("loot_tables")[item.lootTableKey]);
				for (int i = 0; i < Math.Max(1, item.quantity); i++)
				{
					// A roll may come up empty, as the table's failure chance says.
					LootTableItem rolled = table.rollLootTableOrNil();
					if (rolled == null) continue;
					if (string.IsNullOrEmpty(rolled.itemDefinition.equipmentKey)) Grant(rolled.itemDefinition, rewards, messages);
					else GrantEquipment(rolled, rewards, messages);
				}
			}
			else if (!string.IsNullOrEmpty(item.currencyKey))
			{
				m_player.AlterCurrency(item.currencyKey, item.quantity);
				rewards.currencyAwarded.Add(new RxCurrency_Pair { currencyKey = item.currencyKey, currencyAmount = item.quantity });
			}
			else if (!string.IsNullOrEmpty(item.heroKey))
			{
				for (int i = 0; i < Math.Max(1, item.quantity); i++)
				{
					RxItem_HeroItem hero = DataBinder.Fill(new RxItem_HeroItem
					{
						type = RxItem_InventoryType.Hero,
						uniqueID = RxGukey.NewRandom(),
						quantity = 1,
						heroKey = item.heroKey,
						stars = (int)GameTables.Number(m_tables.Row("heroes", item.heroKey), "natStars"),
						rank = 1,
						isActive = true
					});
					m_player.heroes.Add(hero);
					rewards.heroRewards.Add(hero);
					messages.Add(new RxItem_AddMessage { itemJson = HeroJson(hero) });
				}
			}
		}

		/// <summary>
		/// A piece of equipment a loot table rolled: its slot and set from the equipment table, its
		/// rarity, stars and stat from the roll ("rarity", "stars", "stat_type").
		/// </summary>
		void GrantEquipment(LootTableItem rolled, RxReward_RewardDefinition rewards, List<RxNetMessageBase> messages)
		{
			Dictionary<string, string> row = m_tables.Row("equipment", rolled.itemDefinition.equipmentKey);
			JsonObject json = new JsonObject();
			json.PutString("type", RxItem_InventoryType.Equipment.ToString());
			json.PutString("uniqueID", RxGukey.NewRandom().ToString());
			json.PutInt("quantity", 1);
			json.PutString("equipmentKey", rolled.itemDefinition.equipmentKey);
			json.PutString("artifactKey", "");
			json.PutString("equippedHeroID", "");
			json.PutInt("level", 1);
			json.PutInt("stars", Convert.ToInt32(rolled.getKeyValue("stars") ?? 1));
			json.PutString("slotType", row["slotKey"]);
			json.PutString("setType", row["setKey"]);
			json.PutString("rarity", (rolled.getKeyValue("rarity") ?? RxEquipment_Rarity.Normal).ToString());
			json.PutString("statType", rolled.getKeyValue("stat_type").ToString());
			RxItem_EquipmentItem equipment = new RxItem_EquipmentItem();
			Equipment.PopulateEquipmentItemFieldsFromJSON(equipment, json);
			DataBinder.Fill(equipment);
			m_player.equipment.Add(equipment);
			rewards.equipmentRewards.Add(equipment);
			messages.Add(new RxItem_AddMessage { itemJson = json.ToJson() });
		}

		/// <summary>A hero as the client reads a new item (InventoryItem.factory).</summary>
		static string HeroJson(RxItem_HeroItem hero)
		{
			JsonObject json = new JsonObject();
			json.PutString("type", hero.type.ToString());
			json.PutString("uniqueID", hero.uniqueID.ToString());
			json.PutInt("quantity", hero.quantity);
			json.PutString("heroKey", hero.heroKey);
			json.PutBool("isAscended", hero.isAscended);
			json.PutInt("stars", hero.stars);
			json.PutInt("xp", (int)hero.xp);
			json.PutInt("rank", hero.rank);
			return json.ToJson();
		}
	}
}
