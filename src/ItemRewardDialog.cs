/*
 * Lists raid rewards in reusable panels, and lets the player mark items in them for sale. `show`
 * fills the panels in order: equipment, heroes, jewels, currency, then account XP. In floaty mode,
 * currency appears as floating text while the dialog hides its own visuals and confirms itself
 * after a delay. Confirming sends a sell request for the marked items, then pushes any NPC
 * conversation queued through `SetConvoToPlayAfterScreen`. With no rewards at all, the dialog
 * confirms at once.
 */
using System;
using System.Collections.Generic;
using Messages.raid;
using DateTime = System.DateTime;
using System.Linq;
using Messages.equipment;
using Messages.item;
using Messages.reward;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Messages;
using Assets.Scripts.Game.Quest;

/// <summary>
/// Show a summary of the items awarded from winning a raid, showing selection of items to sale.
/// </summary>
public class ItemRewardDialog : Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController, IQuestConvoDialogCaller
{
	/// <summary>
	/// Set by `SetConvoToPlayAfterScreen` and cleared once the NPC dialog is pushed, so it plays at
	/// most once.
	/// </summary>
	private string postScreenQuestConvoKey;
    /// <summary>
    /// Indexed in reward order; panels beyond the reward count are hidden.
    /// </summary>
    public List<RewardItemPanel> rewardItemPanels = new List<RewardItemPanel>();
    public bool sellOnConfirm = true;
    /// <summary>
    /// Stored by `show` and passed to each panel's `setItem`.
    /// </summary>
    private bool canSell = true;
	
    /// <summary>
    /// The stagger between floaties and the per-reward part of the auto-confirm delay. For example,
    /// 3 rewards with `postDelay` 1 confirm after 3 × 0.9 + 1 = 3.7 s.
    /// </summary>
    private float FLOATY_REWARD_DELAY
    {
        get { return 0.9f; }
    }

	public override void BeginScreen()
	{
		base.BeginScreen();
		
		// Starts with every panel hidden; `show` reactivates the ones it uses.
		foreach (RewardItemPanel panel in this.rewardItemPanels)
		{
			panel.NullSafeSetActive(false);
		}
	}
	
	public override void DialogDidConfirm()
	{
		if (this.sellOnConfirm)
		{		
			// The sell request is fire-and-forget: confirmation goes ahead without waiting.
			// Success needs no action, and a failed response is only logged.
			List<RxGukey> soldIDs = GetSellIDs();
			if (soldIDs.Count > 0)
			{
				RxItem_SellItemsRequest msg = new RxItem_SellItemsRequest();
				msg.itemIDs = soldIDs;
				CommsManager.Instance.RequestServerResponse<RxItem_SellItemsResponse>(msg, (bool success, RxItem_SellItemsResponse response) =>
				{
					if (success && response.success)
					{
					}
					else if (response != null)
					{
						RxLog.Error("sell item error: " + response.failReasonStr, RxLog.ReportingMethod.LocalAndRemote);
					}
				});	
			}
		}

		base.DialogDidConfirm();
		
		// Runs after the base confirm, so the NPC dialog is pushed once this dialog's confirm
		// handling is done.
		if (!string.IsNullOrEmpty(this.postScreenQuestConvoKey))
		{
			ScreenDirector.Director.PushDialogWithKey("NPCDialog", (Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController controller) =>
			                                          {
				QuestConvoDialogController convoController = controller as QuestConvoDialogController;
				if (convoController != null)
				{
					convoController.InitWithConvoID(this.postScreenQuestConvoKey);
				}
				else
				{
					RxLog.Error("*** ItemRewardDialog: couldn't start npc dialog: " + this.postScreenQuestConvoKey, RxLog.ReportingMethod.LocalOnly);
				}

				// Reset, so it doesn't get used twice.
				this.postScreenQuestConvoKey = null;
			});
		}
	}
		
	private List<RxGukey>	GetSellIDs ()
	{
		List<RxGukey> itemIDs = new List<RxGukey> ();
		foreach (RewardItemPanel itemPanel in this.rewardItemPanels)
		{
			// Hidden leftover panels are excluded even if they are still marked for sale.
			if (itemPanel.gameObject.activeSelf  &&  itemPanel.sellItem)
			{
				itemIDs.Add (itemPanel.item.uniqueID);
			}
		}
		return itemIDs;
	}

    /// <summary>
    /// Notice what categories of items can be sold in case the player
    /// wants to sell off all items regardless of their status in the list
    /// when they get another raid.
    /// </summary>
    public RxWorldMap_RaidItemSellInfoRecord GetSellInfo()
    {
        RxWorldMap_RaidItemSellInfoRecord rewardSellInfo = new RxWorldMap_RaidItemSellInfoRecord();
        // Each category flag turns on if any panel marks that type for sale.
        foreach (RewardItemPanel itemPanel in this.rewardItemPanels)
        {
            if (itemPanel.GetSell(RxItem_InventoryType.Equipment))
            {
                rewardSellInfo.sellEquipment = true;
            }
            if (itemPanel.GetSell(RxItem_InventoryType.Jewel))
            {
                rewardSellInfo.sellJewel = true;
            }
        }
        return rewardSellInfo;
    }

