/*
 * Renders one ability slot in the mission HUD and turns pointer releases into ability-use
 * requests. configure must run before any click: it stores the container, character and ability,
 * and derives clickEnabled from selectability, silence and cooldown. That flag then drives the
 * background tint, setSelected's result and whether HandleClick fires a
 * CharacterRequestUseAbilityMessage. Clicks are always reported to the container first, so the HUD
 * hears about them even when the button is disabled.
 */
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#pragma warning disable 0649
//Responsible for display of each individual skill/passive in the MissionAbilityHUD

public class MissionAbilityHUDButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

    [RequiredForScreen] public Image backgroundImage;
    [RequiredForScreen] public Image skillIcon;
    [RequiredForScreen] public Sprite activeAbilityOnFrame;
    [RequiredForScreen] public Sprite activeAbilityOffFrame;
    [RequiredForScreen] public Sprite passiveAbilityOnFrame;
    [RequiredForScreen] public Sprite passiveAbilityOffFrame;
    public Image selectedOverlay;
    public Image specialIconOverlay;
    public TMPro.TextMeshProUGUI nameText;
    public TMPro.TextMeshProUGUI cooldownText;
    public Image cooldownOverlay;

    public Color defaultBGColor = new Color32(255, 255, 255, 255);
    public Color defaultBGSelectedColor = new Color32(147, 255, 147, 255);
    public Color defaultBGInactiveColor = new Color32(255, 220, 220, 255);

    /// <summary>
    /// Gates both selection and firing, and is recomputed on every configure for non-basic
    /// abilities; basic abilities keep true.
    /// </summary>
    private bool clickEnabled = true;

    public Ability ability;
    private Character character;
    private MissionAbilityHUDButtonContainer parent;

    public void configure(MissionAbilityHUDButtonContainer parentHUD, Character c, Ability ab, bool basicAbility, CombatEffect.EffectType effectThatTriggersSpecialOverlay = CombatEffect.EffectType.None) {
        parent = parentHUD;
        ability = ab;
        character = c;
        // Reset before setSelected(false) so that call takes the enabled branch and hides any
        // selected overlay left from an earlier ability.
        clickEnabled = true;
        setSelected(false);

        if (ability != null) {
            // The overlay appears only for non-basic abilities whose configured effect type the
            // character currently carries; the container passes Silence for actives and None for
            // passives.
            if (!basicAbility && effectThatTriggersSpecialOverlay != CombatEffect.EffectType.None && c.hasEffectOfType(effectThatTriggersSpecialOverlay)) {
                specialIconOverlay.NullSafeSetActive(true);
            } else {
                specialIconOverlay.NullSafeSetActive(false);
            }

            if (nameText != null) {
                nameText.text = ability.name;
                // The name is filled in but kept hidden.
                nameText.gameObject.SetActive(false);
            }

            if (!basicAbility) {
                // A cooldown counts only when both the base cooldown and the remaining turns are
                // positive, e.g. cooldown 3 with 2 remaining disables the button and shows "2",
                // while cooldown 0 never does.
                if (!ability.isSelectable() || (c.isSilenced)) {
                    clickEnabled = false;
                } else if (ability.cooldown > 0 && ability.cooldownRemaining > 0) {
                    clickEnabled = false;
                } else {
                    clickEnabled = true;
                }

                if (ability.cooldown > 0 && ability.cooldownRemaining > 0) {
                    if (cooldownText != null) {
                        cooldownText.gameObject.SetActive(true);
                        cooldownText.text = string.Empty + ability.cooldownRemaining;
                    }

                    if (cooldownOverlay != null) {
                        cooldownOverlay.gameObject.SetActive(true);
                    }
                } else {
                    if (cooldownText != null) {
                        cooldownText.gameObject.SetActive(false);
                    }

                    if (cooldownOverlay != null) {
                        cooldownOverlay.gameObject.SetActive(false);
                    }
                }

            } else {
                if (cooldownText != null) {
                    cooldownText.gameObject.SetActive(false);
                }

                if (cooldownOverlay != null) {
                    cooldownOverlay.gameObject.SetActive(false);
                }
            }

            if (ability.iconPath != null && skillIcon != null) {
                var artifactAbility = c.GetArtifactAbility();
                // For the artifact ability with an artifact equipped, the icon comes from the
                // first equipment item with a non-empty artifactKey; if none has one, it falls
                // back to the skill atlas path.
                if (ability == artifactAbility && c.artifactEquipped) {
                    string image = null;
                    for (var i = 0; i < c.GetEquipment().Count; i++) {
                        if (!c.GetEquipment()[i].artifactKey.IsNullOrEmpty()) {
                            image = c.GetEquipment()[i].GetImageName();
                            break;
                        }
                    }
                    if (image != null)
                        skillIcon.SafeSetSpriteAsync("ui-equipment", image);
                    else
                        skillIcon.SafeSetSpriteAsync("atlas-skills", ability.iconPath);
                } else
                if (ability.source == Ability.Source.Equipment || ability.source == Ability.Source.Jewel) {
                    skillIcon.SafeSetSpriteAsync("ui-equipment", ability.iconPath);
                } else {
                    skillIcon.SafeSetSpriteAsync("atlas-skills", ability.iconPath);
                }
            }
                

            // This overrides the tint setSelected(false) applied above.
            if (!clickEnabled) {
                backgroundImage.color = defaultBGInactiveColor;
            } else {
                backgroundImage.color = defaultBGColor; 
            }

            var onCooldown = false;
            if (ability.cooldown > 0 && ability.cooldownRemaining > 0) {
                onCooldown = true;
            }

            if (!ability.isPassive()) {
                var imageToUse = activeAbilityOnFrame;
                if (onCooldown) {
                    imageToUse = activeAbilityOffFrame;
                }
                backgroundImage.sprite = imageToUse;
            } else {
                // A leader-only passive whose owner is not the leader shows the cooldown overlay
                // without a number and keeps its previous frame sprite.
                if (ability.leaderOnly && !ability.parent.leader) {
                    cooldownOverlay.gameObject.SetActive(true);
                    cooldownText.gameObject.SetActive(false);
                } else {
                    var imageToUse = passiveAbilityOnFrame;
                    if (onCooldown) {
                        imageToUse = passiveAbilityOffFrame;
                    }
                    backgroundImage.sprite = imageToUse;
                }
                
            }


        }
    }

    /// <summary>
    /// Returns whether the selection was accepted; a disabled button ignores the argument, takes
    /// the inactive tint and hides its overlay.
    /// </summary>
    public bool setSelected(bool selected) {
        if (clickEnabled) {
            if (selected) {
                backgroundImage.color = defaultBGSelectedColor;
            } else {
                backgroundImage.color = defaultBGColor;
            }

            if (selectedOverlay != null) {
                selectedOverlay.gameObject.SetActive(selected);
            }
            return true;
        } else {
            backgroundImage.color = defaultBGInactiveColor;
            if (selectedOverlay != null) {
                selectedOverlay.gameObject.SetActive(false);
            }
            return false;
        }
    }

    /// <summary>
    /// Left empty; Unity only delivers OnPointerUp to objects that also handle pointer down.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
    }


    public void OnPointerUp(PointerEventData eventData) {

        if (ability != null) {
            HandleClick();
        }

    }

    public void HandleClick() {

        // The container is told before the checks below, so non-selectable or disabled buttons
        // still report the click upward.
        if (parent != null) {
            parent.clicked();
        }


        if (!ability.isSelectable()) {
            return;
        }

        // Only an enabled, selectable ability raises the use request; the actual use happens
        // wherever that message is handled.
        if (clickEnabled) {
            EventManager.fire(new CharacterRequestUseAbilityMessage(character, ability));
        }
    }


}
#pragma warning restore 0649
