/*
 * Lets the player start a tournament battle from a single fight button, following the same flow as
 * the battle result cell. Start wires the button, and SetupView caches the active tournament's
 * localized name. SetupView must run before a battle is begun, because the server callbacks read
 * that cached name. A click requests an opponent, then triggerMissionLaunch pushes the
 * MissionLaunch screen, sends a begin-battle request once the player confirms, and starts combat
 * with a fake mission.
 */
using System.Collections.Generic;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Game.MissionLaunch;
using Engine.Network;
using Messages.account;
using Messages.mission;
using Messages.pvp;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;

public class TournamentBattleView : MonoBehaviour
{
	public Button fightButton;

	/// <summary>
	/// Set by SetupView and read inside the begin-battle callbacks to name the fake mission; it
	/// stays null until SetupView runs.
	/// </summary>
	private string activeTournamentName;

	/// <summary>
	/// Static and shared by all instances of this view, but separate from the list kept by
	/// TournamentBattleResultCell.
	/// </summary>
	private static List<RxGukey> lastCharacterIDsUsed = new List<RxGukey>();

	void Start ()
	{
		// Added once in Start with no removal, so each click fires exactly one request.
		fightButton.onClick.AddListener(() => this.FightButtonClicked());
	}

	/// <summary>
	/// Reads only the active tournament key, looks up its display ID in the schedule data and
	/// localizes it.
	/// </summary>
	public void SetupView(int win, int loss)
	{
		string tourKey = ClientAccountData.LocalPlayer.tournamentManager.activeTournamentKey;
		this.activeTournamentName = GameDataManager.getLocalizedString (GameDataManager.tournamentScheduleData[tourKey].GetStringWithDefault ("tournamentDisplayID"));
	}

	public void FightButtonClicked()
	{
		// A transport failure shows an error dialog, while a response whose success flag is false
		// still launches, in fallback mode with no opponent.
		CommsManager.Instance.RequestServerResponse<RxPVP_GetTournamentOpponentResponse>(
			new RxPVP_GetTournamentOpponentRequest(),
			(bool success, RxPVP_GetTournamentOpponentResponse resp) => {
				if (success) {
					if (resp.success) {
						this.triggerMissionLaunch(resp.opponent, resp.team, 0);
					} else {
						// INIT fallback
						this.triggerMissionLaunch(null, null, 0);
					}
				} else {
					BasicDialogPresenter.PresentDefaultBasicDialog ("Error", GameDataManager.getLocalizedString ("tournament_failed_to_get_opponent"));
				}
			}, true, 10);
	}

