// Stand-in of the game's server.
// The server's answers for going back on the Path of the Ancients: back to the last checkpoint reached
// (the nodes after it to be fought again, the heroes' health restored), and restarting the path from its
// beginning at the next rank, up to the game definitions' highest rank.
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.pathoftheancients;

namespace GameServer
{
	public sealed partial class Replies
	{
		IEnumerable<RxNetMessageBase> On(RxPathOfTheAncients_LoadFromCheckpointRequest request)
		{
			RxPathOfTheAncients_PlayerData state = PathState();
			List<Dictionary<string, string>> rows = PathRows(state.currentPathID);
			List<string> phases = rows.Select(r => r["phaseID"]).Distinct().ToList();
			int current = phases.IndexOf(state.currentPhaseID);
			// As the game offers it: on a path under way (a completed path has no checkpoint to go back to).
			int checkpoint = current < 0 ? -1 : phases.FindLastIndex(current, p => rows.First(r => r["phaseID"] == p)["phaseType"] == "checkpoint");
			if (checkpoint < 0)
			{
				yield return Failed<RxPathOfTheAncients_LoadFromCheckpointResponse>("pota_no_checkpoint");
				yield break;
			}
			EnterPhase(state, checkpoint + 1 < phases.Count ? phases[checkpoint + 1] : null, null);
			yield return new RxPathOfTheAncients_LoadFromCheckpointResponse { success = true };
		}

		IEnumerable<RxNetMessageBase> On(RxPathOfTheAncients_ResetRequest request)
		{
			RxPathOfTheAncients_PlayerData state = PathState();
			// As the game allows it (PathOfTheAncientsScreenController): resets enabled, or a rank still to reach.
			int maxRank = (int)m_tables.Definition("conquest_max_rank", 1);
			if (string.IsNullOrEmpty(state.currentPathID) || (!m_tables.Json("game_defs").GetBool("conquest_reset_enabled", false) && state.currentRank >= maxRank))
			{
				yield return Failed<RxPathOfTheAncients_ResetResponse>("pota_reset_not_enabled");
				yield break;
			}
			state.currentRank = System.Math.Min(state.currentRank + 1, maxRank);
			EnterPhase(state, PathRows(state.currentPathID).First()["phaseID"], null);
			yield return new RxPathOfTheAncients_ResetResponse { success = true };
		}
	}
}
