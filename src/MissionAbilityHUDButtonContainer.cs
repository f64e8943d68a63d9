/*
 * Wraps a pair of ability buttons, one styled for active and one for passive abilities, and shows
 * whichever fits the assigned ability. configure hides both buttons, picks one by isPassive, then
 * shows and configures it with this container as parent. Clicks from that button come back through
 * clicked and are forwarded to the owning MissionAbilityHUD.
 */
using UnityEngine;
using Assets.Scripts.Core_Library;

public class MissionAbilityHUDButtonContainer : MonoBehaviour {
    public MissionAbilityHUDButton activeButton;
    public MissionAbilityHUDButton passiveButton;
    private MissionAbilityHUDButton currentButton;
    public Ability ability;
    private MissionAbilityHUD parent;

    /// <summary>
    /// Returns false when no button has been chosen yet; otherwise it passes along the button's own
    /// answer.
    /// </summary>
    public bool setSelected(bool selected) {
        if (currentButton == null) {
            return false;
        }
        return currentButton.setSelected(selected);
    }

    public void configure(MissionAbilityHUD parentHUD, Character c, Ability ab, bool basicAbility) {
        parent = parentHUD;
        // Both buttons are hidden first, so a null ability leaves the slot empty.
        activeButton.NullSafeSetActive(false);
        passiveButton.NullSafeSetActive(false);
        ability = ab;

        if (ability != null) {
            if (ability.isPassive()) {
                currentButton = passiveButton;
            } else {
                currentButton = activeButton;
            }

            var ef = CombatEffect.EffectType.Silence; //for the special icon overlay
            if (currentButton == passiveButton) { //don't do it for passives
                ef = CombatEffect.EffectType.None;
            }
            currentButton.NullSafeSetActive(true);
            currentButton.configure(this, c, ab, basicAbility, ef);
        }
            
    }

    /// <summary>
    /// Called by the chosen button on every pointer release, whether or not the ability can be
    /// used.
    /// </summary>
    public void clicked() {
        if (parent != null) {
            parent.clickedAbility(this);
        }
    }
}
