/*
 * Shows one hero's XP gain as a label, event text and an animated bar. setCharacter converts old
 * and new XP into levels for the hero's stars and clamps the new level to that star cap. It then
 * sets the texts and starts slideBar. The bar is an Image scaled on X by the fraction of the way
 * through the current level. slideBar first fills the bar and wraps it to zero on a level-up, then
 * grows it to the new fraction and reveals the delayed level-up or max text at the end.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardWindowCharacterPanel : MonoBehaviour
{
	public CharacterPortraitContainer characterPortrait;
	public TextMeshProUGUI xpTextTMP;
	public GameObject xpBarContainer;
	public Image xpBar;
	public TextMeshProUGUI eventTextTMP;

	private int oldLevel;
	private int newLevel;
	/// <summary>
	/// Text held back until the bar animation reaches the relevant point.
	/// </summary>
	private string delayedText = string.Empty;

    /// <summary>
    /// Seconds taken to sweep a change of delt across the bar.
    /// </summary>
    private float timeToSlide = 2;

    public void setCharacter(Character c, long xpAwarded, long oldXP, long newXP)
	{


		// XP is cast to int before the level lookup.
		oldLevel = c.GetLevelForXp((int)oldXP);
		newLevel = c.GetLevelForXp((int)newXP);

		characterPortrait.setCharacter(c);

        //hack for star level that has no 'Max'
        int maxLevel = Character.GetMaxLevelForStars(c.stars);

        // Clamp to the star cap. For example, a cap of 20 with XP worth level 22 gives 20.
        if (newLevel > maxLevel)
        {
            newLevel = maxLevel;
        }

        //hack for the last level in star level
        if (oldLevel == maxLevel)
        {
	        // A hero already at the cap at entry gains nothing visible, so no XP label is shown.
	        if(xpTextTMP != null)
	        {
	            xpTextTMP.text = string.Empty;
	        }
		}
		else
		{
			// Show the XP label only when XP was awarded.
			if(xpAwarded > 0)
			{
				if(xpTextTMP != null)
				{
					xpTextTMP.text = GameDataManager.getLocalizedString("reward_character_xp",xpAwarded);
				}
			}
			else
			{
				if(xpTextTMP != null)
				{
					xpTextTMP.text = string.Empty;
				}
			}
		}

		delayedText = string.Empty;

		if(eventTextTMP != null)
		{
			eventTextTMP.text = string.Empty;
		}

        //hack for star level that only has 1 level
		float oldPerc = 0;
        if(oldLevel != maxLevel)
        {
            // Fraction of the way through the old level. For example, thresholds of 1000 and 1500
            // with oldXP 1200 give 0.4.
            oldPerc = (oldXP - Character.xpRequiredForLevelAtStars(oldLevel, c.stars)) / (float)(Character.xpRequiredForLevelAtStars(oldLevel + 1, c.stars) - Character.xpRequiredForLevelAtStars(oldLevel, c.stars));
        }
        else
        {
            // At the cap there is no next level to measure against, so the bar is full.
            oldPerc = 1f;
        }

		// Stays 1 when the new level is at the cap.
		float newPerc = 1;

		if(newLevel != maxLevel)
		{
			newPerc = (newXP - Character.xpRequiredForLevelAtStars(newLevel, c.stars)) / (float)(Character.xpRequiredForLevelAtStars(newLevel + 1, c.stars) - Character.xpRequiredForLevelAtStars(newLevel,c.stars));
		}

		// Already at the cap: the max text appears at once. Otherwise, level-up or reaching the
		// cap is held in delayedText until the animation shows it.
		if(oldLevel == maxLevel)
		{
			if(eventTextTMP != null)
			{
				eventTextTMP.text = GameDataManager.getLocalizedString("reward_character_xp_max");
			}
		}
		else if(oldLevel != newLevel || newLevel == maxLevel)
		{
			if(newLevel == maxLevel)
			{
				delayedText = GameDataManager.getLocalizedString("reward_character_xp_max");
			}
			else
			{
				delayedText = GameDataManager.getLocalizedString("reward_character_xp_levelup");
			}
		}

        setXPBar(oldPerc);

        bool levelUp = false;
        if (newLevel != oldLevel)
            levelUp = true;

        // A reused panel must not run two slide animations at once.
        StopAllCoroutines();
        // Reaching the cap slides to full without wrapping. Any other level-up fills first, then
        // wraps.
        if (newLevel == Character.GetMaxLevelForStars(c.stars))
            StartCoroutine(slideBar(oldPerc, 1, false));
        else
            StartCoroutine(slideBar(oldPerc, newPerc, levelUp));
    }

    void setXPBar(float perc)
    {
        if (xpBar != null)
            xpBar.transform.localScale = new Vector3(perc, 1f, 1f);
    }

    IEnumerator slideBar(float oldPerc, float newPerc, bool fillFirst)
    {

        // The per-second step is the XP difference, or a full bar when filling first.
        float delt = newPerc - oldPerc;

        if (fillFirst)
            delt = 1.0f;

        // Realtime wait, so the pause is not affected by a paused timescale.
        yield return new WaitForSecondsRealtime(0.2f);

        if (fillFirst)
        {
            // Grows the bar by delt times unscaled time over timeToSlide. With delt 1 and
            // timeToSlide 2, filling takes about two seconds.
            while (oldPerc <= 1.0f)
            {
                setXPBar(oldPerc);
                oldPerc += (delt * Time.unscaledDeltaTime) / timeToSlide;
                yield return new WaitForSeconds(0f);
            }
            // Wrap to an empty bar for the new level. When there is delayed text, show it and
            // update the portrait's level number at this point.
            oldPerc = 0;
            if (delayedText.Length > 0)
            {
                if (eventTextTMP != null)
                {
                    eventTextTMP.text = delayedText;
                }
                characterPortrait.levelText.text = GameDataManager.getLocalizedString("hero_level", newLevel);
            }
        }

        // Second phase: slide up to the new fraction. After a wrap, delt is 1, so this takes
        // newPerc times timeToSlide seconds.
        while (oldPerc <= newPerc)
        {
            setXPBar(oldPerc);
            oldPerc += (delt * Time.unscaledDeltaTime) / timeToSlide;
            yield return new WaitForSeconds(0f);
        }

        // Show the delayed text once the slide finishes. Without a wrap this is the only place it
        // appears.
        if (delayedText.Length > 0)
        {
            if (eventTextTMP != null)
            {
                eventTextTMP.text = delayedText;
            }
        }
    }

}
