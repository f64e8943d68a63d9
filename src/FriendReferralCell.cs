/*
 * Shows a referred player's info panel and shows or hides a progress area; showProgress defaults
 * to false, which hides it.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using Messages.account;
using UnityEngine;
using UnityEngine.UI;

public class FriendReferralCell : ScrollViewContentCell
{
	public PlayerInfoPanel playerInfo;

	private RxAccount_PlayerSummary _playerSummary;

	public Slider progressSlider;

	public GameObject progressGO;

	public TMPro.TextMeshProUGUI statusLabel;

	public void SetData(RxAccount_PlayerSummary summary, bool showProgress = false)
	{
		_playerSummary = summary;
		if (playerInfo.NonNull())
		{
			playerInfo.setPlayer(_playerSummary);
		}
		progressGO.NullSafeSetActive(showProgress);
	}
}
