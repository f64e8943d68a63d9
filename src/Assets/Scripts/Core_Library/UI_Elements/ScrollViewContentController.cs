/*
 * Drives a ScrollRect's content as a list of cells filled from a data source component. It asks
 * the data source for a cell count, takes each cell from a local pool or a shared static cache,
 * and has the data source configure each cell by index. Cells are created either all at once or by
 * a coroutine that spreads instantiation over frames; while the coroutine runs, the scroll rect is
 * disabled and a loading display is shown. When CellsPerPage is set, only one page is created up
 * front: Update pre-instantiates spare pooled cells, and LateUpdate appends another page when the
 * user scrolls near the end. The scroll position is saved while the user isn't dragging and
 * restored after cells change, unless SnapToBottom or StartAtTop takes precedence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Core_Library.UI_Elements
{
	/// <summary>
	/// Use as the ScrollRect's content.
	/// </summary>
	[ExecuteInEditMode]
	public class ScrollViewContentController : MonoBehaviour, IScreenControllerExportItem, IBeginDragHandler, IEndDragHandler
	{
		/// <summary>
		/// Shared by every controller; read it through CellCache, which creates it on first use.
		/// </summary>
		public static ScrollViewContentCellCache _cellCache;
		public ScrollViewContentCell cellPrefab;
		public ScrollRect scrollRect;
		public GameObject emptyIndicator;

		/// <summary>
		/// Cells currently shown, in data order starting at the current page offset; null until
		/// ClearCells or ClearCellsForEditMode assigns a new list.
		/// </summary>
		private LinkedList<ScrollViewContentCell> contentCells;
		public GameObject dataSource;
		private IScrollViewContentControllerDataSource _LAZY_LOADED_dataSourceInternal;
		/// <summary>
		/// Saved by OnScrollRectValueChanged while not dragging; a zero vector means nothing is
		/// saved, and RestoreLastNormalizedPosition resets it to zero after applying it.
		/// </summary>
		private Vector2 _lastNormalizedPosition;
		/// <summary>
		/// Set during asynchronous creation so that scroll changes caused by adding cells don't
		/// overwrite the saved position and time-sensitive cells aren't updated.
		/// </summary>
		private bool _lockLastNormalizedPosition;
		/// <summary>
		/// Non-null exactly while asynchronous creation runs; several public methods do nothing or
		/// defer until it returns to null.
		/// </summary>
		private System.Collections.IEnumerator _cellCreationCoroutine;
		public GameObject LoadingDisplayParent;
		public bool RetainCellsInCache;
		private bool _isDragging;

		[Tooltip("If true, this scroll view will try to stay snapped to the bottom unless the user drags it away.")]
		public bool SnapToBottom;

		[Tooltip("If true, this scroll view will scroll to the top whenever cells are reloaded.")]
		public bool StartAtTop;

		/// <summary>
		/// Set when a drag leaves the content more than a small distance above the bottom; cleared
		/// by BringToBottom and when a rebuild changes the cell count.
		/// </summary>
		private bool _userDraggedAwayFromBottom;
		private bool _isExplicitlyLoading;

		public static ScrollViewContentCellCache CellCache
		{
			get
			{
				if (_cellCache == null)
				{
					_cellCache = new ScrollViewContentCellCache();
				}
				return _cellCache;
			}
		}

		/// <summary>
		/// Page size used when CellsPerPage is not positive.
		/// </summary>
		public readonly int MAXIMUM_CELLS = 300;

		public int CellsPerPage;
		/// <summary>
		/// Cells added by LateUpdate beyond the first page; ClearCells resets it to zero, so each
		/// rebuild starts again from one page.
		/// </summary>
		private int _additionalLimitedCells;

		/// <summary>
		/// The base limit is fixed on first read, so later changes to CellsPerPage don't affect it.
		/// Example: CellsPerPage 20 plus two appended pages of 20 gives 20 + 40 = 60; with
		/// CellsPerPage 0 it is 300 plus any appended cells.
		/// </summary>
		private int CellPageSize
		{
			get
			{
				if (_cellLimit == -1)
				{
					// Determine the page limit.
					if (CellsPerPage > 0)
						_cellLimit = CellsPerPage;
					else
						_cellLimit = MAXIMUM_CELLS;
				}


				return _cellLimit + _additionalLimitedCells;
			}
		}

		private int _cellLimit = -1;
		private int _currentPageIndex;


		public int EditorOnlyVisibleRows = 1;
		private HashSet<IScrollViewCellTimeSensitiveContent> _timedUpdateCells = new HashSet<IScrollViewCellTimeSensitiveContent>();
		private Queue<ScrollViewContentCell> _contentCellPool = new Queue<ScrollViewContentCell>();
		/// <summary>
		/// (0,1) is the top-left corner in ScrollRect normalized coordinates; it is applied when
		/// StartAtTop is set.
		/// </summary>
		private Vector2 kTopOfScrollViewCoords = new Vector2(0,1);


		public bool allowAsynchronousCellLoading = true;
		/// <summary>
		/// Budget for each frame of asynchronous creation; it counts only newly instantiated cells,
		/// not cells taken from the pool.
		/// </summary>
		public int CellsLoadedPerFrame = 5; 

		private void Awake()
		{
			emptyIndicator.NullSafeSetActive(false);
			// Nothing is registered with the cache in edit mode.
			if (Application.isPlaying)
			{
				// Always cache the prefab in case another list is using a prefab and has "RetainCellsInCache" set to true.
				if (RetainCellsInCache)
				{
					ScrollViewContentCellCache.AddPermanentlyCachedCellName(cellPrefab.name);
				}
			}
		}

		private void Start()
		{
			if (Application.isPlaying)
			{
				// Lets scroll changes save the position and track whether the user dragged away
				// from the bottom.
				scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);

				ConfigureLoadingDisplayParent();

				// Skips the first build if one has already happened or started, for example
				// through a call made before Start.
				if (_cellCreationCoroutine == null && contentCells == null)
				{
					RecreateAllCells();
				}
			}
		}

		/// <summary>
		/// Looked up once on the dataSource GameObject; if the component is missing, the value
		/// stays null and the lookup repeats on the next read.
		/// </summary>
		private IScrollViewContentControllerDataSource DataSourceInternal
		{
			get
			{
				if (_LAZY_LOADED_dataSourceInternal == null)
				{
					_LAZY_LOADED_dataSourceInternal = dataSource.GetComponent<IScrollViewContentControllerDataSource>();
				}

				return _LAZY_LOADED_dataSourceInternal;
			}
		}

		private void Update()
		{
			if (Application.isEditor && !Application.isPlaying)
			{
				if (EditorOnlyVisibleRows < 1)
				{
					Debug.LogError("Error: ScrollViewContentController has no visible rows.  This means nothing will be displayed.");
				}
			}
			else
			{
				// Holds the view at the bottom (vertical position 0) only after velocity reaches
				// zero, so a fling in progress is not cut off.
				if (SnapToBottom && !_userDraggedAwayFromBottom)
				{
					if (scrollRect.velocity.Equals(Vector2.zero))
					{
						if (scrollRect.verticalNormalizedPosition > 0)
						{
							scrollRect.verticalNormalizedPosition = 0;
						}
					}
				}

				if (!_lockLastNormalizedPosition && _timedUpdateCells != null)
				{
					foreach (IScrollViewCellTimeSensitiveContent cell in _timedUpdateCells)
					{
						cell.UpdateTimeSensitiveContent();
					}
				}

				// Pre-instantiates at most one spare, inactive cell per frame while the data
				// source has more items than are shown plus already pooled. Example: 50 items, 20
				// shown and 25 pooled gives 30 > 25, so one more cell is pooled.
				if (CellsPerPage != 0 && DataSourceInternal.NumberOfCellsInTable() - contentCells.Count > _contentCellPool.Count)
				{
					int cellsInstantiated;
					var newCell = InstantiateCell(out cellsInstantiated);
					newCell.gameObject.SetActive(false);
					_contentCellPool.Enqueue(newCell);
				}
			}

			// The indicator shows only when the list has been built and holds no cells.
			emptyIndicator.NullSafeSetActive(contentCells != null && contentCells.Count == 0);
		}

		private void LateUpdate()
		{
			if (Application.isPlaying && CellsPerPage != 0)
			{
				// Converts the scroll position to progress, from 0 at the start to 1 at the end;
				// vertical normalized position is 1 at the top, so it is inverted.
				float normalizedValue = scrollRect.vertical ? (1 - scrollRect.verticalNormalizedPosition) : scrollRect.horizontalNormalizedPosition;

				// Progress measured in pages. Example: 40 cells at 20 per page with progress 0.8
				// gives round(1.6) = 2 and maxPosition 2, so the next page is appended.
				int currentPosition = (int)Math.Round(normalizedValue * contentCells.Count / CellsPerPage);
				int maxPosition = contentCells.Count / CellsPerPage;

				if (scrollRect.vertical && currentPosition >= Math.Max(maxPosition, maxPosition - 1))
				{
					int cellsRemaining = DataSourceInternal.NumberOfCellsInTable() - contentCells.Count;
					int cellsToAppend = Math.Min(cellsRemaining, CellsPerPage);
					if (cellsToAppend > 0)
					{
						// Raising the extra count first keeps CellPageSize in step with the
						// appended cells for ReconfigureAllCells and later rebuilds.
						_additionalLimitedCells += cellsToAppend;
						// Passing true configures each new cell as it is made, avoiding a full
						// reconfigure every frame.
						AppendCells(cellsToAppend, true);
					}
				}
			}
		}

		void PageForward()
		{
			int originalPage = _currentPageIndex;
			// Clamped to the last page index; example: 45 items at 20 per page allow pages 0 to 2.
			_currentPageIndex = Math.Min(DataSourceInternal.NumberOfCellsInTable() / CellsPerPage, _currentPageIndex + 1);
			if (originalPage != _currentPageIndex)
			{
				// Shift index up
				ReconfigureAllCells();

				if (scrollRect.vertical)
				{
					// Jumps to the start of the new page.
					scrollRect.verticalNormalizedPosition = 1;
				}
				else
				{
					scrollRect.horizontalNormalizedPosition = 0;
				}
			}
		}

		void PageBackwards()
		{
			int originalPage = _currentPageIndex;
			_currentPageIndex = Math.Max(0, _currentPageIndex - 1);
			if (originalPage != _currentPageIndex)
			{
				// Shift index down
				RxLog.Log("Page Back: " + _currentPageIndex, RxLog.ReportingMethod.LocalOnly);
				ReconfigureAllCells();
				if (scrollRect.vertical)
				{
					// Jumps to the end of the previous page.
					scrollRect.verticalNormalizedPosition = 0;
				}
				else
				{
					scrollRect.horizontalNormalizedPosition = 1;
				}
			}
		}

		private bool _resumeCellCreationOnEnable;

		private void OnEnable()
		{
			if (Application.isPlaying && _resumeCellCreationOnEnable)
			{
				_resumeCellCreationOnEnable = false;
				RecreateAllCells();
			}
		}

		private void OnDisable()
		{
			// Remembers an unfinished asynchronous creation so OnEnable can rebuild; once set, the
			// flag stays set until OnEnable consumes it.
			_resumeCellCreationOnEnable = _resumeCellCreationOnEnable || _cellCreationCoroutine != null;
			CancelCellCreationCoroutine();
			
			RestoreLastNormalizedPosition();
		}

		private void OnDestroy()
		{
			// Returns cells to the shared cache only when this setting is on; the cache then drops
			// this controller's entries either way.
			if (RetainCellsInCache)
			{
				ClearCells();
			}

			CellCache.ClearCacheForScrollView(this);
		}

		// Creates all children cells and configures them with data from dataSource.
		public void RecreateAllCells(bool requiresSynchronousCellCreation=false, bool forceClearOldCells=false)
		{
			// If this gameObject isn't active in the hierarchy, synchronous cell creation is required.
			if (!gameObject.NullSafeIsActiveInHierarchy())
			{
				// Coroutines can't be started on an inactive GameObject, so creation must happen
				// now.
				requiresSynchronousCellCreation = true;
			}

			// Stopping any earlier creation first means a half-built list is cleared below rather
			// than added to.
			CancelCellCreationCoroutine();

			if (DataSourceInternal == null)
			{
				RxLog.Log("Failed to recreate cells, data source is null", RxLog.ReportingMethod.LocalAndRemote);
				return;
			}

			int numberOfCells = DataSourceInternal.NumberOfCellsInTable();

			int currentChildCount = contentCells.NonNull() ? contentCells.Count : 0;
			
			if (currentChildCount == 0 && numberOfCells == 0)
			{
				// Bail if there are no cells to create or destroy.
				ClearCells();
			}
			else if (numberOfCells == currentChildCount)
			{
				// Number of cells in data source is the same as the list, just reuse them.
				// Some segmented controls are too dodgy with overriding cell data so there is an option to clear the cells.
				if (forceClearOldCells)
				{
					ClearCells();
					CreateCachedCells();
				}
				// Rewrites the data of the existing cells in place, starting at the current page
				// offset.
				ReconfigureAllCells();
			}
			else
			{
				// A change in count is treated as new content, so snapping to the bottom resumes.
				_userDraggedAwayFromBottom = false;

				ClearCells();

				if (!requiresSynchronousCellCreation && allowAsynchronousCellLoading)
				{
					if (gameObject.NullSafeIsActiveInHierarchy())
					{
						// Stored before starting, so IsLoading and the deferring methods already
						// see creation as in progress.
						_cellCreationCoroutine = CreateCachedCellsAsync();
						StartCoroutine(_cellCreationCoroutine);
					}
				}
				else
				{
					CreateCachedCells();
				}

			}
		}

		public void AppendCells(int cellsToAppend)
		{
			AppendCells(cellsToAppend, false);
		}

		private void AppendCells(int cellsToAppend, bool skipReconfigureAll)
		{
			// Does nothing while asynchronous creation runs.
			if (_cellCreationCoroutine == null)
			{
				int originalCellCount = contentCells.Count;
				// Appends only if the new total stays within the data source count; otherwise it
				// logs and adds nothing.
				if (cellsToAppend + originalCellCount <=
				    DataSourceInternal.NumberOfCellsInTable())
				{
					for (int i = 0; i < cellsToAppend; i++)
					{
						int ignored;
						// New cells take the indexes right after the existing ones. Example: 10
						// cells plus 5 appended get indexes 10 to 14.
						var cell = CreateContentCellForIndex(i + originalCellCount, out ignored);
						contentCells.AddLast(cell);
						// Optionally the following step can be skipped if the caller is going 
						// to call ReconfigureAllCells anyway.  This is a performance optimization 
						// that can be skipped in more performance sensitive paths.
						if (skipReconfigureAll)
						{
							DataSourceInternal.ConfigureCellForIndex(cell, i + originalCellCount);
						}
					}
						
				}
				else
				{
					RxLog.Error("Trying to append cells but the count doesn't match up", 
						RxLog.ReportingMethod.LocalAndRemote,
						new Dictionary<string, string>
						{
							{"cellsToAppend", cellsToAppend.ToString()},
							{"currentCellCount", originalCellCount.ToString()},
							{"datasource cell count", DataSourceInternal.NumberOfCellsInTable().ToString()}
						});
				}
				// ReconfigureAllCells is an expensive way to set the data for newly created cells.
				// Instead of making this call while creating the cells, we should just call it once
				// after all new cells have been created either here or in the calling method.
				if (!skipReconfigureAll)
				{
					ReconfigureAllCells();
					RestoreLastNormalizedPosition();
				}
			}
		}

		public void RemoveCells(int cellsToRemove)
		{
			if (_cellCreationCoroutine == null)
			{
				int originalCellCount = contentCells.Count;
				// Throws before removing anything when asked to remove more cells than exist.
				if (originalCellCount - cellsToRemove < 0)
				{
					throw new IndexOutOfRangeException();
				}

				for (int i = 0; i < cellsToRemove; i++)
				{
					// Removes from the end, so the remaining cells keep their positions.
					var cell = contentCells.Last.Value;
					contentCells.RemoveLast();
					RemoveCellFromScrollView(cell);
				}

				ReconfigureAllCells();
				RestoreLastNormalizedPosition();
			}
		}

		public void ScrollToCell(GameObject go)
		{
			if (go == null) return;
			var cell = go.GetComponent<ScrollViewContentCell>();
			if (cell == null) return;
			var index = 0;
			// Linear search of the shown cells; if the cell isn't in the list, nothing happens.
			foreach (var contentCell in contentCells)
			{
				if (contentCell == cell)
				{
					ScrollToIndex(index);
					return;
				}
				index++;
			}
		}

		public void ScrollToIndex(int index)
		{			
			if (_cellCreationCoroutine != null)
			{
				// Asynchronous cell creation - start a coroutine that will wait for cell creation to complete then set scroll position.
				if (gameObject.activeInHierarchy)
				{
					StartCoroutine(_ScrollToIndexAsync(index));
				}

				return;
			}

			// The index refers to the shown cells, not to the data source.
			if (index < 0 || index >= contentCells.Count)
			{
				RxLog.Warning("ScrollToIndex called with out of range parameter: " + index, RxLog.ReportingMethod.LocalOnly);
				return;
			}

			var cell = contentCells.AtIndex(index);
			var cellSize = cell.GetComponent<RectTransform>().rect.size;
			var scrollViewSize = scrollRect.GetComponent<RectTransform>().rect.size;
			var content = scrollRect.content;
			if (scrollRect.vertical)
			{
				var layoutGroup = content.GetComponent<VerticalLayoutGroup>();
				var gridLayoutGroup = content.GetComponent<GridLayoutGroup>();
				if (layoutGroup != null)
				{
					var scrollViewHeight = scrollViewSize.y;
					var cellHeight = cellSize.y;
					var scrollableContentHeight = contentCells.Count*cellHeight + layoutGroup.padding.bottom +
					                              layoutGroup.padding.top;
					var extraContentHeight = scrollableContentHeight - scrollViewHeight;
					var extraSpaceInCellCountSize = extraContentHeight/cellHeight;
					// Maps the index to a fraction of the scrollable overflow. Example: 20 cells
					// of height 100, no padding, view 500 gives an overflow of 1500, which is 15
					// cells; index 3 gives 1 - 3/15 = 0.8.
					var normalizedPosition = 1 - Math.Max(index/extraSpaceInCellCountSize, 0);
					scrollRect.normalizedPosition = new Vector2(normalizedPosition, normalizedPosition);
				}
				else if (gridLayoutGroup != null)
				{
					var scrollViewHeight = scrollViewSize.y;
					var scrollViewWidth = scrollViewSize.x;
					var cellHeight = cellSize.y + gridLayoutGroup.spacing.y;
					var cellWidth = cellSize.x + gridLayoutGroup.spacing.x;
					
					// Whole number of spaced cells that fit in the padded width; example: width
					// 500, no padding, cell 100 plus spacing 20 gives 4.
					int numberOfCellsPerRow = (int)((scrollViewWidth - (gridLayoutGroup.padding.left + gridLayoutGroup.padding.right))/cellWidth);
					// Rounds up so a partial last row counts; example: 10 cells at 4 per row give
					// 3 rows.
					int numberOfRows = contentCells.Count/(numberOfCellsPerRow) + ((contentCells.Count % numberOfCellsPerRow > 0) ? 1 : 0);
					int rowNumber = index/numberOfCellsPerRow;
					var scrollableContentHeight = numberOfRows*cellHeight + gridLayoutGroup.padding.bottom +
					                              gridLayoutGroup.padding.top;
					var extraContentHeight = scrollableContentHeight - scrollViewHeight;
					var extraSpaceInCellCountSize = extraContentHeight/cellHeight;
					// Same mapping as the vertical layout, applied to the row instead of the cell.
					var normalizedPosition = 1 - Math.Max((float)rowNumber/extraSpaceInCellCountSize, 0);
					scrollRect.normalizedPosition = new Vector2(normalizedPosition, normalizedPosition);
				}

			}
			else if (scrollRect.horizontal)
			{
				RxLog.Warning("ScrollToIndex not supported for horizontal scrollview", RxLog.ReportingMethod.LocalAndRemote);
			}
			else
			{
				RxLog.Error("ScrollToIndex not supported for unknown layout type", RxLog.ReportingMethod.LocalAndRemote);
			}
		}

		private IEnumerator _ScrollToIndexAsync(int index)
		{
			// Wait for async cell creation to complete before scrolling
			while (_cellCreationCoroutine != null)
			{
				yield return null;
			}
			// Calling again makes the range check run against the finished list.
			ScrollToIndex(index);
		}
		
		public void RefreshCell(int index)
		{
			// Reconfigures the cell at an index.
			int currentIndex = 0;
			// Walks the shown list to the position; an index beyond the list does nothing. The
			// position is passed to the data source without any page offset.
			foreach (var cell in contentCells)
			{
				if (currentIndex == index)
				{
					DataSourceInternal.ConfigureCellForIndex(cell, index);
					break;
				}
				currentIndex++;
			}
		}

		public bool CellsAreNotLoadingAsynchronously()
		{
			return _cellCreationCoroutine == null;
		}

		public void ReconfigureAllCells()
		{
			if (_cellCreationCoroutine == null && contentCells.NonNull())
			{
				// The first shown cell's data index is the page start. Example: page 2 with a page
				// size of 20 starts at 40.
				int index = (CellPageSize != 0) ? _currentPageIndex * CellPageSize : 0;
				foreach (var cell in contentCells)
				{
					DataSourceInternal.ConfigureCellForIndex(cell, index);
					index++;
				}
			}
		}

		private void CreateCachedCells()
		{
			int cellsInTable = DataSourceInternal.NumberOfCellsInTable();
			// Creates at most one page, even when the data source holds more.
			int limit = Math.Min(CellPageSize, cellsInTable);
			for (int i = 0; i < limit; i++)
			{
				int ignored;
				var cell = CreateContentCellForIndex(i, out ignored);
				contentCells.AddLast(cell);
				DataSourceInternal.ConfigureCellForIndex(cell, i);
			}

			RestoreLastNormalizedPosition();
		}

		private void RestoreLastNormalizedPosition()
		{
			// With SnapToBottom set, Update manages the position instead.
			if (!SnapToBottom)
			{
				if (StartAtTop)
				{
					scrollRect.normalizedPosition = kTopOfScrollViewCoords;
				}
				else if (_lastNormalizedPosition != new Vector2())
				{
					scrollRect.horizontalNormalizedPosition = _lastNormalizedPosition.x;
					scrollRect.verticalNormalizedPosition = _lastNormalizedPosition.y;
					// Cleared so the same position is applied only once.
					_lastNormalizedPosition = new Vector2();
				}
			}
		}

		private System.Collections.IEnumerator CreateCachedCellsAsync()
		{
			// The enumerator is already assigned when this first runs, so IsLoading is true: the
			// scroll rect is disabled and the loading display is shown.
			ConfigureLoadingDisplayParent();
			_lockLastNormalizedPosition = true;
			int cellsInTable = DataSourceInternal.NumberOfCellsInTable();
			int limit = Math.Min(CellPageSize, cellsInTable);
			for (int i = 0; i < limit;)
			{
				int j = 0;
				int cellsInstantiated = 0;
				// The per-frame budget counts only new instantiations, so cells taken from the
				// pool cost nothing. This inner loop stops at the page limit.
				while (cellsInstantiated < CellsLoadedPerFrame && i + j < limit)
				{
					var index = i + j;
					int instantiatedThisLoop;
					var cell = CreateContentCellForIndex(index, out instantiatedThisLoop);
					contentCells.AddLast(cell);
					DataSourceInternal.ConfigureCellForIndex(cell, index);
					cellsInstantiated += instantiatedThisLoop;
					j++;
				}
				i += j;
				// Yields after each batch so creation spreads over frames. Example: a limit of 12,
				// a budget of 5 and an empty pool give batches of 5, 5 and 2 over three frames.
				yield return null;
			}
			// Cleared before ConfigureLoadingDisplayParent, so IsLoading turns false and the
			// scroll rect is re-enabled.
			_cellCreationCoroutine = null;
			ConfigureLoadingDisplayParent();
			_lockLastNormalizedPosition = false;
			RestoreLastNormalizedPosition();
		}
		
		private ScrollViewContentCell CreateContentCellForIndex(int index, out int cellsInstantiated, bool editorOnly = false)
		{
			ScrollViewContentCell cell;
			if (_contentCellPool.Count > 0)
			{
				cell = _contentCellPool.Dequeue();
				cellsInstantiated = 0;
			}
			else
			{
				cell = InstantiateCell(out cellsInstantiated);
			}
			cell.name = (editorOnly ? "EditorOnly-" : string.Empty) + cellPrefab.name + "-" + index;
			cell.gameObject.SetActive(true);
			// The listener captures this index, so a click reports the index the cell was created
			// with, even after ReconfigureAllCells gives the cell other data.
			cell.OnCellSelected.AddListener( (clickedCell) =>
			{
				OnCellButtonClicked(clickedCell, index);
			});
			return cell;
		}

		ScrollViewContentCell InstantiateCell(out int cellsInstantiated)
		{
			// The cell is parented under the content transform, and the cache reports how many
			// objects it instantiated, which feeds the per-frame budget.
			var newCell = CellCache.GetCellForScrollView(this, out cellsInstantiated, scrollRect.content.transform);
			var timedCell = newCell as IScrollViewCellTimeSensitiveContent;
			if (timedCell != null)
			{
				// Tracked so Update can refresh the cell every frame.
				_timedUpdateCells.Add(timedCell);
			}
			newCell.controller = this;
			return newCell;
		}

		private void RemoveCellFromScrollView(ScrollViewContentCell cell)
		{
			var timedCell = cell as IScrollViewCellTimeSensitiveContent;
			if (timedCell != null && _timedUpdateCells.Contains(timedCell))
			{
				_timedUpdateCells.Remove(timedCell);
			}
			// Hands the cell back to the shared cache.
			CellCache.DestroyCellForScrollView(this, cell);
		}

		protected void LayoutAllRowsForEditMode()
		{
			if (scrollRect != null && cellPrefab != null)
			{
				ClearCellsForEditMode();
				for (int i = 0; i < EditorOnlyVisibleRows; i++)
				{
					int ignored;
					CreateContentCellForIndex(i, out ignored, true);
				}
			}
		}

		private void ClearCells()
		{
			// Resets to a single page before the list is replaced.
			_additionalLimitedCells = 0;
			if (contentCells != null)
			{
				foreach (var cell in contentCells)
				{
					RemoveCellFromScrollView(cell);
				}
			}
			contentCells = new LinkedList<ScrollViewContentCell>();
		}

		private void ClearCellsForEditMode()
		{
			// Destroys every child of the content, not only cells, immediately, as edit mode
			// requires.
			foreach (Transform child in scrollRect.content.transform.CreateChildArray())
			{
				DestroyImmediate(child.gameObject);
			}
			contentCells = new LinkedList<ScrollViewContentCell>();
		}

		void IScreenControllerExportItem.ItemWillBeExportedToScreenPrefab(IScreenControllerExportData exportData)
		{
		}


		private void OnCellButtonClicked(ScrollViewContentCell clickedCell, int index)
		{
			DataSourceInternal.CellSelected(clickedCell, index);
		}

		public void SelectCell(int index)
		{
			if (_cellCreationCoroutine != null)
			{
				// Asynchronous cell creation - start a coroutine that will wait for cell creation to complete then select the cell.
				if (gameObject.activeInHierarchy)
				{
					StartCoroutine(_SelectCellAsync(index));
				}

				return;
			}

			if (index < 0 || index >= contentCells.Count)
			{
				return;
			}

			contentCells.AtIndex(index).OnContentCellSelected();
		}
		
		private IEnumerator _SelectCellAsync(int index)
		{
			// Wait for async cell creation to complete before selecting
			while (_cellCreationCoroutine != null)
			{
				yield return null;
			}
			SelectCell(index);
		}
		

		public LinkedList<ScrollViewContentCell> GetCells()
		{
			return contentCells;
		}

		private void OnScrollRectValueChanged(Vector2 delta)
		{
			// When not dragging, programmatic and inertial changes only save the position; changes
			// during a drag only update the away-from-bottom flag.
			if (!_isDragging)
			{
				if (!_lockLastNormalizedPosition)
				{
					// Cache the last normalized content position so at the end of the cell creation, we can restore it.
					_lastNormalizedPosition = scrollRect.normalizedPosition;
				}
				return;
			}

			var contentHeight = scrollRect.content.rect.height;

			// The distance above the bottom, in content units, must exceed the smaller of 30 and a
			// tenth of the content height. Example: content height 1000 at position 0.05 is 50
			// above the bottom, and 50 > 30, so the user has moved away.
			_userDraggedAwayFromBottom = scrollRect.verticalNormalizedPosition * contentHeight > Math.Min(30, contentHeight * .1f);
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			_isDragging = true;
			// Forwarded so the ScrollRect still scrolls, since the event system delivers the drag
			// to this handler on the content.
			scrollRect.OnBeginDrag(eventData);
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			_isDragging = false;
			scrollRect.OnEndDrag(eventData);
		}

		public void BringToBottom()
		{
			_userDraggedAwayFromBottom = false;
		}


		private void CancelCellCreationCoroutine()
		{
			if (_cellCreationCoroutine != null)
			{
				StopCoroutine(_cellCreationCoroutine);
				_lockLastNormalizedPosition = false;
				_cellCreationCoroutine = null;
				ConfigureLoadingDisplayParent();
			}
		}

		public bool IsLoading
		{
			get
			{
				// An asynchronous cell creation operation is in progress.
				return _isExplicitlyLoading || _cellCreationCoroutine != null;
			}
			set
			{
				_isExplicitlyLoading = value;
				ConfigureLoadingDisplayParent();
			}
		}

		private void ConfigureLoadingDisplayParent()
		{
			// Disabling the scroll rect blocks scrolling while loading.
			scrollRect.enabled = !IsLoading;
			LoadingDisplayParent.NullSafeSetActive(IsLoading);
		}
	}
}
