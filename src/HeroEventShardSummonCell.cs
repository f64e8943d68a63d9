/*
 * Cell showing a hero shard, the player's shard count toward a summon, and a button that jumps to
 * the summon screen. SetUp chooses the icon, reads the summon offer's price in that shard and
 * makes the button interactable only when the player holds enough. The click handler replaces the
 * root screen with the outpost, triggers its summon building, and selects the shard box item.
 */
using System;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Messages.store;


public class HeroEventShardSummonCell : MonoBehaviour
{
	[RequiredForScreen]
	public Image heroImage;
	[RequiredForScreen]
	public TextMeshProUGUI statusText;
	[RequiredForScreen]
	public Button summonButton;

	private void Start()
	{
		summonButton.onClick.AddListener(onSummonButtonClicked);
	}

	public void SetUp(HeroEventRegionsView parent, string shardKey, string optionalShardIcon = null)
	{
		// Stays empty unless the key begins with shard_; an empty value skips the price lookup
		// below and leaves the button disabled.
		string heroXmlKey = string.Empty;

		var spriteAtlasName = "atlas-avatars";
		var spriteKey = (string) null;
		// Icon choice order: the hero sprite for a known hero, else the currency's avatar icon and
		// bundle, else its plain icon. An optional shard icon overrides all of these and is taken
		// from the item atlas.
		if (GameDataManager.currencyData.ContainsKey(shardKey))
		{
			if (shardKey.StartsWith("shard_"))
			{
				// For example, shard_knight gives the hero key knight.
				heroXmlKey = shardKey.Substring("shard_".Length);
				if (GameDataManager.heroData.ContainsKey(heroXmlKey)) 
				{
					var baseHero = Character.FromHeroKey(heroXmlKey);
					spriteKey = baseHero.GetSpritePath();
				} else {
					var alternateIconKey = GameDataManager.currencyData[shardKey].GetStringWithDefault("avatarIcon");
					var alternateBundleKey = GameDataManager.currencyData[shardKey].GetStringWithDefault("avatarBundle");
					if (!alternateIconKey.IsNullOrEmpty()) 
					{
						spriteKey = alternateIconKey;
					}
					if (!alternateBundleKey.IsNullOrEmpty()) 
					{
						spriteAtlasName = alternateBundleKey;
					}
				}					
			}
			if(spriteKey.IsNullOrEmpty()){
				spriteKey = GameDataManager.currencyData[shardKey].GetStringWithDefault("icon", string.Empty);
			}
		}
		if(!optionalShardIcon.IsNullOrEmpty()){
			spriteAtlasName = "atlas-items";
			spriteKey = optionalShardIcon;
		}
		if (!spriteKey.IsNullOrEmpty())
		{
			heroImage.SafeSetSpriteAsync(spriteAtlasName, spriteKey);
		}
		
		bool canAfford = false;
		if(!heroXmlKey.IsNullOrEmpty()){
			// The offer ID is the summon_shard_ prefix plus the hero key.
			var storeKey = "summon_shard_" + heroXmlKey;
			RxStore_OfferItem summonOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(storeKey);
			var playerShardCount = ClientAccountData.LocalPlayer.currency.getCurrency(shardKey);
			// A value of -1 marks an offer with no price in this shard; that hides the status text
			// and leaves the button disabled.
			int summonPrice = -1;
			for(var i =0; i < summonOffer.price.currencyPairs.Count; i++){
				if(summonOffer.price.currencyPairs[i].currencyKey == shardKey){
					summonPrice = (int)summonOffer.price.currencyPairs[i].currencyAmount;
					break;
				}
			}
			if (summonPrice > -1){
				statusText.gameObject.SetActive(true);
				
				// For example, 30 shards held against a price of 50 gives " 30/50" and a disabled
				// button.
				var shardAmountStr = " " + playerShardCount + "/" + summonPrice;
				statusText.text = GameDataManager.getLocalizedString("shards_collected", shardAmountStr);
				if (playerShardCount >= summonPrice)
				{
					canAfford = true;
				}	
			}else{
				statusText.gameObject.SetActive(false);
			}
		}
		if (canAfford){
			summonButton.interactable = true;
		}else{
			summonButton.interactable = false;
		}
	}

	private void onSummonButtonClicked(){		
		ScreenDirector.Director.ReplaceRootScreenWithKey("Outpost", (newScreen) =>
		{
			OutpostScreenController outpostController = newScreen as OutpostScreenController;
			if (outpostController != null)
			{
				BuildingControllerV2 summonController = outpostController.GetSummonBuildingController();
				if (summonController != null)
				{
					summonController.DoClick((newScreen2)=>{
						Assets.Scripts.Game.Summon.SummonScreenController summonScreenController = newScreen2 as Assets.Scripts.Game.Summon.SummonScreenController;
						if (summonScreenController != null)
						{
							summonScreenController.SelectSummonItem("ShardBox");
						}
					});
				}
			}
		});
		
	}
}
