/*
 * Checks store offers opened from outside the store screen: the contextual gem shop shown when the
 * player can't afford an offer, and the confirmation dialog reached from that shop or from the
 * HUD's sale icon. SetCurrency sets a balance on the server and waits until the game shows the
 * same amount. The first test uses it to create a shortage and restores the saved balance in its
 * finally block. In both tests, the platform store refuses payment, so each purchase ends in a
 * "Purchase Failed" dialog and the gem balance stays the same on server and client.
 */
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Example;
using GameServer;
using Messages.currency;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The store's offers beyond its own screen: the contextual store the game opens where the player lacks a
	/// currency, and the confirmation dialog an offer names.
	/// </summary>
	public class OfferTests
	{
		/// <summary>Sets the player's amount of a currency on the server, which tells the game as it does after a purchase.</summary>
		internal static void SetCurrency(string currencyKey, long amount)
		{
			PlayerState player = GameSession.Server.Player;
			RxCurrency_Data data;
			// The server answers the game while holding this player's lock, so changing the
			// balance under it keeps the change and its snapshot together.
			lock (player)
			{
				// AlterCurrency takes a change, not a total: holding 350 and asking for 200
				// applies -150.
				player.AlterCurrency(currencyKey, amount - player.GetCurrency(currencyKey));
				data = player.CurrencyData();
			}
			GameSession.Server.Send(new Messages.account.RxAccount_CurrencyUpdateMessage { accountCurrencyData = data });
			// Waits up to five seconds for the game's copy to match, so callers may read the
			// client balance right after.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey) == amount, 5f), "the game did not take the " + currencyKey + " update");
		}

		/// <summary>The contextual store on top, once its offers are listed.</summary>
		internal static StoreContextualDialogController WaitForContextualStore()
		{
			// The waiting shield must also be down, not just the dialog on top, before its offers
			// count as listed.
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is StoreContextualDialogController && !ScreenDirector.Director.IsWaitingShieldActive, 10f), "the contextual store did not open");
			EngineLoop.Frame();
			return (StoreContextualDialogController)ScreenDirector.Director.currentDialog;
		}

		internal static StoreOfferCell[] Cells(StoreContextualDialogController store)
		{
			// Children come back in hierarchy order, which the title comparison in the first test
			// relies on.
			return store.offersScrollView.scrollRect.content.GetComponentsInChildren<StoreOfferCell>();
		}

		[Fact]
		public void AnOfferThePlayerLacksGemsForOpensTheGemShopWhoseRealMoneyPackIsConfirmedButNeverPaid()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			// The original balance is saved so the finally block can put it back.
			long gems = server.GetCurrency("hard_currency");
			GameSession.Click(StoreTests.Hud().shopButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is StoreScreenController && !ScreenDirector.Director.IsWaitingShieldActive, 10f), "the store did not open");
			StoreScreenController store = (StoreScreenController)ScreenDirector.Director.currentScreen;
			// 200 is below the hero's 250-gem price, so tapping the hero opens the gem shop
			// instead of buying.
			SetCurrency("hard_currency", 200);
			try
			{
				// The hero costs 250 gems: the game sends the player to the gem shop instead.
				StoreCategoryButton tab = store.categoryButtons.First(b => b.StoreCategoryKey == "heroes");
				GameSession.Click(tab.GetComponent<Button>());
				// offersScrollViews lines up with categoryButtons by index, so the tab's index
				// picks its scroll view.
				StoreOfferCell hero = store.offersScrollViews[store.categoryButtons.IndexOf(tab)].scrollRect.content.GetComponentsInChildren<StoreOfferCell>().Single(c => c.offer.offerID == "hero_cleric_water");
				GameSession.Click(hero.button);
				StoreContextualDialogController gemShop = WaitForContextualStore();
				Assert.Equal(new[] { "100 Gems", "500 Gems" }, Cells(gemShop).Select(c => c.offerTitleText.text));
				// Neither pack shows a sale label.
				Assert.All(Cells(gemShop), c => Assert.False(c.saleText.gameObject.activeInHierarchy));

				// The larger pack names its own confirmation dialog, which shows the offer.
				GameSession.Click(Cells(gemShop).Single(c => c.offer.offerID == "gems_500").button);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is StorePurchaseConfirmDialog, 10f), "the offer's confirmation did not open");
				EngineLoop.Frame();
				StorePurchaseConfirmDialog confirm = (StorePurchaseConfirmDialog)ScreenDirector.Director.currentDialog;
				Assert.Equal("500 Gems", confirm.offerTitleText.text);
				Assert.Equal("500 gems for summons and refills.", confirm.offerDescriptionText.text);
				Assert.True(confirm.offerPurchaseButton.interactable);

				// The server finds the offer eligible; the platform store takes no payment, so nothing is granted.
				GameSession.Click(confirm.offerPurchaseButton);
				BasicDialogController failed = StoreTests.WaitForDialog("Purchase Failed");
				Assert.Equal("Purchases are not available on this device.", failed.DialogMessage.text);
				// A refused payment grants nothing: the balance stays at the 200 set above, on the
				// server and on the client.
				Assert.Equal(200, server.GetCurrency("hard_currency"));
				Assert.Equal(200, local.currency.getCurrency("hard_currency"));
				GameSession.Click(failed.ConfirmButton);
				EngineLoop.Frame();
				// Dismissing the failure returns to the same gem shop instance, not a new one.
				Assert.Same(gemShop, ScreenDirector.Director.currentDialog);
				GameSession.Click(gemShop.transform.Find("CloseButton").GetComponent<Button>());
				EngineLoop.Frame();
				Assert.Null(ScreenDirector.Director.currentDialog);
			}
			finally
			{
				// Restores the balance even when an assertion fails, so later tests start from the
				// original amount.
				SetCurrency("hard_currency", gems);
			}
			// The store is closed only after the balance is restored.
			GameSession.Click(store.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		[Fact]
		public void TheHudsSaleIconOpensItsOfferInThePopupWhichThePlatformStoreNeverPays()
		{
			PlayerState server = GameSession.Server.Player;
			long gems = server.GetCurrency("hard_currency");
			StoreOfferHudIcon icon = StoreTests.Hud().saleHudIcons[0];
			// The icon may appear some frames after the HUD does, so the test waits up to ten
			// seconds.
			Assert.True(GameSession.RunUntil(() => icon.gameObject.activeSelf, 10f), "the HUD shows no sale icon");
			Assert.Equal("Gem Sale", icon.label.text);

			GameSession.Click(icon.button);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is StorePurchaseConfirmDialog, 10f), "the popup offer did not open");
			EngineLoop.Frame();
			StorePurchaseConfirmDialog popup = (StorePurchaseConfirmDialog)ScreenDirector.Director.currentDialog;
			// The ScreenKey tells this popup apart from the confirmation opened from the gem shop,
			// though both show the same offer.
			Assert.Equal("PopupOffer", popup.ScreenKey);
			Assert.Equal("500 Gems", popup.offerTitleText.text);

			GameSession.Click(popup.offerPurchaseButton);
			BasicDialogController failed = StoreTests.WaitForDialog("Purchase Failed");
			Assert.Equal("Purchases are not available on this device.", failed.DialogMessage.text);
			// This test never changed the balance, so the amount read before the tap must still
			// hold on both sides.
			Assert.Equal(gems, server.GetCurrency("hard_currency"));
			Assert.Equal(gems, ClientAccountData.LocalPlayer.currency.getCurrency("hard_currency"));
			GameSession.Click(failed.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}
	}
}
