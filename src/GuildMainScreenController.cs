/*
 * Keeps one heavy GuildMain object alive across visits to the guild screen in static fields, and
 * shows it only while the screen is on display. The first BeginScreen starts an asset-bundle load,
 * and ScreenDidAppear and ScreenWillDisappear toggle visibility. The visibility they store is
 * applied when a late load finishes. While the screen is active, it also answers a
 * friendly-defense event by opening mission launch and saving the chosen heroes as the friendly
 * duel team.
 */
using UnityEngine;
using System.Collections;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using AssetBundles;
using System.Collections.Generic;
using Messages.pvp;

public class GuildMainScreenController : ScreenController
{
	public override void BeginScreen()
	{
		base.BeginScreen();
		EventManager.addListener<GuildOpenSetFriendlyDefenseScreenEvent>(OpenSetFriendlyDefenseScreen);

		// If this was the first time launching this screen, lets load it.
		if (NeedsGuildMainObjectLoad)
		{
			StartCoroutine(LoadGuildMain());
		}
		// otherwise, keep it hidden until the screen appears.
		else
		{
			SetGuildMainActive(false);
		}
	}

	public static bool NeedsGuildMainObjectLoad
	{
		get
		{
			return _guildMainObj == null;
		}
	}

	private void SetGuildMainActive(bool active)
	{
		_guildMainVisibility = active;
		_guildMainObj.NullSafeSetActive(active);
	}
	
	public override void ScreenDidAppear()
	{
		SetGuildMainActive(true);
	}
	
	public override void ScreenWillDisappear()
	{
		SetGuildMainActive(false);
	}

	static GameObject _guildMainObj = null;
	/// <summary>
	/// Remembers the requested visibility, so an object that finishes loading after the screen has
	/// already appeared or left takes the right state.
	/// </summary>
	static bool _guildMainVisibility = false;
	public static IEnumerator LoadGuildMain()
	{
		//	This is a fairly slow function, so we need to break this loading screen loading into separate frames.
		var loadGuildMainOperation = AssetBundleManager.LoadAssetAsync("guildmain", "GuildMainPrefab", typeof(GameObject));
		
		yield return loadGuildMainOperation;
		
		GameObject guildMainPrefab = loadGuildMainOperation.GetAsset<GameObject>();

		GameObject guildMainObj = GameObject.Instantiate(guildMainPrefab);
		guildMainObj.name = "GuildMainPrefab";

		_guildMainObj = guildMainObj;

		_guildMainObj.NullSafeSetActive(_guildMainVisibility);
	}

	public override void EndScreen()
	{
		EventManager.removeListener<GuildOpenSetFriendlyDefenseScreenEvent>(OpenSetFriendlyDefenseScreen);
	}

	public static void DestroyStaticGuildMainBoardObject()
	{
		// The object is destroyed only when GuildMain is not the current screen; otherwise this
		// call does nothing and the static reference stays.
		if (_guildMainObj != null && ScreenDirector.Director.currentScreen.ScreenKey != "GuildMain")
		{
			GameObject.DestroyImmediate(_guildMainObj);
			_guildMainObj = null;
		}
	}

	public void OpenSetFriendlyDefenseScreen(GuildOpenSetFriendlyDefenseScreenEvent arg)
	{

		MissionXML missionMultiplayerDuel = new MissionXML();
		// Team size comes from the game definitions and defaults to 4 when the key is missing.
		missionMultiplayerDuel.TeamSize = GameDataManager.gameDefs.GetInt("max_team_size", defaultValue:4);
		ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (controller) =>
		{
			var missionLaunchScreenController = controller as MissionLaunchScreenController;
			
			missionLaunchScreenController.Initialize(MissionType.SetFriendlyDefense, ClientAccountData.BusyContext.None, missionMultiplayerDuel, string.Empty, null, 1, false, 0, null, null, false, (missionLaunchSuccess, missionLaunchResponse) =>
			                                         {
				if (missionLaunchSuccess)
				{
					// Request Server to Assemble Friendly Team
					CommsManager.Instance.RequestServerResponse<RxPVP_UpdateTeamResponse>(new RxPVP_UpdateTeamRequest { memberIDs = missionLaunchResponse.selectedHeroIDs, teamType = RxPVP_TeamType.FRIENDLY_DUEL }, (success, response) =>
					{
					});
				}
				
			});
		});
	}
}
