/*
 * A reduced friends screen that, after the base screen setup, only sets up the three
 * refer-a-friend panels when it begins.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Assets.Scripts.Core_Library.Screen_Management;

public class FriendsScreenController2 : ScreenController
{
	public ReferAFriendPanel rafPanel;
	public ReferAFriendRewardsPanel rafRewardsPanel;
	public ReferAFriendReferralsPanel rafReferralsPanel;

	public override void BeginScreen()
	{
		base.BeginScreen();

		// raf settings
		rafPanel.SetupPanel();
		rafRewardsPanel.SetupPanel();
        rafReferralsPanel.SetupPanel();
	}
}
