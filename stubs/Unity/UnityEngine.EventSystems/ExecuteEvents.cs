// Stand-in of the Unity engine: ExecuteEvents, which sends an event to the handlers on an object.
// The host (or a test) uses it to press, click or drag a control, as Unity's input module does.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			T typed = data as T;
			if (typed == null) throw new ArgumentException("Invalid type: " + (data == null ? "null" : data.GetType().ToString()) + " passed to event expecting " + typeof(T));
			return typed;
		}

		static readonly EventFunction<IPointerEnterHandler> s_PointerEnterHandler = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
		static readonly EventFunction<IPointerExitHandler> s_PointerExitHandler = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
		static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
		static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
		static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
		static readonly EventFunction<IBeginDragHandler> s_BeginDragHandler = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
		static readonly EventFunction<IDragHandler> s_DragHandler = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
		static readonly EventFunction<IEndDragHandler> s_EndDragHandler = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
		static readonly EventFunction<ISelectHandler> s_SelectHandler = (h, d) => h.OnSelect(d);
		static readonly EventFunction<IDeselectHandler> s_DeselectHandler = (h, d) => h.OnDeselect(d);
		static readonly EventFunction<ISubmitHandler> s_SubmitHandler = (h, d) => h.OnSubmit(d);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return s_PointerEnterHandler; } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return s_PointerExitHandler; } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_PointerDownHandler; } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return s_PointerUpHandler; } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClickHandler; } }
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return s_BeginDragHandler; } }
		public static EventFunction<IDragHandler> dragHandler { get { return s_DragHandler; } }
		public static EventFunction<IEndDragHandler> endDragHandler { get { return s_EndDragHandler; } }
		public static EventFunction<ISelectHandler> selectHandler { get { return s_SelectHandler; } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return s_DeselectHandler; } }
		public static EventFunction<ISubmitHandler> submitHandler { get { return s_SubmitHandler; } }

		/// <summary>The components on the object that handle T: a Behaviour only while active and enabled.</summary>
		static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			List<T> found = new List<T>();
			if (target == null || !target.activeInHierarchy) return found;
			foreach (Component c in target.GetComponents<Component>())
			{
				if (!(c is T)) continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				found.Add((T)(object)c);
			}
			return found;
		}

		/// <summary>Calls the functor on each handler of T on the target; returns whether there was one. Exceptions are logged.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}

		/// <summary>Sends the event to the first object from the root up through its parents that handles it; returns that object.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
			{
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			}
			return null;
		}
	}
}
