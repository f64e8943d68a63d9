/*
 * Converts horizontalFov to the camera's vertical fieldOfView every frame, so the horizontal view
 * angle stays fixed as the aspect ratio changes.
 */
using UnityEngine;

namespace SoftMasking.Samples
{
    [RequireComponent(typeof(Camera))]
    public class HorizontalFovSetter : MonoBehaviour
    {
        /// <summary>
        /// Full horizontal angle in degrees.
        /// </summary>
        public float horizontalFov;

        Camera _camera;

        public void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        public void Update()
        {
            // Unity's fieldOfView is vertical. For example, 90 at 16:9 gives about 58.7.
            _camera.fieldOfView = 2f * Mathf.Atan(Mathf.Tan(horizontalFov * 0.5f * Mathf.Deg2Rad) / _camera.aspect) * Mathf.Rad2Deg;
        }
    }
}
