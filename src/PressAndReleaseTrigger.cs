/*
 * Turns pointer down and pointer up on this UI element into two UnityEvents that listeners can
 * attach to in the inspector or from code.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PressAndReleaseTrigger : UIBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public UnityEvent onPress = new UnityEvent ();
	public UnityEvent onRelease = new UnityEvent ();

	#region IPointerDownHandler implementation

	public void OnPointerDown (PointerEventData eventData)
	{
		onPress.Invoke ();
	}

	#endregion

	#region IPointerUpHandler implementation

	public void OnPointerUp (PointerEventData eventData)
	{
		onRelease.Invoke ();
	}

	#endregion
}
