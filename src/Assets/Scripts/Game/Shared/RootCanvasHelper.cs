/*
 * Publishes the instance that last ran Awake through a static field, so other code can reach its
 * two corner anchor transforms.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Shared
{
    public class RootCanvasHelper : MonoBehaviour
    {
        public static RootCanvasHelper instance = null;
        public RectTransform upperRightAnchor;
        public RectTransform lowerLeftAnchor;
        void Awake()
        {
            instance = this;
        }
    }
}
