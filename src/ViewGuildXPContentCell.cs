/*
 * Scroll-list cell for one guild level reward. init fills its texts and reward panels and resets
 * its completion state; configureSlider then sets the progress bar and the completion markers.
 */
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Shared;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ViewGuildXPContentCell : ScrollViewContentCell {
    public TextMeshProUGUI pointsText;
    public TextMeshProUGUI completeText;
    public TextMeshProUGUI rewardsText;
    public List<RewardItemPanel> rewardPanels;
    public GameObject completedGlowie;
    public GameObject topPlate;
    public GameObject bottomPlate;
    public Slider barSlider;

    /// <summary>
    /// Resets the glow, the complete text and the bar, so a reused cell shows no progress until
    /// configureSlider runs.
    /// </summary>
    public void init(int level, int pointsThreshold, List<InventoryItem> rewards, List<string> rewardsTextIds, bool showTopCap, bool showBottomCap) {
        pointsText.text = GameDataManager.getLocalizedString("guild_level_reward_text", level, pointsThreshold);

        completeText.NullSafeSetActive(false);
        completedGlowie.NullSafeSetActive(false);
        barSlider.value = 0f;

        if (!showTopCap) {
            topPlate.NullSafeSetActive(false);
        }

        if (!showBottomCap) {
            bottomPlate.NullSafeSetActive(false);
        }

        // Rewards fill the panels in order and unused panels are hidden; rewards beyond the panel
        // count are not shown.
        for (int i = 0; i < rewardPanels.Count; i++) {
            if (rewards.Count <= i) {
                rewardPanels[i].NullSafeSetActive(false);
            }
            else {
                rewardPanels[i].NullSafeSetActive(true);
                rewardPanels[i].setItem(rewards[i]);
            }
        }

        // Each text ID is localized and followed by a newline, so the text ends with a trailing
        // line break.
        var rewardText = new StringBuilder();
        foreach (string textId in rewardsTextIds) {
            rewardText.Append(GameDataManager.getLocalizedString(textId)).Append("\n");
        }
        rewardsText.text = rewardText.ToString();
    }

    /// <summary>
    /// The glow and the complete text are always toggled together.
    /// </summary>
    public void configureSlider(float amt, bool showGlowie) {
        completedGlowie.NullSafeSetActive(showGlowie);
        completeText.NullSafeSetActive(showGlowie);
        barSlider.value = amt;
    }
}
