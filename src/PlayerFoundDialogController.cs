/*
 * Sets a dialog's localized title and message, then looks up one player by key through the global
 * cache and shows that player in the info panel once the asynchronous result arrives.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Messages.account;
using TMPro;
using UnityEngine.UI;

public class PlayerFoundDialogController : ScreenDialogController
{
	public Button confirmButton;
	public PlayerInfoPanel referrerPlayerInfo;
	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI messageLabel;

	public void SetFriend(string gukey, string title = "", string msgText = "")
	{
		// The panel stays hidden until the lookup returns, and stays hidden if the lookup fails or
		// finds nobody.
		referrerPlayerInfo.NullSafeSetActive(false);
		titleLabel.text = GameDataManager.getLocalizedString(title);
		messageLabel.text = GameDataManager.getLocalizedString(msgText);

		GlobalDataCache.getPlayerData(new List<string>
		{
			gukey
		}, (success, results) =>
		{
			// Cleared first so a panel reused from an earlier call never keeps showing a stale
			// player.
			referrerPlayerInfo.clearPlayer();
			if (success)
			{
				if (results.Count > 0)
				{
					referrerPlayerInfo.setPlayer(results[0]);
					referrerPlayerInfo.NullSafeSetActive(true);
				}
			}
			else
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog();
			}
		});
	}

}
