using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The store, from the world map's shop button: the server's offers in their categories, bought
	/// with game currency or, for real money, through the platform store (which takes no payment here).
	/// </summary>
	public class StoreTests
	{
		/// <summary>The HUD over the world map.</summary>
		internal static MainHUDController Hud()
		{
			GameSession.Start();
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			return ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>();
		}

		/// <summary>The store, opened by the HUD's shop button, with the server's offers loaded.</summary>
		static StoreScreenController OpenStore()
		{
			GameSession.Click(Hud().shopButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is StoreScreenController && !ScreenDirector.Director.IsWaitingShieldActive, 10f), "the store did not open");
			return (StoreScreenController)ScreenDirector.Director.currentScreen;
		}

		/// <summary>Taps the category's tab and finds the offer's cell in the list it shows.</summary>
		static StoreOfferCell OfferCell(StoreScreenController store, string category, string offerID)
		{
			StoreCategoryButton tab = store.categoryButtons.First(b => b.StoreCategoryKey == category);
			GameSession.Click(tab.GetComponent<Button>());
			ScrollViewContentController list = store.offersScrollViews[store.categoryButtons.IndexOf(tab)];
			Assert.True(list.gameObject.activeInHierarchy, "the " + category + " tab does not show its offers");
			return list.scrollRect.content.GetComponentsInChildren<StoreOfferCell>().Single(c => c.offer.offerID == offerID);
		}

		/// <summary>The basic dialog on top, once it has started (its buttons are wired then).</summary>
		internal static BasicDialogController WaitForDialog(string title)
		{
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController && ((BasicDialogController)ScreenDirector.Director.currentDialog).DialogTitleText.text == title, 10f),
				"no dialog '" + title + "'; the dialog is " + (ScreenDirector.Director.currentDialog is BasicDialogController ? ((BasicDialogController)ScreenDirector.Director.currentDialog).DialogTitleText.text : "none"));
			EngineLoop.Frame();
			return (BasicDialogController)ScreenDirector.Director.currentDialog;
		}

		/// <summary>Leaves the store by its close button, back to the world map.</summary>
		static void CloseStore(StoreScreenController store)
		{
			Assert.Null(ScreenDirector.Director.currentDialog);
			GameSession.Click(store.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		[Fact]
		public void AnOfferBoughtWithGoldFromTheHudsShopCostsItsPriceAndGrantsItsContents()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long gold = server.GetCurrency("soft_currency");
			long energy = server.GetCurrency("energy");

			StoreScreenController store = OpenStore();
			StoreOfferCell cell = OfferCell(store, "resources", "energy_refill");
			Assert.Equal("Energy Refill", cell.offerTitleText.text);
			Assert.Equal("<sprite name=soft_currency> 2000", cell.offerCurrencyAmountText.text);
			// The refill is on no sale: its sale banner is hidden, with its text.
			Assert.False(cell.saleText.gameObject.activeInHierarchy);

			GameSession.Click(cell.button);
			BasicDialogController confirm = WaitForDialog("Confirm Purchase");
			Assert.Equal("Buy Energy Refill?", confirm.DialogMessage.text);
			Assert.Equal("Buy for <sprite name=soft_currency> 2000", confirm.ConfirmButtonText.text);
			GameSession.Click(confirm.ConfirmButton);

			BasicDialogController success = WaitForDialog("Purchase Successful");
			Assert.Equal("Energy Refill is yours.", success.DialogMessage.text);
			Assert.Equal(gold - 2000, server.GetCurrency("soft_currency"));
			Assert.Equal(energy + 30, server.GetCurrency("energy"));
			Assert.Equal(gold - 2000, local.currency.getCurrency("soft_currency"));
			Assert.Equal(energy + 30, local.currency.getCurrency("energy"));

			GameSession.Click(success.ConfirmButton);
			EngineLoop.Frame();
			CloseStore(store);
		}

		[Fact]
		public void AnOfferThePlayerCannotAffordShowsTheInsufficientCurrencyErrorAndSpendsNothing()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long gold = server.GetCurrency("soft_currency");
			long scrolls = server.GetCurrency("summon_scroll");
			StoreScreenController store = OpenStore();
			StoreOfferCell cell = OfferCell(store, "resources", "summon_scrolls_100");
			Assert.True(local.currency.getCurrency("soft_currency") < cell.offer.price.currencyPairs[0].currencyAmount);

			// Gold has no contextual store to send the player to, so the game says what is missing.
			GameSession.Click(cell.button);
			BasicDialogController error = WaitForDialog("Purchase Failed");
			Assert.Equal("You do not have enough currency.", error.DialogMessage.text);
			GameSession.Click(error.ConfirmButton);
			EngineLoop.Frame();

			Assert.Equal(gold, server.GetCurrency("soft_currency"));
			Assert.Equal(scrolls, server.GetCurrency("summon_scroll"));
			Assert.Equal(gold, local.currency.getCurrency("soft_currency"));
			CloseStore(store);
		}

		[Fact]
		public void TheServerRefusesAPurchaseItsPlayerCannotPayAndTheGameSaysWhy()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long energy = server.GetCurrency("energy");
			StoreScreenController store = OpenStore();
			StoreOfferCell cell = OfferCell(store, "resources", "energy_refill");

			// The server's gold is spent elsewhere after the client last heard of it: the client still
			// thinks the offer affordable, and only the server's own check stops the purchase.
			long gold;
			lock (server)
			{
				gold = server.GetCurrency("soft_currency");
				server.AlterCurrency("soft_currency", -gold);
			}
			try
			{
				GameSession.Click(cell.button);
				GameSession.Click(WaitForDialog("Confirm Purchase").ConfirmButton);
				BasicDialogController error = WaitForDialog("Purchase Failed");
				Assert.Equal("You do not have enough currency.", error.DialogMessage.text);
				Assert.Equal(0, server.GetCurrency("soft_currency"));
				Assert.Equal(energy, server.GetCurrency("energy"));
				Assert.Equal(energy, local.currency.getCurrency("energy"));
				GameSession.Click(error.ConfirmButton);
				EngineLoop.Frame();
			}
			finally
			{
				lock (server)
				{
					server.AlterCurrency("soft_currency", gold);
				}
			}
			CloseStore(store);
		}

		[Fact]
		public void ARealMoneyOfferGoesToThePlatformStoreWhichTakesNoPaymentSoNothingIsGranted()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long gems = server.GetCurrency("hard_currency");
			StoreScreenController store = OpenStore();
			StoreOfferCell cell = OfferCell(store, "gems", "gems_100");
			Assert.Equal("100 Gems", cell.offerTitleText.text);
			Assert.False(string.IsNullOrEmpty(cell.offer.iapProductID));

			GameSession.Click(cell.button);
			GameSession.Click(WaitForDialog("Confirm Purchase").ConfirmButton);

			// The server finds the offer eligible; the platform store then fails the purchase, so no
			// receipt ever reaches the server.
			BasicDialogController failed = WaitForDialog("Purchase Failed");
			Assert.False(ScreenDirector.Director.IsWaitingShieldActive);
			Assert.Equal(gems, server.GetCurrency("hard_currency"));
			Assert.Equal(gems, local.currency.getCurrency("hard_currency"));
			GameSession.Click(failed.ConfirmButton);
			EngineLoop.Frame();
			CloseStore(store);
		}
	}
}
