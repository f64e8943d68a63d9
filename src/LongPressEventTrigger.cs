using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Tells a long press from a short one on its object: holding past longPressDuration fires
/// onLongPress at once, while the finger is still down; letting go sooner fires onShortPress.
/// Leaving the object before either cancels the press.
/// </summary>
public class LongPressEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	[Tooltip("Seconds the press must be held to count as a long press.")]
	public float longPressDuration = 0.5f;

	public UnityEvent onLongPress = new UnityEvent();
	public UnityEvent onShortPress = new UnityEvent();

	private bool _isPointerDown;
	private bool _longPressTriggered;
	private float _pointerDownTime;

	private void Update()
	{
		if (_isPointerDown && !_longPressTriggered && Time.unscaledTime - _pointerDownTime >= longPressDuration)
		{
			_longPressTriggered = true;
			onLongPress.Invoke();
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		_isPointerDown = true;
		_longPressTriggered = false;
		_pointerDownTime = Time.unscaledTime;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (_isPointerDown && !_longPressTriggered)
		{
			onShortPress.Invoke();
		}
		_isPointerDown = false;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		_isPointerDown = false;
	}
}
