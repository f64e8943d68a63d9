/*
 * Supplies reward items to a scroll view. SetRewards copies the given list and rebuilds every
 * cell. The controller then asks for the count and configures each cell from the matching reward's
 * key, star level and quantity.
 */
using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Core_Library.UI_Elements;

public class RewardItemsDataSource : MonoBehaviour, IScrollViewContentControllerDataSource 
{
	public ScrollViewContentController rewardsContentController;
	
	private List<RewardItem> rewards = new List<RewardItem>();
	
	public void SetRewards( List<RewardItem> rewardsArg )
	{
		// The items are copied into a private list, so later changes to the caller's list don't
		// reach the shown cells until SetRewards runs again.
		rewards.Clear();
		for (int i = 0; i < rewardsArg.Count; i++)
		{
			rewards.Add(rewardsArg[i]);
		}	
		rewardsContentController.RecreateAllCells( false, false );
	}
	
	// IScrollViewContentControllerDataSource
	public int NumberOfCellsInTable()
	{
		return rewards.Count;
	}
	
	public void ConfigureCellForIndex( ScrollViewContentCell cell, int index )
	{
		RewardItemCell rewardCell = cell as RewardItemCell;
		
		if (rewardCell != null)
		{
			int starLevel = ItemManager.GetItemStarLevel(rewards[index].rewardItemKey);
			rewardCell.SetRewardByKey( rewards[index].rewardItemKey, starLevel, rewards[index].quantity , null );
		}
		else
		{
			RxLog.Error( "RewardItemsDataSource is using cells that are not RewardItemCells.  This does not work." );
		}
	}
	
	// IScrollViewContentControllerDataSource
	public void CellSelected( ScrollViewContentCell cell, int index )
	{
		// RewardItemsDataSource doesn't do anything when a cell is selected.
	}
}
