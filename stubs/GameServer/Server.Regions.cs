// Stand-in of the game's server.
// What the operators open and close on the world map without the game asking: the gem mine, and an
// epic region when its time comes, which the players online are told of by messages pushed over their
// game connections.
using System;
using Messages.mine;
using Messages.region;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Server
	{
		/// <summary>The operators open the gem mine for the player; the game is told it was added.</summary>
		public void OpenMine()
		{
			RxWorldMap_ServerMineRegion mine;
			lock (Player)
			{
				mine = Replies.OpenedMine(m_tables, DateTime.UtcNow);
				Player.worldMap.mineRegion = mine;
			}
			Debug.Log("GameServer: the gem mine opened");
			Send(new RxWorldMap_AddMineRegionMessage { mineRegion = mine });
		}

		/// <summary>The operators close the gem mine; the game is told it was removed.</summary>
		public void CloseMine()
		{
			RxGukey regionID;
			lock (Player)
			{
				regionID = Player.worldMap.mineRegion.regionID;
				Player.worldMap.mineRegion = new RxWorldMap_ServerMineRegion { isNull = true };
			}
			Debug.Log("GameServer: the gem mine closed");
			Send(new RxWorldMap_RemoveRegionMessage { regionID = regionID, riftLocation = 0, cleared = false });
		}

		/// <summary>An epic region's time has come: the operators open it for the player, and the game is told.</summary>
		public void OpenEpic()
		{
			RxWorldMap_ServerRegion epic;
			lock (Player)
			{
				epic = Replies.OpenedEpic(DateTime.UtcNow);
				Player.worldMap.epicRegions.Add(epic);
			}
			Debug.Log("GameServer: an epic region opened");
			Send(new RxWorldMap_AddRegionMessage { type = RxWorldMap_RiftRegionType.EpicRegion, region = epic });
		}
	}
}
