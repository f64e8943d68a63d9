/*
 * Fills one list item's UI: image sprite and tint, title, a generated description, and two bars
 * sized by health and damage. Each reference is optional, and unassigned ones are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SoftMasking.Samples
{
    public class Item : MonoBehaviour {

        public Image image;
        public Text title;
        public Text description;
        public RectTransform healthBar;
        public RectTransform damageBar;

        public void Set(string name, Sprite sprite, Color color, float health, float damage)
        {
            if (image) {
                image.sprite = sprite;
                image.color = color;
            }
            if (title) {
                title.text = name;
            }
            if (description) {
                description.text = "The short description of " + name;
            }
            if (healthBar) {
                // anchorMax.x sets where the bar's right edge sits as a fraction of its parent's
                // width. For example, health 0.7 spans 70% when anchorMin.x is 0.
                healthBar.anchorMax = new Vector2(health, 1);
            }
            if (damageBar) {
                damageBar.anchorMax = new Vector2(damage, 1);
            }
        }
    }
}
