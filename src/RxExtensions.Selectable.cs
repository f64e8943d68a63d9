/*
 * Sets a UI Selectable's interactable flag, skipping the assignment when the selectable compares
 * equal to null.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class RxExtensions {
    //GameObject selectable wrappers
    public static void NullSafeSetInteractable(this Selectable selectable,bool interactiable){
        if(selectable != null){
            selectable.interactable = interactiable;
        }
    }
}
