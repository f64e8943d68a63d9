/*
 * Drives the co-op region marker on the world map. It checks whether the story unlock has happened
 * and whether the first co-op region is still before its expiration, then shows the on rift, the
 * off rift and the billboard to match. A click on the on rift or the billboard opens the co-op
 * boss screen for that region's first node. A click on the off rift shows a locked dialog, an
 * event dialog for the next co-op dungeon, or an inactive dialog. Unlock and region-removal
 * messages run the state check again.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;

public class CoopRegionController : RiftUnlockController
{
	[Tooltip("Put extra animating imagery under this object if you don't want it to appear when the region is highlighted in a tutorial")]
	public GameObject extraImagery;
	[SerializeField]
	private CoopRegionBillboard _billBoard;

	public int zoomInLevel = 450;

	protected override void Awake()
	{
		this.title.text = GameDataManager.getLocalizedString(titleLocalizationKey);
		// Runs with isInit true here, so the shroud is set at this point and left alone by later
		// checks.
		this.CheckUnlockState(true);
		this.riftOn.onClick.AddListener(OnClick);
		this.riftOff.onClick.AddListener(OffClick);
		EventManager.addListener<CoopDungeonUnlockedMessage>(OnShowCoopDungeonUnlocked);
		EventManager.addListener<WorldMapUpdatedMessage>(OnMapUpdated);
		EventManager.addListener<RemoveRegionMessage>(OnRemoveRegion);
		if (_billBoard.NonNull()) {
			_billBoard.Init(OnClick);
		}
	}
	
	protected override void OnDestroy()
	{
		EventManager.removeListener<CoopDungeonUnlockedMessage>(OnShowCoopDungeonUnlocked);
		EventManager.removeListener<WorldMapUpdatedMessage>(OnMapUpdated);
		EventManager.removeListener<RemoveRegionMessage>(OnRemoveRegion);
	}

	/// <summary>
	/// Reads the world map again on every access and takes the first co-op region, so every
	/// property below sees the current map and never a cached value.
	/// </summary>
	private CoopRegion activeRegion {
		get{
			var regions = ClientAccountData.LocalPlayer.worldMap.GetCoopRegions();
			return regions.NullSafeGetFirstValue();
		}
	}
	
	private bool activeRegionExists {
		get{
			return (activeRegion != null);
		}
	}

	/// <summary>
	/// The &amp;&amp; short-circuit keeps activeRegion from being dereferenced when no region
	/// exists. The result is true only while the client time is before the expiration task's
	/// complete date.
	/// </summary>
	private bool regionWithinTimeSpan { 
		get
		{
			return (activeRegionExists && ClientTime.CurrentTime() < activeRegion.expirationTask.CompleteDate());
		}
	}

	/// <summary>
	/// Once the story unlock passes, the flag stays set and the unlock listeners are removed, so
	/// this branch runs at most once. The on and off rifts always get opposite visibility. The
	/// billboard also needs a co-op task, which is only read when the region is within its time
	/// span.
	/// </summary>
	protected override void CheckUnlockState(bool isInit) {
		if (!this._unlocked) {
			if (CoopRegion.CheckForStoryUnlock(false)) {
				this._unlocked = true;
				RemoveUnlockedListeners();
				EventManager.removeListener<CoopDungeonUnlockedMessage>(OnShowCoopDungeonUnlocked);
			}
		}

		this.riftOn.NullSafeSetActive(this.regionWithinTimeSpan && _unlocked);
		this.riftOff.NullSafeSetActive(!(this.regionWithinTimeSpan && _unlocked));
		_billBoard.NullSafeSetActive(this.regionWithinTimeSpan && _unlocked && activeRegion.coopTask.NonNull());

		if(isInit) {
			this.shroud.NullSafeSetActive(!_unlocked);
		}
	}
	
	/// <summary>
	/// If the player is still locked, the story check is forced and a locked dialog is shown. If
	/// the replay check returns true, nothing more happens. Otherwise a message with the region key
	/// and its first node's key opens the TempleCoop2vBoss screen, which is initialized with it.
	/// </summary>
	public override void OnClick() {
		if(!activeRegionExists) {
			return;
		}

		var regions = ClientAccountData.LocalPlayer.worldMap.GetCoopRegions();
		if (activeRegionExists) {
			if (!_unlocked) {
				CoopRegion.CheckForStoryUnlock(true);
				CheckUnlockState(false);
				BasicDialogPresenter.PresentDefaultBasicDialog(
					GameDataManager.getLocalizedString("worldmap_coop_locked_title"),
					GameDataManager.getLocalizedString("worldmap_coop_locked_desc"));
				return;
			}

			if (CoopRegion.CheckForReplay(regions)) {
				return;
			}
			var nodes = activeRegion.GetNodes();
			var node = nodes.NullSafeGetFirstValue();

			var templeKeys = new System.Collections.Generic.List<string>() { activeRegion.regionKey };
			var msg = new ShowAndPlayTempleMessage(templeKeys, null, "Temple Coop 2v Boss", activeRegion.regionKey, node.nodeKey);

			ScreenDirector.Director.PushScreenWithKey("TempleCoop2vBoss", sc => {
				(sc as CoopRegionsView).Init(msg.templeKeys);
				(sc as CoopRegionsView).PlayMission(msg);
			});
		}
		else {
			OffClick();
		}
	}

	/// <summary>
	/// When unlocked, looks up the next co-op dungeon and spawns an event dialog for its id,
	/// passing whether now falls in its next active timespan. If there is no data, or no dialog is
	/// created, the world map becomes the root screen and an inactive dialog is shown.
	/// </summary>
	public void OffClick() {
		if (!_unlocked) {
			CoopRegion.CheckForStoryUnlock(true);
			CheckUnlockState(false);
			BasicDialogPresenter.PresentDefaultBasicDialog(
				GameDataManager.getLocalizedString("worldmap_coop_locked_title"),
				GameDataManager.getLocalizedString("worldmap_coop_locked_desc"));
			return;
		}

		CoopRegion.CoopDungeonData coopDungeonData;
		bool hasData = CoopRegion.TryGetNextCoopDungeonData(out coopDungeonData);

		if (hasData) {
			var id = coopDungeonData.row.GetStringWithDefault("id");
			var nextActiveTimespanKey = coopDungeonData.GetNextActiveTimespanKey();
			var dialogCreated = EventDialog.SpawnFromData(id, GameDataManager.IsTimeWithinTimespan(ClientTime.CurrentTime(), nextActiveTimespanKey));
			if(!dialogCreated) {
				ScreenDirector.Director.ReplaceRootScreenWithKey("WorldMap");
				BasicDialogPresenter.PresentDefaultBasicDialog(
					GameDataManager.getLocalizedString("worldmap_coop_inactive_title"),
					GameDataManager.getLocalizedString("worldmap_coop_inactive_desc"));
			}
		}
		else {
			ScreenDirector.Director.ReplaceRootScreenWithKey("WorldMap");
			BasicDialogPresenter.PresentDefaultBasicDialog(
				GameDataManager.getLocalizedString("worldmap_coop_inactive_title"),
				GameDataManager.getLocalizedString("worldmap_coop_inactive_desc"));
		}
	}

	protected void OnRemoveRegion(RemoveRegionMessage msg) {
		CheckUnlockState(false);
	}

	public void OnShowCoopDungeonUnlocked(CoopDungeonUnlockedMessage msg) {
		// Refreshes the rift visibility before the coroutine runs with the title key.
		CheckUnlockState(false);
		StartCoroutine(MoveToAndShowUnlock(titleLocalizationKey));
	}
}
