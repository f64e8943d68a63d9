/*
 * Sets the optional title at Start to the localized string keyed by the spire_view_enabled flag,
 * suffixed "True" or "False".
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library;
using DG.Tweening;
using TMPro;

public class SpireController: MonoBehaviour {
	public TextMeshProUGUI title;

	private void Start() {
		if (title.NonNull()) {
			title.text = GameDataManager.getLocalizedString("title_region_spire_enabled_" + GameDataManager.gameDefs.GetBool("spire_view_enabled").ToString());
		}
	}

}
