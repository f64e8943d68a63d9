/*
 * Fills a hero detail panel from one Character: name, class, faction, type, level, XP bar, star
 * widgets and a row of stat texts. SetHero stores the hero and calls RefreshDisplay.
 * RefreshDisplay reads every value again on each call, so it can also be called alone to redraw
 * after the hero changes. Most optional references are skipped when unassigned. The power-up
 * button and lock toggle appear only when BarrackManager reports that the local player's own
 * heroes are in view. setStatText builds each stat line as a base value, followed by a bonus when
 * the full value differs.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using TMPro;
using Assets.Scripts.Game.Barracks;

public class HeroInfoControl : MonoBehaviour 
{
    [Tooltip("Reference to an Button object to pwer up chracter in fusions screen")]
    public Button powerUpButton;

	[Tooltip("Toggle showing whether or not the hero is locked")]
    public Toggle lockedToggle;
    public TextMeshProUGUI lockedToggleText;

    [Tooltip("Reference to an Image object for the character's factor")]
	public Image factorImage;

    [Tooltip("Reference to a Text object for the character's name")]
	public TextMeshProUGUI characterNameText;

    [Tooltip("Reference to a Text object for the character's class")]
	public TextMeshProUGUI characterClassText;

    [Tooltip("Reference to a Text object for the character's faction")]
	public TextMeshProUGUI factionText;

    [Tooltip("Reference to a Text object for the character's xp")]
	public TextMeshProUGUI xpText;

    [Tooltip("Reference to a Slider object for the XP bar")]
	public Slider xpSlider;

    [Tooltip("Reference to a StarRankWidget for showing character's rank")]
	public StarRankWidget starsWidget;
	
	[Tooltip("Reference to a StarRankWidget2 for showing character's rank")]
	public StarRankWidget2 starsWidget2;

    [Tooltip("Reference to a Text object for the character's type")]
	public TextMeshProUGUI typeText;

    [Tooltip("Reference to a Text object for the character's level")]
	public TextMeshProUGUI levelText;

    [Tooltip("Reference to a Text object for the character's hp")]
	public TextMeshProUGUI hpText;

    [Tooltip("Reference to a Text object for the character's power")]
	public TextMeshProUGUI powerText;

    [Tooltip("Reference to a Text object for the character's armor")]
	public TextMeshProUGUI armorText;

    [Tooltip("Reference to a Text object for the character's speed")]
	public TextMeshProUGUI speedText;

    [Tooltip("Reference to a Text object for the character's critical")]
    public TextMeshProUGUI criticalText;

	[Tooltip("Reference to a Text object for the character's critical")]
    public TextMeshProUGUI healingCriticalText;

    [Tooltip("Reference to a Text object for the character's amp")]
    public TextMeshProUGUI ampText;

    [Tooltip("Reference to a Text object for the character's aim")]
    public TextMeshProUGUI aimText;

    [Tooltip("Reference to a Text object for the character's dodge")]
    public TextMeshProUGUI dodgeText;

    /// <summary>
    /// Set only through SetHero; RefreshDisplay and setStatText read it without a null check, so
    /// SetHero must run before RefreshDisplay.
    /// </summary>
    private Character _currentHero;
	
	public void SetHero(Character hero) 
	{
		_currentHero = hero;
		RefreshDisplay();
	}

	public void RefreshDisplay() 
	{
        // The sprite name is "icon" followed by the hero's element value.
        factorImage.SafeSetSpriteAsync("shared-dynamic", "icon" + _currentHero.element);
        
        if (characterNameText.NonNull())
        {
            characterNameText.text = _currentHero.localizedName;
        }

		var heroClassName = _currentHero.localizedClassName;
		// An empty localized class name hides the class label instead of formatting an empty
		// string into it.
		if (heroClassName.IsNullOrEmpty())
		{
			characterClassText.NullSafeSetActive(false);
		}
		else if (characterClassText.NonNull())
        {
            characterClassText.text = GameDataManager.getLocalizedString("heroinfo_class", heroClassName);
        }

        // At max level the bar is drawn full with the max-XP text instead of showing progress.
        if (_currentHero.isMaxLevel()) 
        {
            if (xpText.NonNull())
            {
                xpText.text = GameDataManager.getLocalizedString("heroinfo_xp_max");
            }

            if (xpSlider.NonNull())
            {
                xpSlider.value = 1f;
            }
        }
        else 
        {
            // XP is shown relative to the current level: with thresholds of 1000 for this level
            // and 1500 for the next and xp of 1200, the text gets 200 and 500 and the slider gets
            // 200 / 500 = 0.4.
            var xpForLevel = Character.xpRequiredForLevelAtStars(_currentHero.level, _currentHero.stars);
            var xpForNextLevel = Character.xpRequiredForLevelAtStars(_currentHero.level + 1, _currentHero.stars);
            var xpRelativeToLevel = _currentHero.xp - xpForLevel;
            var currentLevelXpRequirement = xpForNextLevel - xpForLevel;

            if (xpText.NonNull())
            {
                xpText.text = GameDataManager.getLocalizedString("heroinfo_xp", xpRelativeToLevel, currentLevelXpRequirement);
            }

            if (xpSlider.NonNull())
            {
                // The float cast keeps the ratio fractional between levels.
                xpSlider.value = (float) xpRelativeToLevel / currentLevelXpRequirement;
            }
        }

        if (typeText.NonNull())
        {
            typeText.text = GameDataManager.getLocalizedString("heroinfo_type", _currentHero.heroTypeStr);
        }

        if (levelText.NonNull())
        {
            levelText.text = GameDataManager.getLocalizedString("heroinfo_level", _currentHero.level);
        }

        // The faction name is first localized under "faction_" plus the faction's string form,
        // then passed into the heroinfo_faction text.
        factionText.NullSafeSetTextFromLoc(
            "heroinfo_faction", 
            GameDataManager.getLocalizedString("faction_" + GeneralUtils.convertToString(_currentHero.faction)));

        if (starsWidget.NonNull())
        {
            starsWidget.SetHero(_currentHero, SpecialStarRanks.None);
        }
		
		if (starsWidget2.NonNull())
        {
            starsWidget2.SetHero(_currentHero, SpecialStarRanks.None);
        }

		//Should only show for the local player.
		powerUpButton.NullSafeSetActive(_currentHero != null && CharacterFilter_UsableAsFusionTarget.IsHeroUsableAsFusionTarget(_currentHero) && BarrackManager.Instance.ViewingLocalPlayer());
		// The lock toggle and its label depend only on the viewed-player check, so they appear for
		// every hero of the local player, while the power-up button also needs the fusion-target
		// filter.
		lockedToggle.NullSafeSetActive(BarrackManager.Instance.ViewingLocalPlayer());
		lockedToggleText.NullSafeSetActive(BarrackManager.Instance.ViewingLocalPlayer());

        // stats
        setStatText(hpText, Character.StatType.HP);
        setStatText(powerText, Character.StatType.Power);
        setStatText(armorText, Character.StatType.Armor);
        setStatText(speedText, Character.StatType.Speed);
        // The healing critical line shows Crit alone, while the critical line below adds CritBonus
        // to the full value, so its bonus includes CritBonus.
        setStatText(healingCriticalText, Character.StatType.Crit, true);
        setStatText(criticalText, Character.StatType.Crit, true, false, Character.StatType.CritBonus);
		// Amp passes addedPercentStat, so 1 is taken off the base before display: a base of 1.25
		// is shown as 0.25 through the percent format.
		setStatText(ampText, Character.StatType.Amp, true, true);
        setStatText(aimText, Character.StatType.Aim, true);
        setStatText(dodgeText, Character.StatType.Dodge, true);
    }

    /// <summary>
    /// Writes one stat line. The base value comes from getStatValue with true, the full value from
    /// getStatValue with false plus an optional second stat, and their difference is the bonus.
    /// Percent stats, Speed and all others each use their own localized formats, and an unassigned
    /// text field is skipped.
    /// </summary>
    private void setStatText(TextMeshProUGUI textField, Character.StatType stat, bool percStat = false, bool addedPercentStat = false, Character.StatType stat2 = Character.StatType.None)
    {
        if (textField == null)
        {
		    return;		
        }

        var baseValue = this._currentHero.getStatValue(stat, true);
        var fullValue = this._currentHero.getStatValue(stat, false);
        if (stat2 != Character.StatType.None)
        {
            fullValue += this._currentHero.getStatValue(stat2, false);
        }
        var deltaValue = fullValue - baseValue;

        string baseString; 
		if (percStat)
        {
            baseString = GameDataManager.getLocalizedString("heroinfo_stat_percent_base_value", baseValue - (addedPercentStat ? 1f : 0f));
        }
        else if (stat == Character.StatType.Speed)
        {
            baseString = GameDataManager.getLocalizedString("heroinfo_stat_speed_value", baseValue); 
        }
        else
        {
            baseString = GameDataManager.getLocalizedString("heroinfo_stat_base_value", (int) baseValue);
        }

        var compoundString = new StringBuilder();
        // <space=2em> is a TextMeshPro rich-text tag that puts a fixed gap between the base value
        // and the bonus.
        compoundString.Append(baseString.PadRight(Math.Max(0, 8 - baseString.Length))).Append("<space=2em>");

        if (fullValue != baseValue)
        {
            if (percStat)
            {
                // Percent bonuses of 0.005 or less are dropped. Larger ones are rounded to two
                // decimals, half away from zero, so 0.1234 shows as 0.12 and 0.125 as 0.13.
                if (deltaValue > 0.005f)
                {
                    compoundString.Append(GameDataManager.getLocalizedString("heroinfo_stat_percent_delta_value", Math.Round((double)(deltaValue * 100f), MidpointRounding.AwayFromZero) / 100d));
                }
            }
            else if (stat == Character.StatType.Speed)
            {
                // Speed shows its delta unrounded and with either sign, so a negative change also
                // appears.
                compoundString.Append(GameDataManager.getLocalizedString("heroinfo_speed_delta_value", deltaValue)); 
            }
            else 
            {
                // Other stats round the delta to an integer, half away from zero, so 2.5 shows as
                // 3 and anything rounding to 0 or below is not shown.
                var intVersion = (int) Math.Round((double)deltaValue, MidpointRounding.AwayFromZero);
                if (intVersion > 0)
                {
                    compoundString.Append(GameDataManager.getLocalizedString("heroinfo_stat_delta_value", intVersion));
                }
            }
        }
        textField.text = compoundString.ToString();
    }
}
