// Stand-in of the Unity engine: Selectable, the base of the UI controls (interactable state, transition
// settings, target graphic). Transitions are kept as settings; nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct SpriteState
	{
		[SerializeField] Sprite m_HighlightedSprite;
		[SerializeField] Sprite m_PressedSprite;
		[SerializeField] Sprite m_DisabledSprite;

		public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }
		public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
		public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler
	{
		public enum Transition
		{
			None,
			ColorTint,
			SpriteSwap,
			Animation
		}

		[SerializeField] Transition m_Transition = Transition.ColorTint;
		[SerializeField] SpriteState m_SpriteState;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;

		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }

		/// <summary>The target graphic when it is an Image.</summary>
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

		/// <summary>Whether the control takes input. Turning it off while it is selected deselects it.</summary>
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				EventSystem es = EventSystem.current;
				if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
			}
		}

		public virtual bool IsInteractable() { return m_Interactable; }

		/// <summary>A press selects the control in the current event system.</summary>
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			EventSystem es = EventSystem.current;
			if (IsInteractable() && es != null) es.SetSelectedGameObject(gameObject, eventData);
		}
	}
}
