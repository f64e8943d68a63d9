/*
 * Extends the event dialog with currency and reward widgets. Currency widget i reads column
 * str(i+1), and reward widget i reads column str(5+i). Each value has the form
 * "key|int|int|textKey" and goes to SetRewardByKey. An empty column hides its widget.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventDialog_FestivalEvent_Base : EventDialog
{
	public List<RewardItemVis> currencies = new List<RewardItemVis>();
	public List<RewardItemVis> rewards    = new List<RewardItemVis>();

	public override void InitFromData(CSVDataRow data, bool isActiveNow)
	{
		base.InitFromData(data, isActiveNow);
		
		for(int i = 0; i < currencies.Count; i++)
		{
			string rewardString = data.GetStringWithDefault("str" + ( i + 1), string.Empty);
			if(rewardString == string.Empty)
			{
				currencies[i].NullSafeSetActive(false);
				continue;
			}
			string[] rewardArray = rewardString.Split(new char[] {'|'});
			
			currencies[i].NullSafeSetActive(true);

			// Parts 1 and 2 go through int.Parse, so a value with fewer than four parts or with
			// non-numeric numbers throws here.
			currencies[i].SetRewardByKey(rewardArray[0], int.Parse(rewardArray[1]), int.Parse(rewardArray[2]), GameDataManager.getLocalizedString(rewardArray[3]));
		}
		
		for(int i = 0; i < rewards.Count; i++)
		{
			// Rewards start at str5 however many currency widgets exist, so reward 0 always reads
			// str5.
			string rewardString = data.GetStringWithDefault("str" + ( 5 + i), string.Empty);
			if(rewardString == string.Empty)
			{
				rewards[i].NullSafeSetActive(false);
				continue;
			}
			string[] rewardArray = rewardString.Split(new char[] {'|'});
			
			rewards[i].NullSafeSetActive(true);
			
			rewards[i].SetRewardByKey(rewardArray[0], int.Parse(rewardArray[1]), int.Parse(rewardArray[2]), GameDataManager.getLocalizedString(rewardArray[3]));
		}
	}
}
