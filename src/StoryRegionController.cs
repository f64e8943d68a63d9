/*
 * Region controller for one story region that counts as unlocked as soon as the player's world map
 * holds a region for storyKey. Awake replaces any editor-made billboard and stars with fresh ones,
 * one off star per story difficulty, sets the locked look, checks the unlock, and subscribes to
 * three messages for the whole lifetime. Start and progress messages for this story light the
 * stars of completed difficulties and set the badge. A story-unlocked message runs the inherited
 * camera move and dialog, and a click either opens a pending raid or zooms the camera and asks for
 * the story region view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Raid;
using TMPro;

public class StoryRegionController : RiftUnlockController {
	public GameObject billBoardPrefab;
	public GameObject billBoardParent;
	public GameObject badge;
	public GameObject starContainer;
	public GameObject starPrefab;
	public Sprite onStar;
	public Sprite offStar;
	[Tooltip("Put extra animating imagery under this object if you don't want it to appear when the region is highlighted in a tutorial")]
	public GameObject extraImagery;
	public string storyKey;
	/// <summary>
	/// Orthographic size set before opening the region view; 0 keeps the current zoom.
	/// </summary>
	public int zoomInLevel = 450;

	/// <summary>
	/// Created in Awake and kept hidden until the region unlocks.
	/// </summary>
	private StaticRiftRegionBillboard _billBoard;

	protected override void Awake() {
		// delete the prefab billboard if any
		foreach(var rb in gameObject.GetComponentsInChildren<StaticRiftRegionBillboard>()) {
			// Clears billboards placed under this object so only the instantiated one remains.
			Destroy(rb.gameObject);
		}
		var billBoard = Instantiate(billBoardPrefab);
		billBoard.transform.SetParent(billBoardParent.transform);
		billBoard.transform.position = transform.position;
		_billBoard = billBoard.GetComponent<StaticRiftRegionBillboard>();
		_billBoard.SetFestivalCurrencies(festivalKeys);
		// Billboard clicks go to the same OnClick as the rift button.
		_billBoard.Init(null, gameObject, OnClick, () => true);
		_billBoard.gameObject.SetActive(false);
		// delete any stars made in editor. This should only happen in editor, but delete just in case.
		foreach (Transform t in starContainer.transform) {
			Destroy(t.gameObject);
		}
		// create difficultly icons from the story difficulty game def list. 
		for (var i = 0; i < GameDataManager.storyDifficultyData.Count; i++) {
			var star = Instantiate(starPrefab, starContainer.transform.position, Quaternion.identity);
			star.transform.SetParent(starContainer.transform);
			star.GetComponent<Image>().sprite = offStar;
		}
		// Locked visuals come first; CheckUnlockState below turns them on if the region already
		// exists.
		riftOn.interactable = false;
		extraImagery.NullSafeSetActive(false);
		shroud.NullSafeSetActive(true);
		badge.NullSafeSetActive(false);
		if (GameDataManager.storyRegionData.ContainsKey(storyKey)) {
			title.text = GameDataManager.getLocalizedString(GameDataManager.storyRegionData[storyKey].GetStringWithDefault("title"));
		} else {
			title.text = string.Empty;
		}
		// check to see if the story has been unlocked
		CheckUnlockState(true);
		// base.Awake is not called, so these three subscriptions replace the base listeners and
		// stay until OnDestroy regardless of unlock.
		EventManager.addListener<UpdateStoryProgressMessage>(OnUpdateStoryProgressMessage);
		EventManager.addListener<StoryUnlockedMessage>(OnStoryUnlockedMessage);
		EventManager.addListener<IntroTutorialCompletedEvent>(OnIntoTutorialCompletedMessage);
		riftOn.onClick.AddListener(OnClick);
	}

	private void Start() {
		CheckProgress();
	}

	protected override void OnDestroy() {
		EventManager.removeListener<UpdateStoryProgressMessage>(OnUpdateStoryProgressMessage);
		EventManager.removeListener<StoryUnlockedMessage>(OnStoryUnlockedMessage);
		EventManager.removeListener<IntroTutorialCompletedEvent>(OnIntoTutorialCompletedMessage);
	}

	protected override void OnUpdateStoryProgressMessage(UpdateStoryProgressMessage msg) {
		// Progress messages for other story regions are ignored.
		if (msg.storyRegion.regionKey == storyKey) {
			CheckUnlockState(false);
			CheckProgress();
		}
	}

	private void OnStoryUnlockedMessage(StoryUnlockedMessage msg) {
		if (msg.storyRegion.regionKey == storyKey) {
			StartCoroutine(MoveToAndShowUnlock(GameDataManager.getLocalizedString(msg.storyRegion.RegionTitleID())));
		}
	}

	private void OnIntoTutorialCompletedMessage(IntroTutorialCompletedEvent msg) {
		var region = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(storyKey);
		if (region != null) {
			// The badge shows only while no difficulty of this region has been completed.
			badge.NullSafeSetActive(region.completedDifficulties.Count == 0);
		}
	}

	// the region might be newly unlocked, so check the player's state and update the UI
	protected override void CheckUnlockState(bool isInit) {
		// Unlock needs only the region's presence; no listeners are removed because Awake's
		// subscriptions are meant to persist.
		if (!_unlocked) {
			var storyRegion = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(storyKey);
			if (storyRegion != null) {
				_unlocked = true;
				riftOn.interactable = true;
				extraImagery.NullSafeSetActive(true);
				_billBoard.SetRegion(storyRegion);
				_billBoard.gameObject.SetActive(true);
			}
		}
		if (isInit) {
			shroud.NullSafeSetActive(!_unlocked);
		}
	}

	// update the UI to show the current player progress
	private void CheckProgress() {
		if (_unlocked) {
			var storyRegion = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(storyKey);
			if (storyRegion != null) {
				// Bounded by both the difficulty count and the star count; stars are only switched
				// on here, never back off.
				for (int i = 0; i < GameDataManager.storyDifficultyData.Count && i < starContainer.transform.childCount; i++) {
					var difficultyName = GameDataManager.storyDifficultyData[i].GetStringWithDefault("difficulty");
					var star = starContainer.transform.GetChild(i).gameObject;
					// show the difficulties fulfilled, otherwise default
					if (storyRegion.completedDifficulties.Contains(difficultyName)) {
						star.GetComponent<Image>().sprite = onStar;
					}
				}
				// The badge stays hidden until the intro tutorials are done.
				if (ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted()) {
					badge.NullSafeSetActive(storyRegion.completedDifficulties.Count == 0);
				} else {
					badge.NullSafeSetActive(false);
				}
			}
		}
	}

	public override void OnClick() {
		var storyRegion = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(storyKey);
		if (storyRegion != null) {
			// a raid needs to be managed first
			if (storyRegion.raidTask != null) {
				ScreenDirector.Director.PushDialogWithKey("Raid", delegate (ScreenDialogController controller) {
					var dialog = controller as RaidScreenController;
					dialog.Initialize(new List<RxRaidTask> { storyRegion.raidTask }, false, 0);
				});
			} else {
				StartCoroutine(MoveToAndOpenDialog(storyRegion));
			}
		}
	}

	private IEnumerator MoveToAndOpenDialog(StoryRegion storyRegion) {
		// Zoom after unlock, and then shift off to one side if needed
		if (zoomInLevel != 0) {
			Camera.main.orthographicSize = zoomInLevel;
		}
		// Measured after the zoom change, so the width reflects the new orthographic size.
		var left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0f));
		var right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0f));
		var width = right.x - left.x;
		// With a world width of 800, xOffset is 200; centring the camera at x + 200 puts the
		// region a quarter of the way in from the left edge.
		var xOffset = width / 4;
		if (Camera.main.transform.position.x + xOffset != transform.position.x || Camera.main.transform.position.y != transform.position.y) {
			EventManager.fire(new CameraMoveToMessage(transform.position + new Vector3(xOffset, 0), WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED));
			yield return new WaitForSeconds(WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED);
		}
		// fire the event once the map has moved
		EventManager.fire(new ShowStoryRegionViewMessage(storyKey));
	}
}
