using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Replay;
using DebugOverlayX;
using Engine.Network;
using Messages.coop;
using Messages.mission;
using Messages.multiplayer;
using Messages.raid;
using Messages.reward;
using Messages.task;

/// <summary>
/// Referencing the server task that is normally on the leader of the coop mission, Client-side RxTask.
/// Simulates and plays this replay back onto the Leader client.
/// </summary>
public class RxCoopTask : RxTask
{
	// Copied from a RxCoop_CoopTask
	private RxCoop_CoopState	_coopState;
	private RxGukey				_regionID;
	private RxGukey				_nodeID;
	private RxGukey				_leaderID;
	private List<RxMultiplayer_Team> _teams;
	private DateTime			_beginDate;
	private string				_replayID;
	private RxMission_MissionResult _result;
	private RxReward_RewardDefinition _rewards;

	private bool				_listeningForReplayComplete = false;
	private Action				_aboutToStartCallback;


	public RxCoopTask(RxCoop_CoopTask task, Action aboutToStartCallback = null) : base(task)
	{
		_coopState		= task.coopState;
		_regionID		= task.regionID;
		_nodeID			= task.nodeID;
		_leaderID		= task.leaderID;
		_teams			= task.teams;
		_beginDate		= task.beginDate;
		_replayID		= task.replayID;
		_result			= task.result;
		_rewards		= task.rewards;
		_aboutToStartCallback = aboutToStartCallback;

		// Setup runs only when the task arrives already in PreComputing; a task built in any other
		// state neither simulates nor listens, even if a later UpdateTask moves it to PreComputing.
		if (_coopState == RxCoop_CoopState.PreComputing)
		{
			// Only the leader's device simulates the battle; other members just wait for the
			// completed-replay response and then fetch the replay.
			if (_leaderID == ClientAccountData.LocalPlayer.RumplayerGukey)
			{
				PrecomputeMissionXML();
			}

			// The server also sends this to the victims. Listen in case that one gets proced first.
			if (!_listeningForReplayComplete)
			{
				_listeningForReplayComplete = true;
				// The listener is removed when the response arrives or in the finalizer, so the
				// guard flag keeps it from being registered twice.
				CommsManager.Instance.AddServerMessageListener<RxCoop_ReportReplayCompletedResponse>(OnReplayUploaded);
			}
		}
	}

	public RxCoop_CoopState GetCoopState()
	{
		return _coopState;
	}

	public RxMission_MissionResult GetResult()
	{
		return _result;
	}

	public RxReward_RewardDefinition GetRewards()
	{
		return _rewards;
	}

	/// <summary>
	/// This finalizer runs only if the listener is already gone, because CommsManager holds a
	/// delegate to this object; in practice OnReplayUploaded is what unregisters it.
	/// </summary>
	~RxCoopTask()
	{
		if (_listeningForReplayComplete)
		{
			CommsManager.Instance.RemoveServerMessageListener<RxCoop_ReportReplayCompletedResponse>(OnReplayUploaded);
		}
	}

	public void UpdateTask(RxCoop_CoopTask task)
	{
		_coopState		= task.coopState;
		_regionID		= task.regionID;
		_nodeID			= task.nodeID;
		_leaderID		= task.leaderID;
		_teams			= task.teams;
		_beginDate		= task.beginDate;
		_replayID		= task.replayID;
		_result			= task.result;
		_rewards		= task.rewards;
	}

	public override bool IsComplete()
	{
		return _coopState == RxCoop_CoopState.RewardsCollected;
	}

	private void PrecomputeMissionXML()
	{
		DOXManager.AddTextToType(DOXType.coop, "mission xml precomputing");

		BaseRiftRegion baseRiftRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_regionID);
		BaseRiftNode node = baseRiftRegion.GetNodeByID(_nodeID);

