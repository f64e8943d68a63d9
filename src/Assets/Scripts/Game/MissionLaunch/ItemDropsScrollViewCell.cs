/*
 * Builds one group row in the item-drops list. The title is made from two localized keys, and one
 * item tile is created from the prefab for each comma-separated entry in the drops string. An
 * entry can be a plain key or "key:stars". Tiles made by an earlier call are destroyed first, so a
 * reused cell shows only the current group.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.MissionLaunch
{
    public class ItemDropsScrollViewCell : ScrollViewContentCell
    {
        public TextMeshProUGUI groupName;
        public GameObject itemDropPrefab;
        public GameObject itemDropCellParent;

        /// <summary>
        /// Holds the tiles this cell created, so the next call can destroy them.
        /// </summary>
        List<ItemDropsItemCell> itemCells = new List<ItemDropsItemCell>();

        public void SetWithTitleAndItemDropsString(string titleA, string titleB, string itemDropsString)
        {
            if (itemCells.Count > 0)
            {
                foreach (ItemDropsItemCell cell in itemCells)
                {
                    Destroy(cell.gameObject);
                }

                itemCells.Clear();
            }

            // A null title part adds nothing. The two localized parts are joined with no
            // separator.
            groupName.text = (titleA != null ? GameDataManager.getLocalizedString(titleA) : string.Empty)
                    + (titleB != null ? GameDataManager.getLocalizedString(titleB) : string.Empty);
            string[] itemDrops = itemDropsString.Split(new char[] { ',' });
            for (int j = 0; j < itemDrops.Length; j++)
            {
                string dropItemKey = itemDrops[j];
                // When there is no colon, the star level passed on is 0, not SetItemByKey's
                // default of 1. For example, "abc:3" gives key "abc" with 3 stars, while "abc"
                // gives star level 0.
                int starLevel = 0;

                if (dropItemKey.Contains(":"))
                {
                    string[] itemAndStarLevel = dropItemKey.Split(new char[] { ':' });
                    dropItemKey = itemAndStarLevel[0];
                    // int.Parse throws if the text after the colon is not an integer, which stops
                    // the rest of the group from being built.
                    starLevel = int.Parse(itemAndStarLevel[1]);

                }

                var droppedItemObj = Instantiate(itemDropPrefab).GetComponent<ItemDropsItemCell>();
                droppedItemObj.SetItemByKey(dropItemKey, starLevel);
                // Passing false keeps the prefab's local layout values instead of keeping its
                // world position.
                droppedItemObj.transform.SetParent(itemDropCellParent.transform, false);
                itemCells.Add(droppedItemObj);
            }
        }
    }
}
