// Stand-in of the game's server.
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
	

		/// <summary>
		/// Raises the account by the levels asked (to the last level the table has), as the experience those
		/// levels need would: each level's reward and bonuses, and the level-up the client shows.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxDebug_CheatLevelUpAccountRequest request)
		{
			long target = AccountLevel(m_player.account.accountXp) + Math.Max(1, request.numLevels);
			Dictionary<string, string> row = m_tables.Rows("player_account").LastOrDefault(r => GameTables.Number(r, "accountLevel") <= target);
			List<RxNetMessageBase> updates = new List<RxNetMessageBase>();
			GrantAccountXp(Math.Max(0, GameTables.Number(row, "xpRequired") - m_player.account.accountXp), updates);
			updates.Add(new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() });
			foreach (RxNetMessageBase update in updates) yield return update;
			yield return new RxDebug_CheatLevelUpAccountResponse { success = true };
		}

		/// <summary>Starts the player's running login calendars anew: the next request grants their first day again.</summary>
		RxNetMessageBase On(RxDebug_ResetDailyLoginRewardsRequest request)
		{
			DateTime now = DateTime.UtcNow;
			foreach (Messages.dailyloginrewards.RxDailyLoginRewards_CalendarData calendar in new[] { m_player.dailyLoginRewards.dailyLoginCalendar, m_player.dailyLoginRewards.newPlayerCalendar, m_player.dailyLoginRewards.lapsedLoginCalendar })
			{
				if (calendar == null || string.IsNullOrEmpty(calendar.currentCalendarId)) continue;
				calendar.numGranted = 0;
				calendar.startDate = now;
				calendar.nextGrantingDate = now;
			}
			return new RxDebug_ResetDailyLoginRewardsResponse { success = true };
		}
	

		/// <summary>The sum of the perk's mods that run now (begun and not expired; 0 for either means always).</summary>
		double ActivePerk(RxAccount_PerkType type)
		{
			long now = JavaMilliseconds(DateTime.UtcNow.AddSeconds(m_timeOffsetSeconds));
			return m_player.perks.Where(p => p.perkType == type).SelectMany(p => p.mods).Where(m => (m.begins == 0 || m.begins <= now) && (m.expires == 0 || m.expires >= now)).Sum(m => (double)m.data);
		}

		/// <summary>Doubles the heroes' mission experience for the minutes asked: a mission XP perk (100%) from now, as a voucher's.</summary>
		IEnumerable<RxNetMessageBase> On(RxDebug_CheatDoubleXPRequest request)
		{
			if (request.durationInMinutes <= 0)
			{
				yield return Failed<RxDebug_CheatDoubleXPResponse>("error_invalid_duration");
				yield break;
			}
			RxAccount_Perk perk = m_player.perks.FirstOrDefault(p => p.perkType == RxAccount_PerkType.MissionXPIncrease);
			if (perk == null)
			{
				perk = new RxAccount_Perk { perkType = RxAccount_PerkType.MissionXPIncrease };
				m_player.perks.Add(perk);
			}
			long now = JavaMilliseconds(DateTime.UtcNow.AddSeconds(m_timeOffsetSeconds));
			perk.mods.RemoveAll(m => m.source == "voucher perk MissionXPIncrease");
			perk.mods.Add(new RxAccount_PerkMod { data = 100, source = "voucher perk MissionXPIncrease", begins = now, expires = now + request.durationInMinutes * 60000L });
			yield return new RxAccount_PerksMessage { perks = m_player.perks };
			yield return new RxDebug_CheatDoubleXPResponse { success = true };
		}

		/// <summary>As many loose jewels of the stat asked as asked, at its stars; the jewel's kind follows its stat.</summary>
		IEnumerable<RxNetMessageBase> On(RxDebug_GrantJewelRequest request)
		{
			RxEquipment_JewelType kind = Enum.GetValues(typeof(RxEquipment_JewelType)).Cast<RxEquipment_JewelType>()
				.FirstOrDefault(t => request.jewelStat.ToString().StartsWith(t.ToString(), StringComparison.OrdinalIgnoreCase));
			if (request.jewelStat == RxEquipment_StatType.Unknown)
			{
				yield return Failed<RxDebug_GrantJewelResponse>("error_unknown_stat");
				yield break;
			}
			for (int i = 0; i < Math.Max(1, request.count); i++)
			{
				JsonObject json = new JsonObject();
				json.PutString("type", RxItem_InventoryType.Jewel.ToString());
				json.PutString("uniqueID", RxGukey.NewRandom().ToString());
				json.PutInt("quantity", 1);
				json.PutString("jewelType", kind.ToString());
				json.PutString("equippedEquipmentID", "");
				json.PutInt("stars", Math.Max(1, request.stars));
				json.PutInt("level", 1);
				json.PutString("primaryStat", request.jewelStat.ToString());
				json.PutString("abilityKey", "");
				RxItem_JewelItem jewel = new RxItem_JewelItem();
				Jewel.PopulateJewelItemFieldsFromJSON(jewel, json);
				m_player.jewels.Add(DataBinder.Fill(jewel));
				yield return new RxItem_AddMessage { itemJson = json.ToJson() };
			}
			yield return new RxDebug_GrantJewelResponse { success = true };
		}
	}
}
