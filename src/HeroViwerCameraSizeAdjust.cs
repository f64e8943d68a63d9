/*
 * Sets this camera's vertical field of view so the height of a target RectTransform exactly fills
 * the view at the rect's depth.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Camera))]
public class HeroViwerCameraSizeAdjust : MonoBehaviour {
    
    public RectTransform rect;
    Camera _cam;

    void Awake()
    {
        _cam = GetComponent<Camera>();
    }

    void OnEnable()
    {
        if (rect != null)
        {
            StartCoroutine(Resize());
        }
    }

    IEnumerator Resize()
    {
        // Waits one frame, then uses fov = 2·atan(height / 2 / distance); a height of 2 at
        // distance 1 gives 90 degrees.
        yield return null;
        float dist = Mathf.Abs(rect.transform.transform.position.z - _cam.transform.position.z);
        float height = rect.TransformPoint(rect.rect.max).y - rect.TransformPoint(rect.rect.min).y;
        _cam.fieldOfView = 2.0f * Mathf.Atan(height * 0.5f / dist) * Mathf.Rad2Deg;
    }
}
