/*
 * Feeds a scroll view exactly one cell holding a fixed blueprint name and caption; selecting it
 * does nothing. ConfigureCellForIndex expects each cell to be a BattleshipBlueprintContentCell.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;

namespace Assets.Scripts.Game.Battleships
{
    public class BattleshipBlueprintsScrollViewController : MonoBehaviour, IScrollViewContentControllerDataSource
    {
        [SerializeField]
        ScrollViewContentController scrollView;

        public int NumberOfCellsInTable()
        {
            return 1;
        }

        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            (cell as BattleshipBlueprintContentCell).SetBlueprintInfo("test_airship1", "A lucky battleship");
        }

        public void CellSelected(ScrollViewContentCell cell, int index)
        {

        }
    }
}
