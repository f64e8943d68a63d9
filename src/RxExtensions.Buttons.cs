/*
 * Adds a click listener to a UI Button, doing nothing when the button or action is null.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class RxExtensions{
    
    public static void NullSafeAddOnClick(this Button button, UnityAction action)
    {
        if (button != null && action != null)
        {
            button.onClick.AddListener(action);
        }
    }

}
