/*
 * Drives the currency fusion screen through the game's UI against the in-process server, then
 * checks the balances on both the server and the client. OpenFusion finds the HUD's left button
 * whose navigator targets "CurrencyFusion" and waits until that screen is current. Choose taps the
 * list cell for one currency, and Close returns to the world map. The first test fuses twice
 * through the amount dialog. The second drops small essences to five so the fusion is refused, and
 * restores the old count afterwards.
 */
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.CurrencyFusion;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The currency fusion, from the HUD's fusion button: a currency chosen from the recipes' list, its
	/// fusion done as many times as the amount dialog says, the server taking the essences and the gold
	/// the recipe (essence_fusion) prices and giving what it makes.
	/// </summary>
	public class CurrencyFusionTests
	{
		static CurrencyFusionScreenController2 OpenFusion()
		{
			Button fusion = StoreTests.Hud().leftButtons.Select(b => b.GetComponent<ScreenNavigator>()).First(n => n.ScreenKeyTarget == "CurrencyFusion").GetComponent<Button>();
			GameSession.Click(fusion);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is CurrencyFusionScreenController2, 10f), "the currency fusion did not open");
			// One more frame after the screen becomes current, before callers read its list and
			// elements.
			EngineLoop.Frame();
			return (CurrencyFusionScreenController2)ScreenDirector.Director.currentScreen;
		}

		/// <summary>Taps the list's cell of a currency, which shows its fission and fusion.</summary>
		static void Choose(CurrencyFusionScreenController2 screen, string currencyKey)
		{
			// Single throws when no cell, or more than one cell, has the key, so a missing or
			// duplicated currency fails here.
			CurrencyFusionContentCell2 cell = screen.scrollController.scrollRect.content.GetComponentsInChildren<CurrencyFusionContentCell2>().Single(c => c.GetCurrencyID() == currencyKey);
			GameSession.Click(cell.button);
			EngineLoop.Frame();
		}

		static void Close(CurrencyFusionScreenController2 screen)
		{
			// Any dialog must be dismissed before closing; the close button then has five seconds
			// to reach the world map.
			Assert.Null(ScreenDirector.Director.currentDialog);
			GameSession.Click(screen.transform.Find("CloseButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		[Fact]
		public void SmallEssencesFuseAsManyTimesAsTheAmountDialogSaysForTheRecipesGold()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long small = server.GetCurrency("essence_small");
			long large = server.GetCurrency("essence_large");
			long gold = server.GetCurrency("soft_currency");
			// Two fusions at ten essences and 500 gold each need at least 20 small essences and
			// 1000 gold.
			Assert.True(small >= 20 && gold >= 1000);

			CurrencyFusionScreenController2 screen = OpenFusion();
			Choose(screen, "essence_small");
			Assert.False(screen.FissionElement.gameObject.activeSelf);
			Assert.True(screen.FusionElement.ActionButton.gameObject.activeSelf);
			Assert.Equal("Fuse <sprite name=soft_currency> 500", screen.FusionElement.ActionText.text);
			Assert.False(screen.FusionElement.UndeadActionText.gameObject.activeInHierarchy);

			// Ten small essences and 500 gold make one large essence: the dialog offers twice, at most.
			GameSession.Click(screen.FusionElement.ActionButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is CurrencyAmountDialogController, 10f), "the amount dialog did not open");
			EngineLoop.Frame();
			CurrencyAmountDialogController amount = (CurrencyAmountDialogController)ScreenDirector.Director.currentDialog;
			// The slider's maximum is the number of fusions the player can afford: for example, 25
			// small essences and 1200 gold give min(25/10, 1200/500) = min(2, 2) = 2.
			Assert.Equal(System.Math.Min(small / 10, gold / 500), (long)amount.transform.GetComponentInChildren<Slider>(true).maxValue);
			amount.transform.GetComponentInChildren<Slider>(true).value = 2;
			// The selected amount is counted in gold: 2 fusions × 500 = 1000.
			Assert.Equal(1000, amount.SelectedCurrencyAmount);
			GameSession.Click(amount.ConfirmButton);

			// The fusion runs its time, then the server does it twice.
			Assert.True(GameSession.RunUntil(() => screen.FusionElement.ResultsText.gameObject.activeSelf, 10f), "the fusion did not end");
			Assert.False(screen.FusionElement.ProgressValueText.gameObject.activeInHierarchy);
			Assert.Equal("You got 2 Large Essences.", screen.FusionElement.ResultsText.text);
			Assert.Equal(small - 20, server.GetCurrency("essence_small"));
			Assert.Equal(large + 2, server.GetCurrency("essence_large"));
			Assert.Equal(gold - 1000, server.GetCurrency("soft_currency"));
			// The client's own copy must match the server's changes without any extra wait.
			Assert.Equal(small - 20, local.currency.getCurrency("essence_small"));
			Assert.Equal(large + 2, local.currency.getCurrency("essence_large"));
			Assert.Equal(gold - 1000, local.currency.getCurrency("soft_currency"));
			Close(screen);
		}

		[Fact]
		public void AFusionThePlayerLacksTheEssencesForSaysSoAndSendsNothing()
		{
			PlayerState server = GameSession.Server.Player;
			long small = server.GetCurrency("essence_small");
			// Five is below the ten one fusion needs, so the screen hides ActionButton and offers
			// UndeadActionButton instead.
			OfferTests.SetCurrency("essence_small", 5);
			try
			{
				CurrencyFusionScreenController2 screen = OpenFusion();
				Choose(screen, "essence_small");
				Assert.False(screen.FusionElement.ActionButton.gameObject.activeSelf);
				GameSession.Click(screen.FusionElement.UndeadActionButton);
				BasicDialogController refused = StoreTests.WaitForDialog("Not Enough Essences");
				Assert.Equal("You do not have enough essences for this.", refused.DialogMessage.text);
				GameSession.Click(refused.ConfirmButton);
				EngineLoop.Frame();
				// The balance is still five, which shows no fusion reached the server.
				Assert.Equal(5, server.GetCurrency("essence_small"));
				Close(screen);
			}
			finally
			{
				// This runs even when an assertion fails, so later tests start from the player's
				// original small essence count.
				OfferTests.SetCurrency("essence_small", small);
			}
		}
	}
}
