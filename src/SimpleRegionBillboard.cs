/*
 * Minimal billboard. Init scales it by minScale and fills the button and header text from
 * localization keys that subclasses can override. It then sends view-progress clicks to the given
 * callback and shows the progress container.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SimpleRegionBillboard : MonoBehaviour
{
	[SerializeField] public Button viewProgressButton;
	[SerializeField] public GameObject progressContainer;
	[SerializeField] public TextMeshProUGUI collectButtonText;
	[SerializeField] public TextMeshProUGUI headerText;
	[SerializeField] public float minScale = 1.5f;

	public virtual void Init(Action clickCallback) {
		// Init has no guard, so a second call scales again and adds a second listener.
		transform.localScale *= this.minScale;
		collectButtonText.NullSafeSetTextFromLoc(collectButtonTextLoc);
		headerText.NullSafeSetTextFromLoc(headerTextLoc);

		if(viewProgressButton.NonNull()) {
			viewProgressButton.onClick.AddListener(() => {
				clickCallback.SafeInvoke();
			});
		}

		progressContainer.NullSafeSetActive(true);
	}

	protected virtual string collectButtonTextLoc { get{ return "worldmap_raid_view_progress"; } }
	protected virtual string headerTextLoc { get{ return "worldmap_raid_raiding_battling_in_progress"; } }
}
