using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shows a small tooltip with an item's name while the item is held down, and hides it when the
/// press ends or leaves the item.
/// </summary>
public class GenericTooltipTapTarget : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	public GameObject tooltipObject;
	public TextMeshProUGUI tooltipText;

	private void Awake()
	{
		tooltipObject.NullSafeSetActive(false);
	}

	public void setName(string name)
	{
		if (tooltipText != null)
		{
			tooltipText.text = name;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		tooltipObject.NullSafeSetActive(true);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		tooltipObject.NullSafeSetActive(false);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		tooltipObject.NullSafeSetActive(false);
	}
}
