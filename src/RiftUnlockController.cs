/*
 * Shows a map region as locked or unlocked and decides what a click on it does. Awake sets the
 * locked buttons and title, runs CheckUnlockState with isInit so the shroud matches the state, and
 * subscribes to story-progress and world-map-updated messages only while still locked. Each of
 * those messages re-runs the check; the first time the configured difficulty of the configured
 * story region shows as completed, the rift buttons are swapped and the listeners are removed.
 * MoveToAndShowUnlock moves the camera, pushes the unlock dialog and fades the shroud, with
 * _showingUnlocking marking that sequence so OnDisable can finish it early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine.UI;

public class RiftUnlockController : MonoBehaviour {
	public string onClickScreenKey;
	public string titleLocalizationKey = string.Empty;
	public string gameDefStoryKeyUnlock;
	public string gameDefStoryDiffUnlock;
	public string doTweenAnimName = "cloudOut";
	public float animationLength = 1;
	public Button riftOn;
	public Button riftOff;
	public GameObject shroud;
	public TextMeshProUGUI title;

	/// <summary>
	/// Not read by this class; StoryRegionController hands this list to its billboard.
	/// </summary>
	[SerializeField] public List<FestivalManager.FestivalCurrency> festivalKeys = new List<FestivalManager.FestivalCurrency>();

	/// <summary>
	/// Set only to true, in CheckUnlockState, and never cleared here; OnDestroy uses it to know
	/// whether listeners are still registered.
	/// </summary>
	protected bool _unlocked = false;
	/// <summary>
	/// True from the start of MoveToAndShowUnlock until FadeShroud ends or ExitShowUnlock runs.
	/// </summary>
	protected bool _showingUnlocking = false;

	protected virtual void Awake() {
		riftOn.NullSafeSetActive(false);
		riftOff.NullSafeSetActive(true);
		title.text = GameDataManager.getLocalizedString(titleLocalizationKey);
		// Must run before the listener check below, since it sets _unlocked; a region already
		// unlocked here calls RemoveUnlockedListeners before any were added.
		CheckUnlockState(true);
		if (!_unlocked) {
			AddUnlockedListeners();
		}
	}

	protected virtual void OnDestroy() {
		// Unlocking already removed the listeners inside CheckUnlockState, so only a still-locked
		// instance has any to remove.
		if (!_unlocked) {
			RemoveUnlockedListeners();
		}
	}

	protected virtual void AddUnlockedListeners() {
		EventManager.addListener<UpdateStoryProgressMessage>(OnUpdateStoryProgressMessage);
		EventManager.addListener<WorldMapUpdatedMessage>(OnMapUpdated);
	}

	protected virtual void RemoveUnlockedListeners() {
		EventManager.removeListener<UpdateStoryProgressMessage>(OnUpdateStoryProgressMessage);
		EventManager.removeListener<WorldMapUpdatedMessage>(OnMapUpdated);
	}

	protected virtual void OnDisable() {
		// Stopping coroutines can cut FadeShroud off before it hides the shroud, so ExitShowUnlock
		// hides it instead.
		StopAllCoroutines();
		if (_showingUnlocking) {
			ExitShowUnlock();
		}
	}

	protected virtual IEnumerator MoveToAndShowUnlock(string unlockText) {
		_showingUnlocking = true;
		// Only x and y are compared, so the camera's z never causes a move; the wait uses the same
		// speed value so the dialog opens after the move.
		if (Camera.main.transform.position.x != transform.position.x || Camera.main.transform.position.y != transform.position.y) {
			EventManager.fire(new CameraMoveToMessage(riftOn.transform.position, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_ZOOM));
			yield return new WaitForSeconds(WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED);
		}

		// spawn the dialog
		var title = GameDataManager.getLocalizedString("worldmap_unlocked_region", GameDataManager.getLocalizedString(unlockText));
		// On cancel, a move message aimed at the camera's own current position is fired.
		ScreenDirector.Director.PushDialogWithKey("MapUnlockDialog", delegate(ScreenDialogController controller) {
			var dialog = controller as MapUnlockDialog;
			dialog.titleText.text = title;

			dialog.onDialogCancelled.AddListener(delegate (ScreenDialogController sdc) {
				EventManager.fire(new CameraMoveToMessage(Camera.main.transform.position, WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED));
			});
		});

		// spawn the animation in the background
		StartCoroutine(FadeShroud());
	}

	private IEnumerator FadeShroud() {
		if (shroud != null) {
			// Plays the animation with id doTweenAnimName on every DOTweenAnimation under the
			// shroud, waits animationLength seconds, then hides it; with no shroud the flag is
			// cleared at once.
			var anims = shroud.GetComponentsInChildren<DOTweenAnimation>();
			foreach (var a in anims) {
				a.DOPlayById(doTweenAnimName);
			}
			yield return new WaitForSeconds(animationLength);
			shroud.NullSafeSetActive(false);
		}
		_showingUnlocking = false;
	}

	protected virtual void ExitShowUnlock() {
		_showingUnlocking = false;
		shroud.NullSafeSetActive(false);
	}

	protected virtual void OnUpdateStoryProgressMessage(UpdateStoryProgressMessage msg) {
		CheckUnlockState(false);
	}

	protected virtual void OnMapUpdated(WorldMapUpdatedMessage msg) {
		CheckUnlockState(false);
	}

	/// <summary>
	/// Both settings are game-def names: their strings give the story region key and the difficulty
	/// name that must appear in that region's completedDifficulties.
	/// </summary>
	protected virtual void CheckUnlockState(bool isInit) {
		if (!_unlocked) {
			// unlocked once the player has completed the configured difficulty of the configured story region
			var storyRegion = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(GameDataManager.gameDefs.GetString(gameDefStoryKeyUnlock));
			if (storyRegion != null && storyRegion.completedDifficulties.Contains(GameDataManager.gameDefs.GetString(gameDefStoryDiffUnlock))) {
				_unlocked = true;
				RemoveUnlockedListeners();
				riftOn.NullSafeSetActive(true);
				riftOff.NullSafeSetActive(false);
			}
		}
		// The shroud is set only at init; an unlock found later leaves the shroud as it is.
		if (isInit) {
			shroud.NullSafeSetActive(!_unlocked);
		}
	}

	public virtual void OnClick() {
		if (_unlocked) {
			ScreenDirector.Director.PushScreenWithKey(onClickScreenKey);
		} else {
			// Looks up the locked region's title through the same game-def key, falling back to an
			// empty string when it has no title.
			var storyName = GameDataManager.getLocalizedString(GameDataManager.storyRegionData[GameDataManager.gameDefs.GetString(gameDefStoryKeyUnlock)].GetStringWithDefault("title", string.Empty));
			BasicDialogPresenter.PresentDefaultBasicDialog(
				GameDataManager.getLocalizedString("worldmap_area_locked"),
				GameDataManager.getLocalizedString("worldmap_defeat_to_unlock", storyName));
		}
	}
}
