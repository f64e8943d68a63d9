// The server's answers to the debug options (DebugManager's server debug screen): cheats that change the
// player's state as their names and fields say.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.debug;
using Messages.equipment;
using Messages.@base;
using Messages.hero;
using Messages.inventory;
using Messages.item;
using Messages.mission;
using Messages.pathoftheancients;
using Messages.pvp;
using Messages.reward;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The debug time offset (RxDebug_SetTimeOffsetRequest): the server's clock runs this far ahead.</summary>
		int m_timeOffsetSeconds;

		/// <summary>Adds each amount to its currency and sends the player's currencies back.</summary>
		RxNetMessageBase On(RxDebug_AwardCurrencyRequest request)
		{
			foreach (RxCurrency_Pair pair in request.currencyAmount)
			{
				m_player.AlterCurrency(pair.currencyKey, pair.currencyAmount);
			}
			return new RxDebug_AwardCurrencyResponse { success = true, currencyUpdateMessage = new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() } };
		}

		/// <summary>Sets the offset of the server's clock, which the date the client syncs to then carries.</summary>
		RxNetMessageBase On(RxDebug_SetTimeOffsetRequest request)
		{
			m_timeOffsetSeconds = request.offsetSeconds;
			return new RxDebug_SetTimeOffsetResponse { success = true };
		}

		/// <summary>Adds the amount to the player's arena trophies.</summary>
		IEnumerable<RxNetMessageBase> On(RxPVP_CheatArenaTrophiesRequest request)
		{
			m_player.AlterCurrency("trophy", request.amount);
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxPVP_CheatArenaTrophiesResponse { success = true };
		}

		/// <summary>A hero of the key, at the stars and rank asked (its natural stars and rank 1 when none).</summary>
		IEnumerable<RxNetMessageBase> On(RxDebug_CheatHeroRequest request)
		{
			Dictionary<string, string> row = request.heroKey == null ? null : m_tables.Row("heroes", request.heroKey);
			if (row == null)
			{
				yield return Failed<RxDebug_CheatHeroResponse>("error_unknown_hero");
				yield break;
			}
			RxItem_HeroItem hero = DataBinder.Fill(new RxItem_HeroItem
			{
				type = RxItem_InventoryType.Hero,
				uniqueID = RxGukey.NewRandom(),
				quantity = 1,
				heroKey = request.heroKey,
				stars = request.stars > 0 ? request.stars : (int)GameTables.Number(row, "natStars"),
				rank = Math.Max(1, request.rank),
				isActive = true
			});
			m_player.heroes.Add(hero);
			yield return new RxItem_AddMessage { itemJson = HeroJson(hero) };
			yield return new RxDebug_CheatHeroResponse { success = true };
		}

		/// <summary>As many pieces of the equipment as asked, at its stars and rarity, with a flat power stat.</summary>
		IEnumerable<RxNetMessageBase> On(RxDebug_GrantEquipmentRequest request)
		{
			RxEquipment_Rarity rarity;
			if (request.equipmentKey == null || m_tables.Row("equipment", request.equipmentKey) == null || !Enum.TryParse(request.rarity, true, out rarity))
			{
				yield return Failed<RxDebug_GrantEquipmentResponse>("error_unknown_equipment");
				yield break;
			}
			List<RxNetMessageBase> messages = new List<RxNetMessageBase>();
			for (int i = 0; i < Math.Max(1, request.count); i++)
			{
				LootTableItem piece = new LootTableItem(new Dictionary<string, object> { { "equipment_key", request.equipmentKey }, { "stars", Math.Max(1, request.stars) }, { "rarity", rarity }, { "stat_type", RxEquipment_StatType.powerFlat } });
				GrantEquipment(piece, new RxReward_RewardDefinition(), messages);
			}
			foreach (RxNetMessageBase message in messages) yield return message;
			yield return new RxDebug_GrantEquipmentResponse { success = true };
		}

		/// <summary>Awards a loot table's items (the award's id), as a purchase's items are granted.</summary>
		IEnumerable<RxNetMessageBase> On(RxDebug_CheatAwardItemsRequest request)
		{
			JsonObject tables = m_tables.Json("loot_tables");
			if (request.awardID == null || tables == null || !tables.ContainsKey(request.awardID))
			{
				yield return Failed<RxDebug_CheatAwardItemsResponse>("error_unknown_award");
				yield break;
			}
			List<RxNetMessageBase> messages = new List<RxNetMessageBase>();
			Grant(new RxItem_ItemDefinition { lootTableKey = request.awardID, quantity = 1 }, new RxReward_RewardDefinition(), messages);
			foreach (RxNetMessageBase message in messages) yield return message;
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxDebug_CheatAwardItemsResponse { success = true };
		}

		/// <summary>The mission XMLs the client asks for by name, each it knows as a name and its text.</summary>
		RxNetMessageBase On(RxMission_MissionXMLsRequest request)
		{
			RxMission_MissionXMLsResponse response = new RxMission_MissionXMLsResponse { success = true };
			foreach (string name in request.missionNames)
			{
				string xml = m_tables.XmlText(name);
				if (xml != null) response.missionXMLStringPairs.Add(new RxTextProperty { key = name, value = xml });
			}
			return response;
		}

		/// <summary>A ticket for a test battle of the mission named, with the heroes chosen; its result pays nothing.</summary>
		RxNetMessageBase On(RxDebug_PlayDebugMissionRequest request)
		{
			string xml = m_tables.XmlText(request.missionXMLname);
			if (xml == null)
			{
				return Failed<RxDebug_PlayDebugMissionResponse>("error_unknown_mission");
			}
			RxMission_Ticket ticket = new RxMission_Ticket { ticket = RxGukey.NewRandom(), characterIDs = request.characterIDs, dateTime = DateTime.UtcNow };
			m_missionsBegun[ticket.ticket] = result => new RxNetMessageBase[] { new RxMission_MissionResultsResponse { success = true, rewards = new RxReward_RewardDefinition(), result = result.result } };
			return new RxDebug_PlayDebugMissionResponse { success = true, characterIDs = request.characterIDs, missionInfo = new RxMission_MissionInfo { ticket = ticket, missionName = request.missionXMLname, missionXMLString = xml } };
		}

		/// <summary>Ends the player's co-op regions; the client waits for no answer.</summary>
		RxNetMessageBase On(RxDebug_ClearCoopRegionsRequest request)
		{
			m_player.worldMap.coopRegions.Clear();
			return null;
		}

		/// <summary>Puts the player on the path, phase and phase type given.</summary>
		RxNetMessageBase On(RxDebug_SetPOTAProgressRequest request)
		{
			RxPathOfTheAncients_PhaseType phaseType;
			if (!Enum.TryParse(request.phaseType, true, out phaseType))
			{
				return Failed<RxDebug_SetPOTAProgressResponse>("error_unknown_phase_type");
			}
			m_player.pathOfTheAncients.currentPathID = request.pathID;
			m_player.pathOfTheAncients.currentPhaseID = request.phaseID;
			m_player.pathOfTheAncients.currentPhaseType = phaseType;
			return new RxDebug_SetPOTAProgressResponse { success = true };
		}
	}
}
