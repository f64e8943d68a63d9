/*
 * Displays one stage row of a guild reward track in a scroll list. The row holds a localized
 * stage-and-points label, reward items in its panels, optional top and bottom caps and a progress
 * bar. init resets the row to an incomplete state with an empty bar. configureSlider then sets the
 * progress and shows or hides the completed glow and text together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Combat;

public class GuildTempleRewardContentCell : ScrollViewContentCell
{
    public TextMeshProUGUI pointsText;

    public TextMeshProUGUI completeText;

    public List<RewardItemPanel> rewardPanels;

    public GameObject completedGlowie;

    public GameObject topPlate;

    public GameObject bottomPlate;

    public Slider barSlider;

    public void init(int stageNumber, int pointsThreshold, List<InventoryItem> rewards, bool showTopCap, bool showBottomCap)
    {
        this.pointsText.text = GameDataManager.getLocalizedString("guild_conquest_stage_and_points_prefix", new object[]{stageNumber, pointsThreshold});
        this.completeText.NullSafeSetActive(false);
        this.completedGlowie.NullSafeSetActive(false);
        this.barSlider.value = 0;
        // init only hides the caps; it never re-enables them.
        if (!showTopCap)
        {
            this.topPlate.NullSafeSetActive(false);
        }
        if (!showBottomCap)
        {
            this.bottomPlate.NullSafeSetActive(false);
        }

        // Panels beyond the reward count are hidden. For example, 3 panels with 2 rewards shows
        // panels 0 and 1 and hides panel 2. Rewards beyond the panel count are not shown.
        for (int i = 0; i < this.rewardPanels.Count; i++)
        {
            if (rewards.Count <= i)
            {
                this.rewardPanels[i].NullSafeSetActive(false);
                continue;
            }

            this.rewardPanels[i].NullSafeSetActive(true);
            this.rewardPanels[i].setItem(rewards[i], true);
        }
    }

    public void configureSlider(float amt, bool showGlowie)
    {
        this.completedGlowie.NullSafeSetActive(showGlowie);
        this.completeText.NullSafeSetActive(showGlowie);
        this.barSlider.value = amt;
    }
}
