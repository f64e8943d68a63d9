// Stand-in of the Unity engine: the data an event carries to its handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}

		/// <summary>The event system's selected object (none without an event system).</summary>
		public GameObject selectedObject
		{
			get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
			set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}

	/// <summary>A pointer (touch or mouse) event. The host fills in where the pointer is.</summary>
	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		/// <summary>The pointer's position on the screen, in pixels.</summary>
		public Vector2 position { get; set; }
		/// <summary>How far the pointer moved since the last event, in pixels.</summary>
		public Vector2 delta { get; set; }
		public InputButton button { get; set; }
	}
}
