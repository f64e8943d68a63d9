// Stand-in of the Unity engine: the layout components. They keep their settings; no layout pass runs,
// so children keep the positions and sizes they are given.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] RectOffset m_Padding = new RectOffset();

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] float m_Spacing;

		public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField] Vector2 m_Spacing = Vector2.zero;

		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
	}

	/// <summary>Sizes a layout asks of its element; -1 means not set.</summary>
	public class LayoutElement : UIBehaviour
	{
		[SerializeField] float m_MinWidth = -1f;
		[SerializeField] float m_MinHeight = -1f;
		[SerializeField] float m_PreferredHeight = -1f;

		public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
		public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
	}
}
