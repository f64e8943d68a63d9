/*
 * Fills one row of the refer-a-friend rewards list from a reward data row and the server's status
 * for that reward, and handles the row's claim and info taps. SetData must run first. It stores
 * the reward ID and parent panel, then SetupReward fills rewardItems, rewardQuantity and offer,
 * which OnRewardClick later reads to choose between the offer and item forms of the info dialog. A
 * claim sends rewardID to the referral manager. When the reply arrives, a reward dialog is pushed
 * if any rewards came back, and the parent panel gets the returned statuses to rebuild its cells.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.friends;
using Messages.reward;
using Messages.store;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FriendReferralRewardCell : ScrollViewContentCell
{
	public TextMeshProUGUI rewardTitle;
	public TextMeshProUGUI rewardDesc;
	public TextMeshProUGUI completedClaimedLabel;

	public RewardItemVis rewardItemVis;
	public Button claimButton;
	public TextMeshProUGUI objectiveCountText;
	public Slider progressSlider;
	public GameObject checkMark;
	public GameObject allClaimed;

	/// <summary>
	/// Sum of the quantities of every entry in rewardItems whose key matches the first entry's key,
	/// set in SetupReward and reused by the info dialog.
	/// </summary>
	private int rewardQuantity = 0;

	private ReferAFriendRewardsPanel parentPanel;
	private string rewardID;

	/// <summary>
	/// Assigned only when the first reward key matches a store offer, and checked by OnRewardClick
	/// to pick the offer form of the info dialog.
	/// </summary>
	private RxStore_OfferItem offer;
	private List<RewardItem> rewardItems = new List<RewardItem>();

	public void SetData(ReferAFriendRewardsPanel parent, CSVDataRow data, RxFriendsReferral_RewardStatus status)
	{
		rewardID = data.GetStringWithDefault("rewardID");
		parentPanel = parent;

		SetupReward(data);
		SetupClaimStatus(data, status);
	}

	private void SetupReward(CSVDataRow data)
	{
		// The indexing of rewardItems[0] below needs the parsed list to hold at least one entry.
		rewardItems = GameDataManager.getRewardItemPairsFromString(data.GetStringWithDefault("rewardItems"));
		rewardQuantity = rewardItems[0].quantity;
		// Example: entries A×2, B×5, A×3 start the sum at 2, skip B and add 3, giving 5 for A;
		// only the first key is ever displayed.
		for (int i=1; i<rewardItems.Count; i++)
		{
			if (rewardItems[i].rewardItemKey.Equals(rewardItems[0].rewardItemKey) == true)
			{
				rewardQuantity += rewardItems[i].quantity;
			}
		}
		
		// A first key that names a store offer is shown as that offer; otherwise it is treated as
		// an item key with a star level.
		if (ClientAccountData.LocalPlayer.storeManager.HasStoreOfferForOfferID(rewardItems[0].rewardItemKey) == true)
		{
			offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(rewardItems[0].rewardItemKey);

			rewardItemVis.SetRewardAsOfferID(offer);


			// The description format receives, in order, the summed quantity, the localized offer
			// name, the friend count and the task objective.
			rewardDesc.text = GameDataManager.getLocalizedString(data.GetStringWithDefault("descriptionID"), rewardQuantity, GameDataManager.getLocalizedString(offer.displayID), data.GetIntWithDefault("friendCount", 0), data.GetIntWithDefault("taskObjective", 0));
		}
		else 
		{
			int starLevel = ItemManager.GetItemStarLevel(rewardItems[0].rewardItemKey);

			rewardItemVis.SetRewardByKey(rewardItems[0].rewardItemKey, starLevel, rewardQuantity);

			rewardDesc.text = GameDataManager.getLocalizedString(data.GetStringWithDefault("descriptionID"), rewardQuantity, ItemManager.GetItemLocalizedName(rewardItems[0].rewardItemKey, starLevel, rewardQuantity), data.GetIntWithDefault("friendCount", 0), data.GetIntWithDefault("taskObjective", 0));
		}

		

		rewardTitle.text = GameDataManager.getLocalizedString(data.GetStringWithDefault("titleID"), data.GetIntWithDefault("friendCount", 0), data.GetIntWithDefault("taskObjective", 0));
	}

	private void SetupClaimStatus(CSVDataRow data, RxFriendsReferral_RewardStatus status)
	{
		
		int friendCount = data.GetIntWithDefault("friendCount", 0);
		bool repeatable = data.GetBoolWithDefault("repeatable", false);
		int maxRepeatable = data.GetIntWithDefault("maxRepeatable", 0);

		bool bIsClaimable;
		bool bIsClaimed;
		// The manager decides both flags from the row and the status; status is null when the
		// server listed fewer statuses than there are data rows.
		ClientAccountData.LocalPlayer.referAFriendManager.SetRewardClaimStatus(data, status, out bIsClaimable, out bIsClaimed);

        // The claim button shows only while claimable and not yet claimed, and the check mark and
        // all-claimed marker both follow the claimed flag.
        claimButton.NullSafeSetActive( bIsClaimable && !bIsClaimed );
        checkMark.NullSafeSetActive( bIsClaimed );
		allClaimed.NullSafeSetActive( bIsClaimed );
		
		if (bIsClaimed == true)
		{
			// The null-conditional fallbacks show 0 for both counts when no status exists.
			completedClaimedLabel.text = GameDataManager.getLocalizedString("refer_a_friend_rewards_completed_claimed_counts_reached_max", status?.completeCount ?? 0, status?.claimedCount ?? 0, maxRepeatable);			
		}
		else
		{
			completedClaimedLabel.text = GameDataManager.getLocalizedString("refer_a_friend_rewards_completed_claimed_counts", status?.completeCount ?? 0, status?.claimedCount ?? 0);
		}
		objectiveCountText.text = GameDataManager.getLocalizedString("questui_objectiveCount", status?.completeCount ?? 0 , friendCount);
		// Progress is completeCount divided by friendCount, so 2 of 5 gives 0.4, and a missing
		// status leaves the bar empty.
		progressSlider.normalizedValue = (status != null ? status.completeCount / (float)friendCount : 0.0f);

		
		// Repeatable rewards show the completed and claimed counts instead of a bar;
		// non-repeatable ones show the count and bar until claimed.
		completedClaimedLabel.NullSafeSetActive( repeatable );
		objectiveCountText.NullSafeSetActive( (!repeatable && !bIsClaimed));
		progressSlider.NullSafeSetActive( (!repeatable && !bIsClaimed));
	}

	public void OnClaimButtonClicked()
	{
		ClientAccountData.LocalPlayer.referAFriendManager.RequestClaimRewards(rewardID, (bool success, List<RxFriendsReferral_RewardStatus> rewardStatus, RxReward_RewardDefinition rewards)=>
		{
			// Show reward dialog
			if (rewards != null)
			{
				// The dialog appears only if at least one of these five lists has entries;
				// otherwise the reply goes straight to the view update.
				int numRewards = rewards.equipmentRewards.Count + rewards.jewelRewards.Count + rewards.heroRewards.Count + rewards.currencyAwarded.Count + rewards.updatedHeroes.Count;
				if (numRewards > 0)
				{
					ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog", (sdc) => {
						var idc = sdc as ItemRewardDialog;
						if(idc != null)
						{
							idc.show(rewards);
						}
					});
				}
			}

			// Update View.
			parentPanel.UpdateView( rewardStatus );
		});

		
	}

	public void OnRewardClick()
	{
		ScreenDirector.Director.PushDialogWithKey("ReferAFriendRewardInfo", (sdc) => {
			// A direct cast, so the dialog behind this key must be a
			// ReferralRewardInfoDialogController or the cast throws.
			var rewardDC = (ReferralRewardInfoDialogController)sdc;
			if (offer != null)
			{
				rewardDC.SetInfo(offer);
			}
			else 
			{
				var starLevel = ItemManager.GetItemStarLevel(rewardItems[0].rewardItemKey);
				rewardDC.SetInfo(rewardItems[0].rewardItemKey, starLevel, rewardQuantity);
			}
			
		});
	}
}
