/*
 * Shows the badge as soon as any reward row, checked in order, reports allGiven set and gotReward
 * unset through SetRewardClaimStatus, and hides it otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendReferralBadgeCounter : MonoBehaviour
{
	public GameObject badge;

	public void ChangeVisibility(List<Messages.friends.RxFriendsReferral_RewardStatus> rewardStatus)
	{
		List<CSVDataRow> referafriendRewardsData = GameDataManager.referafriendRewardsData;
		for (int i = 0; i < rewardStatus.Count; i++)
		{
			bool allGiven;
			bool gotReward;
			// Rows and statuses are paired by index, so the reward data needs at least as many
			// rows as rewardStatus has entries.
			ClientAccountData.LocalPlayer.referAFriendManager.SetRewardClaimStatus(referafriendRewardsData[i], rewardStatus[i], out allGiven, out gotReward);
			if (allGiven && !gotReward)
			{
				badge.NullSafeSetActive(true);
				return;
			}
		}
		badge.NullSafeSetActive(false);
	}
}
