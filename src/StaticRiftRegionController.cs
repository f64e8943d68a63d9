using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library;
using DG.Tweening;

/// <summary>
/// A rift region with a fixed regionKey. SetRegion ignores any non-null region whose key differs.
/// </summary>
[RequireComponent(typeof(Button))]
public class StaticRiftRegionController : RiftRegionController {
	public GameObject billBoardPrefab;
	public GameObject billBoardParent;
	public string regionKey;

	protected Button _riftButton;
	protected StaticRiftRegionBillboard _billBoard;

	protected virtual void Awake() {
		_riftButton = GetComponent<Button>();
		_riftButton.onClick.AddListener(onButtonClicked);
		_riftButton.interactable = false;
		// The billboard is parented under billBoardParent, not under this object, and placed at
		// this world position. It starts hidden and disabled until a matching region arrives.
		var billBoard = Instantiate(billBoardPrefab);
		billBoard.transform.SetParent(billBoardParent.transform);
		billBoard.transform.position = transform.position;
		_billBoard = billBoard.GetComponent<StaticRiftRegionBillboard>();
		_billBoard.Init(null, gameObject, onButtonClicked);
		_billBoard.gameObject.SetActive(false);
	}

	public override void SetRegion(RiftRegion region) {
		// A null region clears the button and billboard and drops the explore listener. A region
		// for another key leaves the controller and its billboard as they are.
		if (region == null || region.regionKey == regionKey) {
			_region = region;
			_billBoard.SetRegion(region);
			if (region != null) {
				ConfigureForState(region.regionState);
				// The explore listener is added only once, guarded by _addedExploreListener, and
				// only while the region is unexplored with an exploration task pending.
				if (region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && region.explorationTask != null && !_addedExploreListener) {
					EventManager.addListener<ExploredRegionMessage>(OnRegionExplored);
					_addedExploreListener = true;
				}
				_riftButton.interactable = true;
				_billBoard.gameObject.SetActive(true);
			} else {
				_riftButton.interactable = false;
				_billBoard.gameObject.SetActive(false);
				if (_addedExploreListener) {
					EventManager.removeListener<ExploredRegionMessage>(OnRegionExplored);
					_addedExploreListener = false;
				}
			}
		}
	}
}
