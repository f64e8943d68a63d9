/*
 * Drives the summon screens through the HUD's buttons and checks the result twice: on the server's
 * player state and on the client's account copy. OpenSummon and CloseSummon are internal so that
 * other tests can reuse them. Summon taps the single summon and returns the server's newest hero.
 * Each UI test reads balances before opening a screen and compares the differences afterwards. The
 * last test skips the UI: it answers purchase requests directly through Replies on a player loaded
 * from player.json.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Summon;
using Engine.Network;
using Example;
using GameServer;
using Messages.equipment;
using Messages.hero;
using Messages.item;
using Messages.store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Summoning heroes and equipment from the world map's summon buttons: the summon's offer is paid
	/// and the server rolls what it gives from the game's summon tables.
	/// </summary>
	public class SummonTests
	{
		/// <summary>The heroes the shipped summon table (loot_tables.json, summon_heroes) can roll.</summary>
		internal static readonly string[] SummonTableHeroes = { "knight_nature", "pistoleer_fire", "cleric_water" };

		/// <summary>The summon screen, opened by the HUD's summon button.</summary>
		internal static SummonScreenController OpenSummon()
		{
			// Picks the HUD right-side button whose ScreenNavigator targets the "Summon" screen
			// key; First throws if there is no such button.
			Button summonButton = StoreTests.Hud().rightButtons.Select(b => b.GetComponent<Button>()).First(b => b.GetComponent<ScreenNavigator>().ScreenKeyTarget == "Summon");
			GameSession.Click(summonButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is SummonScreenController, 10f), "the summon screen did not open");
			EngineLoop.Frame();
			return (SummonScreenController)ScreenDirector.Director.currentScreen;
		}

		/// <summary>Taps summon and waits for the results panel to show the summoned hero.</summary>
		static RxItem_HeroItem Summon(SummonScreenController summon, PlayerState server)
		{
			// The count is taken before the tap, so the check below proves that exactly one hero
			// was added; the last hero in the server's list is then taken to be the summoned one.
			int heroes = server.heroes.Count;
			GameSession.Click(summon.summon1Button);
			// The results panel counts as shown only once it is active and its hero name text is
			// non-empty, waiting up to 10 seconds.
			Assert.True(GameSession.RunUntil(() => summon.resultsPanel.gameObject.activeSelf && summon.resultsPanel.heroNameText.text != "", 10f), "no summoned hero was shown");
			Assert.Equal(heroes + 1, server.heroes.Count);
			return server.heroes.Last();
		}

		internal static void CloseSummon(SummonScreenController summon)
		{
			// No dialog may be open here; after the close tap the world map must become the
			// current screen within 5 seconds.
			Assert.Null(ScreenDirector.Director.currentDialog);
			GameSession.Click(summon.closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		[Fact]
		public void AScrollSummonFromTheHudRollsAHeroFromTheSummonTableAndShowsIt()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long scrolls = server.GetCurrency("summon_scroll");
			// The client's roster size feeds the hero count text checked after the summon, which
			// should read one more than this.
			int roster = local.getHeroesCount();

			// The scroll summon is the one chosen when the screen opens.
			SummonScreenController summon = OpenSummon();
			// When the screen opens, the scroll offer is the one selected, so the single summon
			// spends one summon_scroll.
			Assert.Equal("summon_scroll_hero", summon.itemsPanel.GetSummonOfferId());
			Assert.Equal("Summon <sprite name=summon_scroll> 1", summon.summon1ButtonText.text);
			// The store's summon button, for a price the player cannot pay, is hidden with its price label.
			Assert.False(summon.undeadSummon1ButtonText.gameObject.activeInHierarchy);
			RxItem_HeroItem hero = Summon(summon, server);

			Assert.Contains(hero.heroKey, SummonTableHeroes);
			// For example, 3 scrolls before the summon leave 2, on the server and in the client's
			// currency alike.
			Assert.Equal(scrolls - 1, server.GetCurrency("summon_scroll"));
			Assert.Equal(scrolls - 1, local.currency.getCurrency("summon_scroll"));
			Character summoned = local.getHeroByID(hero.uniqueID);
			Assert.NotNull(summoned);
			Assert.Equal(hero.heroKey, summoned.baseXMLName);
			Assert.Equal(roster + 1, local.getHeroesCount());
			Assert.Equal(summoned.localizedName, summon.resultsPanel.heroNameText.text);
			// The expected text is the localized "summon_hero_count" string, filled with the new
			// roster size and the hero inventory limit: a roster of 3 gives 4 and that limit.
			Assert.Equal(GameDataManager.getLocalizedString("summon_hero_count", roster + 1, local.GetInventoryData().GetInventoryLimit(RxItem_InventoryType.Hero)), summon.heroCountText.text);
			CloseSummon(summon);
		}

		[Fact]
		public void AGemSummonChosenOnTheSummonScreenCostsGems()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long gems = server.GetCurrency("hard_currency");
			long scrolls = server.GetCurrency("summon_scroll");

			SummonScreenController summon = OpenSummon();
			// The second items-panel button switches to the gem offer at 100 hard_currency; the
			// check on summon_scroll below shows this offer leaves scrolls untouched.
			GameSession.Click(summon.itemsPanel.summonButtons[1].button);
			Assert.Equal("summon_gems_hero", summon.itemsPanel.GetSummonOfferId());
			Assert.Equal("Summon <sprite name=hard_currency> 100", summon.summon1ButtonText.text);
			RxItem_HeroItem hero = Summon(summon, server);

			Assert.Contains(hero.heroKey, SummonTableHeroes);
			Assert.Equal(gems - 100, server.GetCurrency("hard_currency"));
			Assert.Equal(gems - 100, local.currency.getCurrency("hard_currency"));
			Assert.Equal(scrolls, server.GetCurrency("summon_scroll"));
			Assert.NotNull(local.getHeroByID(hero.uniqueID));
			CloseSummon(summon);
		}

		[Fact]
		public void AnEquipmentSummonFromTheHudRollsAPieceFromItsTableAndShowsIt()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long gold = server.GetCurrency("soft_currency");
			// Before the summon, the server's equipment count is taken; afterwards exactly one
			// rare piece, "sword_power" or "helm_hp", should be added, for 3000 soft_currency.
			int equipment = server.equipment.Count;

			Button summonButton = StoreTests.Hud().rightButtons.Select(b => b.GetComponent<Button>()).First(b => b.GetComponent<ScreenNavigator>().ScreenKeyTarget == "ArtifactSummon");
			GameSession.Click(summonButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is ArtifactSummonScreenController, 10f), "the equipment summon did not open");
			EngineLoop.Frame();
			ArtifactSummonScreenController summon = (ArtifactSummonScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal("summon_gold_equipment", summon.itemsPanel.GetSummonOfferId());
			Assert.True(summon.summon1ButtonText.gameObject.activeInHierarchy);
			Assert.False(summon.undeadSummon1ButtonText.gameObject.activeInHierarchy);

			GameSession.Click(summon.summon1Button);
			Assert.True(GameSession.RunUntil(() => summon.resultsPanel.gameObject.activeSelf && summon.resultsPanel.GetCurrentItem() != null, 10f), "nothing summoned was shown");
			Assert.Equal(equipment + 1, server.equipment.Count);
			RxItem_EquipmentItem piece = server.equipment.Last();
			Assert.Contains(piece.equipmentKey, new[] { "sword_power", "helm_hp" });
			Assert.Equal(RxEquipment_Rarity.Rare, piece.rarity);
			// The piece shown on the results panel must be the server's newest piece, matched by
			// uniqueID.
			Assert.Equal(piece.uniqueID, summon.resultsPanel.GetCurrentItem().uniqueID);
			Assert.True(summon.resultsPanel.equipmentVis.gameObject.activeSelf);
			Assert.NotNull(local.getEquipmentByID(piece.uniqueID));
			Assert.Equal(gold - 3000, server.GetCurrency("soft_currency"));
			Assert.Equal(gold - 3000, local.currency.getCurrency("soft_currency"));

			Assert.Null(ScreenDirector.Director.currentDialog);
			GameSession.Click(summon.closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		/// <summary>
		/// The server's side of a summon, on a player of its own: each summon takes one scroll and
		/// rolls one hero of the table, and without a scroll nothing is taken or rolled.
		/// </summary>
		[Fact]
		public void TheServerRollsEachSummonFromTheTableAndRefusesASummonThePlayerCannotPay()
		{
			GameSession.Start();
			// This player is separate from the session's player. Replies answers its requests
			// directly, using game tables from the build config's bundle folder, so no client
			// messages are involved.
			PlayerState player = PlayerState.Load(Path.Combine(System.AppContext.BaseDirectory, "player.json"));
			Replies replies = new Replies(player, new GameTables(ServerSettings.FromBuildConfig(ServerSettings.FindBuildConfig()).BundleFolder));
			long scrolls = player.GetCurrency("summon_scroll");
			int heroes = player.heroes.Count;

			// The loop runs once per scroll owned. With 3 scrolls it makes 3 successful summons,
			// each with one hero reward, leaving 0 scrolls and 3 more heroes.
			for (int i = 0; i < scrolls; i++)
			{
				List<RxNetMessageBase> answer = replies.Answer(new RxStore_PurchaseOfferRequest { offerID = "summon_scroll_hero", transactionType = RxItem_TransactionType.Summon });
				// The response is the last message in the answer; the messages before it must
				// include exactly one RxItem_AddMessage.
				RxStore_PurchaseOfferResponse response = (RxStore_PurchaseOfferResponse)answer.Last();
				Assert.True(response.success);
				Assert.Single(response.rewards.heroRewards);
				Assert.Contains(response.rewards.heroRewards[0].heroKey, SummonTableHeroes);
				// The client hears of the new hero before the reply.
				Assert.Single(answer.OfType<RxItem_AddMessage>());
			}
			Assert.Equal(0, player.GetCurrency("summon_scroll"));
			Assert.Equal(heroes + scrolls, player.heroes.Count);

			// With no scrolls left, the answer is a single failed response with
			// "error_not_enough_currency", and the hero count stays where the loop left it.
			RxStore_PurchaseOfferResponse refused = (RxStore_PurchaseOfferResponse)replies.Answer(new RxStore_PurchaseOfferRequest { offerID = "summon_scroll_hero" }).Single();
			Assert.False(refused.success);
			Assert.Equal("error_not_enough_currency", refused.failReasonStr);
			Assert.Equal(heroes + scrolls, player.heroes.Count);
		}
	}
}
