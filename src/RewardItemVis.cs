/*
 * Shows one reward, either an item key with star level and quantity or a store offer. Each UI
 * reference is optional, and a missing one is skipped. SetRewardByKey resolves names, assets and
 * set bonus through ItemManager and caches them along with the raw arguments. OnClickReward later
 * opens the RewardInfo dialog and replays either the cached offer or the cached item values into
 * it.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Messages.store;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardItemVis : MonoBehaviour
{
	public Image rewardIcon;
	public TextMeshProUGUI rewardName;
	public TextMeshProUGUI rewardNameWithQuantity;
	public TextMeshProUGUI rewardQuantity;
	public TextMeshProUGUI rewardSubText;
	public StarRankWidget2 starsWidget2;
	public StarRankWidget3 starsWidget3;
	public Image rewardFragmentIcon;
	public GenericTooltipTapTarget tooltipTapTarget;
	protected string       _rewardItemBundleName;
	protected string       _rewardItemAssetName;
	protected string       _rewardLocalizedItemName;
	protected string       _rewardSetBonus;
	protected int          _starLevel;
    protected int          _quantity;
    protected string       _itemKey;
    protected string       _subText;

    /// <summary>
    /// Once set by SetRewardAsOfferID, this takes priority in OnClickReward. SetRewardByKey does
    /// not clear it.
    /// </summary>
    private RxStore_OfferItem _offer;

	public bool usePrettyStringForQuantity;

	public void SetRewardAsOfferID(RxStore_OfferItem offer)
    {
		_offer = offer;
		if(rewardIcon.NonNull())
		{
			rewardIcon.SafeSetSpriteAsync(StoreManager.GetBundleNameForStoreOffer(offer), StoreManager.GetImageNameForStoreOfferImageString(offer.displayImage));
		}	

		if(starsWidget2.NonNull())
		{

			// Only starsWidget2 is set to zero stars here; starsWidget3 keeps its previous state.
			starsWidget2.SetStars(0, 1, StarRankWidgetColor.Normal);
		}
		rewardFragmentIcon.NullSafeSetActive(false);
	}

	public virtual bool SetRewardByKey(string itemKey, int starLevel, int quantity = -1, string subText = null)
    {
        _rewardItemBundleName = ItemManager.GetItemAssetBundleName(itemKey);
		_rewardItemAssetName = ItemManager.GetItemAssetName(itemKey, starLevel);
		_rewardLocalizedItemName = ItemManager.GetItemLocalizedName(itemKey, starLevel, quantity);
		_rewardSetBonus = ItemManager.GetSetBonus(itemKey, starLevel);

		rewardFragmentIcon.NullSafeSetActive(ItemManager.IsCurrencyFragmentItem(itemKey));

        if(tooltipTapTarget != null) {
            tooltipTapTarget.setName(_rewardLocalizedItemName);
        }

        // The raw arguments are cached before starLevel is resolved below, so _starLevel can still
        // hold -1.
        _itemKey = itemKey;
        _starLevel = starLevel;
        _quantity = quantity;
        _subText = subText;

        if (rewardIcon.NonNull())
		{
			rewardIcon.SafeSetSpriteAsync(_rewardItemBundleName, _rewardItemAssetName);
		}		
		if(rewardNameWithQuantity.NonNull())
		{
			// The localized format receives both the item name and the quantity.
			rewardNameWithQuantity.text = GameDataManager.getLocalizedString("rewardVis_item_with_quantity", _rewardLocalizedItemName, quantity);
		}
		if(rewardQuantity.NonNull())
		{
			if(usePrettyStringForQuantity)
			{
				rewardQuantity.text = CurrencyTextControl.GetPrettyStringForNumber(quantity);
			}
			else
			{
				rewardQuantity.text = GameDataManager.getLocalizedString("rewardVis_item_quantity", quantity);
			}		
		}
		if(rewardName.NonNull())
		{
			rewardName.text = _rewardLocalizedItemName;
		}
		if(rewardSubText.NonNull())
		{
			// A non-null subText replaces the set bonus. If both are null, the old text stays but
			// the field is hidden. An empty string is written and then hidden.
			if(subText.NonNull())
			{
				_rewardSetBonus = subText;
			}
			if(_rewardSetBonus.NonNull())
			{
				rewardSubText.text = _rewardSetBonus;
			}
			rewardSubText.NullSafeSetActive(!_rewardSetBonus.IsNullOrEmpty());
		}
		if(starsWidget2 != null)
		{
			// A starLevel of -1 means the level is looked up from the item. The parameter itself
			// is overwritten, so starsWidget3 below reuses the looked-up value instead of looking
			// it up again.
			if(starLevel == -1)
			{
				starLevel = ItemManager.GetItemStarLevel(itemKey);
			}
			starsWidget2.SetStars(starLevel, 1, StarRankWidgetColor.Normal);
		}
		if (starsWidget3 != null)
        {
            if(starLevel == -1)
			{
				starLevel = ItemManager.GetItemStarLevel(itemKey);
			}
			starsWidget3.SetStars(starLevel, 1, StarRankWidgetColor.Normal);
		}
        // Reports success as whether ItemManager resolved an asset name for the key and star
        // level.
        return _rewardItemAssetName != null;
	}

	public virtual void HideStarWidgets()
	{
		if(starsWidget2 != null)
		{
			starsWidget2.SetStars(0, 1, StarRankWidgetColor.Normal);
		}
		if (starsWidget3 != null)
		{
			starsWidget3.SetStars(0, 1, StarRankWidgetColor.Normal);
		}
	}

	public virtual void HideFragmentIcon()
	{
		rewardFragmentIcon.NullSafeSetActive(false);
	}

    public virtual void OnClickReward()
    {
		ScreenDirector.Director.PushDialogWithKey("RewardInfo", delegate (ScreenDialogController sdc)
		{
			// The RewardInfo key must produce a RewardInfoPopUpDialogController, or this cast
			// throws InvalidCastException.
			RewardInfoPopUpDialogController rewardInfoDialog = (RewardInfoPopUpDialogController)sdc;
			if(_offer != null)
            {
				rewardInfoDialog.SetInfo(_offer);
            }
            else
            {
				// These are the raw values from the last SetRewardByKey, so a star level of -1 is
				// passed on unchanged.
				rewardInfoDialog.SetInfo(_itemKey,_starLevel,_quantity, _subText);
			}
			
		});
	}
}
