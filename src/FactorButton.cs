/*
 * Serializable pairing of an element factor with its button; index is hidden from the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FactorButton {
    public Character.Element factor;
    public Button button;
    [HideInInspector]
    public int index;
}
