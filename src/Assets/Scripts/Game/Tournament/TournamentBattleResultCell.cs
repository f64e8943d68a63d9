/*
 * Fills one row of a tournament battle list and can start a tournament fight from it. SetBattle
 * shows one of two states. An unplayed slot (null battle) shows the fight button and a reward
 * preview. A played battle shows a success or failure label, the reward earned and the opponent.
 * The fight button calls FightButtonClicked, which asks the server for an opponent;
 * triggerMissionLaunch then pushes the MissionLaunch screen with that opponent's team, or in a
 * fallback mode when none came back. Once the player confirms, a begin-battle request is sent, and
 * on success combat starts with a fake mission built from the launch screen's result.
 */
using System.Collections.Generic;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using Engine.Network;
using Messages.account;
using Messages.mission;
using Messages.pvp;
using Messages.tournament;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;

namespace Assets.Scripts.Game.Tournament
{
	public class TournamentBattleResultCell : ScrollViewContentCell
	{
		public TextMeshProUGUI battleNumLabel;
		public PlayerInfoPanel opponentPlayerInfoPanel;
		public TextMeshProUGUI successLabel;
		public TextMeshProUGUI failureLabel;
		public RewardItemVis rewardItemVis;

		public GameObject avatarTBD;
		public GameObject avatarD;

		public Button fightButton;

		/// <summary>
		/// Static, so every cell shares this one list. It is replaced, not merged, each time a
		/// launch is confirmed, and it is handed to the launch screen on the next launch.
		/// </summary>
		private static List<RxGukey> lastCharacterIDsUsed = new List<RxGukey>();

		/// <summary>
		/// index is zero-based and the label shows index + 1, so index 0 shows "1"; a null battle
		/// marks a slot that has not been fought yet.
		/// </summary>
		public void SetBattle (RxTournamentBattle battle, int index)
		{
			this.battleNumLabel.text = (index + 1).ToString();

			// Exactly one of the two avatar objects is visible, chosen by whether the battle
			// exists.
			this.avatarTBD.NullSafeSetActive(battle == null);
			this.avatarD.NullSafeSetActive(battle != null);

			if (battle == null) {
				this.successLabel.NullSafeSetActive(false);
				this.failureLabel.NullSafeSetActive(false);
				this.fightButton.NullSafeSetActive(true);
				// Unplayed slot: the reward entry is picked by the player's current win count, so
				// with 2 wins entry 2 is shown; only the first item of that entry is displayed, so
				// the entry needs at least one item, and with no active table the reward view is
				// left as it was.
				TournamentRewardTable rewardTable = ClientAccountData.LocalPlayer.tournamentManager.GetActiveTournamentRewardTable();
				if (rewardTable != null) {
					int wins = ClientAccountData.LocalPlayer.tournamentManager.wins;
					List<RewardItem> rewards = rewardTable.getRewardByIndex(wins).rewardItems;
					this.rewardItemVis.SetRewardByKey (rewards[0].rewardItemKey, ItemManager.GetItemStarLevel(rewards[0].rewardItemKey), rewards[0].quantity, null);
				}
			} else {
				// Any positive result counts as a win; zero or a negative value shows the failure
				// label and hides the reward.
				bool success = battle.result > 0;
				this.successLabel.NullSafeSetActive(success);
				this.failureLabel.NullSafeSetActive(!success);
				this.fightButton.NullSafeSetActive(false);


				if (success){
					TournamentRewardTable tourRewardTable = ClientAccountData.LocalPlayer.tournamentManager.GetActiveTournamentRewardTable();
					// As in the unplayed branch, the reward is only shown when an active table exists.
					if (tourRewardTable != null) {
						// Played win: the entry comes from the index stored on the battle
						// (rewardInd), not from the current win count.
						List<RewardItem> rewards = tourRewardTable.getRewardByIndex(battle.rewardInd).rewardItems;
						this.rewardItemVis.SetRewardByKey (rewards[0].rewardItemKey, ItemManager.GetItemStarLevel(rewards[0].rewardItemKey), rewards[0].quantity, null);
					} else {
						this.rewardItemVis.NullSafeSetActive(false);
					}

				} else {
					this.rewardItemVis.NullSafeSetActive(false);
				}
				// A non-empty opponent key loads that player into the panel; a null or empty key
				// builds a local placeholder summary instead.
				if (battle.opponentGukey != null && battle.opponentGukey.Length > 0) {
					this.opponentPlayerInfoPanel.setPlayer (battle.opponentGukey, true, true);
				} else {
					// Fallback
					RxAccount_PlayerSummary fakePS = new RxAccount_PlayerSummary ();
					fakePS.accountName = GameDataManager.getLocalizedString("tournament_fallback_team_fakeAccountName");
					fakePS.lastGuildID = string.Empty;
					fakePS.accountEmblemID = string.Empty;
					// Placeholder XP is the XP for the tournament's "accountLevelMin" level (1
					// when unset), read from the active tournament or else the last one; with
					// neither key, accountXP keeps the summary's default.
					if (!ClientAccountData.LocalPlayer.tournamentManager.activeTournamentKey.IsNullOrEmpty()) {
						fakePS.accountXP = ClientAccountData.XPForLevel (GameDataManager.tournamentScheduleData[ClientAccountData.LocalPlayer.tournamentManager.activeTournamentKey].GetIntWithDefault ("accountLevelMin", 1));
					} else if (!ClientAccountData.LocalPlayer.tournamentManager.lastTournamentKey.IsNullOrEmpty ()) {
						fakePS.accountXP = ClientAccountData.XPForLevel (GameDataManager.tournamentScheduleData[ClientAccountData.LocalPlayer.tournamentManager.lastTournamentKey].GetIntWithDefault ("accountLevelMin", 1));
					}
					this.opponentPlayerInfoPanel.setPlayer (fakePS, false);
				}
			}
			// Clearing listeners before adding keeps repeated SetBattle calls on the same cell
			// from stacking handlers and launching more than once per click.
			if (fightButton != null) {
				fightButton.onClick.RemoveAllListeners();
				fightButton.onClick.AddListener(() => this.FightButtonClicked());
			}
		}

