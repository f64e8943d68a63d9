// Stand-in of the game's server.
// The daily dungeons of the world map (the equipment dungeon and the lost dungeon) are temples of the
// daily regions (Replies.Events): a node is begun and fought the same way; a region whose schedule
// overrides its currency with dungeon keys (region_schedule currency_override) takes a dungeon key for
// its node, priced as the temples price a key.
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.dailydungeon;
using Messages.mission;
using Messages.region;

namespace GameServer
{
	public sealed partial class Replies
	{
		IEnumerable<RxNetMessageBase> On(RxWorldMap_SpendDungeonEventKeyRequest request)
		{
			RxMission_Ticket ticket;
			RxWorldMap_ServerRegion region = m_player.worldMap.dailyRegions.FirstOrDefault(r => r.regionID == request.nodeIDInfo.regionID);
			Dictionary<string, string> schedule = region == null ? null : m_tables.Row("region_schedule", region.regionKey);
			if (region == null || !m_templeNodesBegun.TryGetValue(request.nodeIDInfo.nodeID, out ticket) || ticket.regionID != region.regionID || schedule == null || schedule["currency_override"] != "dungeon_event_key")
			{
				yield return new RxWorldMap_SpendDungeonEventKeyResponse { success = false, failReasonStr = "error_node_not_found", nodeIDInfo = request.nodeIDInfo };
				yield break;
			}
			long cost = (long)Decimal(m_tables.Row("node_types", ticket.nodeKey) ?? new Dictionary<string, string>(), "currencyCostMult");
			if (!m_player.AlterCurrency("dungeon_event_key", -cost))
			{
				yield return new RxWorldMap_SpendDungeonEventKeyResponse { success = false, failReasonStr = "worldmap_not_enough_dungeon_event_keys", nodeIDInfo = request.nodeIDInfo };
				yield break;
			}
			m_templeNodesBegun.Remove(request.nodeIDInfo.nodeID);
			m_missionsBegun[ticket.ticket] = result => EndTempleMission(region, ticket, result);

			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxWorldMap_SpendDungeonEventKeyResponse { success = true, nodeIDInfo = request.nodeIDInfo };
		}
	}
}
