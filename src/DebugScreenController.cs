/*
 * Shows each entry of DebugManager's option list as a scroll cell whose text is the option's Title
 * formatted with its current argument, in the option's Color. Selecting a cell runs that option
 * with the trimmed input field text, then redraws that cell's title so the changed state shows.
 * The clear handler empties the input.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;

public class DebugScreenController : Assets.Scripts.Core_Library.Screen_Management.ScreenController, IScrollViewContentControllerDataSource
{
    [RequiredForScreen]
    public InputField InputField;

    public int NumberOfCellsInTable()
    {
        // With no DebugManager the table is empty; the other callbacks index DebugOptions without
        // this check.
        if (DebugManager.Instance == null)
        {
            return 0;
        }
        return DebugManager.Instance.DebugOptions.Count;
    }

    static void RefreshCellText(DebugOptionCell cell, DebugOption option)
    {
        // Title is a composite format string: a title "Speed: {0}" with argument 2 shows "Speed:
        // 2".
        cell.DebugOptionText.text = string.Format(option.Title, option.GetTitleArgument());
    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        DebugOptionCell currCell = cell as DebugOptionCell;
        DebugOption option = DebugManager.Instance.DebugOptions[index];
        RefreshCellText(currCell, option);
        currCell.DebugOptionText.color = DebugManager.Instance.DebugOptions[index].Color;
    }

    public void CellSelected(ScrollViewContentCell cell, int index)
    {
        DebugOption option = DebugManager.Instance.DebugOptions[index];
        DebugOptionCell currCell = cell as DebugOptionCell;

        // Surrounding whitespace is trimmed from the typed text before it reaches the option.
        option.RunDebugOption(InputField.text.Trim());
        RefreshCellText(currCell, option);
    }

    public void OnClearTextSelected()
    {
        InputField.text = string.Empty;
    }
}
