/*
 * Shows one reward slot in a quest row and its press-and-hold tooltip. The static
 * ConfigureQuestRewardControlsForRewards fills a list of slots in order: account XP first, then
 * airship, then the item rewards, hiding any leftover slots. Each slot remembers an item name that
 * decides, on press, which data table supplies the tooltip text, or whether a hero summary dialog
 * opens instead. When a QuestDialogController owner is set, it shows the shared tooltip; otherwise
 * the slot's own tooltipObject is used.
 */
using System;
using System.Collections.Generic;
using Messages.reward;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Game.Quest;

public class QuestRewardControl : PressAndReleaseTrigger 
{
	public TextMeshProUGUI rewardAmountText;
	public Image rewardIcon;
	public Image rewardFragmentIcon;
	public GameObject tooltipObject;
	public TextMeshProUGUI tooltipText;
	public TextMeshProUGUI tooltipTextSecondary;

	/// <summary>
	/// Key looked up in the game data tables on press; null means the slot has no tooltip.
	/// </summary>
	private string itemName;
	/// <summary>
	/// Only values above 1 change the tooltip to plural or amount text.
	/// </summary>
	private int itemAmount;
    public RewardItemVis itemVis;

    private QuestDialogController owner = null;

	/// <summary>
	/// Press shows and release hides; the base class decides when those events fire.
	/// </summary>
	protected override void Start()
	{
		onPress.AddListener(this.onPressShowTooltip);
		onRelease.AddListener(this.onReleaseHideTooltip);
	}

	public void SetQuestRewardItem(QuestRewardItem questRewardItem)
	{
		this.NullSafeSetActive(true);
		itemName = questRewardItem.name;
		var starLevel = ItemManager.GetItemStarLevel(questRewardItem.name);

		itemVis.SetRewardByKey(questRewardItem.name, starLevel, questRewardItem.amount);

		// The fragment marker appears only for currency-fragment items.
		rewardFragmentIcon.NullSafeSetActive(ItemManager.IsCurrencyFragmentItem(questRewardItem.name));
	}

    public void SetOwner(QuestDialogController own)
    {
        owner = own;
    }

	public void ConfigureForAirship()
	{
        this.NullSafeSetActive(true);

        if (this.rewardAmountText.NonNull())
        {
            this.rewardAmountText.text = GameDataManager.getLocalizedString("label_number", 1);
        }

        if (this.rewardIcon.NonNull())
        {
            this.rewardIcon.SafeSetSpriteAsync("atlas-items", "airshipItem");
        }

        // Placeholder name; the static configurator replaces it with ItemManager's airship item
        // name, which is what the tooltip code compares against.
        itemName = "airshipItem";
        this.rewardFragmentIcon.NullSafeSetActive(false);

        itemVis.HideStarWidgets();
        itemVis.HideFragmentIcon();
	}

    public void ConfigureForAccountXp(int accountXpAmount)
    {
        this.NullSafeSetActive(true);

        if (this.rewardAmountText.NonNull())
        {
            this.rewardAmountText.text = GameDataManager.getLocalizedString("questui_reward_amount", accountXpAmount);
        }

        if (this.rewardIcon.NonNull())
        {
            this.rewardIcon.SafeSetSpriteAsync("atlas-items", "account_xp");
        }

        // Null name means a press on the XP slot shows no tooltip, since every lookup branch
        // requires a name.
        itemName = null;
        this.rewardFragmentIcon.NullSafeSetActive(false);

        itemVis.HideStarWidgets();
        itemVis.HideFragmentIcon();
    }

    public void HideQuestRewards()
    {
        this.NullSafeSetActive(false);
    }

    /// <summary>
    /// Fills slots in this order: XP, airship, items. For example, accountXp 50, airship true,
    /// three items and six controls: slot 0 shows XP, slot 1 the airship, slots 2 to 4 show items 0
    /// to 2, and slot 5 is hidden. With fewer controls than needed, the trailing items are not
    /// shown. Only item slots receive the owner.
    /// </summary>
    public static void ConfigureQuestRewardControlsForRewards(List<QuestRewardControl> questRewardControls, List<QuestRewardItem> items, int accountXp, bool airship = false, QuestDialogController own = null)
    {
        if (questRewardControls.Count < items.Count)
        {
            RxLog.Warning("Too many quest rewards for a quest");
        }

        // Loop to configure all of the QuestRewardControls
        // First set up the xp and airship rewards
        int index = 0;
        int airshipOffset = 0;
        int accountXPOffset = 0;

        // Account Xp
        if (accountXp > 0)
        {
            questRewardControls[index].ConfigureForAccountXp(accountXp);
            accountXPOffset = 1;
            index++;
        }

        // Airship
        if (airship)
        {
            questRewardControls[index].ConfigureForAirship();
            questRewardControls[index].itemName = ItemManager.GetAirshipItemName();
            airshipOffset = 1;
            index++;
        }

        // Configure rest of controls with quest rewards
        for (; index < questRewardControls.Count; index++)
        {
            // Maps a slot index back to an item index by skipping the XP and airship slots; in the
            // example above, slot 2 gives 2 - 1 - 1 = 0.
            var random = index - accountXPOffset - airshipOffset;
            if (random < items.Count)
            {
                var questReward = items[random];
                questRewardControls[index].SetQuestRewardItem(questReward);
                questRewardControls[index].SetOwner(own);
            }
            else
            {
                questRewardControls[index].HideQuestRewards();
            }
        }
    }

