// Stand-in of the Unity engine: the UI-adjacent engine types (Canvas, CanvasGroup, CanvasRenderer,
// RectTransformUtility, RectOffset, TextMesh, TextEditor and the GUI bits). Nothing is drawn; each keeps
// the values the game sets.
using System;

namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public sealed class Canvas : Behaviour
	{
		RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;

		public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
	}

	/// <summary>Fades its object and the children with it (the alpha is kept; nothing is drawn).</summary>
	public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
	{
		float m_Alpha = 1f;

		public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }

		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return true; }
	}

	/// <summary>What a UI graphic hands to the renderer: its alpha and texture are kept.</summary>
	public sealed class CanvasRenderer : Component
	{
		[NonSerialized] float m_Alpha = 1f;
		[NonSerialized] Texture m_Texture;

		internal Texture texture { get { return m_Texture; } }

		public float GetAlpha() { return m_Alpha; }
		public void SetAlpha(float alpha) { m_Alpha = alpha; }
		public void SetTexture(Texture texture) { m_Texture = texture; }
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public sealed class RectTransformUtility
	{
		RectTransformUtility()
		{
		}

		/// <summary>
		/// The point of the rectangle's plane under a screen point, in the rectangle's local space. Without a
		/// camera (a screen space overlay canvas) screen pixels are world units.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Ray ray;
			if (cam != null) ray = cam.ScreenPointToRay(screenPoint);
			else ray = new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
			Vector3 normal = rect.rotation * Vector3.back;
			float along = Vector3.Dot(ray.direction, normal);
			if (Mathf.Approximately(along, 0f)) return false;
			float distance = Vector3.Dot(rect.position - ray.origin, normal) / along;
			if (distance <= 0f) return false;
			localPoint = rect.InverseTransformPoint(ray.GetPoint(distance));
			return true;
		}
	}

	[Serializable]
	public class RectOffset
	{
		int m_Left;
		int m_Right;
		int m_Top;
		int m_Bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			m_Left = left;
			m_Right = right;
			m_Top = top;
			m_Bottom = bottom;
		}

		public int left { get { return m_Left; } set { m_Left = value; } }
		public int right { get { return m_Right; } set { m_Right = value; } }
		public int top { get { return m_Top; } set { m_Top = value; } }
		public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	/// <summary>A 3D text: its text and look are kept (a MeshRenderer comes with it, as in Unity).</summary>
	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		string m_Text = "";
		Font m_Font;
		int m_FontSize;
		TextAnchor m_Anchor = TextAnchor.UpperLeft;
		Color m_Color = Color.white;

		public string text { get { return m_Text; } set { m_Text = value; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	/// <summary>A text being edited: SelectAll and Copy put the text on the clipboard (GUIUtility.systemCopyBuffer).</summary>
	public class TextEditor
	{
		string m_Text = "";
		int m_CursorIndex;
		int m_SelectIndex;

		public string text
		{
			get { return m_Text; }
			set
			{
				m_Text = value ?? "";
				m_CursorIndex = Math.Min(m_CursorIndex, m_Text.Length);
				m_SelectIndex = Math.Min(m_SelectIndex, m_Text.Length);
			}
		}

		public void SelectAll()
		{
			m_CursorIndex = 0;
			m_SelectIndex = m_Text.Length;
		}

		public void Copy()
		{
			int from = Math.Min(m_CursorIndex, m_SelectIndex), to = Math.Max(m_CursorIndex, m_SelectIndex);
			if (to > from) GUIUtility.systemCopyBuffer = m_Text.Substring(from, to - from);
		}
	}

	public class GUIUtility
	{
		/// <summary>The clipboard: kept in the process (the host may read or fill it).</summary>
		public static string systemCopyBuffer { get; set; } = "";
	}

	/// <summary>A camera's layer for the old immediate-mode GUI: draws nothing.</summary>
	public sealed class GUILayer : Behaviour
	{
	}
}
