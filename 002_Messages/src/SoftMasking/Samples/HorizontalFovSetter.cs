using UnityEngine;

namespace SoftMasking.Samples
{
    [RequireComponent(typeof(Camera))]
    public class HorizontalFovSetter : MonoBehaviour
    {
        public float horizontalFov;

        Camera _camera;

        public void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        public void Update()
        {
            // Unity's fieldOfView is vertical. For example, 90 / (16/9) gives 50.625.
            _camera.fieldOfView = horizontalFov / _camera.aspect;
        }
    }
}
