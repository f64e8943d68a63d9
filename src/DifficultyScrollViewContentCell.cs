/*
 * Shows a difficulty's label and, for a locked difficulty, shows the optional lock icon and makes
 * the cell's Button non-interactable.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine.UI;

public class DifficultyScrollViewContentCell : ScrollViewContentCell
{
    public TextMeshProUGUI label;
    public Image lockedIcon;

    public void SetDifficulty(Difficulty difficulty)
    {
        label.text = difficulty.displayString;
        if (lockedIcon != null)
        {
            lockedIcon.gameObject.SetActive(!difficulty.unlocked);
        }
        // The cell must carry a Button component.
        gameObject.GetComponent<Button>().interactable = difficulty.unlocked;
    }
}
