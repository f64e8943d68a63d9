/*
 * Fits a panel to the device's safe area at startup by turning the pixel safe-area rectangle into
 * normalized anchor fractions.
 */
using UnityEngine;


public class SetCanvasBounds : MonoBehaviour
{
    public RectTransform canvas;
    public RectTransform panel;
    // Use this for initialization
    void Start()
    {
        var safeArea = Screen.safeArea;

        var minPos = safeArea.position;
        var maxPos = safeArea.position + safeArea.size;
        
        // For example, on a 1000-pixel-wide screen, a safe area from x 50 to 950 gives anchors of
        // 0.05 and 0.95.
        minPos.x /= Screen.width;
        minPos.y /= Screen.height;
        maxPos.x /= Screen.width;
        maxPos.y /= Screen.height;
        panel.anchorMin = minPos;
        panel.anchorMax = maxPos;
    }
}
