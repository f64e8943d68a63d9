/*
 * When this GameObject's Button is clicked, opens the event dialog for the inherited eventButtonID
 * and passes whether the local player has that event active.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine.UI;

public class StandardEventButtonController : EventButtonController {
	
	private Button button;
	
	// Use this for initialization
	void Start () {
		button = gameObject.GetComponent<Button>();
		button.onClick.AddListener(onButtonClicked);
	}
	
	private void onButtonClicked() {
		EventDialog.SpawnFromData(eventButtonID, ClientAccountData.LocalPlayer.IsEventActiveByButtonID(eventButtonID));
	}
}
