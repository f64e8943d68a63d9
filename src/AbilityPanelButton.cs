/*
 * Displays one ability slot: setAbility loads the icon and shows the level and the locked and
 * max-upgraded marks, and SetHighlighted toggles the selection look. Both methods share
 * _isMaxUpgraded, so a max-upgraded ability swaps the plain highlight for the max-upgraded
 * highlight.
 */
using Assets.Scripts.Core_Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AbilityPanelButton : MonoBehaviour
{
    public Image abilityImage;
    public TextMeshProUGUI nameText;
    public Image highlightImage;
    public GameObject lockedImage;

    [Tooltip("shown when ability is max upgraded and not selected.  must be parent of maxUpgradedHighlightImage")] 
    public Image maxUpgradedImage;
    
    [Tooltip("shown when ability is max upgraded and selected.  must be child of maxUpgradedImage")] 
    public Image maxUpgradedHighlightImage;

    public GameObject levelContainer;
    public TextMeshProUGUI levelText;

    private bool _isMaxUpgraded;
    private bool _isHighlighted;

    void Awake()
    {
        // _isHighlighted starts false, so unless SetHighlighted ran earlier, this hides the
        // highlight and max-upgraded images when the object wakes.
        SetHighlighted(_isHighlighted);
    }

    public void SetHighlighted(bool highlighted)
    {
        _isHighlighted = highlighted;
        highlightImage.NullSafeSetActive(!_isMaxUpgraded && highlighted);
        maxUpgradedImage.NullSafeSetActive(_isMaxUpgraded);
        // Set from highlighted alone; it can only be seen while its parent maxUpgradedImage is
        // active, that is, when the ability is max upgraded.
        maxUpgradedHighlightImage.NullSafeSetActive(highlighted);
    }

    public void setAbility(Ability ab, bool locked = false, string iconOverride = null)
    {
        // An ability with no upgrades is never treated as max upgraded.
        _isMaxUpgraded = ab.IsMaxUpgraded() && ab.GetMaxUpgrades() > 0;

        abilityImage.NullSafeSetActive(true);
        if (iconOverride != null)
        {
            abilityImage.SafeSetSpriteAsync("ui-equipment", iconOverride);
        }
        else
        {
            abilityImage.SafeSetSpriteAsync("atlas-skills", ab.iconPath);
        }

        nameText.NullSafeSetActive(false);

        if (levelText != null)
        {
            levelText.NullSafeSetActive(true);
            levelText.text = GameDataManager.getLocalizedString("label_number", ab.upgradeLevel + 1);
        }

        maxUpgradedImage.NullSafeSetActive(_isMaxUpgraded);

        lockedImage.NullSafeSetActive(locked);
    }
}
