using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.friends;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows all reward rows from game data and matches server statuses to them by index.
/// </summary>
public class ReferAFriendRewardsPanel : MonoBehaviour, IScrollViewContentControllerDataSource
{
	
	public TextMeshProUGUI acceptedInvitesCountLabel;
	
	public ScrollViewContentController rewardsScrollView;

	public Button refreshButton;

	List<RxFriendsReferral_RewardStatus> _rewardStatus;
	List<CSVDataRow> _data;

	public FriendReferralBadgeCounter rafRewardBadge;




	public void SetupPanel()
	{
		_data = GameDataManager.referafriendRewardsData ;

		ClientAccountData.LocalPlayer.referAFriendManager.RequestRewards((success, rewardStatus)=>
		{
			UpdateView(rewardStatus);
		});		
	}

	/// <summary>
	/// Also called by a reward cell after a claim, with the statuses the server returned. A request
	/// that got no response passes none, and the view is left as it is.
	/// </summary>
	public void UpdateView(List<RxFriendsReferral_RewardStatus> rewardStatus)
	{
		if (rewardStatus == null)
		{
			return;
		}
		_rewardStatus = rewardStatus;
		rewardsScrollView.RecreateAllCells( false, false );
		
		acceptedInvitesCountLabel.text = GameDataManager.getLocalizedString("refer_a_friend_accepted_inv_count", ClientAccountData.LocalPlayer.referAFriendManager.ReferredFriendsCount());

		rafRewardBadge.ChangeVisibility(_rewardStatus);
	}

	public int NumberOfCellsInTable()
	{
		// Row count comes from game data, not from the server statuses.
		return _data.NonNull() ? _data.Count : 0;
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
	{
	}

	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		var rafRewardCell = (FriendReferralRewardCell)cell;
		// Statuses are paired with data rows by position; rows beyond the status list get null and
		// show as not started.
		rafRewardCell.SetData(this, _data[index], index < _rewardStatus.Count ? _rewardStatus[index] : null);		
	}
}
