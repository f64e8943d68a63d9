/*
 * Fills the VIP level-up dialog from a server message. It broadcasts the new level as an event,
 * sets the optional title, level and airship texts, and shows or hides the airship reward. It then
 * adds one panel per awarded currency, equipment, jewel and hero under the rewards group. Each
 * text field and the airship object are null-checked, but the reward prefab and group are used
 * directly by AddReward.
 */
using Assets.Scripts.Game.Combat;
using Messages.account;
using UnityEngine;

public class VIPLevelUpDialogController : Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController
{
    public TMPro.TextMeshProUGUI TitleTextTMP;
    public TMPro.TextMeshProUGUI NewLevelTextTMP;
    public GameObject rewardItemsGroup;
    public RewardItemPanel rewardPrefab;
    public GameObject airshipReward;
    public TMPro.TextMeshProUGUI NewAirshipsTextTMP;

    public void Init(RxAccount_AccountVIPLevelUpMessage levelUpMessage)
    {
        // The event is fired before any UI work, so listeners learn of the new level even if the
        // dialog's fields are unassigned.
        EventManager.fire(new AccountVIPLevelUpMessage(levelUpMessage.newVIPLevel));

        if(TitleTextTMP != null)
        {
            TitleTextTMP.text = GameDataManager.getLocalizedString("account_level_up");
        }

        // NEW_LEVEL
        if(NewLevelTextTMP != null)
        {
            NewLevelTextTMP.text = GameDataManager.getLocalizedString("account_vip_level_up_new_level", levelUpMessage.newVIPLevel);
        }

        // The airship object is switched on or off on both paths, so a reused dialog does not keep
        // an earlier state; its text is set only when airships were added.
        if (levelUpMessage.addedAirships > 0)
        {
            // NEW_AIRSHIP
            if (NewAirshipsTextTMP != null)
            {
                NewAirshipsTextTMP.text = GameDataManager.getLocalizedString("account_level_up_new_airship");
            }

            if(airshipReward != null)
            {
                airshipReward.SetActive(true);
            }
        }
        else if (airshipReward != null)
        {
            airshipReward.SetActive(false);
        }

        ShowRewards(levelUpMessage.rewards);
    }

    private void ShowRewards(Messages.reward.RxReward_RewardDefinition rewards)
    {
        if (rewards.currencyAwarded != null)
        {
            if (rewards.currencyAwarded.Count > 0)
            {
                // Currency is converted to key/amount pairs; only amounts above zero become items,
                // and each long amount is narrowed to int for CurrencyItem.
                AccountCurrencyData currencyAwarded = AccountCurrencyData.fromRxNetSerializable(rewards.currencyAwarded);
                foreach (System.Collections.Generic.KeyValuePair<string, long> entry in currencyAwarded.currencyPairs)
                {
                    if (entry.Value > 0)
                    {
                        CurrencyItem cItem = new CurrencyItem(entry.Key, (int)entry.Value);
                        AddReward(cItem);
                    }
                }
            }
        }

        foreach (Messages.equipment.RxItem_EquipmentItem equipmentItem in rewards.equipmentRewards)
        {
            AddReward(InventoryItem.factory(equipmentItem));
        }
        foreach (Messages.equipment.RxItem_JewelItem jewelItem in rewards.jewelRewards)
        {
            AddReward(InventoryItem.factory(jewelItem));
        }
        foreach (Messages.hero.RxItem_HeroItem heroItem in rewards.heroRewards)
        {

            AddReward(InventoryItem.factory(heroItem));
        }
    }

    private void AddReward(InventoryItem item)
    {
        GameObject rewardItemObject = GameObject.Instantiate(rewardPrefab.gameObject);
        // The local scale is read before reparenting because SetParent keeps the world transform
        // by default, which can change the local scale; it is restored afterwards.
        Vector3 scale = rewardItemObject.transform.localScale;
        RewardItemPanel rewardItemPanel = rewardItemObject.GetComponent<RewardItemPanel>();
        rewardItemPanel.setItem(item);
        rewardItemObject.transform.SetParent(rewardItemsGroup.transform);
        rewardItemObject.transform.localScale = scale;
    }
}
