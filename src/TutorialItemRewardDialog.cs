/*
 * Tutorial reward dialog: BeginScreen hides every panel, then show fills panels in order, one per
 * reward image, until the images or the panels run out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Shared;

public class TutorialItemRewardDialog : ScreenDialogController
{
	public Button okButton;
	public Button[] extraButtonsToDisable;

	private int rewardPanelsUsed;

	public List<TutorialRewardItemPanel> rewardItemPanels = new List<TutorialRewardItemPanel> ();

	public override void BeginScreen ()
	{
		base.BeginScreen();
		foreach (TutorialRewardItemPanel rip in rewardItemPanels) {
			rip.NullSafeSetActive(false);
		}
	}

	void close() {
		DialogDidConfirm();
	}

	/// <summary>
	/// Lists are matched by index. Only the text before the first ':' of each image string is used,
	/// so "x:y" gives "x". A missing name becomes empty and a missing title uses the default
	/// new-item key.
	/// </summary>
	public void show(List<string> rewardImages, List<string> rewardNames, List<string> itemTitles, int softCurrencyAmount) {
		rewardPanelsUsed = 0;
		for (int i = 0; i < rewardImages.Count; ++i) {
			string imageString = rewardImages[i];
			string[] itemPieces = imageString.Split(':');
			string itemImageName = itemPieces[0];
			string itemName = string.Empty;
			if (i < rewardNames.Count) {
				itemName = rewardNames[i];
			}
			string title = "tutorial_fakereward_newitem";
			if (i < itemTitles.Count) {
				title = itemTitles[i];
			}
			TutorialRewardItemPanel rip = rewardItemPanels[rewardPanelsUsed++];
			rip.NullSafeSetActive(true);
			// Stars and level are passed as zero, so these panels hide both.
			rip.setItemImage(itemImageName, string.Empty, itemName, 0, 0, title);
			
			if (rewardPanelsUsed >= rewardItemPanels.Count) {
				break;
			}
		}

		// With no reward images nothing is filled and the dialog confirms at once. The extra
		// buttons are still hidden after that.
		if (rewardPanelsUsed == 0) {
			//nothing to show, get outta here
			close();
		}

		foreach (Button go in extraButtonsToDisable) {
			go.gameObject.SetActive(false);
		}
	}
}
