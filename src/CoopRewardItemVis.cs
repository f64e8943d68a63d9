/*
 * Fills a reward slot from an ability definition: it loads the ability data by key, shows the
 * localized name, icon and description, and hides the star and quantity widgets. Tapping the
 * reward opens the co-op reward info dialog with the values stored by the last SetRewardByKey
 * call. Two inspector flags control whether the description line is shown and whether the
 * max-crown text is added to it.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;

public class CoopRewardItemVis : RewardItemVis
{
	[SerializeField]
	private bool subTextEnabled = true;

	[SerializeField]
	private bool showAsMax = true;

	/// <summary>
	/// Returns false, leaving the displayed widgets unchanged, when the key has no ability data or
	/// the ability has no upgrades.
	/// </summary>
	public override bool SetRewardByKey(string itemKey, int starLevel, int quantity = -1, string subText = null)
	{
		AbilityXML abilityXML = null;
		string xmlKey = itemKey;
		abilityXML = GameDataManager.LoadXML<AbilityXML>(xmlKey);
		if (abilityXML.IsNull())
		{
			return false;
		}
		_rewardLocalizedItemName = GameDataManager.getLocalizedString(abilityXML.Name);
		// The last upgrade supplies the value that is inserted into a dynamic description.
		AbilityUpgrade abilityUpgrade = abilityXML.Upgrades.SafeGetLastValue();
		if (abilityUpgrade.IsNull())
		{
			return false;
		}
		if (abilityXML.DynamicDescription.NonNull())
		{
			_rewardSetBonus = GameDataManager.getLocalizedString(abilityXML.DynamicDescription, abilityUpgrade.dynamicAttribute);
		}
		else
		{
			_rewardSetBonus = GameDataManager.getLocalizedString(abilityXML.Description);
		}
		if (tooltipTapTarget != null)
		{
			tooltipTapTarget.setName(_rewardLocalizedItemName);
		}
		rewardFragmentIcon.NullSafeSetActive(ItemManager.IsCurrencyFragmentItem(itemKey));
		_starLevel = starLevel;
		_itemKey = itemKey;
		_subText = subText;
		_quantity = quantity;
		if (rewardIcon.NonNull())
		{
			rewardIcon.SafeSetSpriteAsync("ui-equipment", abilityXML.Icon);
		}
		rewardName.NullSafeSetText(_rewardLocalizedItemName);
		if (rewardSubText.NonNull() && subTextEnabled)
		{
			// A caller's sub-text replaces the ability description, and with showAsMax the
			// localized max-crown text follows it after a space.
			if (subText.NonNull())
			{
				_rewardSetBonus = subText;
			}
			if (_rewardSetBonus.NonNull())
			{
				string stringLocalizedString = GameDataManager.getLocalizedString("coop_dungeon_temple_max_crown");
				if (showAsMax)
				{
					_rewardSetBonus = _rewardSetBonus + " " + stringLocalizedString;
				}
				rewardSubText.text = _rewardSetBonus;
			}
			// The sub-text line is hidden when the resulting text is null or empty.
			rewardSubText.NullSafeSetActive(!_rewardSetBonus.IsNullOrEmpty());
		}
		starsWidget2.NullSafeSetActive(false);
		starsWidget3.NullSafeSetActive(false);
		rewardQuantity.NullSafeSetActive(false);
		return true;
	}

	public override void OnClickReward()
	{
		ScreenDirector.Director.PushDialogWithKey("CoopRewardInfo", delegate(ScreenDialogController sdc)
		{
			RewardInfoPopUpDialogController rewardInfoPopUpDialogController = (RewardInfoPopUpDialogController)sdc;
			rewardInfoPopUpDialogController.SetInfo(_itemKey, _starLevel, _quantity, _subText);
		});
	}
}
