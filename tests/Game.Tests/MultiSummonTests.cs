/*
 * Drives the summon screen against the test server and checks that both server and client record
 * what is summoned. The multi-summon test sets the player's scrolls to four and expects the button
 * to offer exactly four summons. It then expects four new heroes on both sides, each drawn from
 * the summon table, and no scrolls left. The tutorial test names a hero through
 * tutorialFakeSummonHeroID and expects that hero to be granted, shown and paid for with one
 * scroll.
 */
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Summon;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The summon screen's multi-summon (as many summons as the player's perk and purse allow, in one
	/// request) and the tutorial's first summon (the hero the tutorial shows is the one the server grants).
	/// </summary>
	public class MultiSummonTests
	{
		[Fact]
		public void TheMultiSummonTakesAsManyScrollsAsThePlayerHoldsAndRollsAHeroForEach()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			// Saved so that the last line of the test can put the player's scrolls back.
			long scrolls = server.GetCurrency("summon_scroll");
			OfferTests.SetCurrency("summon_scroll", 4);
			int heroes = server.heroes.Count;
			int roster = local.getHeroesCount();

			SummonScreenController summon = SummonTests.OpenSummon();
			Assert.Equal("summon_scroll_hero", summon.itemsPanel.GetSummonOfferId());
			Assert.True(summon.summon10Button.gameObject.activeSelf);
			// The label follows the scroll count: four scrolls give four summons at one scroll
			// each.
			Assert.Equal("Summon 4 for <sprite name=summon_scroll> 4", summon.summon10ButtonText.text);
			GameSession.Click(summon.summon10Button);

			// The condition holds only once the server's heroes, the client's roster and the
			// results panel have all caught up.
			Assert.True(GameSession.RunUntil(() => server.heroes.Count == heroes + 4 && local.getHeroesCount() == roster + 4 && summon.resultsPanel.gameObject.activeSelf, 10f), "the four heroes were not summoned");
			// Skip(heroes) takes only the heroes added after the count was read, that is, this
			// summon's four.
			Assert.All(server.heroes.Skip(heroes), h => Assert.Contains(h.heroKey, SummonTests.SummonTableHeroes));
			Assert.All(server.heroes.Skip(heroes), h => Assert.NotNull(local.getHeroByID(h.uniqueID)));
			Assert.Equal(0, server.GetCurrency("summon_scroll"));
			Assert.Equal(0, local.currency.getCurrency("summon_scroll"));
			SummonTests.CloseSummon(summon);
			OfferTests.SetCurrency("summon_scroll", scrolls);
		}

		[Fact]
		public void TheTutorialsSummonGrantsTheHeroTheTutorialShows()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long scrolls = server.GetCurrency("summon_scroll");
			// The assignment also updates scrolls, so later checks expect scrolls - 1; starting
			// from 0, it becomes 1 and then 0 after the summon.
			if (scrolls < 1) OfferTests.SetCurrency("summon_scroll", scrolls = 1);
			int heroes = server.heroes.Count;

			// The tutorial's modifysummon command names the hero the next summon shows.
			SummonScreenController summon = SummonTests.OpenSummon();
			summon.tutorialFakeSummonHeroID = "knight_nature";
			GameSession.Click(summon.summon1Button);
			// The panel can be active before the name is filled in, so the wait also requires
			// non-empty text.
			Assert.True(GameSession.RunUntil(() => summon.resultsPanel.gameObject.activeSelf && summon.resultsPanel.heroNameText.text != "", 10f), "no summoned hero was shown");

			Assert.Equal(heroes + 1, server.heroes.Count);
			// The granted hero is expected last in the server's list, the tutorial's choice rather
			// than a random roll.
			Assert.Equal("knight_nature", server.heroes.Last().heroKey);
			Assert.Equal(Character.FromHeroKey("knight_nature").localizedName, summon.resultsPanel.heroNameText.text);
			Assert.NotNull(local.getHeroByID(server.heroes.Last().uniqueID));
			Assert.Equal(scrolls - 1, server.GetCurrency("summon_scroll"));
			Assert.Equal(scrolls - 1, local.currency.getCurrency("summon_scroll"));
			SummonTests.CloseSummon(summon);
		}
	}
}
