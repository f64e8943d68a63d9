/*
 * Supplies the rows of an item-drops dialog to a scroll view. A row key picks one entry from the
 * item-drops data, and each numbered group column in that entry ("rowItems_1", "rowItems_2", …)
 * becomes one cell showing that group's titles and items. SetRowKey must be called before the
 * scroll view asks for the count or for cells, because both read the stored key. Selecting a cell
 * does nothing.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.MissionLaunch
{
    public class ItemDropsDialogController : BasicDialogController, IScrollViewContentControllerDataSource
    {
        string rowKey;

        public void SetRowKey(string key)
        {
            rowKey = key;
        }

        // Scrollview Content Controller Data Source

        public int NumberOfCellsInTable()
        {
            int dropGroupCount = 0;

            // A null key or a key missing from the data gives zero cells, so the scroll view never
            // calls ConfigureCellForIndex for it.
            if (rowKey != null && GameDataManager.itemDropsData.ContainsKey(rowKey))
            {
                CSVDataRow itemDropDataRow = GameDataManager.itemDropsData[rowKey];

                if (itemDropDataRow != null)
                {
                    int i = 1;
                    bool foundLastItemDrop = false;

                    // Counts groups from column 1 upward and stops at the first column that is
                    // missing or empty. Groups after a gap are not counted: with rowItems_1 and
                    // rowItems_2 filled, rowItems_3 empty and rowItems_4 filled, the count is 2.
                    while (!foundLastItemDrop)
                    {
                        string itemDropsKey = "rowItems_" + i;

                        if (itemDropDataRow.ContainsKey(itemDropsKey))
                        {
                            string itemDrops = itemDropDataRow[itemDropsKey] as string;

                            if (itemDrops != null && itemDrops != string.Empty)
                            {
                                dropGroupCount++;
                            }
                            else
                            {
                                foundLastItemDrop = true;
                            }
                        }
                        else
                        {
                            foundLastItemDrop = true;
                        }

                        i++;
                    }
                }
            }

            return dropGroupCount;
        }

        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            ItemDropsScrollViewCell item_drops_cell = cell as ItemDropsScrollViewCell;
            if (item_drops_cell != null)
            {
                // Cell indexes start at 0 but the columns are numbered from 1, so cell 0 reads the
                // "_1" columns.
                string titleAKey = "rowStringA_" + (1 + index);
                string titleBKey = "rowStringB_" + (1 + index);
                string itemDropsKey = "rowItems_" + (1 + index);

                // This indexes the data without a ContainsKey check. It relies on
                // NumberOfCellsInTable having returned zero for an unknown key, so no cell is
                // requested.
                CSVDataRow itemDropDataRow = GameDataManager.itemDropsData[rowKey];
                item_drops_cell.SetWithTitleAndItemDropsString(itemDropDataRow.GetStringWithDefault(titleAKey), itemDropDataRow.GetStringWithDefault(titleBKey), itemDropDataRow.GetStringWithDefault(itemDropsKey));
            }
        }

        public void CellSelected(ScrollViewContentCell cell, int index)
        {

        }
    }
}
