/*
 * Runs the rift exploration dialog through three server region states. In the unexplored state the
 * player can start, speed up or cancel an exploration; in the explored state they can claim
 * rewards; once rewards are claimed, hero XP gains and reward cells are shown and items can be
 * sold. SetController binds a RiftRegionController, resets the per-region flags and destroys old
 * reward cells. Update then polls the region every frame and toggles panels and buttons for the
 * current state. Claiming passes ClaimRewardsCallback to the controller, which stores the rewards
 * and sets _rewardsReady so that a later Update builds the reward view once.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Matrix;
using Messages.region;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class RiftExploreDialogController : MonoBehaviour, IScreenControllerExportItem
{
    //
    // Fields
    //
    public GameObject riftInfoPanel;

    public TextMeshProUGUI title;

    public Image riftImage;

    public TextMeshProUGUI riftName;

    public TextMeshProUGUI exploreTime;

    public Button exploreButton;

    public TextMeshProUGUI exploreText;

    public Button speedUpButton;

    public TextMeshProUGUI speedUpPriceText;

    public Button stopExploreButton;

    public TextMeshProUGUI stopExploreText;

    public GameObject herosPanel;

    public Button claimRewardsButton;

    public TextMeshProUGUI claimRewardsText;

    public ScrollRect scrollView;

    public ExploreScrollViewContentCell cellPrefab;

    public GameObject cellContainer;

    public Button sellRewardsButton;

    public TextMeshProUGUI sellRewardsText;

    public Button markSellAllButton;

    public TextMeshProUGUI markSellAllText;

    private RiftRegionController _controller;

    public List<RewardWindowCharacterPanel> heroContainers = new List<RewardWindowCharacterPanel>();

    /// <summary>
    /// Hero XP recorded when participants were first shown during exploration, keyed by hero ID;
    /// read by CharacterEntryXP to detect level changes after the claim.
    /// </summary>
    private Dictionary<RxGukey,int> _entryXPs = new Dictionary<RxGukey, int>();

    /// <summary>
    /// Keeps the participant panels from being rebuilt every frame; it also controls when the claim
    /// button appears.
    /// </summary>
    private bool _hasSetHeros;

    /// <summary>
    /// Set once the reward cells and post-claim hero panels have been built, so Update builds them
    /// only once.
    /// </summary>
    private bool _hasSetRewards;

    /// <summary>
    /// Set by ClaimRewardsCallback once reward data exists; Update will not build the reward view
    /// before this.
    /// </summary>
    private bool _rewardsReady;

    /// <summary>
    /// The first entry is the claim's initial reward, followed by any per-node rewards; CreateCells
    /// makes one cell per entry.
    /// </summary>
    private List<Messages.reward.RxReward_RewardDefinition> _nodeRewards;

    private long _heroXPReward;

    private List<Messages.hero.RxItem_HeroItem> _updatedHeroes;

    private List<ExploreScrollViewContentCell> _cells;

    private static CommsManagerNetMessageResponse<RxWorldMap_PurchaseSpeedUpExploreResponse> cek;

    //
    // Methods
    //
    private void Awake()
    {
        this.title.text = GameDataManager.getLocalizedString("missionlaunch_title_explore");
        this.exploreText.text = GameDataManager.getLocalizedString("worldmap_region_explore");
        this.stopExploreText.text = GameDataManager.getLocalizedString("worldmap_cancel_confirm");
        this.claimRewardsText.text = GameDataManager.getLocalizedString("worldmap_region_explore_claim_rewards");
        this.sellRewardsText.text = GameDataManager.getLocalizedString("worldmap_raid_complete_no_rewards");
        this.markSellAllText.text = GameDataManager.getLocalizedString("sell_all");
    }

    public void SetController(RiftRegionController controller)
    {
        this._controller = controller;
        // With no region, the flags and cells are left alone and the Update call below returns
        // without changing anything.
        if (controller.Region != null)
        {
            this.riftName.text = GameDataManager.getLocalizedString(controller.Region.RegionTitleID());
            this.riftImage.SafeSetSpriteAsync("ui-worldmap", controller.Region.RegionImage(), null);
            // These resets make the next region rebuild its heroes and rewards from scratch; old
            // cells are destroyed rather than reused.
            this._hasSetHeros = false;
            this._rewardsReady = false;
            this._hasSetRewards = false;
            this._updatedHeroes = null;
            this._nodeRewards = null;
            if (this._cells != null)
            {
                foreach (ExploreScrollViewContentCell cell in this._cells)
                {
                    GameObject.Destroy(cell.gameObject);
                }
                this._cells.Clear();
            }
            else
            {
                this._cells = new List<ExploreScrollViewContentCell>();
            }
            this.scrollView.vertical = true;
            this.scrollView.normalizedPosition = Vector2.zero;
            this.markSellAllButton.interactable = true;
        }
        // Calling Update here applies the layout for the region's current state at once, instead
        // of waiting for the next frame.
        this.Update();
    }

    public void OnExploreButton()
    {
        // Needs room for one more inventory item before anything else, as the node launch flow
        // does.
        if (!RiftNodeController.CheckAndBuyInventoryCapacity(1, null))
        {
            return;
        }
        RiftRegion region = this._controller.Region;
        // An exploration can only start on an unexplored region with no task running; cancel and
        // claim below use the matching state checks.
        if (region != null && region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && region.explorationTask == null)
        {
            this._controller.OnExplore();
        }
    }

    public void OnStopExploreButton()
    {
        RiftRegion region = this._controller.Region;
        if (region != null && region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && region.explorationTask != null)
        {
            this._controller.OnCancelExplore();
        }        
    }

    public void OnSpeedUpButton()
    {
        // Above the free threshold the speed-up costs hard currency and asks for confirmation
        // first; at or below it the request is sent straight away. For example, with a 300-second
        // threshold, 1200 seconds left shows the dialog and 200 seconds left does not. The button
        // is only shown while a task exists, so Region and explorationTask are assumed set.
        if (this._controller.Region.explorationTask.SecondsRemainingOnTask() > this._controller.Region.ExplorationSpeedUpThresholdSeconds())
        {
            string dialogTitle = GameDataManager.getLocalizedString("worldmap_confirm_purchase_speedup_title");
            string currencyTitleKey = GameDataManager.currencyData["hard_currency"].GetStringWithDefault("titlePlural");
            string currencyTitle = GameDataManager.getLocalizedString(currencyTitleKey);
            string message = GameDataManager.getLocalizedString("worldmap_confirm_purchase_speedup_message", this._controller.Region.ExplorationSpeedUpHardCurrencyCost(), currencyTitle);
            BasicDialogPresenter.PresentDefaultBasicDialog(dialogTitle, message, delegate (BasicDialogController confirmationDialog)
            {
                confirmationDialog.onDialogConfirmed.AddListener(delegate (ScreenDialogController a)
                {
                    this.SpeedUpRegion();
                });
            }, true, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
        }
        else
        {
            this.SpeedUpRegion();
        }
    }

    private void SpeedUpRegion()
    {
        RxWorldMap_PurchaseSpeedUpExploreRequest rxWorldMap_PurchaseSpeedUpExploreRequest = new RxWorldMap_PurchaseSpeedUpExploreRequest();
        rxWorldMap_PurchaseSpeedUpExploreRequest.regionID = this._controller.Region.regionID;
        // Only failures are handled here; on success nothing changes in this method, and the
        // dialog shows whatever state Update next reads from the region.
        CommsManager.Instance.RequestServerResponse<RxWorldMap_PurchaseSpeedUpExploreResponse>(rxWorldMap_PurchaseSpeedUpExploreRequest, new CommsManagerNetMessageResponse<RxWorldMap_PurchaseSpeedUpExploreResponse>(delegate (bool success, RxWorldMap_PurchaseSpeedUpExploreResponse response)
        {
            if (success)
            {
                if (!response.success)
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_speedup_error"), GameDataManager.getLocalizedString(response.failReasonStr), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                }
            }
            else
            {
                BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("worldmap_speedup_error"), true);
            }
        }), true, 10f);
    }
    public void OnClaimRewardsButton()
    {
        RiftRegion region = this._controller.Region;
        // Claiming needs the explored state with the exploration task still attached; the results
        // arrive later in ClaimRewardsCallback.
        if (region != null && region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExplored && region.explorationTask != null)
        {
            this._controller.OnClaimExploreRewards(this.ClaimRewardsCallback);
        }
    }

    public void OnSellItems()
    {
        // Collects the IDs of every visible reward item marked for sale. If none are marked, the
        // dialog simply closes; otherwise it closes only after the server confirms the sale.
        List<RxGukey> list = new List<RxGukey>();
        foreach (ExploreScrollViewContentCell cell in this._cells)
        {
            foreach (RewardItemPanel rewardItemPanel in cell.rewardItemPanels)
            {
                if (rewardItemPanel.gameObject.activeSelf && rewardItemPanel.sellItem)
                {
                    list.Add(rewardItemPanel.item.uniqueID);
                }
            }
        }
        if (list.Count > 0)
        {
            Messages.item.RxItem_SellItemsRequest rxItem_SellItemsRequest = new Messages.item.RxItem_SellItemsRequest()
            {
                itemIDs = list
            };
            CommsManager.Instance.RequestServerResponse<Messages.item.RxItem_SellItemsResponse>(rxItem_SellItemsRequest, new CommsManagerNetMessageResponse<Messages.item.RxItem_SellItemsResponse>(delegate (bool success, Messages.item.RxItem_SellItemsResponse response)
            {
                if (success)
                {
                    if (response.success)
                    {
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog("worldmap_error", response.failReasonStr, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                        RxLog.Error("sell item error: " + response.failReasonStr, RxLog.ReportingMethod.LocalAndRemote, true, null);
                    }
                }
                else
                {
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_serverfailedrespond"), true);
                }
            }), true, 10f);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void OnSetSellAllItems()
    {
        foreach (ExploreScrollViewContentCell cell in this._cells)
        {
            foreach (RewardItemPanel rewardItemPanel in cell.rewardItemPanels)
            {
                if (rewardItemPanel.gameObject.activeSelf)
                {
                    // Marks every visible item for sale. The button then stays disabled until
                    // SetController enables it again.
                    rewardItemPanel.SetSell(true);
                }
            }
        }
        this.markSellAllButton.interactable = false;
    }

    private void ClaimRewardsCallback(Messages.reward.RxReward_RewardDefinition initalRewards, List<Messages.reward.RxReward_RewardDefinition> nodeRewards)
    {
        // The initial reward carries the hero XP and updated heroes, and it is placed first in
        // _nodeRewards so the first cell shows it.
        this._heroXPReward = initalRewards.heroXPReward;
        this._updatedHeroes = initalRewards.updatedHeroes;
        this._nodeRewards = new List<Messages.reward.RxReward_RewardDefinition>();
        this._nodeRewards.Add(initalRewards);
        if (nodeRewards != null)
        {
            this._nodeRewards.AddRange(nodeRewards);
        }
        this._rewardsReady = true;
        // Runs straight away, while _entryXPs still holds the XP recorded before the claim.
        sendHeroLevelUpMessage();
    }

    /// <summary>
    /// Does nothing when the XP reward is zero. For each updated hero at max star, it compares the
    /// level at the recorded entry XP with the level at the hero's new XP. If the level changed and
    /// the hero is now at max level, a hero-max special event is sent to all chats.
    /// </summary>
    private void sendHeroLevelUpMessage()
    {
        if (_heroXPReward > 0L)
        {
            foreach (var hero in _updatedHeroes)
            {
                var heroUpdated = ClientAccountData.LocalPlayer.getHeroByID(hero.uniqueID, true);
                if (heroUpdated.isMaxStar())
                {
                    // A hero with no recorded entry XP is passed -1 here.
                    var level = heroUpdated.GetLevelForXp(CharacterEntryXP(hero.uniqueID));
                    var newLevel = heroUpdated.GetLevelForXp((int) hero.xp);

                    if (level != newLevel && heroUpdated.isMaxLevel())
                    {
                        ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats( ChatSpecialEvent.FactorySpecialEventForHeroMax( heroUpdated, ClientAccountData.LocalPlayer.AccountName,
                                                                                                                                              ClientAccountData.LocalPlayer.RumplayerGukey
                                                                                                                                                           .ToString() ) );
                    }
                }
            }
        }
    }

    int CharacterEntryXP( RxGukey gky )
    {
        // Returns -1 when no entry XP was recorded for the hero.
        if ( _entryXPs.ContainsKey( gky )) return _entryXPs[gky];
        return -1;
    }


    /// <summary>
    /// Shows the participants of a running or finished exploration without XP bars. Only IDs that
    /// still resolve to a hero are listed, in their original order, and unused slots are hidden.
    /// For example, 3 valid heroes and 5 slots fill slots 0 to 2 and hide slots 3 and 4.
    /// </summary>
    private void SetUpHeros(List<RxGukey> participants)
    {
        List<Character> list = new List<Character>();
        foreach (RxGukey rxGukey in participants)
        {
            if (ClientAccountData.LocalPlayer.checkHeroIDExists(rxGukey))
            {
                Character heroByID = ClientAccountData.LocalPlayer.getHeroByID(rxGukey, true);
                if (heroByID != null)
                {
                    list.Add(heroByID);
                }
            }
        }
        for (int i = 0; i < this.heroContainers.Count; i++)
        {
            if (i < list.Count)
            {
                this.heroContainers[i].gameObject.SetActive(true);
                this.heroContainers[i].xpBarContainer.NullSafeSetActive(false);
                this.heroContainers[i].eventTextTMP.NullSafeSetActive(false);
                this.heroContainers[i].setCharacter(list[i], 0L, list[i].xp, list[i].xp);
                // Records the starting XP, truncated to int, for the level comparison in
                // sendHeroLevelUpMessage.
                _entryXPs[list[i].uniqueID] = (int)list[i].xp;
            }
            else
            {
                this.heroContainers[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows heroes after the claim with XP bars and event text visible. The starting XP is the
    /// final XP minus the reward: a final value of 1500 with a reward of 300 passes 1200 as the
    /// start and 1500 as the end. Extra heroes beyond the slot count are dropped, and leftover
    /// slots are hidden.
    /// </summary>
    private void SetUpHeros(List<Messages.hero.RxItem_HeroItem> updatedHeroes, long xpReward)
    {
        int slotIndex = 0;
        foreach (Messages.hero.RxItem_HeroItem rxItem_HeroItem in updatedHeroes)
        {
            Character heroByID = ClientAccountData.LocalPlayer.getHeroByID(rxItem_HeroItem.uniqueID, true);
            this.heroContainers[slotIndex].gameObject.SetActive(true);
            this.heroContainers[slotIndex].xpBarContainer.NullSafeSetActive(true);
            this.heroContainers[slotIndex].eventTextTMP.NullSafeSetActive(true);
            this.heroContainers[slotIndex].setCharacter(heroByID, xpReward, rxItem_HeroItem.xp - xpReward, rxItem_HeroItem.xp);
            slotIndex++;
            if (slotIndex >= this.heroContainers.Count)
            {
                break;
            }
        }
        while (slotIndex < this.heroContainers.Count)
        {
            this.heroContainers[slotIndex].gameObject.SetActive(false);
            slotIndex++;
        }
    }

    private void CreateCells()
    {
        for (int i = 0; i < this._nodeRewards.Count; i++)
        {
            ExploreScrollViewContentCell exploreScrollViewContentCell = GameObject.Instantiate<ExploreScrollViewContentCell>(this.cellPrefab);
            // SetParent keeps world scale by default, so the local scale is reset to one to undo
            // the container's scaling.
            exploreScrollViewContentCell.transform.SetParent(this.cellContainer.transform);
            exploreScrollViewContentCell.transform.localScale = Vector3.one;
            // Each new cell starts unmarked for sale before its reward is filled in.
            exploreScrollViewContentCell.ResetSellState();
            exploreScrollViewContentCell.SetRewards(this._nodeRewards[i]);
            this._cells.Add(exploreScrollViewContentCell);
        }
    }

	/// <summary>
	/// Runs every frame and is also called directly by SetController. The region state selects
	/// which panels and buttons are visible.
	/// </summary>
	private void Update()
	{
		if (this._controller != null)
		{
			RiftRegion region = this._controller.Region;
			if (region != null)
			{
				if (region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored)
				{
					this.riftInfoPanel.NullSafeSetActive(true);
					// Scrolling stays off until the claimed reward list exists.
					this.scrollView.vertical = false;
					this.claimRewardsButton.NullSafeSetActive(false);
					this.sellRewardsButton.NullSafeSetActive(false);
					this.markSellAllButton.NullSafeSetActive(false);
					if (region.explorationTask == null)
					{
						this.herosPanel.NullSafeSetActive(false);
						this.exploreButton.NullSafeSetActive(true);
						this.speedUpButton.NullSafeSetActive(false);
						this.stopExploreButton.NullSafeSetActive(false);
						this._hasSetHeros = false;
						// Shows the estimated duration for an empty hero list, since no heroes
						// have been sent yet.
						this.exploreTime.NullSafeSetText(GameDataManager.getLocalizedString("worldmap_region_explore_in", new object[]
						{TimeTools.GetPrettyStringForSeconds(region.ExplorationSecondsTotalForHeroes(new List<RxGukey>()))}));
					}
					else
					{
						this.herosPanel.NullSafeSetActive(true);
						this.exploreButton.NullSafeSetActive(false);
						this.speedUpButton.NullSafeSetActive(true);
						this.stopExploreButton.NullSafeSetActive(true);
						// Participants are read once per SetController, and their XP is recorded
						// at that moment.
						if (!this._hasSetHeros)
						{
							this.SetUpHeros(region.explorationTask.GetParticipants());
							this._hasSetHeros = true;
						}
						// At or below the threshold the speed-up is shown as free, matching the
						// check in OnSpeedUpButton.
						if (region.ExplorationSpeedUpThresholdSeconds() >= region.explorationTask.SecondsRemainingOnTask())
						{
							this.speedUpPriceText.NullSafeSetText(GameDataManager.getLocalizedString("worldmap_free_speedup_price_text"));
						}
						else
						{
							this.speedUpPriceText.NullSafeSetText(GameDataManager.getLocalizedString("worldmap_speedup_price_text", new object[]
							{region.ExplorationSpeedUpHardCurrencyCost()}));
						}
						this.exploreTime.NullSafeSetText(GameDataManager.getLocalizedString("worldmap_region_explored_in", new object[]
						{TimeTools.GetPrettyStringForSeconds(region.explorationTask.SecondsRemainingOnTask())}));
					}
				}
				else if (region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExplored)
				{
					this.riftInfoPanel.NullSafeSetActive(true);
					this.herosPanel.NullSafeSetActive(true);
					this.scrollView.vertical = false;
					this.exploreButton.NullSafeSetActive(false);
					this.speedUpButton.NullSafeSetActive(false);
					this.stopExploreButton.NullSafeSetActive(false);
					// The claim button first appears on the frame after the participants are
					// shown, because _hasSetHeros is only set further down.
					this.claimRewardsButton.NullSafeSetActive(this._hasSetHeros);
					this.sellRewardsButton.NullSafeSetActive(false);
					this.markSellAllButton.NullSafeSetActive(false);
					if (!this._hasSetHeros)
					{
						this.SetUpHeros(region.explorationTask.GetParticipants());
						this._hasSetHeros = true;
					}
					this.exploreTime.NullSafeSetText(GameDataManager.getLocalizedString("worldmap_region_explore_complete"));
				}
				else if (region.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed)
				{
					this.riftInfoPanel.NullSafeSetActive(false);
					this.herosPanel.NullSafeSetActive(true);
					this.scrollView.vertical = true;
					this.exploreButton.NullSafeSetActive(false);
					this.speedUpButton.NullSafeSetActive(false);
					this.stopExploreButton.NullSafeSetActive(false);
					this.claimRewardsButton.NullSafeSetActive(false);
					// The reward view is built only after ClaimRewardsCallback has run and the
					// scroll view is active. If the claimed state arrives before the reward data,
					// it waits for a later frame.
					if (!this._hasSetRewards && this._rewardsReady && this.scrollView.isActiveAndEnabled)
					{
						this.SetUpHeros(this._updatedHeroes, this._heroXPReward);
						this.scrollView.normalizedPosition = Vector2.zero;
						this.CreateCells();
						this._hasSetRewards = true;
					}
					// The sell buttons appear only after the reward cells have been built.
					this.sellRewardsButton.NullSafeSetActive(this._hasSetRewards && this._rewardsReady);
					this.markSellAllButton.NullSafeSetActive(this._hasSetRewards && this._rewardsReady);
				}
			}
		}
	}

    public void ItemWillBeExportedToScreenPrefab(IScreenControllerExportData exportData)
    {
    }
}