		GameDataManager.LoadMissionXMLs(new List<string>() { node.missionFileName }, OnReceivedMissionXML);
	}

	private void OnReceivedMissionXML(string missionName, string missionXMLString)
	{
		DOXManager.AddTextToType(DOXType.coop, "received mxml");

		PrecomputeBattle(missionXMLString);
	}

	private void PrecomputeBattle(string missionXMLString)
	{
		DOXManager.AddTextToType(DOXType.coop, "precompute battle");

		// copied from CreateServerCoopMission in WorldMap.cs
		// substitute the server's simulation process
		BaseRiftRegion baseRiftRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_regionID);
		BaseRiftNode node = baseRiftRegion.GetNodeByID(_nodeID);

		// The final true argument and the OnMissionComplete callback have this device run the
		// mission in place of the server's simulation.
		MissionInstance missionInstance = ClientAccountData.LocalPlayer.MissionManager.SimulateCoop(_participantIds, _teams, node.nodeID, _regionID, node.nodeKey, missionXMLString, null, OnMissionComplete, true);
	}

	private void OnMissionComplete(RxMission_MissionResultInfo resultInfo)
	{
		// substitute the server's upload replay on completion step. 
		DOXManager.AddTextToType(DOXType.coop, "mission precomputed");
		DOXManager.AddTextToType(DOXType.coop, ">duration: " + resultInfo.duration, false);
		DOXManager.AddTextToType(DOXType.coop, ">ticket  : " + resultInfo.ticket, false);

		// The replay is uploaded under the simulation ticket, and that same ticket string becomes
		// the replayID in the report, so members later look it up by that ID.
		ReplayManager.instance.UploadReplay(resultInfo.ticket.ToString(),
		(success =>
		{
			// A failed upload shows the connection error and keeps the player logged in; the task stays
			// in PreComputing.
			if (success)
			{
				// Manually throw over the server request since we've finished.
				RxCoop_ReportReplayCompletedRequest request = new RxCoop_ReportReplayCompletedRequest();
				request.leaderID = _leaderID;
				request.replayID = resultInfo.ticket.ToString();
				request.result = resultInfo.result;
				CommsManager.Instance.SendServerMessage(request);
			}
			else
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_serverfailedrespond"), false);
			}
		}));
	}

	private void OnReplayUploaded(RxCoop_ReportReplayCompletedResponse msg)
	{
		DOXManager.AddTextToType(DOXType.coop, "replay uploaded");

		// Clear the flag before unregistering so the finalizer does not remove the listener a
		// second time.
		_listeningForReplayComplete = false;
		CommsManager.Instance.RemoveServerMessageListener<RxCoop_ReportReplayCompletedResponse>(OnReplayUploaded);

		// Update our task using the response task from the server
		UpdateTask(msg.coopTask);

		ShortcutReplayIfAlreadyOnDevice();
	}

	// try to get this replayID off the device (precomputed). If not available, this is also the "download replay visual" fcn.
	// returns true if it's already on device
	public bool ShortcutReplayIfAlreadyOnDevice()
	{
		ReplayData replayData;
		// On the leader the precomputed replay is found locally under the ticket ID, so no
		// download is needed.
		if (ReplayManager.instance.TryGetDataWithUniqueID(_replayID, out replayData))
		{
			// SafeInvoke is used because the callback is optional and may be null.
			_aboutToStartCallback.SafeInvoke();
			CoopReplayVisualizer.PlayCoopReplay(replayData, this);
			return true;
		}

		// if we don't have the replay, download it here
		ReplayManager.instance.DownloadReplayStreamed(_replayID, OnReplayDownloadedStreamed);
		return false;
	}

	public void OnRestartReplay(Action aboutToStartCallback = null)
	{
		// An existing callback is kept and the new one ignored, so the first callback supplied
		// always wins.
		if (_aboutToStartCallback == null)
		{
			_aboutToStartCallback = aboutToStartCallback;
		}

		// If we have a replayID, just grab that and play it again.
		if (_replayID != null)
		{
			ShortcutReplayIfAlreadyOnDevice();
		}
	}

	private void OnReplayDownloadedStreamed(bool success, ReplayDataStreamed downloadedReplay, System.IO.MemoryStream stream)
	{
		if (success)
		{
			DOXManager.AddTextToType(DOXType.coop, "replay downloaded");
			DOXManager.AddTextToType(DOXType.coop, ">animations: " + downloadedReplay.allGroups.Count, false);

			_aboutToStartCallback.SafeInvoke();
			CoopReplayVisualizer.PlayCoopReplay(downloadedReplay, this);
		}
	}

	public override void CompleteTask()
	{
		CompleteTask(null);
	}
    public void CompleteTask(RxWorldMap_RaidItemSellInfoRecord sellInfo)
	{
		// Ending is allowed only after the replay is complete; in any other state the call does
		// nothing and sends no request.
		if (_coopState == RxCoop_CoopState.ReplayCompleted)
		{
			RxCoop_EndCoopRequest request = new RxCoop_EndCoopRequest();
			request.leaderID = _leaderID;
			if (sellInfo != null)
			{
				request.sellInfo = sellInfo;
			}

			CommsManager.Instance.RequestServerResponse<RxCoop_EndCoopResponse>(request, delegate(bool receivedResponse, RxCoop_EndCoopResponse response) 
			{
				if (receivedResponse)
				{
					if (response.success)
					{
						// The region for _regionID is expected to be a CoopRegion; if it is not,
						// the cast yields null and EndCoopMission throws.
						CoopRegion coopRegion = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_regionID) as CoopRegion;
						coopRegion.EndCoopMission();
					}
					else
					{
						RxLog.Error("CoopTask got a failed RxCoop_EndCoopResponse: " + response.failReasonStr, RxLog.ReportingMethod.LocalAndRemote);
					}
				}
				else
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_serverfailedrespond"));
				}
			});
		}
	}
}
