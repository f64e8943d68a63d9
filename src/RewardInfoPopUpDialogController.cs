/*
 * Dialog showing details of a reward. It shows either a store offer's localized title, image and
 * description, or an item key with star level, quantity and subtext passed on to its
 * RewardItemVis. RewardItemVis.OnClickReward chooses which overload runs.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Messages.store;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardInfoPopUpDialogController : BasicDialogController
{
	public Image offerImage;
	public TextMeshProUGUI offerTitleText;
	public TextMeshProUGUI offerDescriptionText;
	public RewardItemVis rewardVis;

    public virtual void SetInfo(RxStore_OfferItem offer)
    {
		offerTitleText.text = GameDataManager.getLocalizedString(offer.displayID);
		// The sprite loads asynchronously from the offer's bundle, so the image may appear after
		// the text.
		offerImage.SafeSetSpriteAsync(StoreManager.GetBundleNameForStoreOffer(offer), StoreManager.GetImageNameForStoreOfferImageString(offer.displayImage));
		offerDescriptionText.text = GameDataManager.getLocalizedString(offer.displayDesc);
	}

	public virtual void SetInfo(string itemKey, int starLevel, int quantity, string subtext)
	{
		rewardVis.SetRewardByKey(itemKey, starLevel, quantity, subtext);
	}

	/// <summary>
	/// Leaves the subtext at RewardItemVis's default of null, so the item's set bonus is shown if
	/// it has one.
	/// </summary>
	public virtual void SetInfo(string itemKey, int starLevel, int quantity)
	{
		rewardVis.SetRewardByKey(itemKey, starLevel, quantity);
	}
}
