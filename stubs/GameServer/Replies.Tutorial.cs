// Stand-in of the game's server.
// The tutorial's scripted inventory changes (TutorialCommand_RequestInventoryChange): the game data
// (tutorial_inventory_changes.csv) says what each change adds and removes, named by its id or else by its
// number in the sequence. The server applies it to the player, tells the client of the new heroes and
// equipment as a reward does, and answers with the ids; the client removes the removed ones itself.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.equipment;
using Messages.hero;
using Messages.inventory;
using Messages.item;
using Messages.reward;

namespace GameServer
{
	public sealed partial class Replies
	{
		IEnumerable<RxNetMessageBase> On(RxInventory_TutorialInventoryChangeRequest request)
		{
			Dictionary<string, string> change = !string.IsNullOrEmpty(request.uniqueID)
				? m_tables.Row("tutorial_inventory_changes", request.uniqueID)
				: m_tables.Rows("tutorial_inventory_changes").FirstOrDefault(row => GameTables.Number(row, "sequence") == request.sequentialID);
			if (change == null)
			{
				yield return Failed<RxInventory_TutorialInventoryChangeResponse>("error_unknown_tutorial_change");
				yield break;
			}
			RxInventory_TutorialInventoryChangeResponse response = new RxInventory_TutorialInventoryChangeResponse { success = true };
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			List<RxNetMessageBase> added = new List<RxNetMessageBase>();
			foreach (string heroKey in Keys(change, "addHeroes"))
			{
				Grant(new RxItem_ItemDefinition { heroKey = heroKey, quantity = 1 }, rewards, added);
			}
			foreach (string equipmentKey in Keys(change, "addEquipment"))
			{
				// A starter piece, as the shipped player's first ones: one star, normal, the flat stat of its set.
				RxEquipment_StatType stat;
				if (!Enum.TryParse(m_tables.Row("equipment", equipmentKey)["setKey"] + "Flat", out stat)) stat = RxEquipment_StatType.powerFlat;
				GrantEquipment(new LootTableItem(new Dictionary<string, object> { { "equipment_key", equipmentKey }, { "stars", 1 }, { "rarity", RxEquipment_Rarity.Normal }, { "stat_type", stat } }), rewards, added);
			}
			response.addedHeroes.AddRange(rewards.heroRewards.Select(h => h.uniqueID));
			response.addedEquipment.AddRange(rewards.equipmentRewards.Select(e => e.uniqueID));
			// What a change removes is the newest of that key the player has free (in no team, worn by no hero).
			foreach (string heroKey in Keys(change, "removeHeroes"))
			{
				RxItem_HeroItem hero = m_player.heroes.LastOrDefault(h => h.heroKey == heroKey && !m_player.teams.Any(t => t.heroes.Contains(h.uniqueID)));
				if (hero == null) continue;
				m_player.heroes.Remove(hero);
				response.removedHeroes.Add(hero.uniqueID);
			}
			foreach (string equipmentKey in Keys(change, "removeEquipment"))
			{
				RxItem_EquipmentItem piece = m_player.equipment.LastOrDefault(e => e.equipmentKey == equipmentKey && e.equippedHeroID == new RxGukey());
				if (piece == null) continue;
				m_player.equipment.Remove(piece);
				response.removedEquipment.Add(piece.uniqueID);
			}
			foreach (RxNetMessageBase message in added)
			{
				yield return message;
			}
			yield return response;
		}

		/// <summary>The keys a cell of a change lists, separated by spaces.</summary>
		static IEnumerable<string> Keys(Dictionary<string, string> change, string column)
		{
			string cell;
			return change.TryGetValue(column, out cell) ? cell.Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
		}
	}
}
