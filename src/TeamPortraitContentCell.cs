using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;

/// <summary>
/// A row of the team chooser: one saved team, marked when it is the chooser's selected team and
/// not selectable while busy.
/// </summary>
public class TeamPortraitContentCell : ScrollViewContentCell
{
	public TeamPortrait teamPortrait;

	[Tooltip("Shown while this row's team is the selected one.")]
	public GameObject selectedIndicator;

	[HideInInspector]
	public TeamChooser Owner;

	public void SetButtonState()
	{
		selectedIndicator.NullSafeSetActive(Owner != null && Owner.SelectedTeam == teamPortrait.team);
		button.interactable = !teamPortrait.isBusy;
	}
}
