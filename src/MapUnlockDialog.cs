/*
 * Dialog that starts with empty title and message text and closes itself once duration seconds of
 * scaled time pass or the primary mouse button is held.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Raid;
using Matrix.Xml;
using Assets.Scripts.Game.WorldMapScreen;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

/// this will be a dialog that displays that a world map is unlocked/added
public class MapUnlockDialog : ScreenDialogController
{
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI msgText;

	public float duration = 2.0f;

	void Awake()
	{
		titleText.text = string.Empty;
		msgText.text = string.Empty;
	}


	public override bool ShowsDialogDivider
	{
		get { return false; }
	}

	void Update(){
		duration -=  Time.deltaTime;
		// Because scaled time is used, a zero time scale stops the countdown.
		if (duration <= 0 || Input.GetMouseButton(0)){
			DialogDidCancel();
		}
	}
}
