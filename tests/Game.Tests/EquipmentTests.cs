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
