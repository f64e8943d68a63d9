/*
 * Feeds a scroll view with five fixed cells, labels each cell with its index and logs the index of
 * the selected cell.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;
using UnityEngine.UI;

public class TestScrollViewController : MonoBehaviour, IScrollViewContentControllerDataSource
{

    void IScrollViewContentControllerDataSource.CellSelected(ScrollViewContentCell cell, int index)
    {
        Debug.Log("Cell Selected: " + index);
    }

    void IScrollViewContentControllerDataSource.ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        // Expects a Text component among the cell's children; the label shows the zero-based
        // index.
        cell.GetComponentInChildren<Text>().text = index.ToString();
    }

    int IScrollViewContentControllerDataSource.NumberOfCellsInTable()
    {
        return 5;
    }
}
