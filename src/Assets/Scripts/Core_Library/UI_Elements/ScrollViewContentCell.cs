/*
 * A clickable list cell: Awake hooks the required Button's click to OnContentCellSelected, which
 * raises OnCellSelected with the cell itself, so a listener learns which cell was chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Core_Library.UI_Elements
{
	[RequireComponent(typeof(Button))]
	public class ScrollViewContentCell : MonoBehaviour
	{

		public class ScrollViewCellSelectedEvent : UnityEvent<ScrollViewContentCell>
		{
		}

		private Button m_button;

		[HideInInspector]
		public Button button
		{
			get
			{
				// The lookup is lazy, so the property works even when called before Awake.
				if (m_button == null)
				{
					m_button = GetComponent<Button>();
				}
				return m_button;
			}
		}

		public ScrollViewCellSelectedEvent OnCellSelected = new ScrollViewCellSelectedEvent();

		[HideInInspector]
		public ScrollViewContentController controller;

		protected virtual void Awake()
		{
			button.onClick.AddListener(OnContentCellSelected);
		}

		public virtual void OnContentCellSelected()
		{
			OnCellSelected.Invoke(this);
		}
	}
}
