// Stand-in of the game's server.
// The server's answers: each request the client sends gets the reply type the client waits for,
// built from the player's state, which the request changes where it says so. Messages the client
// listens for without asking (batches, updates) are sent before the reply they belong to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine.Network;
using Messages.account;
using Messages.building;
using Messages.copyserverdata;
using Messages.currency;
using Messages.equipment;
using Messages.events;
using Messages.friends;
using Messages.guild;
using Messages.guildwar;
using Messages.hero;
using Messages.ignorelist;
using Messages.inapppurchases;
using Messages.inventory;
using Messages.item;
using Messages.login;
using Messages.message;
using Messages.performance;
using Messages.quest;
using Messages.reward;
using Messages.store;
using Messages.timeddialogs;
using Messages.tournament;
using Messages.voucher;
using Messages.worldmap;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Replies
	{
		readonly PlayerState m_player;
		readonly GameTables m_tables;
		readonly Dictionary<Type, MethodInfo> m_handlers = new Dictionary<Type, MethodInfo>();

		public Replies(PlayerState player, GameTables tables)
		{
			m_player = player;
			m_tables = tables;
			foreach (MethodInfo m in typeof(Replies).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] p = m.GetParameters();
				if (m.Name == "On" && p.Length == 1) m_handlers[p[0].ParameterType] = m;
			}
		}

		/// <summary>The messages that answer <paramref name="request"/>, in the order they are sent.</summary>
		public List<RxNetMessageBase> Answer(RxNetMessageBase request)
		{
			List<RxNetMessageBase> answer = new List<RxNetMessageBase>();
			MethodInfo handler;
			lock (m_player)
			{
				if (m_handlers.TryGetValue(request.GetType(), out handler))
				{
					object result;
					try
					{
						result = handler.Invoke(this, new object[] { request });
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
						result = Unanswered(request, "error_server");
					}
					if (result is RxNetMessageBase) answer.Add((RxNetMessageBase)result);
					else if (result is IEnumerable) answer.AddRange(((IEnumerable)result).Cast<RxNetMessageBase>());
				}
				else
				{
					RxNetMessageBase reply = Unanswered(request, "error_not_available");
					if (reply != null) answer.Add(reply);
					Debug.Log("GameServer: " + request.GetType().Name + " is not served; answered " + (reply == null ? "nothing" : reply.GetType().Name));
				}
			}
			foreach (RxNetMessageBase message in answer) DataBinder.Fill(message);
			return answer;
		}

		/// <summary>The request's reply type, unsuccessful where the reply says success or failure.</summary>
		static RxNetMessageBase Unanswered(RxNetMessageBase request, string reason)
		{
			Type replyType = MessageCatalog.ReplyType(request.GetType());
			if (replyType == null) return null;
			RxNetMessageBase reply = (RxNetMessageBase)DataBinder.Blank(replyType);
			RxServerResponse response = reply as RxServerResponse;
			if (response != null)
			{
				response.success = false;
				response.failReasonStr = reason;
			}
			return reply;
		}

		static T Failed<T>(string reason) where T : RxServerResponse, new()
		{
			return new T { success = false, failReasonStr = reason };
		}

		static long JavaMilliseconds(DateTime date)
		{
			return (long)(date - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
		}

		// ---------------------------------------------------------------------------------------
		// Connect and login
		// ---------------------------------------------------------------------------------------

		RxNetMessageBase On(RxLogin_ConnectMessage request)
		{
			Debug.Log("GameServer: client connected (" + request.connectData + ")");
			return new RxLogin_ConnectStatusMessage { statusCode = RxLogin_LoginStatus.STATUS_LOGIN_CONNECT_SUCCEEDED, statusString = "" };
		}

		RxNetMessageBase On(RxLogin_LoginPlayerRequest request)
		{
			if (request.accessToken != m_player.accessToken)
			{
				return Failed<RxLogin_LoginPlayerResponse>("error_session_expired");
			}
			Debug.Log("GameServer: " + m_player.account.accountName + " logged in");
			return new RxLogin_LoginPlayerResponse { success = true, failReasonStr = "" };
		}

		RxNetMessageBase On(RxAccount_DateRequest request)
		{
			return new RxAccount_DateResponse { success = true, dateMS = JavaMilliseconds(DateTime.UtcNow.AddSeconds(m_timeOffsetSeconds)), offsetSeconds_DEBUG = m_timeOffsetSeconds };
		}

		RxNetMessageBase On(RxAccount_AccountLoginDataRequest request)
		{
			return new RxAccount_AccountLoginDataResponse { loginData = m_player.account, permissionsData = m_player.permissions };
		}

		RxNetMessageBase On(RxAccount_CurrencyLoginDataRequest request)
		{
			// Every timed currency is full, so its tick starts now.
			DateTime now = DateTime.UtcNow;
			return new RxAccount_CurrencyLoginDataResponse
			{
				loginData = new RxAccount_CurrencyLoginData
				{
					accountCurrencyData = m_player.CurrencyData(),
					lastEnergyTickDate = now,
					lastTempleKeyTickDate = now,
					lastArenaKeyTickDate = now,
					lastGuildWarEnergyTickDate = now,
					lastHeroEventEnergyTickDate = now,
					lastDungeonEventKeyTickDate = now,
					lastCoopDungeonEnergyTickDate = now
				}
			};
		}

		RxNetMessageBase On(RxWorldMap_LoginDataRequest request)
		{
			return new RxWorldMap_LoginDataResponse { loginData = new RxWorldMap_LoginData { map = m_player.worldMap } };
		}

		RxNetMessageBase On(RxBuilding_BuildingLoginDataRequest request)
		{
			return new RxBuilding_BuildingLoginDataResponse { success = true, buildings = m_player.buildings };
		}

		IEnumerable<RxNetMessageBase> On(RxHero_HeroLoginDataRequest request)
		{
			// The heroes in the reserve come with the reserve barracks (RxHero_LoadReserveBarracksRequest).
			yield return new RxHero_BatchUpdateMessage { heros = m_player.heroes.Where(h => h.isActive).ToList() };
			yield return new RxHero_HeroLoginDataResponse { success = true, teams = m_player.teams };
		}

		IEnumerable<RxNetMessageBase> On(RxEquipment_EquipmentLoginDataRequest request)
		{
			yield return new RxEquipment_BatchUpdateMessage { updatedEquipmentBatch = m_player.equipment };
			yield return new RxEquipment_EquipmentLoginDataResponse();
		}

		IEnumerable<RxNetMessageBase> On(RxEquipment_JewelLoginDataRequest request)
		{
			yield return new RxEquipment_BatchJewelUpdateMessage { updatedJewelBatch = m_player.jewels };
			yield return new RxEquipment_JewelLoginDataResponse();
		}

		RxNetMessageBase On(RxAccount_GetMyPerksRequest request)
		{
			return new RxAccount_PerksMessage { perks = m_player.perks };
		}

		RxNetMessageBase On(RxQuest_LoginDataRequest request)
		{
			return new RxQuest_LoginDataResponse { success = true, status = QuestStatus(true, false) };
		}

		RxNetMessageBase On(RxCopyCSVRequest request)
		{
			return new RxCopyCSVResponse { success = true, timeSpan = m_player.timeSpans, localization = new List<RxLocalizationData>(), guildwarScheduleData = new List<RxGuildWarScheduleData>() };
		}

		RxNetMessageBase On(RxAccount_SetFirstLoadCompleteDateMessage request)
		{
			m_player.account.firstLoadCompleteDate = DateTime.UtcNow;
			return new RxAccount_FirstLoadCompleteDateResponse { firstLoadCompleteDate = m_player.account.firstLoadCompleteDate };
		}

		IEnumerable<RxNetMessageBase> On(RxLogin_ClientReadyRequest request)
		{
			Debug.Log("GameServer: client ready with " + m_player.heroes.Count + " heroes");
			yield return new RxLogin_ClientReadyResponse();
			// Quests that turned active since the player last heard are announced once the game is ready.
			if (m_player.quests.activeInstances.Any(q => q.newlyActive)) yield return QuestStatus(true);
		}

		// ---------------------------------------------------------------------------------------
		// What the client asks for once logged in
		// ---------------------------------------------------------------------------------------

		IEnumerable<RxNetMessageBase> On(RxInventory_InventoryDataRequest request)
		{
			yield return new RxInventory_InventoryDataMessage { inventoryData = m_player.inventory };
			yield return new RxInventory_InventoryDataResponse { success = true };
		}

		RxNetMessageBase On(RxStore_ContextualOffersScheduledRequest request)
		{
			return new RxStore_ContextualOffersScheduledResponse { success = true };
		}

		RxNetMessageBase On(RxTimedDialogs_StatusRequest request)
		{
			return new RxTimedDialogs_StatusResponse { success = true, dialogIDs = TimedDialogs(m_player) };
		}

		RxNetMessageBase On(RxFriendsReferral_GetRewardsStatusRequest request)
		{
			return new RxFriendsReferral_GetRewardsStatusResponse { success = true, rewardStatus = ReferralRewardStatus() };
		}

		RxNetMessageBase On(RxIgnoreList_GetIgnoreListRequest request)
		{
			return new RxIgnoreList_GetIgnoreListResponse { success = true, ignoreList = m_player.ignoreList };
		}

		RxNetMessageBase On(RxWorldMap_EpicTimesRequest request)
		{
			return new RxWorldMap_EpicTimesResponse { success = true, startTimes = EpicStartTimes() };
		}

		RxNetMessageBase On(RxPerformance_PingRequest request)
		{
			return new RxPerformance_PingResponse();
		}

		RxNetMessageBase On(RxHero_GetHeroCollectionRequest request)
		{
			return new RxHero_GetHeroCollectionResponse { success = true, heroCollectionString = Collection(m_player.heroes.SelectMany(h => h.isAscended ? new[] { h.heroKey, m_tables.Row("heroes", h.heroKey)["ascendedXmlName"] } : new[] { h.heroKey })), unseenHeroCollectionString = Collection(m_player.unseenHeroes) };
		}

		/// <summary>Hero keys as the client keeps them: ",a,b," (ClientAccountData.isHeroInCollection), or empty.</summary>
		static string Collection(IEnumerable<string> keys)
		{
			List<string> distinct = keys.Distinct().ToList();
			return distinct.Count == 0 ? "" : "," + string.Join(",", distinct) + ",";
		}

		// ---------------------------------------------------------------------------------------
		// Requests that change the player
		// ---------------------------------------------------------------------------------------

		RxNetMessageBase On(RxAccount_SetRepresentativeHeroRequest request)
		{
			if (m_player.heroes.All(h => h.uniqueID.ToString() != request.heroID)) return Failed<RxAccount_SetRepresentativeHeroResponse>("error_no_such_hero");
			m_player.representativeHeroID = request.heroID;
			return new RxAccount_SetRepresentativeHeroResponse { success = true };
		}

		IEnumerable<RxNetMessageBase> On(RxHero_EquipEquipmentRequest request)
		{
			RxItem_HeroItem hero = m_player.Hero(request.heroId);
			RxItem_EquipmentItem item = m_player.Equipment(request.equipmentId);
			if (hero == null || item == null)
			{
				yield return Failed<RxHero_EquipEquipmentResponse>("error_no_such_item");
				yield break;
			}
			// What the slot held, and what the item was on before, are taken off first.
			RxEquipment_EquipmentSlot slot = hero.equippedSlots.FirstOrDefault(s => s.slotType == request.slot);
			if (slot == null)
			{
				slot = new RxEquipment_EquipmentSlot { slotType = request.slot };
				hero.equippedSlots.Add(slot);
			}
			RxItem_EquipmentItem replaced = m_player.Equipment(slot.itemID);
			if (replaced != null && replaced != item && request.destroyConfirmed)
			{
				// The player chose to destroy what the slot held (EquipmentDestroyConfirmDialog).
				m_player.equipment.Remove(replaced);
				yield return new RxEquipment_ItemsRemovedMessage { itemIDs = new List<RxGukey> { replaced.uniqueID } };
			}
			else if (replaced != null && replaced != item)
			{
				replaced.equippedHeroID = new RxGukey();
				yield return new RxEquipment_UpdateMessage { updatedEquipment = replaced };
			}
			RxItem_HeroItem previousOwner = m_player.Hero(item.equippedHeroID);
			if (previousOwner != null && previousOwner != hero)
			{
				previousOwner.equippedSlots.RemoveAll(s => s.itemID == item.uniqueID);
				yield return new RxHero_UpdateMessage { hero = previousOwner };
			}
			slot.itemID = item.uniqueID;
			item.equippedHeroID = hero.uniqueID;
			yield return new RxEquipment_UpdateMessage { updatedEquipment = item };
			yield return new RxHero_UpdateMessage { hero = hero };
			yield return new RxHero_EquipEquipmentResponse { success = true, heroId = request.heroId, equipmentId = request.equipmentId, slot = request.slot };
		}

		IEnumerable<RxNetMessageBase> On(RxHero_UnequipEquipmentRequest request)
		{
			RxItem_HeroItem hero = m_player.Hero(request.heroId);
			RxItem_EquipmentItem item = m_player.Equipment(request.equipmentId);
			if (hero == null || item == null || item.equippedHeroID != hero.uniqueID)
			{
				yield return Failed<RxHero_UnequipEquipmentResponse>("error_not_equipped");
				yield break;
			}
			// Priced as the client prices it (GameDataManager.getUnequipCostForEquipment): the item's level row.
			Dictionary<string, string> row = m_tables.Row("equipment_levels", (item.slotType == RxEquipment_SlotType.crown ? "crown_" : "") + item.stars + "_" + item.level);
			if (!m_player.AlterCurrency("soft_currency", -(row == null ? 0 : GameTables.Number(row, "unequipPrice"))))
			{
				yield return Failed<RxHero_UnequipEquipmentResponse>("error_not_enough_currency");
				yield break;
			}
			hero.equippedSlots.RemoveAll(s => s.itemID == item.uniqueID);
			item.equippedHeroID = new RxGukey();
			yield return new RxEquipment_UpdateMessage { updatedEquipment = item };
			yield return new RxHero_UpdateMessage { hero = hero };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxHero_UnequipEquipmentResponse { success = true, heroId = request.heroId, equipmentId = request.equipmentId };
		}

		IEnumerable<RxNetMessageBase> On(RxHero_LockHeroRequest request)
		{
			RxItem_HeroItem hero = m_player.Hero(request.heroID);
			if (hero == null)
			{
				yield return Failed<RxHero_LockHeroResponse>("error_no_such_hero");
				yield break;
			}
			hero.isLocked = request.isLocked;
			yield return new RxHero_UpdateMessage { hero = hero };
			yield return new RxHero_LockHeroResponse { success = true };
		}

		IEnumerable<RxNetMessageBase> On(RxHero_ActivateRequest request)
		{
			List<RxItem_HeroItem> heroes = request.heroIds.Select(id => m_player.Hero(id)).ToList();
			if (heroes.Contains(null))
			{
				yield return Failed<RxHero_ActivateResponse>("error_no_such_hero");
				yield break;
			}
			foreach (RxItem_HeroItem hero in heroes)
			{
				hero.isActive = request.activate;
				yield return new RxHero_ActivationStateChangedMessage { heroID = hero.uniqueID, activate = request.activate };
			}
			yield return new RxHero_ActivateResponse { success = true, heroIds = request.heroIds, activate = request.activate };
		}

		RxNetMessageBase On(RxHero_SetHeroSeenRequest request)
		{
			m_player.unseenHeroes.Remove(request.heroKey);
			return new RxHero_SetHeroSeenResponse { success = true, unseenHeroCollectionString = Collection(m_player.unseenHeroes) };
		}

		RxNetMessageBase On(RxQuest_SetHasSeenStoryRequest request)
		{
			RxQuest_QuestInstance quest = m_player.quests.activeInstances.FirstOrDefault(q => q.questKey == request.questKey);
			// A completed quest's story is seen as it is claimed; only an active quest keeps the mark.
			if (quest != null) quest.hasSeenStory = true;
			else if (!m_player.quests.completedInstances.Contains(request.questKey) && !m_player.quests.rewardedInstances.Contains(request.questKey)) return Failed<RxQuest_SetHasSeenStoryResponse>("error_no_such_quest");
			return new RxQuest_SetHasSeenStoryResponse { success = true, questKey = request.questKey };
		}

		RxNetMessageBase On(RxIgnoreList_AddIgnoreRequest request)
		{
			if (!m_player.ignoreList.Contains(request.targetGukey)) m_player.ignoreList.Add(request.targetGukey);
			return new RxIgnoreList_AddIgnoreResponse { success = true };
		}

		RxNetMessageBase On(RxIgnoreList_RemoveIgnoreRequest request)
		{
			m_player.ignoreList.Remove(request.targetGukey);
			return new RxIgnoreList_RemoveIgnoreResponse { success = true };
		}

		IEnumerable<RxNetMessageBase> On(RxEquipment_UpgradeEquipmentRequest request)
		{
			RxItem_EquipmentItem item = m_player.Equipment(request.equipmentID);
			if (item == null)
			{
				yield return Failed<RxEquipment_UpgradeEquipmentResponse>("error_no_such_item");
				yield break;
			}
			// Priced as the client prices it (GameDataManager.getUpgradeCostForEquipment): the next
			// level's row, in crown currency for a crown, artifact xp for an artifact, else soft currency.
			bool crown = item.slotType == RxEquipment_SlotType.crown;
			bool artifact = !string.IsNullOrEmpty(item.artifactKey);
			Dictionary<string, string> next = m_tables.Row("equipment_levels", (crown ? "crown_" : "") + item.stars + "_" + (item.level + 1));
			if (next == null)
			{
				yield return Failed<RxEquipment_UpgradeEquipmentResponse>("error_max_level");
				yield break;
			}
			long cost = GameTables.Number(next, crown ? "crown_currency_required" : artifact ? "artifact_xp_required" : "soft_currencyRequired");
			if (!m_player.AlterCurrency(crown ? "crown_currency" : artifact ? "artifact_xp" : "soft_currency", -cost))
			{
				yield return Failed<RxEquipment_UpgradeEquipmentResponse>("error_not_enough_currency");
				yield break;
			}
			item.level++;
			yield return new RxEquipment_UpdateMessage { updatedEquipment = item };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxEquipment_UpgradeEquipmentResponse { success = true, equipmentID = request.equipmentID };
		}

		IEnumerable<RxNetMessageBase> On(RxEquipment_UpgradeJewelRequest request)
		{
			RxItem_JewelItem jewel = m_player.Jewel(request.jewelID);
			if (jewel == null)
			{
				yield return Failed<RxEquipment_UpgradeJewelResponse>("error_no_such_item");
				yield break;
			}
			// As GameDataManager.getUpgradeCostForJewel: ability jewels cost crown currency.
			bool ability = jewel.jewelType == RxEquipment_JewelType.Ability;
			Dictionary<string, string> next = m_tables.Row("jewel_levels", jewel.stars + "_" + (jewel.level + 1));
			if (next == null)
			{
				yield return Failed<RxEquipment_UpgradeJewelResponse>("error_max_level");
				yield break;
			}
			long cost = GameTables.Number(next, ability ? "crown_currency_required" : "soft_currencyRequired");
			if (!m_player.AlterCurrency(ability ? "crown_currency" : "soft_currency", -cost))
			{
				yield return Failed<RxEquipment_UpgradeJewelResponse>("error_not_enough_currency");
				yield break;
			}
			jewel.level++;
			yield return new RxEquipment_JewelUpdateMessage { updatedJewel = jewel };
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxEquipment_UpgradeJewelResponse { success = true, jewelID = request.jewelID };
		}

		IEnumerable<RxNetMessageBase> On(RxBuilding_UpgradeRequest request)
		{
			RxItem_BuildingItem building = m_player.buildings.FirstOrDefault(b => b.uniqueID == request.targetId);
			Dictionary<string, string> next = building == null ? null : m_tables.Row("building_levels", building.buildingKey + "_" + (building.level + 1));
			if (building == null || next == null)
			{
				yield return Failed<RxBuilding_UpgradeResponse>(building == null ? "error_no_such_item" : "error_max_level");
				yield break;
			}
			// The level's upgrade offer names its price (BuildingUpgradeDialogController shows it).
			string offerID;
			RxStore_OfferItem offer = next.TryGetValue("upgradeOffer", out offerID) ? m_player.offers.FirstOrDefault(o => o.offerID == offerID) : null;
			if (offer != null && !m_player.CanAfford(offer.price.currencyPairs))
			{
				yield return Failed<RxBuilding_UpgradeResponse>("error_not_enough_currency");
				yield break;
			}
			if (offer != null)
			{
				m_player.Pay(offer.price.currencyPairs);
				yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			}
			building.level++;
			yield return new RxBuilding_UpdateMessage { building = building };
			if (ScoreQuests(RxQuest_ObjectiveType.BuildingLevel, building.buildingKey))
			{
				QuestsDone();
				yield return QuestStatus(false);
			}
			yield return new RxBuilding_UpgradeResponse { success = true };
		}
	}
}
