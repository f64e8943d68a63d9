/*
 * Screen listing hero event regions in a scroll view, with shard summon cells matched to regions
 * by index. Listeners for raid viewing and currency updates are added when the screen appears and
 * removed when it disappears; a currency update rebuilds all cells. NumberOfCellsInTable refreshes
 * and sorts the region list that ConfigureCellForIndex, OnViewRaids and Update read, so it has to
 * run before them. Update shows the time left before the first region's event ends.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Raid;
using Messages.store;
using TMPro;
using UnityEngine;


public class HeroEventRegionsView : TempleRegionsView, IScrollViewContentControllerDataSource
{

	

	public TextMeshProUGUI expireTimeText;

	public List<HeroEventShardSummonCell> shardCells;

	private List<HeroEventRegion> heroEventRegions;

	public float UpdateLimiter = 1.0f;

	public override void ScreenDidAppear()
	{
		Refresh();
		EventManager.addListener<ViewRaidsEvent>(OnViewRaids);
		EventManager.addListener<AccountCurrencyData.Updated>(Refresh);
	}

	public override void ScreenWillDisappear()
	{
		EventManager.removeListener<ViewRaidsEvent>(OnViewRaids);
		EventManager.removeListener<AccountCurrencyData.Updated>(Refresh);
	}

	protected override void OnCloseClicked()
	{
		ScreenDirector.Director.PopScreen();
	}

	void Update()
	{
		// Unscaled time keeps the countdown moving when the game's time scale changes.
		UpdateLimiter += Time.unscaledDeltaTime;
		if ( UpdateLimiter > 1.0f )
		{
			if (heroEventRegions != null && heroEventRegions.Count > 0)
			{
				// The countdown uses only the first region in the sorted list.
				var key = heroEventRegions[0].regionKey;
				if (GameDataManager.dailyRegionsData.ContainsKey(key) ){
					float seconds = GetSecondsRemainingForHeroEventWithKey(key);
					// A zero or negative remainder leaves the previous text in place.
					if (seconds > 0){
						expireTimeText.text = GameDataManager.getLocalizedString("event_ends_in_time", TimeTools.GetPrettyStringForSeconds(seconds));
					}
				}
			}
		}
	}


	/// <summary>
	/// Returns the seconds from client time to the next end of the region's activeTimespan, or zero
	/// when that field is empty; an end 90 minutes ahead gives 5400.
	/// </summary>
	public static float GetSecondsRemainingForHeroEventWithKey(string heroEventKey)
	{
		float seconds = 0f;
		CSVDataRow heroEventRegionData = GameDataManager.dailyRegionsData[heroEventKey];
		var timeSpan = heroEventRegionData.GetStringWithDefault("activeTimespan");
		if (!timeSpan.IsNullOrEmpty())
		{
			DateTime now = ClientTime.CurrentTime();
			DateTime tomorrow = GameDataManager.GetNextTimespanEnd(now, timeSpan);
			seconds = (float)(tomorrow - now).TotalSeconds;
		}
		return seconds;
	}

	public override int NumberOfCellsInTable()
	{
		heroEventRegions = ClientAccountData.LocalPlayer.worldMap.GetHeroEventRegions();
		// Sorted in place using the regions' own comparison, so cell indexes and raid order both
		// follow that order.
		heroEventRegions.Sort();

		
		return heroEventRegions.Count;
	}

	public override void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		HeroEventRegionCell heroEventTempleCell = cell as HeroEventRegionCell;
		if (heroEventTempleCell != null && heroEventRegions != null && index < heroEventRegions.Count)
		{
			heroEventTempleCell.SetRegion(heroEventRegions[index]);
			heroEventTempleCell.SetTemple(heroEventRegions[index].regionKey, this);
		}

		// Shard cells are matched by position, and a cell is hidden when its region has no daily
		// data; regions past the shard cell count get no shard cell.
		if (index < shardCells.Count)
		{
			HeroEventShardSummonCell shardCell = shardCells[index];
			if (GameDataManager.dailyRegionsData.ContainsKey(heroEventRegions[index].regionKey))
			{
				shardCell.gameObject.SetActive(true);
				var shardKey = GameDataManager.dailyRegionsData[heroEventRegions[index].regionKey].GetStringWithDefault("awardedHeroShard", string.Empty);
				// A region without an awardedHeroShard value leaves its shard cell active but not
				// set up.
				if (!shardKey.IsNullOrEmpty())
				{
					var optionalIcon = GameDataManager.dailyRegionsData[heroEventRegions[index].regionKey].GetStringWithDefault("optionalShardIcon");
					shardCell.SetUp(this, shardKey,optionalIcon);
				}
			}else{
				shardCell.gameObject.SetActive(false);
			}			
		}		
	}

	public override void CellSelected(ScrollViewContentCell cell, int index)
	{
	}

	/// <summary>
	/// Collects every active raid task in list order and opens the Raid dialog at the clicked
	/// region's task. With raids in regions 0 and 2 and a click on region 2, startIndex is 1.
	/// Nothing opens when no region is raiding.
	/// </summary>
	public override void OnViewRaids(ViewRaidsEvent msg)
	{
		List<RxRaidTask> raidTasks = new List<RxRaidTask>();
		int startIndex = 0;
		for(int i = 0; i < heroEventRegions.Count; i++)
		{
			if (heroEventRegions[i].raidTask != null)
			{
				if (msg.startRegion == heroEventRegions[i].regionID)
				{
					startIndex = raidTasks.Count;
				}
				raidTasks.Add(heroEventRegions[i].raidTask);
			}
		}

		if (raidTasks.Count > 0)
		{
			ScreenDirector.Director.PushDialogWithKey("Raid", (controller) =>
			{
				RaidScreenController raidScreen = controller as RaidScreenController;
				raidScreen.Initialize(raidTasks, true, startIndex);
			});
		}
	}

	/// <summary>
	/// The parameter is optional, so this method serves both as the event handler and as a direct
	/// call.
	/// </summary>
	private void Refresh(AccountCurrencyData.Updated eventobj = null)
	{
		scrollView.RecreateAllCells();
	}
}
