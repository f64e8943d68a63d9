using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Messages.leaderboard;
using Messages.account;
using Messages.guild;
using UnityEngine.Events;

/// <summary>
/// Feeds a ScrollViewContentController from a LeaderboardDataSource. One cell is made per rank,
/// either in the focused list or the top list, depending on the mode.
/// </summary>
public class LeaderboardScrollViewDataSource : MonoBehaviour, IScrollViewContentControllerDataSource
{
	public enum LeaderboardMode
	{
		RankedAroundYou = 0,
		Top100
	}

	public ScrollViewContentController scrollViewContentController = null;
	public LeaderboardDataSource dataSource;
	private LeaderboardMode _mode;
	private Dictionary<ScrollViewContentCell, int> _cellIndices = new Dictionary<ScrollViewContentCell, int>();

	public UnityEngine.Events.UnityEvent StatsLoaded = new UnityEngine.Events.UnityEvent();
	public UnityEngine.Events.UnityEvent RanksLoaded = new UnityEngine.Events.UnityEvent();
	public UnityEngine.Events.UnityEvent Top100RanksLoaded = new UnityEngine.Events.UnityEvent();

	/// <summary>
	/// changes the mode of this leaderboard - focused or top100 view
	/// </summary>
	public void changeMode(LeaderboardMode mode)
	{
		// Cells are rebuilt only when the mode actually changes.
		if (_mode != mode)
		{
			_mode = mode;
			refreshScrollView();
		}
	}

	public void refreshScrollView()
	{
		scrollViewContentController.RecreateAllCells();
	}

	/// <summary>
	/// Load leaderboard data
	/// </summary>
	/// <param name="leaderboardID"></param>
	public void loadLeaderboard(string leaderboardID, long timestamp = -1, bool isGuildEntityLeaderboard = false, int periodOffset = 0)
	{
		//We don't recreate the datasource because that would recreate the delegate and we end up loading the leaderboard multiple times,
		//because that was the result from refactoring the leaderboard system
		if (dataSource == null)
		{
			// Listeners are attached only once, when dataSource is first created, so a second load
			// does not add duplicate handlers.
			dataSource = ClientAccountData.LocalPlayer.getLeaderboardData(leaderboardID, timestamp, periodOffset);
			dataSource.StatsLoaded.AddListener(() =>
			{
				StatsLoaded.Invoke();
			});
			dataSource.Top100RanksLoaded.AddListener(() =>
			{
				Top100RanksLoaded.Invoke();
				scrollViewContentController.RecreateAllCells();
			});
			dataSource.RanksLoaded.AddListener(() =>
			{
				RanksLoaded.Invoke();
				scrollViewContentController.RecreateAllCells();
			});
		}
		else
		{
			//reload the leaderboard
			dataSource.load(timestamp, false, periodOffset);
		}
	}

    public int total { get { return dataSource.total; } }

    public RxLeaderboardRank entityRank { get { return dataSource.entityRank; } }

    public void CellSelected(ScrollViewContentCell cell, int index)
	{
	}

	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		//since the managers are static, they remain in memory even when the scene is switched
		//it can end up querying the callbacks fire after the object has been destroyed (in case of server timeout)
		//this prevents us from getting a null reference exception for dataSource since it's no longer in memory
		if (this == null)
		{
			return;
		}

		_cellIndices[cell] = index;
		RxLeaderboardRank entityRank = null;
		switch (_mode)
		{
			case LeaderboardMode.RankedAroundYou:
				// The index is assumed to be below NumberOfCellsInTable for the current mode. A
				// mode change without rebuilding the cells would go out of range.
				entityRank = dataSource.entityFocusedRanks[index];
				break;
			case LeaderboardMode.Top100:
				entityRank = dataSource.top100ranks[index];
				break;
		}

		if(entityRank == null)
		{
			return; //silently fail, this can happen if the data source hasn't loaded an error'd out, no need to log - these spam the drop report, 
		}

		if (dataSource.IsGuildEntityLeaderboard())
		{
			RxGuild_Summary summary = GlobalDataCache.getGuildData(entityRank.entityID);
			if (summary == null)
			{
				// When the summary is not cached yet, the cell is set with null now, then
				// configured again every 0.25s until the summary appears.
				StartCoroutine(LoadSummaryWhenAvailable(cell, index));
			}

			//since this data is already downloaded, setting it's info should peform no http requests (which could fail if they timeout or any other scenario)
			(cell as GuildLeaderboardGuildContentCell).SetInfo(summary, entityRank.rank, entityRank.score);
		}
		else
		{
			RxAccount_PlayerSummary summary = GlobalDataCache.getPlayerData(entityRank.entityID);
			if (summary == null)
			{
				StartCoroutine(LoadSummaryWhenAvailable(cell, index));
			}

			//since this data is already downloaded, setting it's info should peform no http requests (which could fail if they timeout or any other scenario)
			(cell as GuildLeaderboardContentCell).SetInfo(summary, entityRank.rank, entityRank.score);
		}
	}

	public int NumberOfCellsInTable()
	{
		if (dataSource != null)
		{
			switch (_mode)
			{
				case LeaderboardMode.RankedAroundYou:
					return dataSource.entityFocusedRanks.Count;
				case LeaderboardMode.Top100:
					return dataSource.top100ranks.Count;
			}
		}

		return 0;
	}

	IEnumerator LoadSummaryWhenAvailable(ScrollViewContentCell cell, int index)
	{
		yield return new WaitForSeconds(0.25f);
		int currentIndex;
		if (cell == null || index >= NumberOfCellsInTable() || !_cellIndices.TryGetValue(cell, out currentIndex) || currentIndex != index)
		{
			yield break;
		}
		ConfigureCellForIndex(cell, index);
	}
}
