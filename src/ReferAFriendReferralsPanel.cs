/*
 * Lists the players the local player has referred. UpdateView asks the manager to refresh its
 * referral list, then fetches player summaries for the IDs the manager holds and rebuilds the
 * scroll view. The scroll view reads the count and each cell's data back through the data-source
 * methods.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.account;
using TMPro;
using UnityEngine;

public class ReferAFriendReferralsPanel : MonoBehaviour, IScrollViewContentControllerDataSource
{
	public ScrollViewContentController referredFriendsScrollview;
	private List<RxAccount_PlayerSummary> _referralSummaries = new List<RxAccount_PlayerSummary>();

	public void SetupPanel()
	{
		UpdateView();
	}

	private void UpdateView()
	{
		ReferAFriendManager rafManager = ClientAccountData.LocalPlayer.referAFriendManager;

		rafManager.RequestListReferrals((bool success, string failReason)=>
		{
			// The IDs are read whatever the refresh reported, so a failed request falls back to
			// the manager's existing list.
			List<string> referrals = rafManager.GetReferrals();

			GlobalDataCache.getPlayerData(referrals, (getPlayerDataSuccess, results)=>
			{
				// A failed fetch or an empty result keeps the previous list on screen.
				if( getPlayerDataSuccess && results.Count > 0 )
				{
					_referralSummaries.Clear();

					foreach (RxAccount_PlayerSummary playerSummary in results)
					{
						_referralSummaries.Add(playerSummary);
					}
					
					referredFriendsScrollview.RecreateAllCells( false, false );
				}

			}, false, true);
		});
	}

	public int NumberOfCellsInTable()
	{
		return _referralSummaries.Count;
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
	{
	}

	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		var referralFriendCell = (FriendReferralCell)cell;
		referralFriendCell.SetData(_referralSummaries[index]);
	}
}
