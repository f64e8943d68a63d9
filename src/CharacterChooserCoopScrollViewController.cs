/*
 * Gates cell taps behind an optional check: a tap reaches the base selection logic only when no
 * check is set or the check returns true.
 */
using System;
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;

public class CharacterChooserCoopScrollViewController : CharacterChooserScrollViewController
{
    public Func<bool> checkFunc { private get; set; }

    public override void CellSelected(ScrollViewContentCell cell, int index)
    {
        if (checkFunc.IsNull() || checkFunc.Invoke())
        {
            base.CellSelected(cell, index);
        }
    }
}
