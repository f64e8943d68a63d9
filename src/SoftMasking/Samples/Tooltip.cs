/*
 * Shows the tooltip while the pointer is over this object. On each frame it is active, the tooltip
 * is placed near the mouse in its parent's local space.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SoftMasking.Samples
{
    public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

        public RectTransform tooltip;

        public void LateUpdate()
        {
            Vector2 localPoint;
            if(tooltip.gameObject.activeInHierarchy &&
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                tooltip.parent.GetComponent<RectTransform>(),
                Input.mousePosition, null, out localPoint))
            {
                // The offset puts the tooltip 10 units right of and 20 units below the cursor.
                tooltip.anchoredPosition = localPoint + new Vector2(10, -20);
            }
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            tooltip.gameObject.SetActive(true);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            tooltip.gameObject.SetActive(false);
        }
    }
}
