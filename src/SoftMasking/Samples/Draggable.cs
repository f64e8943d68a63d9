/*
 * Moves a UI element by the pointer's drag delta on every drag event. Its RectTransform is cached
 * once in Awake, so OnDrag only adds the delta to anchoredPosition.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SoftMasking.Samples
{
    [RequireComponent(typeof(RectTransform))]
    public class Draggable : UIBehaviour, IDragHandler
    {
        RectTransform _rectTransform;

        protected override void Awake()
        {
            base.Awake();
            _rectTransform = GetComponent<RectTransform>();
        }

        public void OnDrag(PointerEventData eventData)
        {
            _rectTransform.anchoredPosition += eventData.delta;
        }
    }
}
