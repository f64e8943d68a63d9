using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Shared
{
	/// <summary>
	/// One tab of a TabButtonGroup: a button that selects its tab through the group, the content it
	/// shows while selected, and the data (a category key, a grade...) that the screen reads off it.
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class TabButton : MonoBehaviour, ITabButton
	{
		[Tooltip("Shown while this tab is selected, hidden otherwise.")]
		public GameObject tabContentObject;

		[Tooltip("What this tab stands for; TabButtonGroup.setSelectedByData selects by it.")]
		public string tabData;

		public TextMeshProUGUI tabText;

		[Tooltip("Visible while this tab is selected.")]
		public GameObject selectedImage;

		[Tooltip("Visible while this tab is not selected.")]
		public GameObject unselectedImage;

		/// <summary>
		/// Fired when this tab becomes the selected one, before the group's own onSelected.
		/// </summary>
		public UnityEvent onSelected = new UnityEvent();

		/// <summary>
		/// Set by the group that lists this tab.
		/// </summary>
		[HideInInspector]
		public TabButtonGroup group;

		private Button _button;

		private Button button
		{
			get
			{
				if (_button == null)
				{
					_button = GetComponent<Button>();
				}
				return _button;
			}
		}

		public bool interactable
		{
			get { return button.interactable; }
			set { button.interactable = value; }
		}

		protected virtual void Awake()
		{
			button.onClick.AddListener(OnClicked);
		}

		/// <summary>
		/// A tab in a group is selected through the group; a tab on its own just fires onSelected.
		/// </summary>
		public void OnClicked()
		{
			if (group != null)
			{
				group.OnTabButtonClicked(this);
			}
			else
			{
				onSelected.Invoke();
			}
		}

		public void ConfigureVisibleButtonImage(bool selected)
		{
			selectedImage.NullSafeSetActive(selected);
			unselectedImage.NullSafeSetActive(!selected);
		}

		public GameObject GetGameObject()
		{
			return gameObject;
		}
	}
}
