/*
 * Extends the item reward dialog with "repeat" and "next" mission buttons whose visibility depends
 * on the region the finished mission belongs to. show stores the mission info and looks up the
 * active region for it; the two button handlers later reuse that stored state. Story regions show
 * the buttons when this is not a first completion, or when the region allows it, but only once the
 * intro tutorials are done. Hero event regions always allow repeating, daily regions allow only
 * repeating, and every other region, or a missing region or node key, hides both buttons. Each
 * handler queues a PlayMissionEvent when it can resolve a node and then confirms the dialog.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CombatItemRewardDialog : ItemRewardDialog
{
    public GameObject repeatMapButton;
    public GameObject nextMapButton;

    private MissionInfo _info;
    private BaseRiftRegion _region;

    public override void BeginScreen()
    {
        base.BeginScreen();
    }

    public void show(Messages.reward.RxReward_RewardDefinition rewards, MissionInfo info, bool showSoftCurrency = false, bool isFirstComplete = false)
    {
        // The base dialog fills in the rewards first; the button state is applied afterwards.
        show(rewards, showSoftCurrency);

        _info = info;
        _region = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(info.getRegionID());

        // If there is no region or node key, both buttons are hidden, and the handlers later skip
        // queuing a mission.
        if(_region != null && _info.getNodeKey() != null)
        {
            //Story region checks regular buttons
            if (_region.GetType() == typeof(StoryRegion))
            {
                StoryRegion giveRegion = _region as StoryRegion;
                // On a repeat completion the buttons are allowed outright. On a first completion,
                // the region decides per node.
                bool showExtraButton = isFirstComplete == false || giveRegion.ShowExtraButtons(info.getNodeKey());

                // if intro tutorials not ready yet, hide buttons
                if (!ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted())
                {
                    showExtraButton = false;
                }

                repeatMapButton.NullSafeSetActive(showExtraButton);
                // Next also requires that the story region reports a following node for this one.
                nextMapButton.NullSafeSetActive(showExtraButton && (giveRegion.NextNode(info.getNodeKey()) != null));
            }
            //Events need to verify there is another node, if there isn't don't show next
            else if (_region is HeroEventRegion)
            {
                HeroEventRegion giveRegion = _region as HeroEventRegion;
                repeatMapButton.NullSafeSetActive(true);
                // Repeat is always offered for events; next only when the region reports a
                // following node.
                nextMapButton.NullSafeSetActive(giveRegion.HasNextNode(info.getNodeKey()));
            }
            //daily region only offers repeating
            else if (_region is DailyRegion)
            {
                // Same first-completion rule as story regions, but with no tutorial check and
                // never a next button.
                bool showExtraButton = isFirstComplete == false || _region.ShowExtraButtons(info.getNodeKey());

                repeatMapButton.NullSafeSetActive(showExtraButton);
                nextMapButton.NullSafeSetActive(false);
            }
            //Anything else turn off, card missions, blank region, raids, etc
            else
            {
                repeatMapButton.NullSafeSetActive(false);
                nextMapButton.NullSafeSetActive(false);
            }
        } 
        else
        {
            repeatMapButton.NullSafeSetActive(false);
            nextMapButton.NullSafeSetActive(false);
        }
    }

    public void OnRepeatMission()
    {
        // Replays the same node of the stored region. The dialog is confirmed whether or not an
        // event was queued.
        if (_region != null && _info.getNodeKey() != null)
        {
            PlayMissionEvent _playNotif = new PlayMissionEvent(_region.regionID, _info.getNodeKey());
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(_playNotif);
        }

        DialogDidConfirm();
    }

    public void OnNextMission()
    {
        if (_region != null && _info.getNodeKey() != null)
        {
            string nextMissionKey = null;

            // Only story and hero event regions can resolve a next node. For daily and other
            // regions nextMissionKey stays null, so nothing is queued and the dialog simply
            // confirms.
            if (_region is StoryRegion)
            {
                StoryRegion giveRegion = _region as StoryRegion;
                nextMissionKey = giveRegion.NextNode(_info.getNodeKey());
            }
            else if (_region is HeroEventRegion)
            {
                HeroEventRegion giveRegion = _region as HeroEventRegion;
                nextMissionKey = giveRegion.NextNode(_info.getNodeKey());
            }

            if (nextMissionKey != null)
            {
                PlayMissionEvent _playNotif = new PlayMissionEvent(_region.regionID, nextMissionKey);
                ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(_playNotif);
            }
        }

        DialogDidConfirm();
    }
}
