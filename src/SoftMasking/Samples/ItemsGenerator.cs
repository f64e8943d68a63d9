/*
 * Rebuilds the children of target as count instances of itemPrefab. Each item is named from
 * baseName plus a two-digit number, tinted from a fixed color cycle with a random start, and given
 * random health and damage values.
 */
using UnityEngine;

namespace SoftMasking.Samples
{
    public class ItemsGenerator : MonoBehaviour {

        public RectTransform target;
        public Sprite image;
        public int count;
        public string baseName;
        public Item itemPrefab;

        static Color[] colors = {
            Color.red, Color.green, Color.blue,
            Color.cyan, Color.yellow, Color.magenta,
            Color.gray
        };

        public void Generate()
        {
            DestroyChildren();
            // The int overload excludes the max, so startColorIndex is 0 to 5.
            var startColorIndex = Random.Range(0, colors.Length - 1);
            // Colors cycle from startColorIndex, e.g. startColorIndex = 2 and i = 5 gives index 0 (red).
            for (int i = 0; i < count; ++i)
            {
                var item = Instantiate(itemPrefab);
                // Passing false keeps the prefab's local position and scale instead of preserving
                // its world placement.
                item.transform.SetParent(target, false);
                // "{1:D2}" pads to two digits, so with baseName "Item" the first item is "Item 01"
                // and the twelfth is "Item 12". Both float ranges give 0.4 to 1, so each bar fills
                // at least 40%.
                item.Set(
                    string.Format("{0} {1:D2}", baseName, i + 1),
                    image,
                    colors[(startColorIndex + i) % colors.Length],
                    Random.Range(0.4f, 1), Random.Range(0.4f, 1));
            }
        }

        void DestroyChildren()
        {
            while (target.childCount > 0)
            {
                // DestroyImmediate removes the child at once so childCount drops. With Destroy,
                // removal would wait until the end of the frame and the loop would never end.
                DestroyImmediate(target.GetChild(0).gameObject);
            }
        }
    }
}
