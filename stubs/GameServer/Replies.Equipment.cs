// Stand-in of the game's server.
// The server's answers for a hero's gear as a whole and for jewels: the auto-equip proposal and the
// several pieces equipped or taken off at once, the auto-upgrade proposal and its upgrades, jewels set
// in and taken out of a piece, and the inventory's capacity, from the game's tables as the client
// reckons them.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.equipment;
using Messages.hero;
using Messages.inventory;
using Messages.item;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>
		/// For each of the hero's slots, the best piece no hero wears (most stars, then rarity, then level),
		/// where it is better than what the slot holds.
		/// </summary>
		RxNetMessageBase On(RxEquipment_AutoEquipSetupRequest request)
		{
			RxItem_HeroItem hero = m_player.Hero(request.heroID);
			if (hero == null) return Failed<RxEquipment_AutoEquipSetupResponse>("error_no_such_hero");
			RxEquipment_AutoEquipSetupResponse response = new RxEquipment_AutoEquipSetupResponse { success = true };
			foreach (RxEquipment_SlotType slot in Enum.GetValues(typeof(RxEquipment_SlotType)))
			{
				if (slot == RxEquipment_SlotType.none || slot == RxEquipment_SlotType.crown) continue;
				RxEquipment_EquipmentSlot held = hero.equippedSlots.FirstOrDefault(s => s.slotType == slot);
				RxItem_EquipmentItem current = held == null ? null : m_player.Equipment(held.itemID);
				RxItem_EquipmentItem best = m_player.equipment
					.Where(e => e.slotType == slot && e.equippedHeroID == new RxGukey() && string.IsNullOrEmpty(e.artifactKey))
					.OrderByDescending(Worth).FirstOrDefault();
				if (best != null && (current == null || Worth(best) > Worth(current)))
				{
					response.proposedEquipment.Add(new RxEquipment_AutoEquipInfo { slot = slot, equipmentID = best.uniqueID });
				}
			}
			return response;
		}

		static long Worth(RxItem_EquipmentItem item)
		{
			return item.stars * 10000L + (long)item.rarity * 100L + item.level;
		}

		/// <summary>Takes the pieces off the hero, each for its unequip price; all or none.</summary>
		IEnumerable<RxNetMessageBase> On(RxHero_UnequipEquipmentMultiRequest request)
		{
			RxItem_HeroItem hero = m_player.Hero(request.heroId);
			List<RxItem_EquipmentItem> items = request.equipmentIds.Select(id => m_player.Equipment(id)).ToList();
			if (hero == null || items.Any(e => e == null || e.equippedHeroID != hero.uniqueID))
			{
				yield return Failed<RxHero_UnequipEquipmentMultiResponse>("error_not_equipped");
				yield break;
			}
			long price = items.Sum(item =>
			{
				Dictionary<string, string> row = m_tables.Row("equipment_levels", (item.slotType == RxEquipment_SlotType.crown ? "crown_" : "") + item.stars + "_" + item.level);
				return row == null ? 0 : GameTables.Number(row, "unequipPrice");
			});
			if (!m_player.AlterCurrency("soft_currency", -price))
			{
				yield return Failed<RxHero_UnequipEquipmentMultiResponse>("error_not_enough_currency");
				yield break;
			}
			foreach (RxItem_EquipmentItem item in items)
			{
				hero.equippedSlots.RemoveAll(s => s.itemID == item.uniqueID);
				item.equippedHeroID = new RxGukey();
				yield return new RxEquipment_UpdateMessage { updatedEquipment = item };
			}
			yield return new RxHero_UpdateMessage { hero = hero };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxHero_UnequipEquipmentMultiResponse { success = true, heroId = request.heroId };
		}

		/// <summary>
		/// Puts each piece in its slot as a single equip does (what the slot held destroyed where the record
		/// says so, else kept), then sets the jewels the records name.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxHero_EquipEquipmentMultiRequest request)
		{
			RxItem_HeroItem hero = m_player.Hero(request.heroId);
			if (hero == null || request.equipRecords.Any(r => m_player.Equipment(r.equipmentId) == null || m_player.Equipment(r.equipmentId).slotType != r.slot)
				|| request.jewelRecords.Any(r => m_player.Jewel(r.jewelID) == null || m_player.Equipment(r.equipmentID) == null))
			{
				yield return Failed<RxHero_EquipEquipmentMultiResponse>("error_no_such_item");
				yield break;
			}
			List<RxNetMessageBase> messages = new List<RxNetMessageBase>();
			foreach (RxHero_EquipEquipmentRecord record in request.equipRecords)
			{
				RxHero_EquipEquipmentRequest single = new RxHero_EquipEquipmentRequest { heroId = request.heroId, equipmentId = record.equipmentId, slot = record.slot, destroyConfirmed = record.destroyConfirmed };
				messages.AddRange(On(single).Where(m => !(m is RxHero_EquipEquipmentResponse)));
			}
			foreach (RxHero_EquipJewelRecord record in request.jewelRecords)
			{
				messages.AddRange(SetJewel(m_player.Jewel(record.jewelID), m_player.Equipment(record.equipmentID), record.slot));
			}
			foreach (RxNetMessageBase message in messages) yield return message;
			yield return new RxHero_EquipEquipmentMultiResponse { success = true, heroId = request.heroId, equipRecords = request.equipRecords };
		}

		/// <summary>
		/// One level more for each piece the hero wears below its top level (crowns and artifacts aside,
		/// which other currencies pay), and for each jewel set in them below its top; a piece at its top
		/// whose jewels can rise is proposed at its own level.
		/// </summary>
		RxNetMessageBase On(RxEquipment_AutoUpgradeSetupRequest request)
		{
			RxItem_HeroItem hero = m_player.Hero(request.heroID);
			if (hero == null) return Failed<RxEquipment_AutoUpgradeSetupResponse>("error_no_such_hero");
			RxEquipment_AutoUpgradeSetupResponse response = new RxEquipment_AutoUpgradeSetupResponse { success = true };
			foreach (RxEquipment_EquipmentSlot slot in hero.equippedSlots)
			{
				RxItem_EquipmentItem item = m_player.Equipment(slot.itemID);
				if (item == null || item.slotType == RxEquipment_SlotType.crown || !string.IsNullOrEmpty(item.artifactKey)) continue;
				List<RxItem_JewelItem> jewels = item.jewelSlots.Select(s => m_player.Jewel(s.jewelID))
					.Where(j => j != null && j.jewelType != RxEquipment_JewelType.Ability && m_tables.Row("jewel_levels", j.stars + "_" + (j.level + 1)) != null).ToList();
				bool rises = m_tables.Row("equipment_levels", item.stars + "_" + (item.level + 1)) != null;
				if (!rises && jewels.Count == 0) continue;
				response.proposedEquipmentUpgrades.Add(new RxEquipment_AutoUpgradeInfo { slot = item.slotType, equipmentID = item.uniqueID, level = rises ? item.level + 1 : item.level });
				foreach (RxItem_JewelItem jewel in jewels)
				{
					response.proposedJewelUpgrades.Add(new RxEquipment_AutoUpgradeInfo { slot = item.slotType, equipmentID = jewel.uniqueID, level = jewel.level + 1 });
				}
			}
			return response;
		}

		/// <summary>
		/// Raises each piece and jewel to the level its record names, for the sum of the levels' prices in
		/// gold (equipment_levels, jewel_levels); all or none, refused if the player cannot pay the sum.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxEquipment_UpgradeMultiEquipmentAndJewelsRequest request)
		{
			List<RxItem_EquipmentItem> items = request.equipmentUpgrades.Select(u => m_player.Equipment(u.equipmentID)).ToList();
			List<RxItem_JewelItem> jewels = request.jewelUpgrades.Select(u => m_player.Jewel(u.equipmentID)).ToList();
			if (items.Contains(null) || jewels.Contains(null))
			{
				yield return Failed<RxEquipment_UpgradeMultiEquipmentAndJewelsResponse>("error_no_such_item");
				yield break;
			}
			long cost = 0;
			for (int i = 0; i < items.Count; i++)
			{
				for (int level = items[i].level + 1; level <= request.equipmentUpgrades[i].level; level++)
				{
					Dictionary<string, string> row = m_tables.Row("equipment_levels", items[i].stars + "_" + level);
					if (row == null)
					{
						yield return Failed<RxEquipment_UpgradeMultiEquipmentAndJewelsResponse>("error_max_level");
						yield break;
					}
					cost += GameTables.Number(row, "soft_currencyRequired");
				}
			}
			for (int i = 0; i < jewels.Count; i++)
			{
				for (int level = jewels[i].level + 1; level <= request.jewelUpgrades[i].level; level++)
				{
					Dictionary<string, string> row = m_tables.Row("jewel_levels", jewels[i].stars + "_" + level);
					if (row == null)
					{
						yield return Failed<RxEquipment_UpgradeMultiEquipmentAndJewelsResponse>("error_max_level");
						yield break;
					}
					cost += GameTables.Number(row, "soft_currencyRequired");
				}
			}
			if (!m_player.AlterCurrency("soft_currency", -cost))
			{
				yield return Failed<RxEquipment_UpgradeMultiEquipmentAndJewelsResponse>("error_not_enough_currency");
				yield break;
			}
			for (int i = 0; i < jewels.Count; i++)
			{
				jewels[i].level = Math.Max(jewels[i].level, request.jewelUpgrades[i].level);
				yield return new RxEquipment_JewelUpdateMessage { updatedJewel = jewels[i] };
			}
			for (int i = 0; i < items.Count; i++)
			{
				items[i].level = Math.Max(items[i].level, request.equipmentUpgrades[i].level);
				yield return new RxEquipment_UpdateMessage { updatedEquipment = items[i] };
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxEquipment_UpgradeMultiEquipmentAndJewelsResponse { success = true };
		}

		/// <summary>
		/// Sets a loose jewel in a socket of its type; a jewel the socket held is destroyed (the player chose
		/// so in JewelDestroyConfirmDialog, else the game takes it out first).
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxEquipment_EquipJewelRequest request)
		{
			RxItem_JewelItem jewel = m_player.Jewel(request.jewelID);
			RxItem_EquipmentItem item = m_player.Equipment(request.equipmentID);
			if (jewel == null || item == null || request.slot < 0 || request.slot >= item.jewelSlots.Count)
			{
				yield return Failed<RxEquipment_EquipJewelResponse>("error_no_such_item");
				yield break;
			}
			if (jewel.equippedEquipmentID != new RxGukey() || item.jewelSlots[request.slot].jewelType != jewel.jewelType)
			{
				yield return Failed<RxEquipment_EquipJewelResponse>("error_invalid_jewel");
				yield break;
			}
			RxItem_JewelItem held = m_player.Jewel(item.jewelSlots[request.slot].jewelID);
			foreach (RxNetMessageBase message in SetJewel(jewel, item, request.slot)) yield return message;
			// The held jewel goes once the piece's update no longer names it.
			if (held != null)
			{
				m_player.jewels.Remove(held);
				yield return new RxEquipment_ItemsRemovedMessage { itemIDs = new List<RxGukey> { held.uniqueID } };
			}
			yield return new RxEquipment_EquipJewelResponse { success = true, jewelID = request.jewelID, equipmentID = request.equipmentID, slot = request.slot };
		}

		/// <summary>Takes the jewel out of its piece for its level's unequip price.</summary>
		IEnumerable<RxNetMessageBase> On(RxEquipment_UnequipJewelRequest request)
		{
			RxItem_JewelItem jewel = m_player.Jewel(request.jewelID);
			RxItem_EquipmentItem item = m_player.Equipment(request.equipmentID);
			if (jewel == null || item == null || jewel.equippedEquipmentID != item.uniqueID)
			{
				yield return Failed<RxEquipment_UnequipJewelResponse>("error_not_equipped");
				yield break;
			}
			// Priced as the client prices it (GameDataManager.getUnequipCostForJewel).
			Dictionary<string, string> row = m_tables.Row("jewel_levels", jewel.stars + "_" + jewel.level);
			if (!m_player.AlterCurrency("soft_currency", -(row == null ? 0 : GameTables.Number(row, "unequipPrice"))))
			{
				yield return Failed<RxEquipment_UnequipJewelResponse>("error_not_enough_currency");
				yield break;
			}
			foreach (RxEquipment_JewelSlot s in item.jewelSlots.Where(s => s.jewelID == jewel.uniqueID)) s.jewelID = new RxGukey();
			jewel.equippedEquipmentID = new RxGukey();
			yield return new RxEquipment_JewelUpdateMessage { updatedJewel = jewel };
			yield return new RxEquipment_UpdateMessage { updatedEquipment = item };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxEquipment_UnequipJewelResponse { success = true, jewelID = request.jewelID, equipmentID = request.equipmentID };
		}

		/// <summary>
		/// The player's inventory whose current level's row (hero_inventory, hero_inactive_inventory,
		/// equipment_inventory, jewel_inventory) sells its next level for the offer, or null.
		/// </summary>
		RxInventory_InventoryLevelRecord InventorySelling(string offerID)
		{
			foreach (RxInventory_InventoryLevelRecord record in m_player.inventory.levels)
			{
				string table = record.itemType == RxItem_InventoryType.HeroInactive.ToString() ? "hero_inactive_inventory" : record.itemType.ToLowerInvariant() + "_inventory";
				Dictionary<string, string> row = m_tables.Row(table, record.inventoryLevel.ToString());
				string offers;
				if (row != null && row.TryGetValue("upgradeCostOffers", out offers) && offers.Split(',').Select(o => o.Trim()).Contains(offerID)) return record;
			}
			return null;
		}

		/// <summary>Sets the jewel in the piece's socket, taking it out of where it was.</summary>
		IEnumerable<RxNetMessageBase> SetJewel(RxItem_JewelItem jewel, RxItem_EquipmentItem item, int socket)
		{
			RxItem_EquipmentItem previous = m_player.Equipment(jewel.equippedEquipmentID);
			if (previous != null && previous != item)
			{
				foreach (RxEquipment_JewelSlot s in previous.jewelSlots.Where(s => s.jewelID == jewel.uniqueID)) s.jewelID = new RxGukey();
				yield return new RxEquipment_UpdateMessage { updatedEquipment = previous };
			}
			foreach (RxEquipment_JewelSlot s in item.jewelSlots.Where(s => s.jewelID == jewel.uniqueID)) s.jewelID = new RxGukey();
			item.jewelSlots[socket].jewelID = jewel.uniqueID;
			jewel.equippedEquipmentID = item.uniqueID;
			yield return new RxEquipment_JewelUpdateMessage { updatedJewel = jewel };
			yield return new RxEquipment_UpdateMessage { updatedEquipment = item };
		}
	}
}
