using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One segment of a SegmentedBar: its width is set through its layout element, its colour through
/// its fill image.
/// </summary>
public class BarSegment : MonoBehaviour
{
	public LayoutElement layoutElement;
	public Image fillImage;
}
