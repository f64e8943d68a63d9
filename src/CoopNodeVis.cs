/*
 * Starts a co-op mission from a map node in two server round trips. OpenMissionScreen asks the
 * server for a multiplayer session for the node's mission file. On success it pushes the co-op
 * launch screen, preloads the last used attack order and announces an invite in guild chat. When
 * the launch screen reports a confirmed launch, the CoopLaunchScreenResult overload of BeginBattle
 * sends the begin-coop request and hands the returned task to the node's region. The base-typed
 * BeginBattle and BeginRaid overrides do nothing, so only that overload starts play.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Engine.Network;
using Messages.coop;
using Messages.multiplayer;

public class CoopNodeVis : BasicNodeVis
{
	protected override void OpenMissionScreen( MissionType missionType , int currencyCost, List<string> requiredHeroKeys = null, bool isRaidable = false )
	{
		// The request carries a fixed game type tag and the node's mission file name; the same
		// req.missionXML is reused later to initialise the launch screen.
		RxMultiplayer_StartMultiplayerRequest req = new RxMultiplayer_StartMultiplayerRequest();
		req.gameType = "2vb";
		req.missionXML = _node.missionFileName;
		CommsManager.Instance.RequestServerResponse<RxMultiplayer_MultiplayerSessionReadyResponse>( req, new CommsManagerNetMessageResponse<RxMultiplayer_MultiplayerSessionReadyResponse>((responseReceived, resp) =>
		{
			if (responseReceived)
			{
				// Any answer not explicitly marked unsuccessful counts as a ready session; a
				// received but failed answer shows nothing.
				if (resp.success != false)
				{
					ScreenDirector.Director.PushScreenWithKey( "MissionLaunchCoop2VBoss", ( controller ) =>
					{
							MissionLaunch2VBossScreenController missionLaunch = ( MissionLaunch2VBossScreenController ) controller;

							// A saved attack order is applied only when both a team ID and its
							// stored order exist; otherwise the launch screen keeps its own
							// default.
							string lastUsedTeamID = GetLastUsedAttackerOrderID();
							if ( lastUsedTeamID != null )
							{
								LastUsedAttackOrderData lastUsedAttackOrderData = LastUsedTeamManager.GetLastUsedAttackerOrder( lastUsedTeamID );
								if ( lastUsedAttackOrderData != null )
								{
									missionLaunch.setInitialAttackOrder( lastUsedAttackOrderData.attackOrder );
								}
							}

							missionLaunch.Initialize( resp.state, req.missionXML, new CoopLaunchScreenResultDelegate( (missionLaunchSuccess, missionLaunchResponse) =>
							{
								// Launch proceeds only if the player confirmed and the node's
								// owning region is still active on the world map, since the begin
								// request is addressed by that region ID.
								if ( ( missionLaunchSuccess == true ) && ( ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID( _node.ownerRegionID ) != null ) )
								{
									if ( _node == null )
									{
										return;
									}
									BeginBattle( missionLaunchResponse );
								}
								else if ( ( missionLaunchResponse.confirmFailReasonStr != string.Empty ) )
								{
									BasicDialogPresenter.PresentDefaultBasicDialog( "error", missionLaunchResponse.confirmFailReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false );
									UnityEngine.Debug.LogError( "CoopNodeVis got a failed mission launch:" + missionLaunchResponse.confirmFailReasonStr );
								}
							}), resp.state.metaData, string.Empty );
						} );
						// Sent right after the launch screen is requested, so the guild sees an
						// invite carrying the player's name, identifier and node level.
						ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(ChatSpecialEvent.FactorySpecialEventForMultiplayerInvite(ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.RumplayerGukey.ToString(), _node.nodeLevel));
				}
			}
			else
			{
				// Covers only the case where no server response arrived at all.
				BasicDialogPresenter.PresentDefaultBasicDialog( "Error", "Something went wrong", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false );
			}
		}), true, 10f);
	}

	/// <summary>
	/// Empty, so a plain MissionLaunchScreenResult never starts a battle from this node; co-op
	/// launches use the overload below.
	/// </summary>
	protected override void BeginBattle( MissionLaunchScreenResult missionLaunchResponse )
	{
		//Intentional Blank
	}

	protected void BeginBattle( CoopLaunchScreenResult missionLaunchResponse )
	{
		CommsManager.Instance.RequestServerResponse< RxCoop_BeginCoopResponse >(
			new RxCoop_BeginCoopRequest
			{
				regionID = _node.ownerRegionID,
				nodeID = _node.nodeID,
				airshipID = missionLaunchResponse.selectedAirshipID,
				characterIDs = missionLaunchResponse.selectedHeroIDs,
				leaderID = missionLaunchResponse.leaderKey,
				teams = missionLaunchResponse.allyTeams
			}
			, new CommsManagerNetMessageResponse< RxCoop_BeginCoopResponse >( ( receivedResponse, response ) =>
			{
				if ( receivedResponse == true )
				{
					if ( ( response.success == true ) )
					{
						// The region is looked up again when the response arrives and cast to
						// CoopRegion, and BeginCoopMission then receives the server's coop task.
						CoopRegion region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(_node.ownerRegionID) as CoopRegion;
						region.BeginCoopMission( response.coopTask );
					}
					else
					{
						BasicDialogPresenter.PresentBasicConnectionErrorDialog( response.failReasonStr, true );
						RxLog.Error(
						   "WorldMapScreenController got a failed RxMission_BeginNodeMissionResponse",
						   RxLog.ReportingMethod.LocalAndRemote, 
						   new Dictionary< string, string >() { { "failReasonStr", response.failReasonStr } } );
					}
				}
				else
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog( LoginManager.ConditionallyLocalizeFailMessage( "errormessage_serverfailedrespond" ), true );
				}
			} ), true, 10f );
	}
	
	protected override void BeginRaid( MissionLaunchScreenResult missionLaunchResponse )
	{
		//Intentional Blank
	}
}
