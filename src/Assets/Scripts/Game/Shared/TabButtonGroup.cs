using System;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Game.Shared
{
	/// <summary>
	/// Keeps one of its tabs selected: the selected tab shows its content and selected image, the
	/// others hide theirs. Every selection, by a click or by code, fires the tab's onSelected and then
	/// the group's onSelected with that tab.
	/// </summary>
	public class TabButtonGroup : MonoBehaviour
	{
		[Serializable]
		public class TabButtonSelectedEvent : UnityEvent<ITabButton>
		{
		}

		public TabButton[] tabButtonList = new TabButton[0];

		[Tooltip("The tab selected when the group starts, and the one the Click-default calls select.")]
		public TabButton defaultTab;

		[Tooltip("If true, no tab is selected when the group starts: the tabs show as unselected until one is chosen.")]
		public bool disableDefaultState;

		public TabButtonSelectedEvent onSelected = new TabButtonSelectedEvent();

		private TabButton _currentlySelectedTabButton;

		/// <summary>
		/// Until a tab has been selected, the default tab (screens read it when they begin, before the group
		/// starts), or null with disableDefaultState.
		/// </summary>
		public TabButton CurrentlySelectedTabButton
		{
			get { return _currentlySelectedTabButton != null || disableDefaultState ? _currentlySelectedTabButton : defaultTab; }
		}

		private void Awake()
		{
			foreach (TabButton tabButton in tabButtonList)
			{
				tabButton.group = this;
			}
		}

		private void Start()
		{
			// A screen may have selected a tab before the group started; that choice is kept.
			if (_currentlySelectedTabButton == null && !disableDefaultState)
			{
				SetDefaultTabSelected();
			}
			else
			{
				RefreshVisualState();
			}
		}

		public void SetDefaultTabSelected()
		{
			OnTabButtonClicked(defaultTab);
		}

		/// <summary>
		/// Selects the tab and fires the events, even if it was already selected, so a listener can
		/// refresh its view by selecting again. animated is false when the switch should show at once
		/// (a tab restored when a screen opens); the tabs have no transition of their own.
		/// </summary>
		public void OnTabButtonClicked(TabButton tabButton, bool animated = true)
		{
			// A screen may ask for a tab it could not find.
			if (tabButton == null)
			{
				return;
			}

			_currentlySelectedTabButton = tabButton;
			RefreshVisualState();

			tabButton.onSelected.Invoke();
			onSelected.Invoke(tabButton);
		}

		/// <summary>
		/// Selects the first tab whose tabData equals data; nothing happens if none does.
		/// </summary>
		public void setSelectedByData(string data)
		{
			foreach (TabButton tabButton in tabButtonList)
			{
				if (tabButton.tabData == data)
				{
					OnTabButtonClicked(tabButton);
					return;
				}
			}
		}

		/// <summary>
		/// Shows the selected tab's image and content and hides the others'.
		/// </summary>
		public void RefreshVisualState()
		{
			foreach (TabButton tabButton in tabButtonList)
			{
				bool selected = tabButton == CurrentlySelectedTabButton;
				tabButton.ConfigureVisibleButtonImage(selected);
				tabButton.tabContentObject.NullSafeSetActive(selected);
			}
		}

		public void ClickDefaultAndMakeAllOthersUninteractable()
		{
			SetDefaultTabSelected();
			foreach (TabButton tabButton in tabButtonList)
			{
				tabButton.interactable = tabButton == defaultTab;
			}
		}

		public void ClickDefaultAndMakeAllOthersInteractable()
		{
			SetDefaultTabSelected();
			foreach (TabButton tabButton in tabButtonList)
			{
				tabButton.interactable = true;
			}
		}
	}
}
