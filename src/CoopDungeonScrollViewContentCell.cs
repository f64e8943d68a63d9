/*
 * A list cell for one co-op dungeon invite: it shows the inviter's player panel, a localized floor
 * label and the elapsed-time text, and its enter button runs the action given in Init.
 */
using System;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using UnityEngine;
using UnityEngine.UI;

public class CoopDungeonScrollViewContentCell : ScrollViewContentCell
{
	[SerializeField]
	private PlayerInfoPanel infoPanel;

	[SerializeField]
	private TMPro.TextMeshProUGUI floor;

	[SerializeField]
	private TMPro.TextMeshProUGUI timestamp;

	[SerializeField]
	private Button enterRoomButton;

	
	private Action _callback;

	
	/// <summary>
	/// The inviter key is turned into a string for the player panel, and the floor becomes the
	/// argument of the coop_dungeon_floor_x localized string.
	/// </summary>
	public void Init(RxGukey inviter, string floor, string timestamp, Action callback)
	{
		infoPanel.setPlayer(inviter + string.Empty, true);
		this.floor.NullSafeSetTextFromLoc("coop_dungeon_floor_x", floor + string.Empty);
		this.timestamp.NullSafeSetText(timestamp);
		_callback = callback;
	}

	/// <summary>
	/// Runs the action stored by the last Init.
	/// </summary>
	public void OnEnterRoomButton()
	{
		_callback.SafeInvoke();
	}
}