	private void triggerMissionLaunch(RxAccount_PlayerSummary opponent, RxPVP_FullTeam team, int refreshCost)
	{
		// When this view is not active and enabled, one screen is popped before the launch screen
		// is pushed.
		if (!this.isActiveAndEnabled) {
			ScreenDirector.Director.PopScreen ();
		}

		// INIT fallback
		if (opponent == null) {
			// Fallback branch: no opponent team is given to the launch screen, and the begin
			// request sends opponentFound = 0.
			ScreenDirector.Director.PushScreenWithKey ("MissionLaunch", (controller) => {
				MissionLaunchScreenController missionLaunchScreen = controller as MissionLaunchScreenController;

				// Init Mission Screen
				missionLaunchScreen.InitializeForFallbackTournament(delegate (bool missionLaunchSuccess, ArenaLaunchScreenResult tournamentLaunchResponse) {
					if (missionLaunchSuccess) {
						// Saved on confirmation, before the server answers, and passed to the
						// launch screen on the next launch.
						lastCharacterIDsUsed = tournamentLaunchResponse.selectedHeroIDs;

						// Engage Mission
						CommsManager.Instance.RequestServerResponse<RxMission_BeginTournamentBattleResponse>(
							new RxMission_BeginTournamentBattleRequest
						{ characterIDs = tournamentLaunchResponse.selectedHeroIDs,
							airshipID = tournamentLaunchResponse.selectedAirshipID,
							opponentFound = 0
						}, delegate (bool receivedResponse, RxMission_BeginTournamentBattleResponse response) {
							if (receivedResponse) {
								if (response.success) {
									// Create Fake Mission
									tournamentLaunchResponse.fakeMissionInfo.ticketID = response.missionInfo.ticket.ticket;
									// Uses the name cached by SetupView, not a fresh lookup, so a
									// tournament change after SetupView keeps the old name.
									tournamentLaunchResponse.fakeMissionInfo.missionName = GameDataManager.getLocalizedString("tournament_mission_name", this.activeTournamentName);


									// The fallback title names the opponent as "Defenders", and
									// the delegate handed to BeginCombat pops one screen.
									string loadingScreenTitle = "Tournament: " + ClientAccountData.LocalPlayer.AccountName + " vs Defenders at " + tournamentLaunchResponse.fakeMissionInfo.missionName;
									ClientAccountData.LocalPlayer.MissionManager.BeginCombat(tournamentLaunchResponse.fakeMissionInfo, loadingScreenTitle, true, tournamentLaunchResponse.lastStageAttackOrder, MissionType.Unknown, delegate()
										{
											ScreenDirector.Director.PopScreen();
										}, null);


								} else {
									// failReasonStr is used as a localization key for the dialog
									// and also logged locally and remotely.
									BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString(response.failReasonStr));
									RxLog.Error("RiftNodeController got a failed RxMission_BeginNodeMissionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
									{
										{
											"failReasonStr",
											response.failReasonStr
										}
									});
								}
							} else {
								// No response at all shows the connection error dialog instead.
								BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
							}
						}, true, 10f);
					} else if (tournamentLaunchResponse.confirmFailReasonStr != string.Empty) {
						BasicDialogPresenter.PresentDefaultBasicDialog("error", tournamentLaunchResponse.confirmFailReasonStr);
						RxLog.Error("RiftNodeController got a failed mission launch", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
						{
							{
								"confirmFailReasonStr",
								tournamentLaunchResponse.confirmFailReasonStr
							}
						});
					}
				}, lastCharacterIDsUsed);
			});
		} else {
			// The opponent's summary is cached globally before the launch screen is set up with
			// the opponent's playerID.
			GlobalDataCache.addPlayerSummary (opponent);
			ScreenDirector.Director.PushScreenWithKey ("MissionLaunch", (controller) => {
				MissionLaunchScreenController missionLaunchScreen = controller as MissionLaunchScreenController;

				// Init Mission Screen
				missionLaunchScreen.InitializeFromTournamentTeam(opponent.playerID, ClientAccountData.BusyContext.None, false, 1, team, refreshCost, delegate (bool missionLaunchSuccess, ArenaLaunchScreenResult tournamentLaunchResponse)
					{
						if (missionLaunchSuccess) {
							lastCharacterIDsUsed = tournamentLaunchResponse.selectedHeroIDs;

							// Engage Mission
							CommsManager.Instance.RequestServerResponse<RxMission_BeginTournamentBattleResponse>(
								new RxMission_BeginTournamentBattleRequest
							{ characterIDs = tournamentLaunchResponse.selectedHeroIDs,
								airshipID = tournamentLaunchResponse.selectedAirshipID
							}, delegate (bool receivedResponse, RxMission_BeginTournamentBattleResponse response) {
									if (receivedResponse) {
										if (response.success) {
											// Create Fake Mission
											tournamentLaunchResponse.fakeMissionInfo.ticketID = response.missionInfo.ticket.ticket;
											tournamentLaunchResponse.fakeMissionInfo.missionName = GameDataManager.getLocalizedString ("tournament_mission_name", this.activeTournamentName);
											string loadingScreenTitle = "Tournament: " + ClientAccountData.LocalPlayer.AccountName + " vs " + opponent.accountName + " at " + tournamentLaunchResponse.fakeMissionInfo.missionName;
											// Both branches of this view pass MissionType.Unknown
											// to BeginCombat, and the title here uses the
											// opponent's account name.
											ClientAccountData.LocalPlayer.MissionManager.BeginCombat(tournamentLaunchResponse.fakeMissionInfo, loadingScreenTitle, true, tournamentLaunchResponse.lastStageAttackOrder, MissionType.Unknown, delegate()
										{
											ScreenDirector.Director.PopScreen();
										}, null);
										} else {
											BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString(response.failReasonStr));
											RxLog.Error("RiftNodeController got a failed RxMission_BeginNodeMissionResponse", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
										{
											{
												"failReasonStr",
												response.failReasonStr
											}
										});
										}
									} else {
										BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
									}
								}, true, 10f);
						} else if (tournamentLaunchResponse.confirmFailReasonStr != string.Empty) {
							BasicDialogPresenter.PresentDefaultBasicDialog("error", tournamentLaunchResponse.confirmFailReasonStr);
							RxLog.Error("RiftNodeController got a failed mission launch", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
						{
							{
								"confirmFailReasonStr",
								tournamentLaunchResponse.confirmFailReasonStr
							}
						});
						}
					}, lastCharacterIDsUsed, false);
			});
		}
	}
}
