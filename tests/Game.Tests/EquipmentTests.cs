using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Barracks;
using Assets.Scripts.Game.EquipmentManagement;
using Example;
using GameServer;
using Messages.equipment;
using Messages.hero;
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
		const string GearHero = "a1500000000000000000000000000001";
		const string RareSword = "c1500000000000000000000000000001";
		const string EpicSword = "c1500000000000000000000000000002";
		const string EpicHelm = "c1500000000000000000000000000003";
		const string PlainHelm = "c1500000000000000000000000000004";

		[Fact]
		public void AutoEquipProposesTheBestFreePiecesAndEquipsThemSwappingTheHeldSwordForItsPrice()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			Character hero = HeroTests.ShowHero(barracks, c => c.uniqueID.ToString() == GearHero);
			EquipmentPanel panel = EquipmentTab(barracks);
			PlayerState player = GameSession.Server.Player;
			RxItem_HeroItem serverHero = player.Hero(new RxGukey(GearHero));
			RxItem_EquipmentItem rare = player.Equipment(new RxGukey(RareSword));
			Assert.Equal(RareSword, hero.getEquipmentInSlot(RxEquipment_SlotType.weapon).uniqueID.ToString());
			Assert.Null(hero.getEquipmentInSlot(RxEquipment_SlotType.helm));
			long soft = player.GetCurrency("soft_currency");
			int price = GameDataManager.getUnequipCostForEquipment(rare.stars, rare.level, false);

			// The tab's auto-equip button asks the server, whose proposal the dialog shows: the epic sword
			// for the held one, the epic helm for the empty slot.
			GameSession.Click(panel.autoEquipButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is AutoEquipConfirmDialogController, 10f), "the auto-equip proposal did not show");
			AutoEquipConfirmDialogController dialog = (AutoEquipConfirmDialogController)ScreenDirector.Director.currentDialog;
			EngineLoop.Frame();
			AutoEquipConfirmItemCell sword = dialog.proposedEquipment.First(c => c.slot == RxEquipment_SlotType.weapon);
			AutoEquipConfirmItemCell helm = dialog.proposedEquipment.First(c => c.slot == RxEquipment_SlotType.helm);
			Assert.True(sword.gameObject.activeSelf);
			Assert.True(helm.gameObject.activeSelf);
			Assert.Equal(EpicSword, sword.equipmentVis.GetEquipment().uniqueID.ToString());
			Assert.Equal(EpicHelm, helm.equipmentVis.GetEquipment().uniqueID.ToString());
			Assert.True(helm.equipButton.isOn);
			Assert.True(sword.swapButton.gameObject.activeSelf);
			Assert.All(dialog.proposedEquipment.Where(c => c != sword && c != helm), c => Assert.False(c.gameObject.activeSelf));

			// The player keeps the held sword rather than destroying it: swap, for its unequip price.
			GameSession.Click(sword.swapButton);
			Assert.True(sword.swapButton.isOn);
			Assert.Contains(price.ToString(), dialog.priceText.text);
			Assert.True(dialog.confirmButton.interactable);
			GameSession.Click(dialog.confirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 10f), "the auto-equip was not answered");
			BasicDialogController done = (BasicDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal(GameDataManager.getLocalizedString("equipment_inventory_auto_equip_success_title"), done.DialogTitleText.text);

			Assert.Contains(serverHero.equippedSlots, s => s.slotType == RxEquipment_SlotType.weapon && s.itemID.ToString() == EpicSword);
			Assert.Contains(serverHero.equippedSlots, s => s.slotType == RxEquipment_SlotType.helm && s.itemID.ToString() == EpicHelm);
			Assert.Equal(new RxGukey(), rare.equippedHeroID);
			Assert.Contains(rare, player.equipment);
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.Equal(EpicSword, hero.getEquipmentInSlot(RxEquipment_SlotType.weapon).uniqueID.ToString());
			Assert.Equal(EpicHelm, hero.getEquipmentInSlot(RxEquipment_SlotType.helm).uniqueID.ToString());
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));

			EngineLoop.Frame();
			GameSession.Click(done.ConfirmButton);
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			HeroTests.Back(barracks);
		}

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
			Component[] lists = { screen.inventoryEquipmentScrollView, screen.inventoryJewelScrollView, screen.inventoryArtifactScrollView, screen.inventoryCrownScrollView };
			foreach (int i in new[] { 1, 2, 3, 0 })
			{
				GameSession.Click(tabs[i]);
				EngineLoop.Frame();
				Assert.Same(tabs[i], screen.equipmentTypeTabGroup.CurrentlySelectedTabButton);
				for (int j = 0; j < lists.Length; j++) Assert.Equal(i == j, lists[j].gameObject.activeSelf);
				if (i == 1) Assert.Equal(GameDataManager.getLocalizedString("jewel_max", player.jewels.Count(j => j.equippedEquipmentID == new RxGukey()), ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryLimit(Messages.item.RxItem_InventoryType.Jewel)), screen.equipmentCapText.text);
				else Assert.StartsWith("Equipment " + player.equipment.Count(e => e.equippedHeroID == new RxGukey()) + "/", screen.equipmentCapText.text);
			}

			// The screen's auto-equip button shows the server's proposal for the hero: the epic sword
			// unless the hero wears it already.
			GameSession.Click(screen.transform.Find("AutoEquipButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is AutoEquipConfirmDialogController_Old, 10f), "the auto-equip proposal did not show");
			AutoEquipConfirmDialogController_Old proposal = (AutoEquipConfirmDialogController_Old)ScreenDirector.Director.currentDialog;
			bool wearsEpic = player.Hero(new RxGukey(GearHero)).equippedSlots.Any(s => s.itemID.ToString() == EpicSword);
			Equipment proposedSword = proposal.proposedEquipment[(int)RxEquipment_SlotType.weapon - 1].GetEquipment();
			Assert.Equal(wearsEpic ? null : EpicSword, proposedSword == null ? null : proposedSword.uniqueID.ToString());
			EngineLoop.Frame();
			GameSession.Click(proposal.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);

			// The sell dialog's slot buttons list that kind's pieces.
			GameSession.Click(screen.sellItemsModeButton);
			EquipmentSellDialogController sell = Assert.IsType<EquipmentSellDialogController>(ScreenDirector.Director.currentDialog);
			foreach (var slot in new[] { RxEquipment_SlotType.helm, RxEquipment_SlotType.weapon })
			{
				EngineLoop.Frame();
				GameSession.Click(sell.transform.Find(slot == RxEquipment_SlotType.helm ? "HelmSlot" : "WeaponSlot").GetComponent<Button>());
				int count = player.equipment.Count(e => e.slotType == slot && e.equippedHeroID == new RxGukey());
				Assert.True(GameSession.RunUntil(() =>
				{
					var cells = sell.inventoryEquipmentScrollView.scrollView.GetCells();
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

		[Fact]
		public void TheEquipmentSummonsDustButtonSellsTheSummonedPieceForItsPrice()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			Button summonButton = StoreTests.Hud().rightButtons.Select(b => b.GetComponent<Button>()).First(b => b.GetComponent<ScreenNavigator>().ScreenKeyTarget == "ArtifactSummon");
			GameSession.Click(summonButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentScreen is Assets.Scripts.Game.Summon.ArtifactSummonScreenController, 10f), "the equipment summon did not open");
			EngineLoop.Frame();
			var summon = (Assets.Scripts.Game.Summon.ArtifactSummonScreenController)ScreenDirector.Director.currentScreen;
			GameSession.Click(summon.summon1Button);
			Assert.True(GameSession.RunUntil(() => summon.resultsPanel.gameObject.activeSelf && summon.resultsPanel.GetCurrentItem() != null, 10f), "nothing summoned was shown");
			Equipment piece = (Equipment)summon.resultsPanel.GetCurrentItem();
			Assert.NotNull(player.Equipment(piece.uniqueID));
			Assert.True(summon.convertToDustButton.gameObject.activeSelf);
			int price = piece.getSellPrice()["soft_currency"];
			long soft = player.GetCurrency("soft_currency");

			// The dust button asks in the second default dialog, whose confirm sells the piece.
			GameSession.Click(summon.convertToDustButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "the dust was not asked");
			BasicDialogController ask = (BasicDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("BasicDialog02", ask.ScreenKey);
			Assert.Equal(GameDataManager.getLocalizedString("convert_to_dust"), ask.DialogTitleText.text);
			EngineLoop.Frame();
			GameSession.Click(ask.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => !summon.convertToDustButton.gameObject.activeSelf, 10f), "the dust was not answered");
			Assert.Null(player.Equipment(piece.uniqueID));
			Assert.Null(ClientAccountData.LocalPlayer.getEquipmentByID(piece.uniqueID));
			Assert.Equal(soft + price, player.GetCurrency("soft_currency"));
			Assert.False(summon.resultsPanel.gameObject.activeSelf);

			Assert.Null(ScreenDirector.Director.currentDialog);
			GameSession.Click(summon.closeButton);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 5f));
		}

		[Fact]
		public void AHelmsJewelSocketsSetALooseJewelReplaceTheHeldOneKeepingItAndTakeOneOutForItsPrice()
		{
			BarracksScreenController barracks = HeroTests.OpenBarracks();
			HeroTests.ShowHero(barracks, c => c.uniqueID.ToString() == GearHero);
			EquipmentDialogControllerV2 screen = HeroTests.OpenSlot(barracks, RxEquipment_SlotType.helm);
			PlayerState player = GameSession.Server.Player;
			RxItem_EquipmentItem helm = player.Equipment(new RxGukey(PlainHelm));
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
			ItemInfoViewJewelCell powerSocket = info.jewelCells[0];
			ItemInfoViewJewelCell hpSocket = info.jewelCells[1];
			Assert.Same(ClientAccountData.LocalPlayer.getJewelByID(held.uniqueID), powerSocket.jewel);
			Assert.Null(hpSocket.jewel);
			Assert.True(hpSocket.equipButton.gameObject.activeSelf && hpSocket.equipButton.interactable);
			GameSession.Click(hpSocket.equipButton);
			JewelScrollViewCell pick = PickerCell(screen, looseHp.uniqueID);
			GameSession.Click(pick.equipButton);
			Assert.True(GameSession.RunUntil(() => !screen.equipJewelsScrollView.gameObject.activeSelf, 10f), "the jewel was not set");
			Assert.Equal(helm.uniqueID, looseHp.equippedEquipmentID);
			Assert.Equal(looseHp.uniqueID, helm.jewelSlots[1].jewelID);
			Assert.Equal(looseHp.uniqueID, ClientAccountData.LocalPlayer.getEquipmentByID(helm.uniqueID).jewelSlots[1].jewel.uniqueID);

			// The held power jewel's replace button: the picker's loose power jewel goes in, and the player
			// keeps the held one, taken out for its price.
			int price = GameDataManager.getUnequipCostForJewel(held.stars, held.level);
			EngineLoop.Frame();
			GameSession.Click(powerSocket.replaceButton);
			GameSession.Click(PickerCell(screen, loosePower.uniqueID).equipButton);
			JewelDestroyConfirmDialog ask = Assert.IsType<JewelDestroyConfirmDialog>(ScreenDirector.Director.currentDialog);
			Assert.Equal(price.ToString(), ask.replacementCostText.text);
			EngineLoop.Frame();
			GameSession.Click(ask.replacementButton);
			Assert.True(GameSession.RunUntil(() => helm.jewelSlots[0].jewelID == loosePower.uniqueID && !screen.equipJewelsScrollView.gameObject.activeSelf, 10f), "the jewel was not replaced");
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
			Assert.True(GameSession.RunUntil(() => helm.jewelSlots[1].jewelID == new RxGukey() && ClientAccountData.LocalPlayer.getEquipmentByID(helm.uniqueID).jewelSlots[1].jewel == null, 10f), "the jewel was not taken out");
			Assert.Equal(new RxGukey(), looseHp.equippedEquipmentID);
			Assert.Equal(soft - price - hpPrice, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price - hpPrice, 5f));

			Assert.Null(ScreenDirector.Director.currentDialog);
			HeroTests.Back(screen);
			HeroTests.Back(barracks);
		}

		/// <summary>The jewel picker's cell of the jewel, once the picker lists it.</summary>
		static JewelScrollViewCell PickerCell(EquipmentDialogControllerV2 screen, RxGukey jewelId)
		{
			JewelScrollViewCell cell = null;
			Assert.True(GameSession.RunUntil(() =>
			{
				var cells = screen.equipJewelsScrollView.gameObject.activeSelf ? screen.equipJewelsScrollView.scrollView.GetCells() : null;
				cell = cells == null ? null : cells.Cast<JewelScrollViewCell>().FirstOrDefault(c => c.GetJewel() != null && c.GetJewel().uniqueID == jewelId);
				return cell != null;
			}, 10f), "the jewel picker does not list " + jewelId);
			EngineLoop.Frame();
			return cell;
		}

		/// <summary>Taps the barracks' equipment tab.</summary>
		static EquipmentPanel EquipmentTab(BarracksScreenController barracks)
		{
			GameSession.Click(barracks.tabButtonGroup.tabButtonList.First(t => t.tabData == "equipment"));
			EquipmentPanel panel = barracks.tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<EquipmentPanel>();
			Assert.True(panel.gameObject.activeInHierarchy);
			EngineLoop.Frame();
			return panel;
		}
	}
}
