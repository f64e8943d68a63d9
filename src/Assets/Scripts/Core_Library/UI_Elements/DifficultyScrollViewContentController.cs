/*
 * Hides its own game object when disabled, and when the left mouse button is released without a
 * drag having started since the last release. A plain click therefore closes the list, while a
 * drag keeps it open.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Core_Library.UI_Elements
{
    [ExecuteInEditMode]
    public class DifficultyScrollViewContentController : ScrollViewContentController, IBeginDragHandler
    {
        private bool selected;

        private void OnDisable()
        {
            gameObject.NullSafeSetActive(false);
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            selected = true;
        }

        private void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (!selected)
                {
                    gameObject.NullSafeSetActive(false);
                }
                selected = false;
            }

            if (Application.isEditor && !Application.isPlaying)
            {
                // In the editor outside play mode, an error is logged every frame while no rows
                // are visible.
                if (EditorOnlyVisibleRows < 1)
                {
                    Debug.LogError("Error: ScrollViewContentController has no visible rows.  This means nothing will be displayed.");
                }
            }
        }
    }
}
