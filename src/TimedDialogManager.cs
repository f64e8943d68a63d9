/*
 * Schedules timed pop-up dialogs from a server-supplied list and shows at most one dialog per
 * call, with a global minimum interval between dialogs. TriggerNextDialog walks the list
 * round-robin from the entry after the one last shown, and checks each candidate's level, VIP,
 * repeat, location, timespan and mission conditions from timedDialogsData. ShowDialog dispatches
 * on the dialog type. Once a dialog is shown, it records the index and time and tells the server
 * which dialog was shown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game;
using Assets.Scripts.Game.CalendarRewards;
using Assets.Scripts.Game.WorldMapScreen;
using Engine.Network;
using Messages.store;
using Messages.timeddialogs;
using Quest = Assets.Scripts.Game.Quest;


public class TimedDialogManager
{
	/// <summary>
	/// Until a dialog is shown, the interval is measured from TimeTools.javaStartDate.
	/// </summary>
	private DateTime lastDialogShownTime;
	private List<RxTimedDialogs_DialogData> dialogsScheduled = new List<RxTimedDialogs_DialogData>();
	private int curInd;
	/// <summary>
	/// The default of 20 seconds is replaced at login by the timed_dialog_interval_seconds game
	/// definition.
	/// </summary>
	private int POP_UP_FREQ_SECONDS = 20;

	public TimedDialogManager()
	{
		lastDialogShownTime = TimeTools.javaStartDate;
	}

	public void PlayerDidLogin()
	{
		CommsManager.Instance.AddServerMessageListener<RxTimedDialogs_StatusResponse>(OnDialogsUpdate);
		POP_UP_FREQ_SECONDS = GameDataManager.gameDefs.GetInt("timed_dialog_interval_seconds");
		CommsManager.Instance.RequestServerResponse<RxTimedDialogs_StatusResponse>(new RxTimedDialogs_StatusRequest(), (receivedResponse, response) =>
		{
			if (receivedResponse && response.success)
			{
				CommsManager.Instance.ReceiveForwardedServerMessage(response);
			}
		}, false, 10f);

	}

	public void PlayerDidLogout()
	{
		CommsManager.Instance.RemoveServerMessageListener<RxTimedDialogs_StatusResponse>(OnDialogsUpdate);
	}

	/// <summary>
	/// Replaces the whole schedule and restarts the rotation, so the next search begins at index 1.
	/// </summary>
	public void OnDialogsUpdate(RxTimedDialogs_StatusResponse msg)
	{
		curInd = 0;
		dialogsScheduled = msg.dialogIDs;
	}

	public void TriggerNextDialog(string location)
	{
		if(!CanTriggerAnyDialog(location)) { return; }

		int serverInd;
		// Example: with 4 dialogs and curInd 2, the order checked is 3, 0, 1, 2. An empty list
		// skips the loop, so the modulo never divides by zero.
		for (int i = 0; i < dialogsScheduled.Count; i++)
		{
			serverInd = (i + curInd + 1) % dialogsScheduled.Count;
			if(CanTriggerDialog(dialogsScheduled[serverInd], location))
			{
				ShowDialog(dialogsScheduled[serverInd].dialogID, serverInd);
				break;
			}
		}
	}

	/// <summary>
	/// Only the global interval is tested here; the location argument is not used.
	/// </summary>
	private bool CanTriggerAnyDialog(string location)
	{
		return ClientTime.CurrentTime() > lastDialogShownTime.AddSeconds(POP_UP_FREQ_SECONDS);
	}

	private void ShowDialog(string dialogId, int dialogInd)
	{
		var dialogData = GameDataManager.timedDialogsData[dialogId];
		var dialogType = dialogData.GetStringWithDefault("dialogType");
		if (RxTimedDialogs_DialogTypes.eventannounce.convertToString().Equals(dialogType))
		{
			string eventID = dialogData.GetStringWithDefault("dialogParam");
			EventDialog.SpawnFromData(eventID, true);

			// Event announcements record their state as soon as they are spawned. The rategame and
			// dailyloginbonus types record theirs only when the pushed dialog's callback runs.
			curInd = dialogInd;
			lastDialogShownTime = ClientTime.CurrentTime();
			CommsManager.Instance.SendServerMessage(new RxTimedDialogs_ShowRequest() { dialogID = dialogId });
		}
		else if (RxTimedDialogs_DialogTypes.rategame.convertToString().Equals(dialogType))
		{
			ScreenDirector.Director.PushDialogWithKey("RateGameDialog", (controller) =>
			{
				curInd = dialogInd;
				lastDialogShownTime = ClientTime.CurrentTime();
				CommsManager.Instance.SendServerMessage(new RxTimedDialogs_ShowRequest() { dialogID = dialogId });
			});
		}
		else if (RxTimedDialogs_DialogTypes.bundleoffer.convertToString().Equals(dialogType))
		{
			string msgId = dialogData.GetStringWithDefault("dialogParam");
			string category = "limited";
			// A dialogParam such as "offerA|deals" gives offer ID "offerA" and store category
			// "deals"; without a pipe, the category stays "limited".
			if (msgId.Contains("|"))
			{
				string[] msgIds = dialogData.GetStringWithDefault("dialogParam").Split('|');
				msgId = msgIds[0];
				if (msgIds.Length > 1)
				{
					category = msgIds[1];
				}
				
			}
			RxStore_OfferItem item = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(msgId);
			// The offer is shown only while redeems remain. Showing it updates curInd and
			// lastDialogShownTime, so it starts the interval.
			if( item != null && ClientAccountData.LocalPlayer.storeManager.GetRedeemsRemainingForLimitedOffer(item.offerID) > 0 )
			{
				StoreScreenController.DisplayConfirmOfferDialogWithOfferAndName(item, "PopupShowOffer",
					delegate()
					{
						// If the world map is already showing, the dialog is popped and the map
						// navigates to the store. Otherwise the root is replaced with the world
						// map, which navigates once it is created.
						if (ScreenDirector.Director.currentScreen.ScreenKey.Equals("WorldMap"))
						{
							ScreenDirector.Director.PopDialog();
							((WorldMapScreenController) ScreenDirector.Director.currentScreen).NavigateToSubscene(
								"store", category);
						}
						else
						{
							ScreenDirector.Director.ReplaceRootScreenWithKey("WorldMap",
								(controller) => { ((WorldMapScreenController) controller).NavigateToSubscene("store", category); });
						}
					});

				curInd = dialogInd;
				lastDialogShownTime = ClientTime.CurrentTime();
				CommsManager.Instance.SendServerMessage(new RxTimedDialogs_ShowRequest() { dialogID = dialogId });
			}
			
		}
		else if (RxTimedDialogs_DialogTypes.dailyloginbonus.convertToString().Equals(dialogType))
		{
			ScreenDirector.Director.PushDialogWithKey("DailyLoginRewards", (controller) =>
			{
				DailyLoginRewardsScreenDialogController dailyRewardController =
					controller as DailyLoginRewardsScreenDialogController;
				dailyRewardController.AnimateNewReward();
				curInd = dialogInd;
				lastDialogShownTime = ClientTime.CurrentTime();
				CommsManager.Instance.SendServerMessage(new RxTimedDialogs_ShowRequest() { dialogID = dialogId });
			});
		}
		else
		{
			// Unknown types leave curInd and the interval unchanged, so the rotation can reach the
			// same entry again.
			RxLog.Log("Unknown dialog type", RxLog.ReportingMethod.LocalAndRemote, true,
				new Dictionary<string, string> {{dialogType, dialogType}});
		}
	}

	/// <summary>
	/// Returns false at the first failed condition; a condition left empty in the data is skipped.
	/// </summary>
	private bool CanTriggerDialog(RxTimedDialogs_DialogData dialogIdData, string location )
	{
		if (!GameDataManager.timedDialogsData.ContainsKey(dialogIdData.dialogID)) { return false; }
		var data = GameDataManager.timedDialogsData[dialogIdData.dialogID];

		// check level check first
		var accLevelMin = data.GetIntWithDefault("accountMinLevel", -1);
		// The default of -1 means no level requirement; the VIP check below works the same way.
		if (accLevelMin > ClientAccountData.LocalPlayer.AccountLevel) { return false; }

		// then VIP check
		var vipLevelMin = data.GetIntWithDefault("vipMinLevel", -1);
		if (vipLevelMin > ClientAccountData.LocalPlayer.AccountVIPLevel) { return false; }

		//check frequency requirement
		if (dialogIdData.numShown > 0) {
			var freqnency = data.GetIntWithDefault("repeatFrequency", 0);
			if(dialogIdData.lastShown.AddSeconds(freqnency) > ClientTime.CurrentTime()) { return false; }
		}
		
		var locationsStr = data.GetStringWithDefault("location");
		if (!locationsStr.IsNullOrEmpty())
		{
			// Locations are pipe-separated and must match exactly.
			var locations = locationsStr.Split('|');
			bool locationFound = false;
			foreach (var otherLoc in locations)
			{
				if (otherLoc.Equals(location))
				{
					locationFound = true;
					break; 
				}
			}
			if (!locationFound) { return false; }
		}
		
		if (!data.GetStringWithDefault("activeTimespans").IsNullOrEmpty())
		{
			// Timespans are comma-separated, and the dialog passes if any one contains the current
			// time.
			var timeSpans = data.GetStringWithDefault("activeTimespans").Split(',');
			DateTime curTime = ClientTime.CurrentTime();
			bool between = false;
			foreach (var timeSpan in timeSpans)
			{
				if (GameDataManager.IsTimeWithinTimespan(curTime, timeSpan))
				{
					between = true;
					break;
				}
			}
			if (!between)
			{
				return false;
			}
		}

		if (!data.GetStringWithDefault("prereqMissions").IsNullOrEmpty())
		{
			var missions = data.GetStringWithDefault("prereqMissions").Split(',');
			foreach (var mission in missions)
			{
				// Missions outside the player's tutorial flow are ignored; every other listed
				// mission must be in the Rewarded state.
				if (!ClientAccountData.LocalPlayer.questManager.QuestBelongsToPlayersTutorialFlow(mission)) { continue; }
				var missionState = ClientAccountData.LocalPlayer.questManager.GetStateForQuest(mission);
				if (missionState != Quest.QuestInstanceState.Rewarded) { return false; }
			}
		}

		return true;
	}

	public void Debug_ListAllDialogs(bool checkConditions = false)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("Printing  dialogs:\n");
		// With true, lists the server-scheduled entries using their string form. With false, lists
		// the dialogID of every defined dialog.
		if (checkConditions)
		{
			for (int i = 0; i < dialogsScheduled.Count; i++)
			{
				sb.Append("-").Append(dialogsScheduled[i]).Append('\n');
			}
		}
		else
		{
			foreach (var timedDialog in GameDataManager.timedDialogsData.Values)
			{
				sb.Append("-").Append(timedDialog.GetStringWithDefault("dialogID")).Append('\n');
			}
		}
		RxLog.Log(sb.ToString());
	}
}