	/// <summary>
	/// Tables are checked in order: hero, currency, airship, emblem, store equipment, store jewel;
	/// the first match wins. Heroes open CharacterSummaryDialog, built at their natStars level or 1
	/// if that is missing, instead of a tooltip. A currency hint, when present, replaces the amount
	/// line. Names that match nothing leave showTooltip false, so the local tooltip is hidden.
	/// </summary>
	void onPressShowTooltip()
	{
        if (tooltipObject != null)
        {
            bool showTooltip = false;

            if (itemName != null)
            {
                if (GameDataManager.heroData.ContainsKey(itemName))
                {
                    Character hero = Character.factoryBaseCharacter(itemName, GameDataManager.heroData[itemName].GetIntWithDefault("natStars", 1), 0, false);
                    if (hero != null)
                    {
                        // Show details of reward rather than the tootip
                        Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.PushDialogWithKey("CharacterSummaryDialog",
                            ((Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController sdc) => { (sdc as CharacterSummaryDialog).SetCharacter(hero); }));
                    }
                }
                else if (GameDataManager.currencyData.ContainsKey(itemName))
                {
                    string hint = GameDataManager.currencyData[itemName].GetStringWithDefault("hint", string.Empty);
                    if (!hint.IsNullOrEmpty())
                    {
                        tooltipTextSecondary.text = GameDataManager.getLocalizedString(hint);
                    }
                    else
                    {
                        if (itemAmount > 1)
                        {
                            tooltipTextSecondary.text = GameDataManager.getLocalizedString("questui_tooltip_reward_amount", itemAmount);
                        }
                        else
                        {
                            tooltipTextSecondary.text = string.Empty;
                        }

                    }

                    // Singular title by default; the plural title replaces it when the amount is
                    // above 1.
                    string titleAmountLocID = GameDataManager.currencyData[itemName].GetStringWithDefault("titleSingular", string.Empty);
                    if (itemAmount > 1)
                    {
                        titleAmountLocID = GameDataManager.currencyData[itemName].GetStringWithDefault("titlePlural", string.Empty);
                    }
                    tooltipText.text = GameDataManager.getLocalizedString(titleAmountLocID);
                    showTooltip = true;
                }
                else if (ItemManager.GetAirshipItemName().Equals(itemName))
                {
                    tooltipText.text = GameDataManager.getLocalizedString("TotalAirshipsIncrease", 1);
                    tooltipTextSecondary.text = string.Empty;
                    showTooltip = true;
                }
                else if (GameDataManager.emblemsData.ContainsKey(itemName))
                {
                    var data = GameDataManager.emblemsData[itemName];
                    string titleId = (string)data["titleTextId"];
                    tooltipText.text = GameDataManager.getLocalizedString(titleId);
                    if (itemAmount > 1)
                    {
                        tooltipTextSecondary.text = GameDataManager.getLocalizedString("questui_tooltip_reward_amount", itemAmount);
                    }
                    else
                    {
                        tooltipTextSecondary.text = string.Empty;
                    }
                    showTooltip = true;
                }
                else if (GameDataManager.storeEquipmentData.ContainsKey(itemName))
                {
                    tooltipText.text = GameDataManager.getLocalizedString(GameDataManager.storeEquipmentData[itemName].GetStringWithDefault("nameFallback"));
                    tooltipTextSecondary.text = string.Empty;
                    showTooltip = true;
                }
                else if (GameDataManager.storeJewelData.ContainsKey(itemName))
                {
                    tooltipText.text = GameDataManager.getLocalizedString(GameDataManager.storeJewelData[itemName].GetStringWithDefault("nameFallback"));
                    tooltipTextSecondary.text = string.Empty;
                    showTooltip = true;
                }
            }

            // With an owner, the shared tooltip is placed at this slot's world position and the
            // local tooltipObject is left untouched; without one, the local object is shown or
            // hidden.
            if (showTooltip && owner.NonNull())
            {
                var xPos = this.gameObject.transform.position.x;
                var yPos = this.transform.position.y;

                owner.ShowTooltip(tooltipText.text, tooltipTextSecondary.text, xPos, yPos);
            }
            else
            {
                this.tooltipObject.SetActive(showTooltip);
            }
        }
	}

	/// <summary>
	/// Both the local tooltip and the owner's shared one are hidden, whichever one was used.
	/// </summary>
	void onReleaseHideTooltip()
	{

        if (tooltipObject != null)
        {
            tooltipObject.SetActive(false);
        }

        if (owner.NonNull())
        {
            owner.HideTooltip();
        }
	}


}
