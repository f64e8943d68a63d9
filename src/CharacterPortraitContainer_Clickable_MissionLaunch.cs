/*
 * Adds mission-launch parts to the clickable character portrait: an attack-order badge, a
 * leader-skill line, and ability-lock and focus-target buttons. Awake hides the badge and both
 * buttons before the base setup runs. setCharacter first fills in the leader-skill text. Then,
 * once the portrait is ready and the "ENABLE_PLAYER_AI_TOOLS" build flag is on, it shows the two
 * buttons only when a character is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPortraitContainer_Clickable_MissionLaunch : CharacterPortraitContainer_Clickable
{
    /// <summary>
    /// Tapping the portrait; the screens add their own listeners.
    /// </summary>
    public Button button;
    public Button abilityLockButton;
    public Button focusTargetButton;
    public int data;
    public GameObject attackOrderObject;
    public TextMeshProUGUI attackOrderText;

    public TextMeshProUGUI leaderSkillText;

    /// <summary>
    /// Unlike the two buttons, the badge uses NullSafeSetActive, so it can be left unassigned.
    /// </summary>
    public override void Awake()
    {
        if (abilityLockButton != null)
        {
            abilityLockButton.gameObject.SetActive(false);
        }
        if (focusTargetButton != null)
        {
            focusTargetButton.gameObject.SetActive(false);
        }
        attackOrderObject.NullSafeSetActive(false);
        base.Awake();
    }

    public void setAttackOrder(int order)
    {
        // A negative order hides the badge. Zero or more shows the number, so an order of 2
        // displays "2".
        if (order < 0)
        {
            attackOrderObject.NullSafeSetActive(false);
        }
        else
        {
            attackOrderObject.NullSafeSetActive(true);
            attackOrderText.text = "" + order;
        }
    }

    public override void setCharacter(Character c, int rankModifier = 1)
    {
        base.setCharacter(c, rankModifier);
        if (leaderSkillText != null)
        {
            if (c == null)
            {
                leaderSkillText.text = GameDataManager.getLocalizedString("leader_skill_inactive");
            }
            else
            {
                // Only the first leader-only ability is shown; with none, the inactive text is
                // shown.
                leaderSkillText.text = GameDataManager.getLocalizedString("leader_skill_inactive");
                foreach (Ability a in c.abilities)
                {
                    if (a.leaderOnly == true)
                    {
                        leaderSkillText.text = GameDataManager.getLocalizedString("leader_skill_active", a.GetDescription());
                        break;
                    }
                }
            }
        }
        // While the portrait is not ready, the AI tool buttons keep their current state; the
        // leader-skill text has already been updated by this point.
        if (ready == false)
        {
            return;
        }
        // With the flag off, the buttons stay hidden as Awake left them.
        if (BuildConfig.GetBoolConfigValue("ENABLE_PLAYER_AI_TOOLS"))
        {
            if (c != null)
            {
                abilityLockButton.gameObject.SetActive(true);
                focusTargetButton.gameObject.SetActive(true);
            }
            else
            {
                abilityLockButton.gameObject.SetActive(false);
                focusTargetButton.gameObject.SetActive(false);
            }
        }
    }
}
