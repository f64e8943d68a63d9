// Stand-in of the Unity engine: ScrollRect. It moves its content within its own rectangle (the view):
// by normalized position, by drag events, and by its velocity after a drag, slowing down (inertia).
// The content is kept within the view (as a Clamped scroll rect). After each frame that moved the content
// or changed a size, onValueChanged is invoked with the normalized position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity's ScrollRect, this one handles no scroll-wheel events, has no scrollbars, and
	/// its inertia cannot be turned off.
	/// </summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		/// <summary>Share of the velocity kept after one second.</summary>
		const float DecelerationRate = 0.135f;

		[SerializeField] RectTransform m_Content;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		[NonSerialized] Vector2 m_Velocity;
		[NonSerialized] bool m_Dragging;
		[NonSerialized] Vector2 m_PointerStartLocal;
		[NonSerialized] Vector2 m_ContentStartPosition;
		[NonSerialized] bool m_HasPrevData;
		[NonSerialized] Vector2 m_PrevPosition;
		[NonSerialized] Bounds m_PrevContentBounds;
		[NonSerialized] Bounds m_PrevViewBounds;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		RectTransform viewRect { get { return (RectTransform)transform; } }

		// -------------------------------------------------------------------------------------------
		// Bounds: the view is this rectangle; the content's corners are taken into the view's space.
		// A content smaller than the view counts as view-sized, placed by its pivot.
		// -------------------------------------------------------------------------------------------

		Bounds ViewBounds()
		{
			Rect r = viewRect.rect;
			return new Bounds(r.center, r.size);
		}

		Bounds ContentBounds(Bounds view)
		{
			if (m_Content == null) return new Bounds();
			Vector3[] corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			Vector3 first = viewRect.InverseTransformPoint(corners[0]);
			Bounds b = new Bounds(first, Vector3.zero);
			for (int i = 1; i < 4; i++) b.Encapsulate(viewRect.InverseTransformPoint(corners[i]));
			Vector3 size = b.size, center = b.center;
			Vector2 pivot = m_Content.pivot;
			float excessX = view.size.x - size.x;
			if (excessX > 0f)
			{
				center.x -= excessX * (pivot.x - 0.5f);
				size.x = view.size.x;
			}
			float excessY = view.size.y - size.y;
			if (excessY > 0f)
			{
				center.y -= excessY * (pivot.y - 0.5f);
				size.y = view.size.y;
			}
			return new Bounds(center, size);
		}

		// -------------------------------------------------------------------------------------------
		// Normalized position: 0 is the content's left or bottom edge at the view's, 1 its right or top edge.
		// -------------------------------------------------------------------------------------------

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set
			{
				SetNormalizedPosition(value.x, 0);
				SetNormalizedPosition(value.y, 1);
			}
		}

		public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

		float GetNormalizedPosition(int axis)
		{
			Bounds view = ViewBounds();
			Bounds contentBounds = ContentBounds(view);
			float contentSize = contentBounds.size[axis], viewSize = view.size[axis];
			if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize))
			{
				return view.min[axis] > contentBounds.min[axis] ? 1f : 0f;
			}
			return (view.min[axis] - contentBounds.min[axis]) / (contentSize - viewSize);
		}

		void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null) return;
			Bounds view = ViewBounds();
			Bounds contentBounds = ContentBounds(view);
			float hidden = contentBounds.size[axis] - view.size[axis];
			float wantedMin = view.min[axis] - value * hidden;
			float shift = wantedMin - contentBounds.min[axis];
			if (Mathf.Abs(shift) <= 0.01f) return;
			Vector2 p = m_Content.anchoredPosition;
			if (axis == 0) p.x += shift;
			else p.y += shift;
			m_Content.anchoredPosition = p;
			if (axis == 0) m_Velocity.x = 0f;
			else m_Velocity.y = 0f;
		}

		/// <summary>The move that brings the content back within the view, on the axes that scroll.</summary>
		Vector2 ClampOffset()
		{
			Bounds view = ViewBounds();
			Bounds contentBounds = ContentBounds(view);
			Vector2 offset = Vector2.zero;
			if (m_Horizontal) offset.x = AxisOffset(contentBounds.min.x, contentBounds.max.x, view.min.x, view.max.x);
			if (m_Vertical) offset.y = AxisOffset(contentBounds.min.y, contentBounds.max.y, view.min.y, view.max.y);
			return offset;
		}

		static float AxisOffset(float min, float max, float viewMin, float viewMax)
		{
			float minOffset = viewMin - min, maxOffset = viewMax - max;
			if (minOffset < -0.001f) return minOffset;
			if (maxOffset > 0.001f) return maxOffset;
			return 0f;
		}

		void ClampContent()
		{
			Vector2 offset = ClampOffset();
			if (offset == Vector2.zero) return;
			m_Content.anchoredPosition += offset;
			if (offset.x != 0f) m_Velocity.x = 0f;
			if (offset.y != 0f) m_Velocity.y = 0f;
		}

		// -------------------------------------------------------------------------------------------
		// Drag
		// -------------------------------------------------------------------------------------------

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			// Passes a null camera, which fits only a screen-space overlay canvas, where Unity
			// passes the event's pressEventCamera.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out m_PointerStartLocal);
			m_ContentStartPosition = m_Content.anchoredPosition;
			m_Velocity = Vector2.zero;
			m_Dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			Vector2 local;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out local)) return;
			Vector2 moved = m_ContentStartPosition + (local - m_PointerStartLocal);
			Vector2 current = m_Content.anchoredPosition;
			m_Content.anchoredPosition = new Vector2(m_Horizontal ? moved.x : current.x, m_Vertical ? moved.y : current.y);
			ClampContent();
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			m_Dragging = false;
		}

		// -------------------------------------------------------------------------------------------
		// Frame
		// -------------------------------------------------------------------------------------------

		protected override void OnDisable()
		{
			m_Dragging = false;
			m_Velocity = Vector2.zero;
			m_HasPrevData = false;
			base.OnDisable();
		}

		protected virtual void LateUpdate()
		{
			if (m_Content == null) return;
			float dt = Time.unscaledDeltaTime;
			// Clamping runs only here (with velocity left) and during a drag. Content left outside
			// the view after a resize, or after a normalized position past 0..1, stays there,
			// whereas Unity's LateUpdate clamps whenever an offset remains.
			if (!m_Dragging && m_Velocity != Vector2.zero && dt > 0f)
			{
				Vector2 p = m_Content.anchoredPosition;
				if (m_Horizontal) p.x += m_Velocity.x * dt;
				if (m_Vertical) p.y += m_Velocity.y * dt;
				m_Content.anchoredPosition = p;
				m_Velocity *= Mathf.Pow(DecelerationRate, dt);
				if (Mathf.Abs(m_Velocity.x) < 1f) m_Velocity.x = 0f;
				if (Mathf.Abs(m_Velocity.y) < 1f) m_Velocity.y = 0f;
				ClampContent();
			}
			if (m_Dragging && m_HasPrevData && dt > 0f)
			{
				Vector2 moved = (m_Content.anchoredPosition - m_PrevPosition) / dt;
				m_Velocity = Vector2.Lerp(m_Velocity, moved, dt * 10f);
			}
			Bounds view = ViewBounds();
			Bounds contentBounds = ContentBounds(view);
			Vector2 position = m_Content.anchoredPosition;
			bool changed = m_HasPrevData && (position != m_PrevPosition || !SameBounds(view, m_PrevViewBounds) || !SameBounds(contentBounds, m_PrevContentBounds));
			m_HasPrevData = true;
			m_PrevPosition = position;
			m_PrevViewBounds = view;
			m_PrevContentBounds = contentBounds;
			if (changed) m_OnValueChanged.Invoke(normalizedPosition);
		}

		static bool SameBounds(Bounds a, Bounds b) { return a.center == b.center && a.size == b.size; }
	}
}
