// Stand-in of the game's server.
// The summons beyond one at a time: a multi-summon (the offer bought that many times at once) and the
// tutorial's first summon (the offer paid as usual, granting the hero the tutorial shows, the game's
// definition tutorial_summon_hero, instead of a roll).
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.item;
using Messages.reward;
using Messages.store;

namespace GameServer
{
	public sealed partial class Replies
	{
		IEnumerable<RxNetMessageBase> On(RxStore_MultiPurchaseOfferRequest request)
		{
			RxStore_OfferItem offer = m_player.offers.FirstOrDefault(o => o.offerID == request.offerID);
			if (offer == null || !string.IsNullOrEmpty(offer.iapProductID) || request.purchaseCount < 1)
			{
				yield return Failed<RxStore_PurchaseOfferResponse>("error_offer_not_available");
				yield break;
			}
			List<RxCurrency_Pair> price = offer.price.currencyPairs.Select(p => new RxCurrency_Pair { currencyKey = p.currencyKey, currencyAmount = p.currencyAmount * request.purchaseCount }).ToList();
			if (!m_player.CanAfford(price))
			{
				yield return Failed<RxStore_PurchaseOfferResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(price);
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			List<RxNetMessageBase> added = new List<RxNetMessageBase>();
			for (int i = 0; i < request.purchaseCount; i++)
			{
				foreach (RxItem_ItemDefinition item in offer.items)
				{
					Grant(item, rewards, added);
				}
			}
			foreach (RxNetMessageBase message in added)
			{
				yield return message;
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxStore_PurchaseOfferResponse { success = true, rewards = rewards };
		}

		IEnumerable<RxNetMessageBase> On(RxStore_TutorialPurchaseOfferRequest request)
		{
			RxStore_OfferItem offer = m_player.offers.FirstOrDefault(o => o.offerID == request.offerID);
			string heroKey = m_tables.Json("game_defs").GetString("tutorial_summon_hero", "");
			if (offer == null || !string.IsNullOrEmpty(offer.iapProductID) || heroKey == "")
			{
				yield return Failed<RxStore_PurchaseOfferResponse>("error_offer_not_available");
				yield break;
			}
			if (!m_player.CanAfford(offer.price.currencyPairs))
			{
				yield return Failed<RxStore_PurchaseOfferResponse>("error_not_enough_currency");
				yield break;
			}
			m_player.Pay(offer.price.currencyPairs);
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			List<RxNetMessageBase> added = new List<RxNetMessageBase>();
			Grant(new RxItem_ItemDefinition { heroKey = heroKey, quantity = 1 }, rewards, added);
			foreach (RxNetMessageBase message in added)
			{
				yield return message;
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxStore_PurchaseOfferResponse { success = true, rewards = rewards };
		}
	}
}
