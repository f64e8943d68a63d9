using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The list of guild war toasts. Each cell shows a toast's icon and message; a tap passes the tap
/// to the toast and takes it off the list.
/// </summary>
public class GuildWarToastScrollViewController : MonoBehaviour, IScrollViewContentControllerDataSource
{
	public ScrollViewContentController scrollView;

	private List<GuildWarToastMessage> _toasts = new List<GuildWarToastMessage>();

	public void refresh(List<GuildWarToastMessage> toasts)
	{
		_toasts = toasts;
		scrollView.RecreateAllCells();
	}

	public int NumberOfCellsInTable()
	{
		return _toasts.Count;
	}

	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		GuildWarToastMessage toast = _toasts[index];
		cell.GetComponentInChildren<TextMeshProUGUI>(true).NullSafeSetText(toast.getToastMessage());
		Image icon = cell.GetComponentInChildren<Image>(true);
		if (icon != null)
		{
			icon.SafeSetSpriteAsync("guild-icons", toast.getIconPath());
		}
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
	{
		GuildWarToastMessage toast = _toasts[index];
		_toasts.RemoveAt(index);
		toast.clicked();
		scrollView.RecreateAllCells();
	}
}