		public void FightButtonClicked()
		{
			// A transport failure shows an error dialog, while a response whose success flag is
			// false still launches, in fallback mode with no opponent.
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
			// When this cell is not active and enabled, one screen is popped before the launch
			// screen is pushed.
			if (!this.isActiveAndEnabled) {
				ScreenDirector.Director.PopScreen ();
			}

			// INIT fallback
			if (opponent == null) {
				// Fallback branch: the launch screen is set up without an opponent team, and the
				// begin request sends opponentFound = 0.
				ScreenDirector.Director.PushScreenWithKey ("MissionLaunch", (controller) => {
					MissionLaunchScreenController missionLaunchScreen = controller as MissionLaunchScreenController;

					// Init Mission Screen
					missionLaunchScreen.InitializeForFallbackTournament(delegate (bool missionLaunchSuccess, ArenaLaunchScreenResult tournamentLaunchResponse) {
						if (missionLaunchSuccess) {
							// Stored as soon as the player confirms, before the server answers, so
							// the selection is remembered even if the begin request then fails.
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
										string tourKey = ClientAccountData.LocalPlayer.tournamentManager.activeTournamentKey;
										string tournamentName = GameDataManager.getLocalizedString (GameDataManager.tournamentScheduleData[tourKey].GetStringWithDefault ("tournamentDisplayID"));
										// The fake mission takes its ticket from the server
										// response and a localized name built from the
										// tournament's display ID, and that name feeds the loading
										// title.
										tournamentLaunchResponse.fakeMissionInfo.ticketID = response.missionInfo.ticket.ticket;
										tournamentLaunchResponse.fakeMissionInfo.missionName = GameDataManager.getLocalizedString("tournament_mission_name", tournamentName);


										string loadingScreenTitle = "Tournament: " + ClientAccountData.LocalPlayer.AccountName + " vs Defenders at " + tournamentLaunchResponse.fakeMissionInfo.missionName;
										// This branch passes MissionType.Unknown, whereas the
										// opponent branch below passes MissionType.Tournament; the
										// delegate handed to BeginCombat pops one screen.
										ClientAccountData.LocalPlayer.MissionManager.BeginCombat(tournamentLaunchResponse.fakeMissionInfo, loadingScreenTitle, true, tournamentLaunchResponse.lastStageAttackOrder, MissionType.Unknown, delegate()
										{
											ScreenDirector.Director.PopScreen();
										}, null);


									} else {
										// A declined request treats failReasonStr as a
										// localization key for the dialog and also logs it locally
										// and remotely.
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
									// No response at all shows the connection error dialog
									// instead.
									BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"));
								}
							}, true, 10f);
						} else if (tournamentLaunchResponse.confirmFailReasonStr.Length > 0) {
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
				// The opponent's summary is cached globally before the launch screen is set up
				// with the opponent's playerID.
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
												string tourKey = ClientAccountData.LocalPlayer.tournamentManager.activeTournamentKey;
												string tournamentName = GameDataManager.getLocalizedString (GameDataManager.tournamentScheduleData[tourKey].GetStringWithDefault ("tournamentDisplayID"));
												tournamentLaunchResponse.fakeMissionInfo.ticketID = response.missionInfo.ticket.ticket;
												tournamentLaunchResponse.fakeMissionInfo.missionName = GameDataManager.getLocalizedString ("tournament_mission_name", tournamentName);
												// The loading title names the real opponent's
												// account name instead of "Defenders".
												string loadingScreenTitle = "Tournament: " + ClientAccountData.LocalPlayer.AccountName + " vs " + opponent.accountName + " at " + tournamentLaunchResponse.fakeMissionInfo.missionName;
												ClientAccountData.LocalPlayer.MissionManager.BeginCombat(tournamentLaunchResponse.fakeMissionInfo, loadingScreenTitle, true, tournamentLaunchResponse.lastStageAttackOrder, MissionType.Tournament, delegate()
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
}
