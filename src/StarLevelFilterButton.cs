using System;
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;

/// <summary>
/// Filter button for one star level from 1 to 6. Activating it enables that level in the target
/// inventory scroll view, and deactivating it disables that level. Clicks add nothing further.
/// </summary>
public class StarLevelFilterButton : AbstractFilterButton
{
		[SerializeField,RequiredForScreen]
		private BaseInventoryScrollView _targetInventoryScrollView = null;
		//Sets whether this button will exsctract out items of this level

		[Range(1,6)]
		public int StarLevel = 1;

		public override void OnActivated()
		{
				// The scroll view is not null-checked here, so it must be assigned, as its
				// RequiredForScreen attribute marks.
				_targetInventoryScrollView.EnableStarLevel(StarLevel);
		}

		public override void OnDeactivated()
		{
				_targetInventoryScrollView.DisableStarLevel(StarLevel);
		}

		public override void OnClicked ()
		{

		}
}
