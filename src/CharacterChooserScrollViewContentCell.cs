/*
 * Scroll-view cell that passes the character, health, selection, busy and skill-up state on to its
 * portrait container.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Characters;
using UnityEngine;

public class CharacterChooserScrollViewContentCell : ScrollViewContentCell
{
    public CharacterPortraitContainer_CharacterChooser characterPortraitContainer;

    public virtual void SetCharacter(Character character)
    {
        // The rank modifier is always passed as 1 here.
        characterPortraitContainer.setCharacter(character, 1);
    }

    public void SetCharacterHealthFraction(float healthFraction, bool characterHealthBarsEnabled)
    {
        characterPortraitContainer.SetCharacterHealthFraction(healthFraction, characterHealthBarsEnabled);
    }

    public void SetSelected(bool selected)
    {
        characterPortraitContainer.setSelected(selected);
    }

    public void SetBusy(bool isBusy)
    {
        characterPortraitContainer.setBusy(isBusy);
    }

    public void SetSkillUp(bool isSkillUp)
    {
        characterPortraitContainer.showSkillUpIcon(isSkillUp);
    }

    public bool IsActiveForSelection
    {
        get
        {
            // A cell counts as active for selection while its checkmark is hidden, meaning not
            // currently selected. The controller uses this on a tap to choose between selecting
            // and deselecting.
            return !characterPortraitContainer.checkmark.gameObject.activeSelf;
        }
    }
}
