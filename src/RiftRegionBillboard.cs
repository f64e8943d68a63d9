/*
 * World-map billboard for a rift region. It shows status and header text, a progress bar, collect
 * and view-progress buttons, a festival indicator, and an airship marker that stays inside the
 * screen and points toward the region's target. Init stores the region, target and click callback,
 * applies the state layout and syncs once. After that, Update refreshes the text every
 * TICK_FRAME_DELAY frames and the airship marker every frame. UpdateState sets which parts are
 * visible for each region state, and SetView fills in timers and raid progress within that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game.Battleships;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Messages.region;

public class RiftRegionBillboard : MonoBehaviour
{
	[SerializeField] protected FestivalWidget festivalWidget;
	public TextMeshProUGUI statusText;
	public GameObject airshipOverlay;
	public GameObject airshipPointerOverlay;
	public Button airshipButton;
	public Button collectButton;
	public TextMeshProUGUI collectButtonText;
	public Button viewProgressButton;
	public GameObject progressContainer;
	public TextMeshProUGUI headerText;
	public TextMeshProUGUI progressText;
	public Slider progressSlider;
	public float minScale;
	public float maxScale = 1f;
	/// <summary>
	/// Viewport fractions kept clear at the top, bottom and sides; the airship marker is clamped
	/// inside them.
	/// </summary>
	protected float topPadding = 0.19f;
	protected float botPadding = 0.2f;
	protected float sidePadding = 0.15f;
	/// <summary>
	/// Zero means not yet captured; Init records the overlay's world position only while this is
	/// still zero.
	/// </summary>
	protected Vector3 _airshipOverlayStartPos = Vector3.zero;
	protected BaseRiftRegion _region;
	protected GameObject _target;
	protected RxWorldMap_ServerRegionState _lastState;

	/// <summary>
	/// Counts frames since the last billboard sync; InternalUpdate syncs and resets it once it
	/// reaches TICK_FRAME_DELAY.
	/// </summary>
	protected int frameCounter;
	protected int TICK_FRAME_DELAY = 10;
	protected OnClicked _onClicked;
	/// <summary>
	/// The -1 start lets the first non-negative progress reading pass the 0.01 change check.
	/// </summary>
	private float _lastProgress = -1f;
	/// <summary>
	/// Last remaining expiration seconds written to the status text; the countdown is rewritten
	/// only when this moves by more than one second.
	/// </summary>
	private float _lastExpirationTime;
	/// <summary>
	/// Optional predicate for the festival widget; while it is null the widget stays hidden.
	/// </summary>
	protected Func<bool> _checkIfActive;

	public void SetFestivalCurrencies(List<FestivalManager.FestivalCurrency> list) {
		if (festivalWidget.NonNull()) {
			festivalWidget.festivalCurrencies = list;
		}
	}
	
	private void Awake()
	{
		if (collectButtonText != null)
		{
			collectButtonText.text = GameDataManager.getLocalizedString("ui_complete");
		}
		if(this.viewProgressButton != null) {
			// Both buttons read _onClicked at click time, so the callback that Init sets after
			// this still reaches them.
			this.viewProgressButton.onClick.AddListener(() =>
			{
				if(this._onClicked != null) {
					this._onClicked();
				}
			});
		}

		if(this.collectButton != null) {
			this.collectButton.onClick.AddListener(() =>
			{
				if(this._onClicked != null) {
					this._onClicked();
				}
			});
		}

		if(airshipButton != null ) {
			airshipButton.onClick.AddListener(OnAirShipClick);
		}

		transform.localScale *= this.minScale;
		progressContainer.NullSafeSetActive(false);
		airshipOverlay.NullSafeSetActive(false);

		EventManager.addListener<EventsUpdatedEvent>(OnEventsUpdated);
	}

	public delegate void OnClicked();

	public virtual void Init(RiftRegion region, GameObject target, OnClicked clickCallback) {
		Init(region, target, clickCallback, null);
	}
	
	public virtual void Init(RiftRegion region, GameObject target, OnClicked clickCallback, Func<bool> checkIfActive)
	{
		this._region = region;
		this._target = target;
		if(this._airshipOverlayStartPos == Vector3.zero) {
			this._airshipOverlayStartPos = airshipOverlay.transform.position;
		}
		// Resets the recorded state and applies it directly, so an already inactive region is also set up.
		_lastState = RxWorldMap_ServerRegionState.RiftRegionStateInactive;
		_checkIfActive = checkIfActive;
		UpdateState();
		UpdateFestivalIndicators();
		this.SyncBillboard();
		this.SyncAirshipOverlay();
		this._onClicked = clickCallback;
	}

	void Update()
	{
		InternalUpdate();
	}

	/// <summary>
	/// With TICK_FRAME_DELAY 10 the counter climbs from 0, the first sync happens on the eleventh
	/// frame, and after each reset a sync follows every ten frames. The airship overlay syncs every
	/// frame. The status text is shown only after the intro tutorials are completed.
	/// </summary>
	protected virtual void InternalUpdate() {
		if (this._region != null) {
			if(frameCounter >= TICK_FRAME_DELAY)
			{
				SyncBillboard();
				statusText.NullSafeSetActive(ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted());
				frameCounter = 0;
			}

			SyncAirshipOverlay();
			frameCounter++;
		}
	}

	protected void SetText(TextMeshProUGUI label, string textString)
	{
		if (label != null)
		{
			label.text = textString;
		}
	}

	/// <summary>
	/// The counter is reset to 0 before Update, so this call syncs only the airship overlay; the
	/// billboard text waits for the next tick.
	/// </summary>
	public virtual void SetRegion(BaseRiftRegion region)
	{
		_region = region;
		frameCounter = 0;
		Update();
	}

	public void UpdateState()
	{
		// An early return leaves _lastState unchanged, so SyncBillboard tries again on each tick
		// until a difficulty is unlocked.
		if (_region.IsNull() || _region.GetDifficulties().IsNull() || !_region.GetDifficulties().Any(d => d.unlocked)) {
			return;
		}
		_lastState = _region.regionState;

		// Each known state sets the whole visibility layout; any other state changes nothing here,
		// and the festival indicators are still updated.
		switch (_region.regionState) {
			case RxWorldMap_ServerRegionState.RiftRegionStateUnexplored:
				SetText(statusText, string.Empty);
				SetText(headerText, string.Empty);
				progressContainer.NullSafeSetActive(false);
				progressSlider.NullSafeSetActive(false);
				collectButton.NullSafeSetActive(false);
				viewProgressButton.NullSafeSetActive(false);
				break;
			case RxWorldMap_ServerRegionState.RiftRegionStateExplored:
				SetText(statusText, string.Empty);
				SetText(headerText, GameDataManager.getLocalizedString("worldmap_region_explore_complete"));
				progressContainer.NullSafeSetActive(true);
				progressSlider.NullSafeSetActive(false);
				collectButton.NullSafeSetActive(true);
				viewProgressButton.NullSafeSetActive(false);
				break;
			case RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed:
				SetText(statusText, GameDataManager.getLocalizedString("worldmap_region_active"));
				SetText(headerText, string.Empty);
				progressContainer.NullSafeSetActive(false);
				progressSlider.NullSafeSetActive(false);
				collectButton.NullSafeSetActive(false);
				viewProgressButton.NullSafeSetActive(false);
				break;
			case RxWorldMap_ServerRegionState.RiftRegionRaiding:
				SetText(statusText, string.Empty);
				SetText(headerText, string.Empty);
				progressContainer.NullSafeSetActive(true);
				progressSlider.NullSafeSetActive(true);
				collectButton.NullSafeSetActive(false);
				viewProgressButton.NullSafeSetActive(true);
				break;
			case RxWorldMap_ServerRegionState.RiftRegionStateInactive:
				SetText(statusText, GameDataManager.getLocalizedString("worldmap_region_inactive"));
				SetText(headerText, string.Empty);
				progressContainer.NullSafeSetActive(false);
				progressSlider.NullSafeSetActive(false);
				collectButton.NullSafeSetActive(false);
				viewProgressButton.NullSafeSetActive(false);
				break;
			default:
				break;
		}

		UpdateFestivalIndicators();
	}

	/// <summary>
	/// The festival widget may only show while none of the progress container, slider, collect
	/// button or view-progress button is active in the hierarchy.
	/// </summary>
	public void UpdateFestivalIndicators() {
		bool anyOthersActive = 
			this.progressContainer.NullSafeIsActiveInHierarchy() ||
		    this.progressSlider.NullSafeIsActiveInHierarchy() ||
		    this.collectButton.NullSafeIsActiveInHierarchy() ||
		    this.viewProgressButton.NullSafeIsActiveInHierarchy();

		UpdateFestivalIndicators(anyOthersActive);
	}
	
	public void UpdateFestivalIndicators(bool anyOthersActive) {
		// The widget is hidden unless a predicate is set and returns true. Otherwise the first of
		// the widget's currencies found among the player's persistent festival currencies gives
		// its icon to the indicator, whose click goes to the stored callback, and the loop stops.
		// If none match, or another element is showing, the widget is hidden.
		if (_checkIfActive.IsNull() || !_checkIfActive.SafeInvoke()) {
			// inactive by default
			if (festivalWidget.NonNull() && festivalWidget.widget.NonNull()) {
				festivalWidget.widget.NullSafeSetActive(false);
			}
		} else if (festivalWidget.NonNull()) {
			bool activateWidget = false;
			foreach (FestivalManager.FestivalCurrency cur in festivalWidget.festivalCurrencies) {
				if (ClientAccountData.LocalPlayer.festivalManager.currentPersistentCurrency.Contains(cur)) {
					activateWidget = true;

					string icon = cur.GetAttribute<FestivalManager.FestivalAttr>().icon;
					if (festivalWidget != null && festivalWidget.widget != null) {
						var indicator = festivalWidget.widget.GetComponent<FestivalIndicator>();
						if (indicator.NonNull()) {
							festivalWidget.widget.GetComponent<FestivalIndicator>()
								.Init(icon, () => {
									if (_onClicked.NonNull()) {
										_onClicked();
									}
								});
						}
					}
					break;
				}
			}

			bool ableToActivate = !anyOthersActive && activateWidget;
			festivalWidget.widget.NullSafeSetActive(ableToActivate);
		}
	}

	/// <summary>
	/// Adds the details that change over time within the layout UpdateState chose. The explored
	/// state has no case, so it keeps its layout without changes.
	/// </summary>
	protected virtual void SetView()
	{
		switch(_region.regionState)
		{
			case RxWorldMap_ServerRegionState.RiftRegionStateUnexplored:
				if(this._region is RiftRegion) {
					var region = this._region as RiftRegion;
					if(region.explorationTask != null) {
						//This is the new "in exploration" style billboard
						progressContainer.NullSafeSetActive(true);
						SetText(headerText, GameDataManager.getLocalizedString("worldmap_region_explored_in", TimeTools.GetPrettyStringForSeconds(region.explorationTask.SecondsRemainingOnTask())));
						SetText(statusText, string.Empty);
						viewProgressButton.NullSafeSetActive(true);
					} else {
						progressContainer.NullSafeSetActive(false);
						SetText(headerText, string.Empty);
						if(region.expirationTask != null) {
							var expires = region.expirationTask.SecondsRemainingOnTask();
							// Example: last shown 120 s and now 119.5 s, a 0.5 difference, so the
							// text stays; at 118.9 s the 1.1 difference rewrites it and records
							// 118.9.
							if (Math.Abs(_lastExpirationTime - expires) > 1) {
								SetText(statusText, GameDataManager.getLocalizedString("worldmap_regionView_inactive_in", TimeTools.GetPrettyStringForSeconds(expires)));
								_lastExpirationTime = expires;
							}
						} else {
							// With neither task, shows the total exploration time for an empty
							// hero list.
							SetText(statusText, GameDataManager.getLocalizedString("worldmap_region_explore_in", TimeTools.GetPrettyStringForSeconds(region.ExplorationSecondsTotalForHeroes(new List<RxGukey>()))));
						}
						viewProgressButton.NullSafeSetActive(false);
					}
				}
				break;
			case RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed:
				if(this._region is RiftRegion) {
					var region = this._region as RiftRegion;
					if(region.expirationTask != null) {
						if (region.expirationTask.IsComplete())
						{
							SetText(statusText, GameDataManager.getLocalizedString("worldmap_region_inactive"));
						}
						else
						{
							var expiring = region.expirationTask.SecondsRemainingOnTask();
							if (Math.Abs(_lastExpirationTime - expiring) > 1) {
								SetText(statusText, GameDataManager.getLocalizedString("worldmap_region_inactive_in", TimeTools.GetPrettyStringForSeconds(expiring)));
								_lastExpirationTime = expiring;
							}
						}
					} else {
						SetText(statusText, string.Empty);
					}
				}
				break;
			case RxWorldMap_ServerRegionState.RiftRegionRaiding:
				if(this._region.raidTask != null) {
					if(this._region.raidTask.IsComplete()) {
						progressSlider.gameObject.NullSafeSetActive(false);
						progressText.gameObject.NullSafeSetActive(false);
						collectButton.NullSafeSetActive(true);
						viewProgressButton.NullSafeSetActive(false);
						SetText(headerText, GameDataManager.getLocalizedString("worldmap_raid_complete"));
					} else {
						progressSlider.gameObject.NullSafeSetActive(true);
						progressText.gameObject.NullSafeSetActive(true);
						collectButton.NullSafeSetActive(false);
						viewProgressButton.NullSafeSetActive(true);
						SetText(headerText, GameDataManager.getLocalizedString("worldmap_raid_raiding"));
						float raidProgress = this._region.raidTask.GetRaidProgress();
						// Example: shown 0.42 and reading 0.425, a 0.005 difference, so the text
						// stays 42%; at 0.449 it changes to 44%, because the int cast truncates.
						if (Math.Abs(this._lastProgress - raidProgress) >= 0.01f)
						{
							this.progressText.text = (int)(raidProgress * 100f) + "%";
							this.progressSlider.value = raidProgress;
							this._lastProgress = raidProgress;
						}
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// UpdateState runs only when the state has changed since the last one recorded, while SetView
	/// runs on every sync.
	/// </summary>
	protected virtual void SyncBillboard() {
		if(this._region != null) {
			if(this._region.regionState != _lastState) {
				UpdateState();
			}
			SetView();
		}	
	}

	/// <summary>
	/// The marker is shown only while the region has occupied items and both the overlay and the
	/// target exist. The overlay's recorded start position and the camera's position are projected
	/// into viewport space. The vector between them is the direction the pointer shows.
	/// </summary>
	protected virtual void SyncAirshipOverlay() {
		bool overlayActive = this._region != null && this._region.HasOccupiedItems();
		if(overlayActive && this.airshipOverlay != null && this._target != null) {
			airshipOverlay.SetActive(true);

			Camera camera = Camera.main;

			if (camera == null)
			{
				RxLog.Error("Camera main is null");
				return;
			}


			var viewPoint = camera.WorldToViewportPoint(_airshipOverlayStartPos);
			var cameraViewPoint = camera.WorldToViewportPoint(Camera.main.transform.position);
			var lookVector = viewPoint - cameraViewPoint;

			bool onScreen = false;

			//Check x bounds
			if(viewPoint.x > (1f - this.sidePadding)) {
				viewPoint.x = (1f - this.sidePadding);
				var tVec = lookVector * (viewPoint.x - cameraViewPoint.x) / lookVector.x;
				viewPoint.y = cameraViewPoint.y + tVec.y;
				onScreen = true;
			} else if (viewPoint.x < this.sidePadding) {
				viewPoint.x = this.sidePadding;
				var tVec = lookVector * (viewPoint.x - cameraViewPoint.x) / lookVector.x;
				viewPoint.y = cameraViewPoint.y + tVec.y;
				onScreen = true;
			}

			//Check y bounds
			if(viewPoint.y > (1f - this.topPadding)) {
				viewPoint.y = (1f - this.topPadding);
				var tVec = lookVector * (viewPoint.y - cameraViewPoint.y) / lookVector.y;
				viewPoint.x = cameraViewPoint.x + tVec.x;
				onScreen = true;
			} else if (viewPoint.y < this.botPadding) {
				viewPoint.y = this.botPadding;
				var tVec = lookVector * (viewPoint.y - cameraViewPoint.y) / lookVector.y;
				viewPoint.x = cameraViewPoint.x + tVec.x;
				onScreen = true;
			}

			
			airshipOverlay.transform.position = camera.ViewportToWorldPoint(viewPoint);
			// onScreen is set only when a clamp happened. Then the pointer is shown at the look
			// vector's angle and the airship button becomes clickable.
			if(onScreen) {
				airshipPointerOverlay.SetActive(true);
				float angle = Mathf.Atan2(lookVector.y, lookVector.x) * Mathf.Rad2Deg;
				airshipPointerOverlay.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
				if(airshipButton != null) {
					airshipButton.interactable = true;
				}
			} else {
				airshipPointerOverlay.NullSafeSetActive(false);
				if(airshipButton != null ) {
					airshipButton.interactable = false;
				}
			}
		} else {
			airshipOverlay.NullSafeSetActive(false);
		}
	}

	public void OnAirShipClick() {
		// Without a target, the click does nothing.
		if (this._target != null) {
			EventManager.fire(new CameraMoveToMessage(this._target.transform.position, 0.2f));
		}
	}
	
	private void OnEventsUpdated(EventsUpdatedEvent e) {
		UpdateFestivalIndicators();
	}

	private void OnDestroy()
	{
		// Removes the listener that Awake added.
		EventManager.removeListener<EventsUpdatedEvent>(OnEventsUpdated);
	}
}
