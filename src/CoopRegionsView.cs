/*
 * Screen for the single co-op dungeon region: it pairs a difficulty selector with one
 * CoopRegionCell and launches a co-op game for the chosen floor. Refresh rebuilds the active
 * region keys. It redraws the cell and selector only when the region's attempted or defeated floor
 * counts differ from the cached copies, so world map, region removal and progress events just flag
 * a refresh. Event listeners are added in BeginScreen and ScreenDidAppear and removed in their
 * paired EndScreen and ScreenWillDisappear. Once no dungeon data is found, the view stays in a
 * disabled state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.account;
using Messages.multiplayer;
using UnityEngine;
using UnityEngine.Events;


public class CoopRegionsView : TempleRegionsView
{
	[RequiredForScreen]
	[SerializeField] private BaseTempleDifficultySelector difficultySelector = null;
	[SerializeField] private TMPro.TextMeshProUGUI confirmButtonText = null;

	//=================================================    
	// Data   
	//=================================================  

	protected Action _kickedMessage = null;
	/// <summary>
	/// Set when Refresh finds no current dungeon data; from then on Refresh returns at once,
	/// keeping the disabled fallback view.
	/// </summary>
	private bool undead = false;

	//=================================================    
	// Initialization   
	//=================================================  

	private int _floorsDefeated = -1;
	private int _floorsAttempted = -1;

	protected int _currentDifficulty
	{
		get
		{
			// Difficulty is 1-based and falls back to 1 without a selector; the index below is its
			// 0-based form, so difficulty 3 selects node index 2.
			return difficultySelector.NonNull() ? difficultySelector._currentDifficulty : 1;
		}
	}

	protected int _currentDifficultyIndex
	{
		get
		{
			return _currentDifficulty - 1;
		}
	}

	public override void BeginScreen()
	{
		base.BeginScreen();

		if (_activeRegion.IsNull())
		{
			ScreenDirector.Director.PopScreen();
		}

		// Existing listeners are cleared first so repeated BeginScreen calls do not stack
		// OnCloseClicked handlers.
		closeButton.onClick.RemoveAllListeners();
		closeButton.onClick.AddListener( OnCloseClicked );
		
		confirmButtonText.NullSafeSetText(GameDataManager.getLocalizedString("coop_dungeon_enter_button", MissionLaunch2VBossScreenController.CoopCurrency.GetCurrencyCost()));
		_needsRefresh = true;
		// Registers a debug overlay entry on Space: the first callback requests room status, and
		// the other two add and remove the listener that logs the reply.
		DebugOverlayX.DOXManager.InitNewPersistentKeyCodeObject(DebugOverlayX.DOXType.coop, KeyCode.Space, () => 
		{
			CommsManager.Instance.SendServerMessage(new RxMultiplayer_RoomStatusRequest());
		}, () => 
		{
			CommsManager.Instance.AddServerMessageListener<RxMultiplayer_RoomStatusResponse>(OnRoomStatusResponse);
		}, () => 
		{
			CommsManager.Instance.RemoveServerMessageListener<RxMultiplayer_RoomStatusResponse>(OnRoomStatusResponse);
		});
		EventManager.addListener<CoopRegionKickedMessage>(OnCoopRegionKickedMessage);
		EventManager.addListener<UpdateCoopDungeonRegionProgressMessage>(OnUpdateProgressMessage);
	}

	public override void EndScreen()
	{
		EventManager.removeListener<CoopRegionKickedMessage>(OnCoopRegionKickedMessage);
		EventManager.removeListener<UpdateCoopDungeonRegionProgressMessage>(OnUpdateProgressMessage);
		base.EndScreen();
	}

	public static void OnRoomStatusResponse(RxMultiplayer_RoomStatusResponse msg)
	{
		// Converts the open room IDs to strings, fetches their players' data and, on success, logs
		// one account name per line.
		GlobalDataCache.getPlayerData(
			msg.openRooms.Select(x => x.ToString()).ToList(), 
			(success, results)=>
			{
				// Callback
				if (success)
				{
					string openRoomsLog = "OPENCOOPROOMS:\n";
					results.ForEach(x => openRoomsLog += ">\t" + x.accountName + "\n");
					Debug.Log(openRoomsLog);
				}
			},
			true,
			false);
	}

	//=======================================
	// Protected Functions
	//=======================================

	protected CoopRegion _activeRegion
	{
		get 
		{ 
			// SingleOrDefault yields null when there is no co-op region and throws if there are
			// several, so exactly one is expected.
			return ClientAccountData.LocalPlayer.worldMap.GetCoopRegions().SingleOrDefault();
		}
	}

	protected CoopNode _activeNode
	{
		get 
		{
			// Returns the node at the selected difficulty only if the index is in range and the
			// region reports it playable; otherwise it returns null, which OnClick treats as
			// nothing to launch.
			if ( _currentDifficultyIndex < _activeRegion.GetNodeCount() )
			{
				CoopNode node = _activeRegion.GetNodes()[_currentDifficultyIndex] as CoopNode;
				if ( node != null && _activeRegion.IsNodePlayable( node.nodeID ) )
				{  
					return node;
				}
			}
			return null;

		}
	}

	//=======================================
	// Private and Protected Functions
	//=======================================

	protected void OnClick()
	{
		// Without a guild, the screen closes and a dialog offers to open guild search; confirm and
		// cancel both clear all dialogs first.
		if (!ClientAccountData.LocalPlayer.HasGuild)
		{
			ScreenDirector.Director.PopScreen();
			BasicDialogPresenter.PresentDefaultBasicCloseDialog(
				"coop_dungeon_need_guild_title",
				"coop_dungeon_need_guild_msg",
				(basicDialog) => 
				{
					basicDialog.onDialogConfirmed.AddListener( (arg0) => 
					{ 
						ScreenDirector.Director.PopAllDialogs(); 
						ScreenDirector.Director.PushDialogWithKey("GuildSearch"); 
					} );
					basicDialog.onDialogCancelled.AddListener( ( arg0 ) => { ScreenDirector.Director.PopAllDialogs(); } );
				}
			);
			return;
		}


		if ( _activeRegionKeys.Count == 0 )
		{
			return;
		}

		if ( difficultySelector.validDifficultySelected == false )
		{
			return;
		}

		if ( _activeNode == null )
		{
			return;
		}

		// The game is created only once the currency check runs its callback, and region, node and
		// difficulty are read again at that moment.
		MissionLaunch2VBossScreenController.CheckCurrency(() =>
		{
			CoopRegion.AttemptToCreateCoopGame( _activeRegion, _activeNode, _currentDifficulty );
		});
	}

	protected void RefreshAfterDifficultyChange( bool validDifficultySelected )
	{
		//Intentional Blank
	}

	public override void PlayMission( ShowAndPlayTempleMessage msg )
	{
		// intentionally dead
	}

	public override void ScreenDidAppear()
	{
		EventManager.addListener<WorldMapUpdatedMessage>( OnMapUpdated );
		EventManager.addListener<RemoveRegionMessage>( OnRemoveRegion );
		if ( _activeRegion.NonNull() )
		{ // Check if we need to redraw to deal with the timer expiring
			// ORs into any refresh already pending, so a change in attempted or defeated floors
			// since the last Refresh forces a redraw.
			_needsRefresh |= 
                (_activeRegion._floorsAttempted != _floorsAttempted || 
                !(_activeRegion._floorsDefeated == _floorsDefeated));
		}
		else
		{
			ScreenDirector.Director.ReplaceRootScreenWithKey("WorldMap", null);
		}
		// A kick callback stored while the screen was away runs on the screen's next appearance,
		// then is cleared so it fires only once.
		if ( _kickedMessage.NonNull() )
		{
			_kickedMessage.SafeInvoke(); // this was for sure not null.
			_kickedMessage = null;
		}
	}

	public override void ScreenWillDisappear()
	{
		EventManager.removeListener<WorldMapUpdatedMessage>( OnMapUpdated );
		EventManager.removeListener<RemoveRegionMessage>( OnRemoveRegion );
	}

	private void OnMapUpdated( WorldMapUpdatedMessage msg )
	{
		_needsRefresh = true;
	}

	private void OnRemoveRegion( RemoveRegionMessage msg )
	{
		_needsRefresh = true;
	}

	private void OnCoopRegionKickedMessage( CoopRegionKickedMessage msg )
	{
		_kickedMessage = msg.callback;
	}

	private void OnUpdateProgressMessage( UpdateCoopDungeonRegionProgressMessage msg )
	{
		// Always true, so every progress update flags a refresh.
		bool hasAlliesInMission = true;
		_needsRefresh |= hasAlliesInMission;
	}

	public virtual void Init(List< string > regionKeys)
	{
		// Replaces the candidate keys and refreshes immediately; Refresh's own floor-count check
		// still decides whether the cell and selector redraw.
		_regionKeys = regionKeys;
		_needsRefresh = true;
		Refresh();
	}

	public override int NumberOfCellsInTable()
	{
		return 1;
	}

	public override void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
	}

	public override void CellSelected(ScrollViewContentCell cell, int index)
	{
	}

	protected override void Refresh()
	{
		if (undead)
		{
			return;
		}
		CoopRegion.CoopDungeonData row = null;
		if (!CoopRegion.TryGetCurrentCoopDungeonData(out row))
		{
			difficultySelector.DisableEntirely();
			CoopRegionCell cell = GetComponentInChildren<CoopRegionCell>();
			if (cell.NonNull())
			{
				cell.SetTemple(_activeRegion, this);
				cell.SetView();
			}
			undead = true;
			return;
		}

		// All three lists are rebuilt on each pass, and only keys that resolve to a co-op region
		// are added, so the inactive and locked lists stay empty.
		_activeRegionKeys = new List< string >();
		_inactiveRegionKeys = new List< string >();
		_lockedRegionKeys = new List< string >();
		bool showEventCurrency = true;

		foreach ( string regionKey in _regionKeys )
		{
			CoopRegion region = ClientAccountData.LocalPlayer.worldMap.GetCoopRegionForKey(regionKey);
			if (region != null)
			{
				_activeRegionKeys.Add( regionKey );
			}
		}
		eventCurrencyContainer.NullSafeSetActive(showEventCurrency);

		if (_activeRegion.IsNull())
		{
			ScreenDirector.Director.ReplaceRootScreenWithKey("WorldMap", null);
			return;
		}
		if (_activeRegion._floorsAttempted != _floorsAttempted || _activeRegion._floorsDefeated != _floorsDefeated)
		{
			CoopRegionCell cell = GetComponentInChildren<CoopRegionCell>();
			if (cell.NonNull() && _activeRegionKeys.Count > 0)
			{
				cell.SetTemple(_activeRegion, this);
				cell.SetView();
			}

			// The selector gets 1-based counts from 0-based indices, so a highest playable node
			// index of 2 becomes 3; OnClick is its launch action.
			difficultySelector.Init( _activeRegion.GetHighestPlayableNodeIndex() + 1, _activeRegion.GetFloorsAttempted(), _activeRegion.GetNodeCount(), OnClick, ( validDifficultySelected ) =>
			{
				RefreshAfterDifficultyChange( validDifficultySelected );
			}, _activeRegion.GetHighestDefeatedNodeIndex() + 1);
			
		}

		// Caching the counts makes later refreshes skip the redraw until the region's floor counts
		// change.
		_floorsAttempted = _activeRegion._floorsAttempted;
		_floorsDefeated = _activeRegion._floorsDefeated;
	}
}
