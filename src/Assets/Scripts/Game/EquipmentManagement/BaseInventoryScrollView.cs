using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;

/// <summary>
/// An inventory list (equipment, jewels...) and the navigation panel of filter buttons above it.
/// Filter changes only flag the list, which rebuilds once in the next Update; the navigation panel
/// slides away as the player scrolls down and comes back when the list is rebuilt or the panel is
/// tapped.
/// </summary>
public abstract class BaseInventoryScrollView : MonoBehaviour, IScrollViewContentControllerDataSource, IFilterableStarLevelCollection
{
    public ScrollViewContentController scrollView;

    public InventoryNavigationPanel navigationPanel;

    [Tooltip("How far, in scroll units, the list scrolls down before the navigation panel is fully hidden.")]
    public float navigationPanelHideDistance = 200f;

    protected bool _needsRefresh;

    /// <summary>
    /// The star levels shown; empty shows every level.
    /// </summary>
    protected HashSet<int> _starLevelFilters = new HashSet<int>();

    /// <summary>
    /// The scroll position, 0 at the top and 1 at the bottom, where the navigation panel was last
    /// shown in full; scrolling down from there hides it.
    /// </summary>
    protected float setNavScrollOffHeightPct;

    /// <summary>
    /// How far the list can scroll, in scroll units, as of the last scroll.
    /// </summary>
    protected float inventoryScrollableContentSize;

    public virtual void Start()
    {
        EventManager.addListener<SetNavPanelClickedEvent>(onSetNavPanelClickedEvent);
        scrollView.scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        RefreshList();
    }

    protected virtual void OnDestroy()
    {
        EventManager.removeListener<SetNavPanelClickedEvent>(onSetNavPanelClickedEvent);
    }

    private void Update()
    {
        if (_needsRefresh)
        {
            _needsRefresh = false;
            RefreshList();
        }
    }

    public void Refresh()
    {
        _needsRefresh = false;
        RefreshList();
    }

    public virtual void SetSellMode(bool sellModeActive)
    {
    }

    public void EnableStarLevel(int starLevel)
    {
        if (_starLevelFilters.Add(starLevel))
        {
            _needsRefresh = true;
        }
    }

    public void DisableStarLevel(int starLevel)
    {
        if (_starLevelFilters.Remove(starLevel))
        {
            _needsRefresh = true;
        }
    }

    /// <summary>
    /// Rebuilds the filtered list and its cells.
    /// </summary>
    protected abstract void RefreshList();

    public abstract int NumberOfCellsInTable();

    public abstract void ConfigureCellForIndex(ScrollViewContentCell cell, int index);

    public abstract void CellSelected(ScrollViewContentCell cell, int index);

    /// <summary>
    /// The navigation panel shows in full again from the current scroll position. Called with
    /// null when the list is rebuilt.
    /// </summary>
    protected void onSetNavPanelClickedEvent(SetNavPanelClickedEvent evt)
    {
        setNavScrollOffHeightPct = 1f - scrollView.scrollRect.verticalNormalizedPosition;
        if (navigationPanel != null)
        {
            navigationPanel.Unhide();
        }
    }

    private void OnScrollValueChanged(Vector2 position)
    {
        if (navigationPanel == null)
        {
            return;
        }
        RectTransform viewport = scrollView.scrollRect.transform as RectTransform;
        inventoryScrollableContentSize = Mathf.Max(0f, scrollView.scrollRect.content.rect.height - (viewport != null ? viewport.rect.height : 0f));
        float scrolledDown = (1f - position.y - setNavScrollOffHeightPct) * inventoryScrollableContentSize;
        navigationPanel.SetScrollVisibility(1f - scrolledDown / navigationPanelHideDistance);
    }
}
