/*
 * Drives hero gear and jewels through the game's own screens and checks each result on both sides:
 * the server's PlayerState and the game's ClientAccountData. Every step taps a control with
 * GameSession.Click, then waits with GameSession.RunUntil or steps EngineLoop.Frame until the next
 * dialog, screen or value shows, and fails with a message naming what did not appear. Prices come
 * from the game's GameDataManager tables or the store offers and are compared against the change
 * in the player's currency. ChangeGold, ChangeCurrency, FillEquipment and Unfill alter the
 * server's state under lock(player) and send the matching message so the game follows. Each test
 * puts back what it spent or filled in a finally block and closes its screens, so the next test
 * finds the player's gold and inventory as they were.
 */
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Barracks;
using Assets.Scripts.Game.EquipmentManagement;
using Example;
using GameServer;
using Messages.equipment;
using Messages.hero;
using Messages.store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A hero's gear as a whole and jewels, from the world map: the barracks' equipment tab's auto-equip and
	/// auto-upgrade, the equipment screen's type tabs, its auto-equip button and its jewels, the equipment
	/// summon's shards and dust, and the inventory's capacity. The gear's hero (player.json) is locked and in
	/// no team: its sword, its two epic pieces and its jewels are these tests' own.
	/// </summary>
	public class EquipmentTests
	{
		/// <summary>
		/// Item ids as the server and the game both key them; the tests compare them with
		/// uniqueID.ToString() or wrap them in RxGukey for server lookups.
		/// </summary>
		const string GearHero = "a1500000000000000000000000000001";
		const string RareSword = "c1500000000000000000000000000001";
		const string EpicSword = "c1500000000000000000000000000002";
		const string EpicHelm = "c1500000000000000000000000000003";
		const string PlainHelm = "c1500000000000000000000000000004";

		/// <summary>
		/// Starts with the rare sword in the weapon slot and the helm slot empty; afterwards the
		/// server must show the epic pair worn and the rare sword loose, with gold lower by exactly
		/// the rare sword's unequip price.
		/// </summary>
		[Fact]
		public void AutoEquipProposesTheBestFreePiecesAndEquipsThemSwappingTheHeldSwordForItsPrice()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			// ShowHero selects the barracks hero whose id string matches; the returned Character
			// is the game's view of that hero, read again after the confirm.
			Character hero = HeroTests.ShowHero(barracks, c => c.uniqueID.ToString() == GearHero);
			EquipmentPanel panel = EquipmentTab(barracks);
			// The leader ability's description shows only once its tab opens the description container.
			Assert.False(panel.leaderAbilityPanel.leaderAbilityDescriptionTMP.gameObject.activeInHierarchy);
			PlayerState player = GameSession.Server.Player;
			// Server-side records, kept as references: their fields are read after the confirm to
			// see what the server changed.
			RxItem_HeroItem serverHero = player.Hero(new RxGukey(GearHero));
			RxItem_EquipmentItem rare = player.Equipment(new RxGukey(RareSword));
			Assert.Equal(RareSword, hero.getEquipmentInSlot(RxEquipment_SlotType.weapon).uniqueID.ToString());
			Assert.Null(hero.getEquipmentInSlot(RxEquipment_SlotType.helm));
			long soft = player.GetCurrency("soft_currency");
			// The unequip price of the held sword, from its stars and level; the dialog's price
			// text and the drop in gold must both equal it.
			int price = GameDataManager.getUnequipCostForEquipment(rare.stars, rare.level, false);

			// The tab's auto-equip button asks the server, whose proposal the dialog shows: the epic sword
			// for the held one, the epic helm for the empty slot.
			GameSession.Click(panel.autoEquipButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is AutoEquipConfirmDialogController, 10f), "the auto-equip proposal did not show");
			AutoEquipConfirmDialogController dialog = (AutoEquipConfirmDialogController)ScreenDirector.Director.currentDialog;
			// One frame passes before the dialog's cells are read, as before every newly shown
			// dialog in these tests.
			EngineLoop.Frame();
			AutoEquipConfirmItemCell sword = dialog.proposedEquipment.First(c => c.slot == RxEquipment_SlotType.weapon);
			AutoEquipConfirmItemCell helm = dialog.proposedEquipment.First(c => c.slot == RxEquipment_SlotType.helm);
			Assert.True(sword.gameObject.activeSelf);
			Assert.True(helm.gameObject.activeSelf);
			Assert.Equal(EpicSword, sword.equipmentVis.GetEquipment().uniqueID.ToString());
			Assert.Equal(EpicHelm, helm.equipmentVis.GetEquipment().uniqueID.ToString());
			// The empty helm slot's cell comes with its equip toggle on, while the held sword's
			// cell offers a swap button for the player to choose.
			Assert.True(helm.equipButton.isOn);
			Assert.True(sword.swapButton.gameObject.activeSelf);
			// Every other proposal cell stays hidden, so only the two proposed slots take part in
			// the confirm.
			Assert.All(dialog.proposedEquipment.Where(c => c != sword && c != helm), c => Assert.False(c.gameObject.activeSelf));

			// The player keeps the held sword rather than destroying it: swap, for its unequip price.
			GameSession.Click(sword.swapButton);
			Assert.True(sword.swapButton.isOn);
			// The price text carries the unequip price, and undeadPriceText stays hidden because
			// the player has the gold; the next test shows the undead controls taking over when
			// gold is short.
			Assert.Contains(price.ToString(), dialog.priceText.text);
			Assert.False(dialog.undeadPriceText.gameObject.activeInHierarchy);
			Assert.True(dialog.confirmButton.interactable);
			GameSession.Click(dialog.confirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 10f), "the auto-equip was not answered");
			BasicDialogController done = (BasicDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal(GameDataManager.getLocalizedString("equipment_inventory_auto_equip_success_title"), done.DialogTitleText.text);

			// The server now lists both epic pieces in the hero's slots, the rare sword's
			// equippedHeroID is the empty RxGukey (worn by no hero), and the sword is still among
			// the player's equipment.
			Assert.Contains(serverHero.equippedSlots, s => s.slotType == RxEquipment_SlotType.weapon && s.itemID.ToString() == EpicSword);
			Assert.Contains(serverHero.equippedSlots, s => s.slotType == RxEquipment_SlotType.helm && s.itemID.ToString() == EpicHelm);
			Assert.Equal(new RxGukey(), rare.equippedHeroID);
			Assert.Contains(rare, player.equipment);
			// The server's gold drops by the price exactly once, for the one swapped piece; the
			// newly filled helm slot costs nothing.
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.Equal(EpicSword, hero.getEquipmentInSlot(RxEquipment_SlotType.weapon).uniqueID.ToString());
			Assert.Equal(EpicHelm, hero.getEquipmentInSlot(RxEquipment_SlotType.helm).uniqueID.ToString());
			// The game's own gold is waited for rather than read at once, since it changes only
			// when the server's currency update arrives.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));

			EngineLoop.Frame();
			// The success dialog is confirmed and must leave no dialog open before going back to
			// the map.
			GameSession.Click(done.ConfirmButton);
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			HeroTests.Back(barracks);
		}

		/// <summary>
		/// Uses a second hero whose helm is held and a better free helm is available; the gold is
		/// cut to one short of the swap price.
		/// </summary>
		[Fact]
		public void WithoutTheGoldForASwapAutoEquipOffersTheStoreInsteadOfItsConfirmAndNothingChanges()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroTests.ShowHero(barracks, c => c.uniqueID.ToString() == "a1500000000000000000000000000002");
			EquipmentPanel panel = EquipmentTab(barracks);
			PlayerState player = GameSession.Server.Player;
			RxItem_EquipmentItem held = player.Equipment(new RxGukey("c1500000000000000000000000000005"));
			// The unequip price of the helm the hero holds, the same call as in the swap above.
			int price = GameDataManager.getUnequipCostForEquipment(held.stars, held.level, false);
			// Leaves the player one gold short of the price: with 1000 gold and a price of 300,
			// spent is 701 and 299 gold remains.
			long spent = player.GetCurrency("soft_currency") - (price - 1);
			ChangeGold(-spent);
			try
			{
				// A free helm beats the held one; swapping it would cost more gold than the player has.
				GameSession.Click(panel.autoEquipButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is AutoEquipConfirmDialogController, 10f), "the auto-equip proposal did not show");
				AutoEquipConfirmDialogController dialog = (AutoEquipConfirmDialogController)ScreenDirector.Director.currentDialog;
				EngineLoop.Frame();
				AutoEquipConfirmItemCell helm = dialog.proposedEquipment.First(c => c.slot == RxEquipment_SlotType.helm);
				Assert.True(helm.gameObject.activeSelf);
				// Choosing the swap, which costs the price, is what makes the confirm
				// unaffordable.
				GameSession.Click(helm.swapButton);
				// With too little gold the confirm button is replaced by undeadConfirmButton.
				Assert.False(dialog.confirmButton.gameObject.activeSelf);
				Assert.True(dialog.undeadConfirmButton.gameObject.activeSelf);
				GameSession.Click(dialog.undeadConfirmButton);
				EngineLoop.Frame();
				// Nothing was sent: the server still lists the old helm in the hero's helm slot
				// and the gold is still price - 1.
				Assert.Equal(held.uniqueID, player.Hero(new RxGukey("a1500000000000000000000000000002")).equippedSlots.Single(s => s.slotType == RxEquipment_SlotType.helm).itemID);
				Assert.Equal(price - 1, player.GetCurrency("soft_currency"));
				// Whatever the store shows is closed, then the proposal.
				while (ScreenDirector.Director.currentDialog != null)
				{
					ScreenDialogController open = ScreenDirector.Director.currentDialog;
					GameSession.Click(open.transform.Find("CloseButton").GetComponent<Button>());
					Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != open, 5f), "a dialog did not close");
				}
			}
			finally
			{
				// Gives the gold back even when an assertion fails, so the later tests start with
				// the player's full gold.
				ChangeGold(spent);
			}
			HeroTests.Back(barracks);
		}

		/// <summary>
		/// Works on the equipment screen opened from the hero's weapon slot, checking its four
		/// tabs, its older auto-equip dialog and the sell dialog.
		/// </summary>
		[Fact]
		public void TheEquipmentScreensTabsShowEachListItsAutoEquipButtonTheProposalAndTheSellDialogsSlotsFilter()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroTests.ShowHero(barracks, c => c.uniqueID.ToString() == GearHero);
			EquipmentDialogControllerV2 screen = HeroTests.OpenSlot(barracks, RxEquipment_SlotType.weapon);
			PlayerState player = GameSession.Server.Player;
			EngineLoop.Frame();

			// Each type tab shows its own list and hides the others; the cap text counts the loose jewels
			// on the jewel tab, the pieces no hero wears on the others.
			var tabs = screen.equipmentTypeTabGroup.tabButtonList;
			// The lists in the same order as the tab buttons, so tab i must show lists[i] only.
			Component[] lists = { screen.inventoryEquipmentScrollView, screen.inventoryJewelScrollView, screen.inventoryArtifactScrollView, screen.inventoryCrownScrollView };
			// Visits tab 0 last, so the equipment list is the one shown for the steps that follow.
			foreach (int i in new[] { 1, 2, 3, 0 })
			{
				GameSession.Click(tabs[i]);
				EngineLoop.Frame();
				Assert.Same(tabs[i], screen.equipmentTypeTabGroup.CurrentlySelectedTabButton);
				// For each list, active exactly when its index is the selected tab's.
				for (int j = 0; j < lists.Length; j++) Assert.Equal(i == j, lists[j].gameObject.activeSelf);
				// A jewel is loose when its equippedEquipmentID is the empty RxGukey; the cap text
				// is the localized jewel_max text filled with that count and the game's jewel
				// limit.
				if (i == 1) Assert.Equal(GameDataManager.getLocalizedString("jewel_max", player.jewels.Count(j => j.equippedEquipmentID == new RxGukey()), ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryLimit(Messages.item.RxItem_InventoryType.Jewel)), screen.equipmentCapText.text);
				else Assert.StartsWith("Equipment " + player.equipment.Count(e => e.equippedHeroID == new RxGukey()) + "/", screen.equipmentCapText.text);
			}

			// The screen's auto-equip button shows the server's proposal for the hero: the epic sword
			// unless the hero wears it already.
			GameSession.Click(screen.transform.Find("AutoEquipButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is AutoEquipConfirmDialogController_Old, 10f), "the auto-equip proposal did not show");
			AutoEquipConfirmDialogController_Old proposal = (AutoEquipConfirmDialogController_Old)ScreenDirector.Director.currentDialog;
			// The expectation follows the server's current state: if the hero already wears the
			// epic sword, no sword is proposed.
			bool wearsEpic = player.Hero(new RxGukey(GearHero)).equippedSlots.Any(s => s.itemID.ToString() == EpicSword);
			// The old dialog's cells are indexed by slot value minus one, so the weapon's cell
			// sits at (int)weapon - 1.
			Equipment proposedSword = proposal.proposedEquipment[(int)RxEquipment_SlotType.weapon - 1].GetEquipment();
			Assert.Equal(wearsEpic ? null : EpicSword, proposedSword == null ? null : proposedSword.uniqueID.ToString());
			EngineLoop.Frame();
			GameSession.Click(proposal.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);

			// The sell dialog's slot buttons list that kind's pieces.
			GameSession.Click(screen.sellItemsModeButton);
			// The sell dialog must be on top at once after the tap; IsType fails otherwise and
			// returns it typed.
			EquipmentSellDialogController sell = Assert.IsType<EquipmentSellDialogController>(ScreenDirector.Director.currentDialog);
			foreach (var slot in new[] { RxEquipment_SlotType.helm, RxEquipment_SlotType.weapon })
			{
				EngineLoop.Frame();
				GameSession.Click(sell.transform.Find(slot == RxEquipment_SlotType.helm ? "HelmSlot" : "WeaponSlot").GetComponent<Button>());
				// The free pieces of this slot on the server; the dialog must list that many
				// filled cells.
				int count = player.equipment.Count(e => e.slotType == slot && e.equippedHeroID == new RxGukey());
				Assert.True(GameSession.RunUntil(() =>
				{
					var cells = sell.inventoryEquipmentScrollView.scrollView.GetCells();
					// Cells with no item are allowed, so only filled cells are counted, and each
					// filled cell must be of the tapped slot.
					return cells != null && cells.Cast<EquipmentScrollViewCell>().Count(c => c.GetItem() != null) == count && cells.Cast<EquipmentScrollViewCell>().All(c => c.GetItem() == null || c.GetItem().slot == slot);
				}, 10f), "the sell dialog does not list the " + slot + " pieces: " + count + " " + string.Join(",", (sell.inventoryEquipmentScrollView.scrollView.GetCells() ?? new System.Collections.Generic.LinkedList<Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentCell>()).Cast<EquipmentScrollViewCell>().Select(c => c.GetItem() == null ? "-" : c.GetItem().slot + ":" + c.GetItem().equippedHeroID)));
			}
			EngineLoop.Frame();
			GameSession.Click(sell.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			HeroTests.Back(screen);
			HeroTests.Back(barracks);
		}

		/// <summary>
		/// Cancelling every proposed piece leaves a confirm that has nothing to send; it must
		/// neither log errors nor change the hero.
		/// </summary>
		[Fact]
		public void ConfirmingTheEquipmentScreensAutoEquipProposalWithItsPiecesKeptBackPassesOverTheSlotsWithNoProposal()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroTests.ShowHero(barracks, c => c.uniqueID.ToString() == GearHero);
			EquipmentDialogControllerV2 screen = HeroTests.OpenSlot(barracks, RxEquipment_SlotType.weapon);
			RxItem_HeroItem serverHero = GameSession.Server.Player.Hero(new RxGukey(GearHero));
			// The worn items as one string, compared after the confirm to prove the server changed
			// nothing.
			string worn = string.Join(",", serverHero.equippedSlots.Select(s => s.itemID));
			GameSession.Click(screen.transform.Find("AutoEquipButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is AutoEquipConfirmDialogController_Old, 10f), "the auto-equip proposal did not show");
			AutoEquipConfirmDialogController_Old proposal = (AutoEquipConfirmDialogController_Old)ScreenDirector.Director.currentDialog;
			EngineLoop.Frame();

			// The player keeps back each proposed piece; the slots the server proposes nothing for (the crown
			// at least) keep their default action, and the confirm passes over them: nothing is sent.
			foreach (AutoEquipConfirmItemCell_Old cell in proposal.proposedEquipment.Where(c => c.GetEquipment() != null))
			{
				GameSession.Click(cell.cancelButton);
			}
			// ErrorsLoggedDuring returns whatever errors were logged while the action ran; the
			// list must be empty.
			var errors = DebugTests.ErrorsLoggedDuring(() =>
			{
				GameSession.Click(proposal.confirmButton);
				EngineLoop.Frame();
			});
			Assert.Empty(errors);
			// The proposal stays the current dialog after the confirm, and is closed by its own
			// button.
			Assert.Same(proposal, ScreenDirector.Director.currentDialog);
			Assert.Equal(worn, string.Join(",", serverHero.equippedSlots.Select(s => s.itemID)));
			GameSession.Click(proposal.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			HeroTests.Back(screen);
			HeroTests.Back(barracks);
		}

		/// <summary>
		/// Summons one piece, then turns it to dust, which pays its sell price in gold and removes
		/// it on both sides.
		/// </summary>
		[Fact]
		public void TheEquipmentSummonsDustButtonSellsTheSummonedPieceForItsPrice()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			// The HUD's right-hand button whose ScreenNavigator targets ArtifactSummon; First
			// throws if no such button exists.
			Button summonButton = StoreTests.Hud().rightButtons.Select(b => b.GetComponent<Button>()).First(b => b.GetComponent<ScreenNavigator>().ScreenKeyTarget == "ArtifactSummon");
			GameSession.Click(summonButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is Assets.Scripts.Game.Summon.ArtifactSummonScreenController, 10f), "the equipment summon did not open");
			EngineLoop.Frame();
			var summon = (Assets.Scripts.Game.Summon.ArtifactSummonScreenController)ScreenDirector.Director.currentScreen;
			GameSession.Click(summon.summon1Button);
			// Waits until the results panel shows and holds an item, the piece just summoned.
			Assert.True(GameSession.RunUntil(() => summon.resultsPanel.gameObject.activeSelf && summon.resultsPanel.GetCurrentItem() != null, 10f), "nothing summoned was shown");
			Equipment piece = (Equipment)summon.resultsPanel.GetCurrentItem();
			// The server already holds the summoned piece before it is sold.
			Assert.NotNull(player.Equipment(piece.uniqueID));
			Assert.True(summon.convertToDustButton.gameObject.activeSelf);
			// The piece's sell price in gold, read from its price table by the soft_currency key.
			int price = piece.getSellPrice()["soft_currency"];
			long soft = player.GetCurrency("soft_currency");

			// The dust button asks in the second default dialog, whose confirm sells the piece.
			GameSession.Click(summon.convertToDustButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "the dust was not asked");
			BasicDialogController ask = (BasicDialogController)ScreenDirector.Director.currentDialog;
			// The dust question uses the dialog with screen key BasicDialog02.
			Assert.Equal("BasicDialog02", ask.ScreenKey);
			Assert.Equal(GameDataManager.getLocalizedString("convert_to_dust"), ask.DialogTitleText.text);
			EngineLoop.Frame();
			// The game is told the piece is gone with nothing left that names it: it logs no missing piece.
			var errors = DebugTests.ErrorsLoggedDuring(() =>
			{
				GameSession.Click(ask.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => !summon.convertToDustButton.gameObject.activeSelf, 10f), "the dust was not answered");
			});
			// Only errors about items the game couldn't find count; other logged errors are not
			// checked here.
			Assert.DoesNotContain(errors, e => e.Contains("couldn't find"));
			// The piece is gone from the server and from the game's equipment, and gold rises by
			// its sell price.
			Assert.Null(player.Equipment(piece.uniqueID));
			Assert.DoesNotContain(piece, ClientAccountData.LocalPlayer.getAllEquipment());
			Assert.Equal(soft + price, player.GetCurrency("soft_currency"));
			// The results panel closes once the piece is sold.
			Assert.False(summon.resultsPanel.gameObject.activeSelf);

			Assert.Null(ScreenDirector.Director.currentDialog);
			GameSession.Click(summon.closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		/// <summary>
		/// Runs four socket steps on the plain helm, keeping a running total of gold spent: the two
		/// prices paid and the free destroy.
		/// </summary>
		[Fact]
		public void AHelmsJewelSocketsSetALooseJewelReplaceTheHeldOneKeepingItTakeOneOutForItsPriceAndReplaceOneDestroyingIt()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroTests.ShowHero(barracks, c => c.uniqueID.ToString() == GearHero);
			EquipmentDialogControllerV2 screen = HeroTests.OpenSlot(barracks, RxEquipment_SlotType.helm);
			PlayerState player = GameSession.Server.Player;
			RxItem_EquipmentItem helm = player.Equipment(new RxGukey(PlainHelm));
			// The jewel the helm holds in its first socket, and two loose jewels that fit its two
			// sockets.
			RxItem_JewelItem held = player.Jewel(new RxGukey("d1500000000000000000000000000004"));
			RxItem_JewelItem looseHp = player.Jewel(new RxGukey("d1500000000000000000000000000002"));
			RxItem_JewelItem loosePower = player.Jewel(new RxGukey("d1500000000000000000000000000003"));
			long soft = player.GetCurrency("soft_currency");

			// The plain helm's info view shows its two sockets: the power jewel it holds, and an empty
			// health socket whose equip button opens the picker of loose health jewels.
			GameSession.Click(HeroTests.InventoryCell(screen, PlainHelm));
			EngineLoop.Frame();
			ItemInfoView info = screen.inventoryItemInfoView;
			Assert.True(info.gameObject.activeSelf);
			// Socket 0 holds the power jewel and socket 1 is the empty health socket; the later
			// steps keep these two cells.
			ItemInfoViewJewelCell powerSocket = info.jewelCells[0];
			ItemInfoViewJewelCell hpSocket = info.jewelCells[1];
			Assert.Same(ClientAccountData.LocalPlayer.getJewelByID(held.uniqueID), powerSocket.jewel);
			Assert.Null(hpSocket.jewel);
			Assert.True(hpSocket.equipButton.gameObject.activeSelf && hpSocket.equipButton.interactable);
			// An empty socket offers equip but shows no upgrade text.
			Assert.False(hpSocket.upgradeButtonText.gameObject.activeInHierarchy);
			GameSession.Click(hpSocket.equipButton);
			// PickerCell waits for the picker to list the loose health jewel before its equip
			// button is tapped.
			JewelScrollViewCell pick = PickerCell(screen, looseHp.uniqueID);
			GameSession.Click(pick.equipButton);
			Assert.True(GameSession.RunUntil(() => !screen.equipJewelsScrollView.gameObject.activeSelf, 10f), "the jewel was not set");
			// Setting a jewel is checked three ways: the jewel names the helm, the helm's socket
			// names the jewel, and the game's helm holds it.
			Assert.Equal(helm.uniqueID, looseHp.equippedEquipmentID);
			Assert.Equal(looseHp.uniqueID, helm.jewelSlots[1].jewelID);
			Assert.Equal(looseHp.uniqueID, ClientAccountData.LocalPlayer.getEquipmentByID(helm.uniqueID).jewelSlots[1].jewel.uniqueID);

			// The held power jewel's replace button: the picker's loose power jewel goes in, and the player
			// keeps the held one, taken out for its price.
			int price = GameDataManager.getUnequipCostForJewel(held.stars, held.level);
			EngineLoop.Frame();
			GameSession.Click(powerSocket.replaceButton);
			GameSession.Click(PickerCell(screen, loosePower.uniqueID).equipButton);
			// Picking a jewel for a filled socket brings up JewelDestroyConfirmDialog at once,
			// offering to keep or destroy the held one.
			JewelDestroyConfirmDialog ask = Assert.IsType<JewelDestroyConfirmDialog>(ScreenDirector.Director.currentDialog);
			Assert.Equal(price.ToString(), ask.replacementCostText.text);
			Assert.False(ask.undeadReplacementCostText.gameObject.activeInHierarchy);
			EngineLoop.Frame();
			// The replacement button keeps the old jewel, for its price.
			GameSession.Click(ask.replacementButton);
			Assert.True(GameSession.RunUntil(() => helm.jewelSlots[0].jewelID == loosePower.uniqueID && !screen.equipJewelsScrollView.gameObject.activeSelf, 10f), "the jewel was not replaced");
			// The kept jewel is loose again on the server, still owned, and the new one names the
			// helm.
			Assert.Equal(new RxGukey(), held.equippedEquipmentID);
			Assert.Contains(held, player.jewels);
			Assert.Equal(helm.uniqueID, loosePower.equippedEquipmentID);
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.Null(ScreenDirector.Director.currentDialog);

			// The health jewel's unequip button asks for its price, then takes it out.
			int hpPrice = GameDataManager.getUnequipCostForJewel(looseHp.stars, looseHp.level);
			EngineLoop.Frame();
			GameSession.Click(hpSocket.unequipButton);
			UnequipConfirmDialog confirm = Assert.IsType<UnequipConfirmDialog>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			GameSession.Click(confirm.confirmButton);
			// Waits until both the server's socket and the game's socket are empty.
			Assert.True(GameSession.RunUntil(() => helm.jewelSlots[1].jewelID == new RxGukey() && ClientAccountData.LocalPlayer.getEquipmentByID(helm.uniqueID).jewelSlots[1].jewel == null, 10f), "the jewel was not taken out");
			Assert.Equal(new RxGukey(), looseHp.equippedEquipmentID);
			// Gold has now fallen by both prices: with 1000 gold, a price of 50 and an hpPrice of
			// 40, 910 remains.
			Assert.Equal(soft - price - hpPrice, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price - hpPrice, 5f));

			// The kept jewel goes back in over the power jewel, which the player destroys, for nothing; the game
			// is told it is gone once the helm no longer names it, and logs no missing jewel.
			EngineLoop.Frame();
			GameSession.Click(powerSocket.replaceButton);
			// The kept jewel goes back into socket 0 over the power jewel.
			GameSession.Click(PickerCell(screen, held.uniqueID).equipButton);
			ask = Assert.IsType<JewelDestroyConfirmDialog>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			var errors = DebugTests.ErrorsLoggedDuring(() =>
			{
				// The destroy button drops the socket's jewel instead of keeping it.
				GameSession.Click(ask.destroyButton);
				Assert.True(GameSession.RunUntil(() => helm.jewelSlots[0].jewelID == held.uniqueID && !screen.equipJewelsScrollView.gameObject.activeSelf, 10f), "the jewel was not destroyed");
			});
			Assert.DoesNotContain(errors, e => e.Contains("couldn't find"));
			// The destroyed jewel is gone from the server and the game, the helm holds the kept
			// jewel again, and gold is unchanged by the destroy.
			Assert.DoesNotContain(loosePower, player.jewels);
			Assert.DoesNotContain(ClientAccountData.LocalPlayer.getAllJewels(), j => j.uniqueID == loosePower.uniqueID);
			Assert.Equal(held.uniqueID, ClientAccountData.LocalPlayer.getEquipmentByID(helm.uniqueID).jewelSlots[0].jewel.uniqueID);
			Assert.Equal(soft - price - hpPrice, player.GetCurrency("soft_currency"));

			Assert.Null(ScreenDirector.Director.currentDialog);
			HeroTests.Back(screen);
			HeroTests.Back(barracks);
		}

		/// <summary>
		/// Cuts the gold to one short of the socket's unequip price and proves the confirm does
		/// nothing.
		/// </summary>
		[Fact]
		public void WithoutTheGoldToTakeAJewelOutItsUnequipCannotBeConfirmedAndTheJewelStays()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroTests.ShowHero(barracks, c => c.uniqueID.ToString() == GearHero);
			EquipmentDialogControllerV2 screen = HeroTests.OpenSlot(barracks, RxEquipment_SlotType.helm);
			PlayerState player = GameSession.Server.Player;
			RxItem_EquipmentItem helm = player.Equipment(new RxGukey(PlainHelm));
			GameSession.Click(HeroTests.InventoryCell(screen, PlainHelm));
			EngineLoop.Frame();
			ItemInfoViewJewelCell socket = screen.inventoryItemInfoView.jewelCells[0];
			Jewel jewel = socket.jewel;
			Assert.NotNull(jewel);
			// The price of the jewel the first socket holds, from the game's Jewel record.
			int price = GameDataManager.getUnequipCostForJewel(jewel.stars, jewel.level);
			// As in the swap test, spent leaves exactly price - 1 gold.
			long spent = player.GetCurrency("soft_currency") - (price - 1);
			ChangeGold(-spent);
			try
			{
				// The unequip asks for the price, which the player cannot pay: its confirm cannot be tapped.
				GameSession.Click(socket.unequipButton);
				UnequipConfirmDialog confirm = Assert.IsType<UnequipConfirmDialog>(ScreenDirector.Director.currentDialog);
				EngineLoop.Frame();
				// The confirm cannot be tapped; the tap is still made to prove it changes nothing.
				Assert.False(confirm.confirmButton.interactable);
				GameSession.Click(confirm.confirmButton);
				// Five frames give any reply time to show before the dialog, the jewel and the
				// gold are checked.
				for (int i = 0; i < 5; i++) EngineLoop.Frame();
				Assert.Same(confirm, ScreenDirector.Director.currentDialog);
				Assert.Equal(helm.uniqueID, player.Jewel(jewel.uniqueID).equippedEquipmentID);
				Assert.Equal(price - 1, player.GetCurrency("soft_currency"));
				// A tap outside the dialog closes it without confirming.
				GameSession.TapBesideDialog();
				EngineLoop.Frame();
				Assert.Null(ScreenDirector.Director.currentDialog);
			}
			finally
			{
				// Puts the gold back whatever happened above.
				ChangeGold(spent);
			}
			HeroTests.Back(screen);
			HeroTests.Back(barracks);
		}

		/// <summary>The jewel picker's cell of the jewel, once the picker lists it.</summary>
		static JewelScrollViewCell PickerCell(EquipmentDialogControllerV2 screen, RxGukey jewelId)
		{
			// Set inside the wait and read after it, so the cell found on the last pass is
			// returned.
			JewelScrollViewCell cell = null;
			Assert.True(GameSession.RunUntil(() =>
			{
				// The picker's cells are read only while the picker is shown; when hidden, the
				// wait keeps going.
				var cells = screen.equipJewelsScrollView.gameObject.activeSelf ? screen.equipJewelsScrollView.scrollView.GetCells() : null;
				cell = cells == null ? null : cells.Cast<JewelScrollViewCell>().FirstOrDefault(c => c.GetJewel() != null && c.GetJewel().uniqueID == jewelId);
				return cell != null;
			}, 10f), "the jewel picker does not list " + jewelId);
			// One more frame after the cell appears, before its button is tapped.
			EngineLoop.Frame();
			return cell;
		}

		/// <summary>
		/// Reads the upgrade prices from the tables, refuses the upgrade with one gold short, then
		/// upgrades with the gold and checks every level.
		/// </summary>
		[Fact]
		public void AutoUpgradeRaisesEachWornPieceAndItsJewelsALevelForTheirPricesAndIsRefusedWithoutTheGold()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroTests.ShowHero(barracks, c => c.uniqueID.ToString() == GearHero);
			EquipmentPanel panel = EquipmentTab(barracks);
			PlayerState player = GameSession.Server.Player;
			RxItem_HeroItem hero = player.Hero(new RxGukey(GearHero));
			// What the hero wears and the jewels set in it, each a level up, priced by the game's tables.
			var pieces = hero.equippedSlots.Select(s => player.Equipment(s.itemID)).ToList();
			// The jewels set in those pieces; socket lookups that find no jewel give null and are
			// dropped.
			var jewels = pieces.SelectMany(p => p.jewelSlots).Select(s => player.Jewel(s.jewelID)).Where(j => j != null).ToList();
			Assert.NotEmpty(pieces);
			// The whole auto-upgrade's price: each piece's and each jewel's upgrade cost at its
			// current stars and level, added up.
			int price = pieces.Sum(p => GameDataManager.getUpgradeCostForEquipment(p.stars, p.level)) + jewels.Sum(j => GameDataManager.getUpgradeCostForJewel(j.stars, j.level, false));
			// Levels taken pieces first, then jewels, the same order used in both comparisons
			// after the confirm.
			var levels = pieces.Select(p => p.level).Concat(jewels.Select(j => j.level)).ToList();

			// Refused: the gold is spent elsewhere while the proposal is open; nothing rises.
			AutoUpgradeEquipmentAndJewelsConfirmDialogController dialog = OpenAutoUpgrade(panel, pieces);
			// The gold is lowered only after the proposal opens, so the dialog offers the upgrade
			// and the refusal must come back from the confirm.
			long spent = player.GetCurrency("soft_currency") - (price - 1);
			ChangeGold(-spent);
			try
			{
				GameSession.Click(dialog.confirmButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 10f), "the refusal was not answered");
				BasicDialogController refused = (BasicDialogController)ScreenDirector.Director.currentDialog;
				// The refusal's message is the localized
				// equipment_inventory_auto_equip_failure_message text.
				Assert.Equal(GameDataManager.getLocalizedString("equipment_inventory_auto_equip_failure_message"), refused.DialogMessage.text);
				Assert.Equal(price - 1, player.GetCurrency("soft_currency"));
				// Neither the gold nor any level moved.
				Assert.Equal(levels, pieces.Select(p => p.level).Concat(jewels.Select(j => j.level)));
				EngineLoop.Frame();
				GameSession.Click(refused.ConfirmButton);
				EngineLoop.Frame();
				// Confirming the refusal goes back to the proposal, which is then closed by hand.
				Assert.Same(dialog, ScreenDirector.Director.currentDialog);
				GameSession.Click(dialog.transform.Find("CloseButton").GetComponent<Button>());
				EngineLoop.Frame();
				Assert.Null(ScreenDirector.Director.currentDialog);
			}
			finally
			{
				ChangeGold(spent);
			}

			// With the gold: each piece and jewel rises a level for the sum of their prices.
			long soft = player.GetCurrency("soft_currency");
			// The proposal is opened again now that the gold is back.
			dialog = OpenAutoUpgrade(panel, pieces);
			Assert.True(dialog.confirmButton.interactable);
			GameSession.Click(dialog.confirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 10f), "the auto-upgrade was not answered");
			BasicDialogController done = (BasicDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal(GameDataManager.getLocalizedString("equipment_inventory_auto_upgrade_success_title"), done.DialogTitleText.text);
			// Each piece and jewel is exactly one level up on the server, and the game's records
			// match.
			Assert.Equal(levels.Select(l => l + 1), pieces.Select(p => p.level).Concat(jewels.Select(j => j.level)));
			Assert.All(pieces, p => Assert.Equal(p.level, ClientAccountData.LocalPlayer.getEquipmentByID(p.uniqueID).level));
			Assert.All(jewels, j => Assert.Equal(j.level, ClientAccountData.LocalPlayer.getJewelByID(j.uniqueID).level));
			// The gold falls by the summed price, and the game's gold catches up once the update
			// arrives.
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
			EngineLoop.Frame();
			GameSession.Click(done.ConfirmButton);
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			HeroTests.Back(barracks);
		}

		/// <summary>Taps the tab's auto-upgrade button and waits for the proposal, one upgrade for each worn piece.</summary>
		static AutoUpgradeEquipmentAndJewelsConfirmDialogController OpenAutoUpgrade(EquipmentPanel panel, System.Collections.Generic.List<RxItem_EquipmentItem> pieces)
		{
			Assert.True(panel.autoUpgradeButton.gameObject.activeSelf);
			GameSession.Click(panel.autoUpgradeButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is AutoUpgradeEquipmentAndJewelsConfirmDialogController, 10f), "the auto-upgrade proposal did not show");
			var dialog = (AutoUpgradeEquipmentAndJewelsConfirmDialogController)ScreenDirector.Director.currentDialog;
			EngineLoop.Frame();
			// The proposal's shown cells must cover exactly the worn slots; both sides are sorted,
			// so the cells' order does not matter.
			Assert.Equal(pieces.Select(p => p.slotType).OrderBy(s => s), dialog.proposedEquipments.Where(c => c.gameObject.activeSelf).Select(c => c.slot).OrderBy(s => s));
			// Each shown cell's upgrade toggle starts on, so the confirm upgrades every worn
			// piece.
			Assert.All(dialog.proposedEquipments.Where(c => c.gameObject.activeSelf), c => Assert.True(c.upgradeButton.isOn));
			return dialog;
		}

		/// <summary>Changes the player's gold on the server, which tells the game as it does after a purchase.</summary>
		static void ChangeGold(long amount)
		{
			ChangeCurrency("soft_currency", amount);
		}

		/// <summary>
		/// Changes one currency on the server and waits until the game shows the same amount.
		/// </summary>
		static void ChangeCurrency(string key, long amount)
		{
			PlayerState player = GameSession.Server.Player;
			Messages.currency.RxCurrency_Data data;
			// The change and the snapshot sent to the game are made under the player's lock, so no
			// other change falls between them.
			lock (player)
			{
				// AlterCurrency returns false when the change cannot be made; the helper fails
				// then.
				Assert.True(player.AlterCurrency(key, amount));
				data = player.CurrencyData();
			}
			// The message carries the whole currency data, not only the changed key.
			GameSession.Server.Send(new Messages.account.RxAccount_CurrencyUpdateMessage { accountCurrencyData = data });
			long held = player.GetCurrency(key);
			// The game must reach the server's amount within five seconds.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency(key) == held, 5f), "the game did not take the currency update");
		}

		/// <summary>
		/// Fills the equipment inventory, then buys the next level of space through the summon's
		/// offer.
		/// </summary>
		[Fact]
		public void WithTheEquipmentInventoryFullTheSummonOffersMoreSpaceWhichTheServerSellsForItsLevelsOffer()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			Messages.inventory.RxInventory_InventoryLevelRecord inventory = player.inventory.levels.First(l => l.itemType == "Equipment");
			int level = inventory.inventoryLevel;
			// The offer for the next level is found by id, level plus one: at level 2 it is
			// equipment_inventory_upgrade_3.
			RxStore_OfferItem offer = player.offers.First(o => o.offerID == "equipment_inventory_upgrade_" + (level + 1));
			// Currency and amount come from the offer's first price pair; the gold or gems paid
			// are checked against it.
			string currency = offer.price.currencyPairs[0].currencyKey;
			long price = offer.price.currencyPairs[0].currencyAmount;
			int limit = local.GetInventoryData().GetInventoryLimit(Messages.item.RxItem_InventoryType.Equipment);
			// The inventory is filled before anything else, and Unfill runs in finally to take the
			// swords out again.
			var filler = FillEquipment();
			try
			{
				int pieces = player.equipment.Count;
				long paid = player.GetCurrency(currency);

				// The equipment summon's button offers the next level of space instead of summoning.
				var summon = OpenEquipmentSummon();
				GameSession.Click(summon.summon1Button);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BuyInventoryCapacityDialogController, 5f), "no space was offered");
				var buy = (BuyInventoryCapacityDialogController)ScreenDirector.Director.currentDialog;
				EngineLoop.Frame();
				Assert.Equal(GameDataManager.getLocalizedString("buy_inventory_equipment_title"), buy.dialogTitleText.text);
				Assert.True(buy.buy0Button.gameObject.activeSelf);
				// Only the first buy button shows; the second and its text stay hidden.
				Assert.False(buy.buy1Button.gameObject.activeSelf);
				Assert.False(buy.buy1Text.gameObject.activeInHierarchy);
				Assert.Contains(price.ToString(), buy.buy0Text.text);

				GameSession.Click(buy.buy0Button);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 10f), "the space was not sold");
				BasicDialogController done = (BasicDialogController)ScreenDirector.Director.currentDialog;
				// The space the next level adds, read from the equipment inventory table for level
				// + 1 with its addedCapacity key.
				int added = Assets.Scripts.Core_Library.Extensions.GenericDictionaryExtensions.GetIntWithDefault(GameDataManager.equipmentInventoryData[level + 1], "addedCapacity");
				Assert.Equal(level + 1, inventory.inventoryLevel);
				// The limit rises from the limit read before by exactly that amount, and the
				// success text names the new limit.
				Assert.Equal(limit + added, local.GetInventoryData().GetInventoryLimit(Messages.item.RxItem_InventoryType.Equipment));
				Assert.Equal(GameDataManager.getLocalizedString("buy_inventory_success_equipment_message", limit + added), done.DialogMessage.text);
				Assert.Equal(paid - price, player.GetCurrency(currency));
				Assert.Equal(paid - price, local.currency.getCurrency(currency));
				// Buying space summons nothing: the server's piece count is unchanged.
				Assert.Equal(pieces, player.equipment.Count);
				EngineLoop.Frame();
				GameSession.Click(done.ConfirmButton);
				EngineLoop.Frame();
				Assert.Null(ScreenDirector.Director.currentDialog);
				GameSession.Click(summon.closeButton);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
			}
			finally
			{
				Unfill(filler);
			}
		}

		/// <summary>
		/// Leaves the player one short of the space offer's price in its currency, then checks the
		/// buy dialog sends them to the store instead.
		/// </summary>
		[Fact]
		public void WithoutTheGemsForMoreSpaceTheBuyDialogOffersTheStoreInsteadAndNothingIsSold()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			Messages.inventory.RxInventory_InventoryLevelRecord inventory = player.inventory.levels.First(l => l.itemType == "Equipment");
			int level = inventory.inventoryLevel;
			RxStore_OfferItem offer = player.offers.First(o => o.offerID == "equipment_inventory_upgrade_" + (level + 1));
			string currency = offer.price.currencyPairs[0].currencyKey;
			// spent leaves exactly price - 1 in the offer's currency, as with the gold elsewhere.
			long spent = player.GetCurrency(currency) - (offer.price.currencyPairs[0].currencyAmount - 1);
			var filler = FillEquipment();
			// Filled first, then the currency lowered; the finally block undoes them in the
			// reverse order.
			ChangeCurrency(currency, -spent);
			try
			{
				var summon = OpenEquipmentSummon();
				GameSession.Click(summon.summon1Button);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BuyInventoryCapacityDialogController, 5f), "no space was offered");
				var buy = (BuyInventoryCapacityDialogController)ScreenDirector.Director.currentDialog;
				EngineLoop.Frame();
				// The buy button gives way to the one that sends the player to the store.
				Assert.False(buy.buy0Button.gameObject.activeSelf);
				Assert.True(buy.undeadBuy0Button.gameObject.activeSelf);
				GameSession.Click(buy.undeadBuy0Button);
				EngineLoop.Frame();
				// Neither the inventory level nor the currency changed.
				Assert.Equal(level, inventory.inventoryLevel);
				Assert.Equal(offer.price.currencyPairs[0].currencyAmount - 1, player.GetCurrency(currency));
				// Whatever the store shows is closed, then the dialog.
				while (ScreenDirector.Director.currentDialog != null)
				{
					ScreenDialogController open = ScreenDirector.Director.currentDialog;
					// The buy dialog is closed by its cancel button, any other dialog by its
					// CloseButton.
					GameSession.Click(open == buy ? buy.cancelButton : open.transform.Find("CloseButton").GetComponent<Button>());
					Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != open, 5f), "a dialog did not close");
				}
				GameSession.Click(summon.closeButton);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
			}
			finally
			{
				// The currency is restored before the swords are removed.
				ChangeCurrency(currency, spent);
				Unfill(filler);
			}
		}

		/// <summary>
		/// Fills the equipment inventory to its limit with swords, put in the server's state and told to the
		/// game as loot is.
		/// </summary>
		static System.Collections.Generic.List<RxItem_EquipmentItem> FillEquipment()
		{
			PlayerState player = GameSession.Server.Player;
			int limit = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryLimit(Messages.item.RxItem_InventoryType.Equipment);
			// Adds as many swords as the free places: limit minus the game's current count. When
			// the inventory is already full the range is empty and nothing is added.
			var filler = Enumerable.Range(0, limit - InventoryData.GetCurrentNumItems(Messages.item.RxItem_InventoryType.Equipment))
				.Select(i => new RxItem_EquipmentItem { type = Messages.item.RxItem_InventoryType.Equipment, uniqueID = RxGukey.NewRandom(), quantity = 1, equipmentKey = "sword_power", setType = RxEquipment_SetType.power, statType = RxEquipment_StatType.powerFlat, slotType = RxEquipment_SlotType.weapon, stars = 1, level = 1, artifactKey = "", abilityKey = "" }).ToList();
			// The swords are added to the server's list under the player's lock.
			lock (player) player.equipment.AddRange(filler);
			foreach (RxItem_EquipmentItem sword in filler)
			{
				// Each sword reaches the game as its own item message, its JSON mirroring the
				// fields set above.
				GameSession.Server.Send(new Messages.item.RxItem_AddMessage { itemJson = "{\"type\":\"Equipment\",\"uniqueID\":\"" + sword.uniqueID + "\",\"quantity\":1,\"equipmentKey\":\"sword_power\",\"artifactKey\":\"\",\"equippedHeroID\":\"\",\"level\":1,\"stars\":1,\"slotType\":\"weapon\",\"setType\":\"power\",\"rarity\":\"Normal\",\"statType\":\"powerFlat\"}" });
			}
			// Waits until the game counts exactly the limit; the list is returned so Unfill can
			// remove the same swords.
			Assert.True(GameSession.RunUntil(() => InventoryData.GetCurrentNumItems(Messages.item.RxItem_InventoryType.Equipment) == limit, 5f), "the game did not take the swords");
			return filler;
		}

		/// <summary>Takes the swords FillEquipment added away again.</summary>
		static void Unfill(System.Collections.Generic.List<RxItem_EquipmentItem> filler)
		{
			PlayerState player = GameSession.Server.Player;
			// The game's count before removal, so the wait below can look for count minus the
			// filler.
			int count = InventoryData.GetCurrentNumItems(Messages.item.RxItem_InventoryType.Equipment);
			// Removes from the server the same sword objects FillEquipment added, by reference.
			lock (player) player.equipment.RemoveAll(filler.Contains);
			// One message names all the removed ids.
			GameSession.Server.Send(new RxEquipment_ItemsRemovedMessage { itemIDs = filler.Select(e => e.uniqueID).ToList() });
			// Waits for the game to drop them; the result of the wait is not asserted.
			GameSession.RunUntil(() => InventoryData.GetCurrentNumItems(Messages.item.RxItem_InventoryType.Equipment) == count - filler.Count, 5f);
		}

		/// <summary>The HUD's equipment summon button, and the summon screen it opens.</summary>
		static Assets.Scripts.Game.Summon.ArtifactSummonScreenController OpenEquipmentSummon()
		{
			// Finds the same HUD button as the dust test, by its ScreenNavigator's ArtifactSummon
			// target.
			Button summonButton = StoreTests.Hud().rightButtons.Select(b => b.GetComponent<Button>()).First(b => b.GetComponent<ScreenNavigator>().ScreenKeyTarget == "ArtifactSummon");
			GameSession.Click(summonButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is Assets.Scripts.Game.Summon.ArtifactSummonScreenController, 10f), "the equipment summon did not open");
			EngineLoop.Frame();
			return (Assets.Scripts.Game.Summon.ArtifactSummonScreenController)ScreenDirector.Director.currentScreen;
		}

		/// <summary>
		/// Summons with shards from the summon's shard dialog and checks the shards paid and the
		/// sword gained on both sides.
		/// </summary>
		[Fact]
		public void TheEquipmentSummonsShardsDialogSummonsASwordForTheSwordsShards()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			const string Shards = "equipment_shard_sword_power";
			// The shard summon's offer is found by its id, and its first price pair gives the
			// shard price.
			RxStore_OfferItem offer = player.offers.First(o => o.offerID == "summon_" + Shards);
			long price = offer.price.currencyPairs[0].currencyAmount;
			long shards = player.GetCurrency(Shards);
			// The player must start with enough shards for one summon.
			Assert.True(shards >= price);
			int pieces = player.equipment.Count;

			Button summonButton = StoreTests.Hud().rightButtons.Select(b => b.GetComponent<Button>()).First(b => b.GetComponent<ScreenNavigator>().ScreenKeyTarget == "ArtifactSummon");
			GameSession.Click(summonButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is Assets.Scripts.Game.Summon.ArtifactSummonScreenController, 10f), "the equipment summon did not open");
			EngineLoop.Frame();
			var summon = (Assets.Scripts.Game.Summon.ArtifactSummonScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(summon.itemsPanel.equipmentShardButton.gameObject.activeSelf);

			// The shards button lists the shards held, each against its summon's price.
			GameSession.Click(summon.itemsPanel.equipmentShardButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is EquipmentShardsDialogController, 5f), "the shards did not show");
			var dialog = (EquipmentShardsDialogController)ScreenDirector.Director.currentDialog;
			EquipmentShardsContentCell cell = null;
			Assert.True(GameSession.RunUntil(() =>
			{
				var cells = dialog.scrollViewContentController.GetCells();
				// The dialog must list a single shard cell; SingleOrDefault keeps waiting while it
				// lists none.
				cell = cells == null ? null : cells.Cast<EquipmentShardsContentCell>().SingleOrDefault();
				return cell != null;
			}, 5f), "the shards dialog lists no shard");
			Assert.Equal(GameDataManager.getLocalizedString("currency_" + Shards + "_singular"), cell.titleText.text);
			// The cell shows the shards held over the summon's price, as held/price.
			Assert.Equal(shards + "/" + price, cell.quantityText.text);
			Assert.True(cell.selectButton.interactable);

			// Its select button summons with them: the shards paid, a sword rolled from the shards' table.
			EngineLoop.Frame();
			GameSession.Click(cell.selectButton);
			Assert.True(GameSession.RunUntil(() => summon.resultsPanel.gameObject.activeSelf && summon.resultsPanel.GetCurrentItem() != null, 10f), "nothing summoned was shown");
			Assert.Null(ScreenDirector.Director.currentDialog);
			// One new piece on the server, the last in its list, a sword matching the result
			// shown.
			Assert.Equal(pieces + 1, player.equipment.Count);
			RxItem_EquipmentItem sword = player.equipment.Last();
			Assert.Equal("sword_power", sword.equipmentKey);
			Assert.Equal(sword.uniqueID, summon.resultsPanel.GetCurrentItem().uniqueID);
			// Shards fall by the price on the server and in the game.
			Assert.Equal(shards - price, player.GetCurrency(Shards));
			Assert.Equal(shards - price, ClientAccountData.LocalPlayer.currency.getCurrency(Shards));

			GameSession.Click(summon.closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		/// <summary>
		/// Starts a story battle with a team missing some boots, quits it, and follows the
		/// no-equipment hint to the equipment screen.
		/// </summary>
		[Fact]
		public void QuittingABattleWithAnUnequippedHeroOffersItsEquipmentWhichTheDialogOpens()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			// Energy spent on the launch is put back in finally.
			long energy = player.GetCurrency("energy");
			try
			{
				// The first story node, launched with the saved team (whose heroes wear little).
				var place = Object.FindObjectsOfType<StoryRegionController>().Single(c => c.storyKey == "story1");
				GameSession.Click(place.riftOn);
				var map = (Assets.Scripts.Game.WorldMapScreen.WorldMapScreenController)ScreenDirector.Director.currentScreen;
				Assert.True(GameSession.RunUntil(() => map.storyRegionView.gameObject.activeSelf && map.storyRegionView.scrollView.GetCells() != null && map.storyRegionView.scrollView.GetCells().Count > 0, 10f), "the story region panel did not show its missions");
				GameSession.Click(map.storyRegionView.scrollView.GetCells().First().button);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open");
				var launch = (Assets.Scripts.Game.MissionLaunch.MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
				var teams = launch.GetComponentInChildren<TeamChooser>();
				Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
				GameSession.Click(teams.scrollView.GetCells().First.Value.button);
				// The hero expected in the hint: the first team member with no boots. First throws
				// if every hero wears boots.
				Character unequipped = launch.currentTeam.First(c => c != null && c.getEquipmentInSlot(RxEquipment_SlotType.boots) == null);
				GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);

				// The autoplay HUD's quit button loses the battle; the game over window names the first
				// hero with an empty slot.
				MissionInstanceVisualizer combat = MissionInstanceVisualizer.currentInstance;
				EngineLoop.Frame();
				GameSession.Click(combat.autoplayHUD.quitButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is Assets.Scripts.Game.Combat.NoEquipmentDialog, 30f), "no equipment hint; the dialog is " + ScreenDirector.Director.currentDialog);
				var hint = (Assets.Scripts.Game.Combat.NoEquipmentDialog)ScreenDirector.Director.currentDialog;
				// The window's continue button holds its price, shown and hidden with it.
				Assert.True(combat.gameOverWindow.continueButtonPriceTextTMP.transform.IsChildOf(combat.gameOverWindow.continueButton.transform));
				Assert.Equal(GameDataManager.getLocalizedString("no_equipment_title"), hint.DialogTitleText.text);
				// The hint's message names that hero by its localized name.
				Assert.Equal(GameDataManager.getLocalizedString("no_equipment_message", unequipped.localizedName), hint.DialogMessage.text);

				// Its confirm ends the battle and opens the equipment screen on that hero.
				EngineLoop.Frame();
				GameSession.Click(hint.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Equipment" && ScreenDirector.Director.currentDialog == null, 30f), "the equipment screen did not open; the screen is " + GameSession.CurrentScreen);
				var screen = (EquipmentDialogControllerV2)ScreenDirector.Director.currentScreen;
				// The equipment screen must open on the very Character object taken from the
				// launch team.
				Assert.Same(unequipped, screen.characterContainer.character);
				HeroTests.Back(screen);
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f));
			}
			finally
			{
				// Adds the difference back under the lock: starting at 120 energy and now holding
				// 114, the change is +6.
				lock (player) player.AlterCurrency("energy", energy - player.GetCurrency("energy"));
			}
		}

		/// <summary>Taps the barracks' equipment tab.</summary>
		static EquipmentPanel EquipmentTab(BarracksScreenController barracks)
		{
			// The tab whose tabData is equipment; the panel is read from the selected tab's
			// content object after the tap.
			GameSession.Click(barracks.tabButtonGroup.tabButtonList.First(t => t.tabData == "equipment"));
			EquipmentPanel panel = barracks.tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<EquipmentPanel>();
			// The panel must be shown before one frame runs and the panel is returned.
			Assert.True(panel.gameObject.activeInHierarchy);
			EngineLoop.Frame();
			return panel;
		}
	}
}
