/*
 * Pools ScrollViewContentCell instances keyed by the cell prefab's name. GetCellForScrollView
 * takes a parked cell when one exists and otherwise instantiates the prefab.
 * DestroyCellForScrollView parks a cell, up to 30 per key, by deactivating it, clearing its
 * selection listeners and moving it under a holder object. Cells beyond that limit are destroyed.
 * ClearCacheForScrollView destroys one key's cells unless that name was registered as permanent.
 * Scroll views whose prefabs share a name share one queue.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;

public class ScrollViewContentCellCache
{
	private GameObject cacheParent;

	private readonly int MAXIMUM_QUEUE_SIZE = 30;

	private Dictionary<string, Queue<ScrollViewContentCell>> _cellCache;
	private int cacheSize;

	//Set this to cache Cell Prefabs by name for the entire session. IE: A List of Stats
	private static HashSet<string> _permanentlyCachedCellNames = new HashSet<string>(); 

	public ScrollViewContentCellCache()
	{
		// The holder object exists only in play mode; in edit mode, parked cells keep their
		// current parent.
		if (Application.isPlaying)
		{
			cacheParent = new GameObject();
			cacheParent.name = "ScrollViewContentCellCache";
		}
		_cellCache = new Dictionary<string, Queue<ScrollViewContentCell>>();
	}

    public void ClearCache()
    {
        foreach(var queue in _cellCache.Values)
        {
            foreach (var cell in queue)
            {
                Object.DestroyImmediate(cell.gameObject);
            }
        }
        cacheSize = 0;
        _cellCache.Clear();
    }

    public static void AddPermanentlyCachedCellName(string cellName)
    {
        _permanentlyCachedCellNames.Add(cellName);
    }

    public bool HasCachedCellForCellCacheName(string cellCacheName)
    {
        return _cellCache.ContainsKey(cellCacheName) && _cellCache[cellCacheName].Count > 0;
    }

	public bool HasCachedCellForScrollView(ScrollViewContentController scrollView)
	{
		string cellIdentifier = scrollView.cellPrefab.name;

		return HasCachedCellForCellCacheName(cellIdentifier);
	}

	/// <summary>
	/// cellsInstantiated is 0 when a cached cell is reused and 1 when a new one is created.
	/// </summary>
	public ScrollViewContentCell GetCellForScrollView(ScrollViewContentController scrollView, out int cellsInstantiated, Transform parent)
	{
		string cellIdentifier = scrollView.cellPrefab.name;

		ScrollViewContentCell cell = null;
		if (HasCachedCellForCellCacheName(cellIdentifier))
		{
			cell = _cellCache[cellIdentifier].Dequeue();

			cell.gameObject.SetActive(true);
			// Passing false keeps the cell's local layout values rather than its world position.
			cell.gameObject.transform.SetParent(parent, false);
			cacheSize--;
			cellsInstantiated = 0;
		}
		else {
			cell = UnityEngine.Object.Instantiate<ScrollViewContentCell>(scrollView.cellPrefab, parent, false);
			cellsInstantiated = 1;
		}
			
		return cell;
	}

	public void DestroyCellForScrollView(ScrollViewContentController scrollView, ScrollViewContentCell cell)
	{
		string cellIdentifier = scrollView.cellPrefab.name;

		if (!_cellCache.ContainsKey(cellIdentifier))
		{
			// The queue is created even when the cell is null.
			_cellCache[cellIdentifier] = new Queue<ScrollViewContentCell>();
		}

		if (cell != null)
		{
			if (_cellCache[cellIdentifier].Count < MAXIMUM_QUEUE_SIZE)
			{
				_cellCache[cellIdentifier].Enqueue(cell);

				// Listeners are cleared so a reused cell does not notify whoever subscribed to it
				// before.
				cell.OnCellSelected.RemoveAllListeners();
				cacheSize++;
                cell.gameObject.NullSafeSetActive(false);

				if (cacheParent != null)
				{
					cell.transform.SetParent(cacheParent.transform, false);
				}
			}
			else
			{
				// Outside play mode Unity does not allow Destroy, so DestroyImmediate is used
				// there.
				if(Application.isEditor && !Application.isPlaying)
				{
					UnityEngine.Object.DestroyImmediate(cell.gameObject);
				}
				else
				{
					UnityEngine.Object.Destroy(cell.gameObject);
				}
			}
		}
	}

	public void ClearCacheForScrollView(ScrollViewContentController scrollView)
	{
		string cellIdentifier = scrollView.cellPrefab.name;

		// Permanently cached names keep their cells for the whole session.
		if(_cellCache.ContainsKey(cellIdentifier) && !_permanentlyCachedCellNames.Contains(cellIdentifier))
		{
			foreach(var cell in _cellCache[cellIdentifier])
			{
				if(Application.isEditor && !Application.isPlaying)
				{
					UnityEngine.Object.DestroyImmediate(cell.gameObject);
				}
				else
				{
					UnityEngine.Object.Destroy(cell.gameObject);
				}
			}
			_cellCache.Remove(cellIdentifier);
		}
	}
}
