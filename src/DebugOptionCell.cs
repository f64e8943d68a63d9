/*
 * Scroll list cell whose label DebugScreenController fills with a debug option's title and color.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine.UI;

public class DebugOptionCell : ScrollViewContentCell
{
	public Text DebugOptionText;
}
