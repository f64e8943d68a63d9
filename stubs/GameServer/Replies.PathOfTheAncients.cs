// Stand-in of the game's server.
// The server's answers for the Path of the Ancients: the player's place on the path open now (the
// game data's schedule and path rows), a node's battle begun for its energy, and its result: a won
// node is done, a phase whose nodes are all done leads to the next, and a checkpoint reached pays its
// rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.mission;
using Messages.pathoftheancients;
using Messages.reward;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The POTA battle begun and not yet reported, and its node.</summary>
		RxGukey m_potaTicket;
		string m_potaNodeID;

		RxNetMessageBase On(RxPathOfTheAncients_StateRequest request)
		{
			return new RxPathOfTheAncients_RefreshStateResponse { success = true, playerData = PathState() };
		}

		/// <summary>The player's place on the path; with none yet, the first path open now, past its starting checkpoint.</summary>
		RxPathOfTheAncients_PlayerData PathState()
		{
			RxPathOfTheAncients_PlayerData state = m_player.pathOfTheAncients;
			if (string.IsNullOrEmpty(state.currentPathID))
			{
				Dictionary<string, string> path = m_tables.Rows("pathoftheancients_schedule").FirstOrDefault(p => TimespanContains(p["activeTimespan"], DateTime.UtcNow));
				if (path != null)
				{
					state.currentPathID = path["pathID"];
					state.currentRank = 1;
					EnterPhase(state, PathRows(state.currentPathID).First()["phaseID"], null);
				}
				else
				{
					state.currentPathID = "";
					state.currentPhaseID = "";
				}
			}
			return state;
		}

		/// <summary>A path's rows (pathoftheancients_data, a row a node), in order.</summary>
		List<Dictionary<string, string>> PathRows(string pathID)
		{
			return m_tables.Rows("pathoftheancients_data").Where(r => r["pathID"] == pathID).ToList();
		}

		/// <summary>The amounts of a game data cell such as "200 soft_currency, 3 energy" (a bare key is one).</summary>
		static List<RxCurrency_Pair> Amounts(string cell)
		{
			List<RxCurrency_Pair> amounts = new List<RxCurrency_Pair>();
			foreach (string item in cell.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				string[] parts = item.Split(' ');
				amounts.Add(new RxCurrency_Pair { currencyKey = parts[parts.Length - 1], currencyAmount = parts.Length == 2 ? long.Parse(parts[0]) : 1 });
			}
			return amounts;
		}

		/// <summary>
		/// Makes a phase current. A checkpoint is reached as soon as it is: its rewards are paid and the
		/// player goes on to the phase after it; past the last phase the path is complete.
		/// </summary>
		void EnterPhase(RxPathOfTheAncients_PlayerData state, string phaseID, RxReward_RewardDefinition rewards)
		{
			List<Dictionary<string, string>> rows = PathRows(state.currentPathID);
			List<string> phases = rows.Select(r => r["phaseID"]).Distinct().ToList();
			state.nodeData = new List<RxPathOfTheAncients_NodeData>();
			if (phaseID == null)
			{
				state.currentPhaseID = "complete";
				state.currentPhaseType = RxPathOfTheAncients_PhaseType.complete;
				return;
			}
			Dictionary<string, string> first = rows.First(r => r["phaseID"] == phaseID);
			state.currentPhaseID = phaseID;
			state.currentPhaseType = (RxPathOfTheAncients_PhaseType)Enum.Parse(typeof(RxPathOfTheAncients_PhaseType), first["phaseType"]);
			if (state.currentPhaseType == RxPathOfTheAncients_PhaseType.checkpoint)
			{
				if (rewards != null)
				{
					foreach (RxCurrency_Pair pair in Amounts(first["rewards"]))
					{
						m_player.AlterCurrency(pair.currencyKey, pair.currencyAmount);
						rewards.currencyAwarded.Add(pair);
					}
				}
				int next = phases.IndexOf(phaseID) + 1;
				EnterPhase(state, next < phases.Count ? phases[next] : null, rewards);
			}
		}

		static string GlobalNodeID(Dictionary<string, string> row)
		{
			return row["phaseID"] + "|" + row["nodeID"];
		}

		IEnumerable<RxNetMessageBase> On(RxMission_BeginPathOfTheAncientsBattleRequest request)
		{
			RxPathOfTheAncients_PlayerData state = PathState();
			Dictionary<string, string> row = PathRows(state.currentPathID).FirstOrDefault(r => GlobalNodeID(r) == request.nodeID);
			// Only a node of the current phase not yet done can be fought.
			if (row == null || row["phaseID"] != state.currentPhaseID || state.nodeData.Any(n => n.nodeID == request.nodeID && n.complete))
			{
				yield return Failed<RxMission_BeginPathOfTheAncientsBattleResponse>("pota_node_not_available");
				yield break;
			}
			if (request.characterIDs.Count == 0 || request.characterIDs.Any(id => m_player.Hero(id) == null))
			{
				yield return Failed<RxMission_BeginPathOfTheAncientsBattleResponse>("error_no_such_hero");
				yield break;
			}
			// The node's cost, in energy.
			if (!m_player.CanAfford(Amounts(row["cost"])))
			{
				yield return Failed<RxMission_BeginPathOfTheAncientsBattleResponse>("error_not_enough_energy");
				yield break;
			}
			m_player.Pay(Amounts(row["cost"]));
			m_potaTicket = RxGukey.NewRandom();
			m_potaNodeID = request.nodeID;
			RxMission_MissionInfo info = new RxMission_MissionInfo
			{
				missionName = row["nodeMissionFilename"],
				missionXMLString = m_tables.XmlText(row["nodeMissionFilename"]),
				ticket = new RxMission_Ticket { ticket = m_potaTicket, characterIDs = request.characterIDs, airshipID = request.airshipID, dateTime = DateTime.UtcNow, nodeKey = request.nodeID }
			};
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxMission_BeginPathOfTheAncientsBattleResponse { success = true, missionInfo = info };
		}

		IEnumerable<RxNetMessageBase> On(RxMission_PathOfTheAncientsBattleResultsRequest request)
		{
			if (request.ticket == default(RxGukey) || request.ticket != m_potaTicket)
			{
				yield return new RxMission_MissionResultsResponse { success = false, failReasonStr = "error_invalid_ticket", failReasonCode = RxMission_FailReasonCode.InvalidTicketNumber };
				yield break;
			}
			m_potaTicket = default(RxGukey);
			RxPathOfTheAncients_PlayerData state = PathState();
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			if (request.result == RxMission_MissionResult.Victory)
			{
				// The node is done, its heroes keeping the health they ended with.
				state.nodeData.Add(new RxPathOfTheAncients_NodeData
				{
					nodeID = m_potaNodeID,
					complete = true,
					heroData = request.heroResults.Select(h => new RxPathOfTheAncients_HeroData { heroID = h.heroID, healthFraction = h.healthFractionRemaining }).ToList()
				});
				List<Dictionary<string, string>> rows = PathRows(state.currentPathID);
				if (rows.Where(r => r["phaseID"] == state.currentPhaseID).All(r => state.nodeData.Any(n => n.nodeID == GlobalNodeID(r) && n.complete)))
				{
					List<string> phases = rows.Select(r => r["phaseID"]).Distinct().ToList();
					int next = phases.IndexOf(state.currentPhaseID) + 1;
					EnterPhase(state, next < phases.Count ? phases[next] : null, rewards);
				}
			}
			if (rewards.currencyAwarded.Count > 0)
			{
				yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
				yield return new RxPathOfTheAncients_RewardMessage { rewards = rewards };
			}
			yield return new RxPathOfTheAncients_RefreshStateResponse { success = true, playerData = state };
			yield return new RxMission_MissionResultsResponse { success = true, rewards = DataBinder.Fill(new RxReward_RewardDefinition()), result = request.result };
		}
	}
}