    public void show(RxReward_RewardDefinition rewards,
            bool showSoftCurrency=false,
            bool canSell=true,
            bool forceFloatyStyle=false,
            float postDelay = 1.0f)
    {
        this.canSell = canSell;
        // Counts every reward, and serves as both the panel index and the floaty delay multiplier.
        int rewardsUsed = 0;
        bool addToExistingWindowRew = false;

        foreach (Messages.equipment.RxItem_EquipmentItem equipment in rewards.equipmentRewards)
        {
            // Set per item, so with only currency or XP rewards it stays false and those rewards
            // float even when `forceFloatyStyle` is false.
            addToExistingWindowRew = !forceFloatyStyle;
            addReward(InventoryItem.factory(equipment), rewardsUsed++, addToExistingWindowRew);
        }
                                                                      
        foreach (Messages.hero.RxItem_HeroItem hero in rewards.heroRewards)
        {
            addToExistingWindowRew = !forceFloatyStyle;
            addReward(InventoryItem.factory(hero), rewardsUsed++, addToExistingWindowRew);
        }
                                                                      
        foreach (Messages.equipment.RxItem_JewelItem jewel in rewards.jewelRewards)
        {
            addToExistingWindowRew = !forceFloatyStyle;
            addReward(InventoryItem.factory(jewel), rewardsUsed++, addToExistingWindowRew);
        }

        if (rewards.currencyAwarded != null && rewards.currencyAwarded.Count > 0)
        {
            // Entries with zero or negative amounts are skipped below.
            AccountCurrencyData creditedCurrency = AccountCurrencyData.fromRxNetSerializable(rewards.currencyAwarded);
            foreach (var entry in creditedCurrency.currencyPairs)
            {
                if (entry.Value > 0)
                {
                    showSoftCurrency = true;
                    if (showSoftCurrency || entry.Key != "soft_currency")
                    {
                        var currencyItemReward = new CurrencyItem(entry.Key, (int)entry.Value);
                        addReward(currencyItemReward, rewardsUsed++, addToExistingWindowRew);
                    }
                }
            }
            
            // Add account XP as a special case since there is no currency definition for it and the server does not include it in the currency pairs.
            if (rewards.accountXPReward > 0)
            {
                // This is reached only when `currencyAwarded` has entries.
                CurrencyItem currencyItemReward = new CurrencyItem("account_xp", (int)rewards.accountXPReward);
                addReward(currencyItemReward, rewardsUsed++, addToExistingWindowRew);
            }
        }

        // Hides panels left over from a larger earlier reward set.
        for (int i = rewardsUsed; i < rewardItemPanels.Count; i++)
        {
            rewardItemPanels[i].gameObject.SetActive(false);
        }

        // With nothing to show, the confirm runs right away, with no delay.
        if (rewardsUsed == 0)
        {
			// Make OnConfirm() happen via DialogDidConfirm() the same, whether via floaties or rewards dialog
            this.DialogDidConfirm();
            return;
        }
	
	    // Floaty mode hides the dialog's own background and children, so only the floating text is
	    // seen.
	    if (!addToExistingWindowRew) {
	        UnityEngine.UI.Image bg = GetComponent<UnityEngine.UI.Image>();
	        if(bg.NonNull())
	               bg.NullSafeSetActive(false);
	
	        foreach (UnityEngine.Transform child in gameObject.transform)
	            child.gameObject.NullSafeSetActive(false);
	
            if (postDelay >= 0.0f)
            {
                // `Invoke` looks the method up by its name string, so renaming `DialogDidConfirm`
                // silently stops the auto-confirm.
                this.Invoke("DialogDidConfirm", rewardsUsed * FLOATY_REWARD_DELAY + postDelay);
            }
            else
            {
                // A negative `postDelay` skips the wait and confirms immediately.
                this.DialogDidConfirm();
            }
	    }
    }

    private void addReward(InventoryItem item, int rewardPanelsUsed, bool useRewardPanel=true)
    {
        if (useRewardPanel)
        {
            // Rewards beyond the panel count are counted but not displayed.
            if (rewardPanelsUsed < rewardItemPanels.Count)
            {
                RewardItemPanel panel = rewardItemPanels[rewardPanelsUsed];
                panel.NullSafeSetActive(true);
                panel.setItem(item, this.canSell);
            }
        }
        else                      // float the awards
        {
            // Only currency items can float, each delayed by its index × 0.9 s on a container
            // added to the parent if missing; other items are just logged.
            if(item is CurrencyItem) {
                FloatyTextContainer floatyContainer = transform.parent.gameObject.AddMissingComponent<FloatyTextContainer>();
                
                var currencyItem = item as CurrencyItem;
                
                FloatyTextManagerReward.instance.factoryCurrency(currencyItem, this.FLOATY_REWARD_DELAY* rewardPanelsUsed, floatyContainer);
            }
            else 
		        RxLog.Error("Attempting to add FloatyReward that is not recognized", RxLog.ReportingMethod.LocalOnly);
        }
    }

	#region IQuestConvoDialogCaller implementation
	/// <summary>
	/// Stores the conversation key for `DialogDidConfirm` to open after the dialog confirms.
	/// </summary>
	public void SetConvoToPlayAfterScreen (string key)
	{
		this.postScreenQuestConvoKey = key;
	}
	#endregion
}
