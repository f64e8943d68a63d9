/*
 * Lets the player choose which teammate one character's AI hints should focus on. Awake wraps the
 * child objects "Char1" to "Char5" in buttons and hides the panel. configure sets how many slots
 * are visible, setTeam assigns characters to slots, and setCharacter chooses whose focus target is
 * being edited and marks that character's current target. Clicking a slot toggles the focus target
 * ID on the current character and refreshes the marks. The mark is an "X" line added under the
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FocusTargetPanel : MonoBehaviour
{
    private List<FocusTargetButton> _buttons = new List<FocusTargetButton>();
    private Character currentCharacter;

    private void Awake()
    {
        // Transform.Find returns null for a missing child, and reading .gameObject from it throws,
        // so all five children must exist.
        for (int i = 1; i <= 5; ++i)
        {
            _buttons.Add(new FocusTargetButton(this, gameObject.transform.Find("Char" + i).gameObject));
        }
        gameObject.SetActive(false);
    }

    public void configure(int teamSize)
    {
        for (var i = 0; i < _buttons.Count; ++i)
        {
            // Slots at or beyond teamSize are hidden. A teamSize of 3 shows slots 0 to 2 and hides
            // slots 3 and 4.
            _buttons[i].target.SetActive(i < teamSize);
            if (i < teamSize)
            {
                _buttons[i].setSelected(false);
            }
        }
    }

    public void setTeam(List<Character> team)
    {
        // Team members beyond the number of slots are ignored.
        for (var i = 0; i < team.Count; ++i)
        {
            if (_buttons.NonNull() && _buttons.Count > i)
            {
                _buttons[i].setCharacter(team[i]);
            }
        }
    }

    public void setCharacter(Character c)
    {
        currentCharacter = c;

        for (var i = 0; i < _buttons.Count; ++i)
        {
            if (_buttons[i].character == null)
            {
                _buttons[i].setSelected(false);
            }
            else
            {

                // currentCharacter is only read for slots that hold a character, so a null
                // argument here fails only if at least one slot is filled.
                _buttons[i].setSelected(currentCharacter.aiHints.focusTargetID == _buttons[i].character.uniqueID);
            }
        }
    }

    private void clickedCharacter(Character c)
    {
        // Clicking the current target clears it to the default ID; clicking any other character
        // makes that one the target.
        if (currentCharacter.aiHints.focusTargetID == c.uniqueID)
        {
            currentCharacter.aiHints.focusTargetID = default(RxGukey);
        }
        else
        {
            currentCharacter.aiHints.focusTargetID = c.uniqueID;
        }
        // Empty slots are skipped when the marks are refreshed.
        foreach (FocusTargetButton b in _buttons)
        {
            if (b.character == null)
            {
                continue;
            }
            b.setSelected(b.character.uniqueID == currentCharacter.aiHints.focusTargetID);
        }
    }

    private class FocusTargetButton
    {
        private Text nameText;
        private Text starsText;
        private Text levelText;
        private Image characterImage;
        private Image factorImage;
        public GameObject target;
        private Button button;
        public Character character;
        private FocusTargetPanel parentPanel;
        private bool selected;
        /// <summary>
        /// Keeps the plain name so setSelected can rebuild the text from it each time, instead of
        /// adding another "X" to text that already has one.
        /// </summary>
        private string characterName = string.Empty;

        public FocusTargetButton(FocusTargetPanel pp, GameObject target)
        {
            this.target = target;
            parentPanel = pp;
            nameText = target.transform.Find("NameText").GetComponent<Text>();
            starsText = target.transform.Find("StarsText").GetComponent<Text>();
            levelText = target.transform.Find("LevelText").GetComponent<Text>();
            factorImage = target.transform.Find("FactorImage").GetComponent<Image>();
            button = target.GetComponent<Button>();
            // The listener reads the character field when the click happens, so it follows later
            // setCharacter calls on this slot.
            button.onClick.AddListener(delegate ()
            {
                parentPanel.clickedCharacter(character);
            });
        }

        public void setCharacter(Character character)
        {
            // A null character hides the slot but leaves the stored character and name unchanged.
            if (character == null)
            {
                target.SetActive(false);
            }
            else
            {
                target.SetActive(true);
                nameText.text = character.localizedName;
                starsText.text = GameDataManager.getLocalizedString("label_number", character.stars);
                levelText.text = GameDataManager.getLocalizedString("label_number", character.level);
                factorImage.SafeSetSpriteAsync("shared-dynamic", "levelBadge" + GeneralUtils.convertToString(character.element));
                this.character = character;
                characterName = this.character.localizedName;
            }
        }

        public void setSelected(bool isSelected)
        {
            selected = isSelected;

            nameText.text = characterName;
            if (selected)
            {
                nameText.text += "\nX";
            }
        }
    }
}
