// Stand-in of the game's server.
// The battleships (the aerodrome, the feature the launch reply turns on): the player's battleships
// come with the login, and a blueprint (a row of the game's battleships table) is built into a new
// battleship of its stars.
using System.Collections.Generic;
using Assets.Scripts.Game.Battleships;
using Engine.Network;
using Messages.battleship;
using Messages.item;

namespace GameServer
{
	public sealed partial class Replies
	{
		IEnumerable<RxNetMessageBase> On(RxBattleship_LoginDataRequest request)
		{
			yield return new RxBattleship_BatchUpdateMessage { ships = new List<RxItem_BattleshipItem>(m_player.battleships) };
			yield return new RxBattleship_LoginDataResponse();
		}

		IEnumerable<RxNetMessageBase> On(RxBattleship_BuildBlueprintRequest request)
		{
			Dictionary<string, string> blueprint = m_tables.Row("battleships", request.blueprintId ?? "");
			if (blueprint == null)
			{
				yield return Failed<RxBattleship_BuildBlueprintResponse>("error_no_such_blueprint");
				yield break;
			}
			JsonObject json = new JsonObject();
			json.PutString("type", RxItem_InventoryType.Battleship.ToString());
			json.PutString("uniqueID", RxGukey.NewRandom().ToString());
			json.PutInt("quantity", 1);
			json.PutString("shipKey", request.blueprintId);
			json.PutInt("stars", (int)GameTables.Number(blueprint, "natStars"));
			json.PutInt("xp", 0);
			json.PutBool("isAscended", false);
			json.PutBool("isLocked", false);
			RxItem_BattleshipItem ship = new RxItem_BattleshipItem();
			Battleship.PopulateShipItemFieldsFromJSON(ship, json);
			m_player.battleships.Add(DataBinder.Fill(ship));
			yield return new RxItem_AddMessage { itemJson = json.ToJson() };
			yield return new RxBattleship_BuildBlueprintResponse { success = true };
		}
	}
}
