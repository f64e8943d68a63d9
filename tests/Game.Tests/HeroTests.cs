/*
 * Drives the hero and equipment screens end to end with taps and frame steps, then checks both the
 * server's PlayerState in GameSession.Server and the client's ClientAccountData.LocalPlayer. Each
 * test starts a session and opens the barracks through OpenBarracks, then picks a hero with
 * ShowHero. From there it reaches the equipment screen through OpenSlot, or the fusion screen
 * through the info tab's power-up button. Once a reply is seen, money, level and xp are asserted
 * on the server directly, while the client's copies are polled with RunUntil until they catch up.
 * Every test leaves by Back, which requires each screen to be current, so screens are backed out
 * in the reverse order they were opened.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Barracks;
using Assets.Scripts.Game.EquipmentManagement;
using Example;
using GameServer;
using Messages.equipment;
using Messages.hero;
using Messages.item;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The heroes and their equipment, from the world map: the HUD's heroes button opens the barracks,
	/// a hero's info and equipment tabs, the equipment screen that equips, unequips, upgrades and sells,
	/// the fusion screen the info tab's power-up button opens (fusion, evolution) and the hero collection.
	/// </summary>
	public class HeroTests
	{
		/// <summary>
		/// Hero key compared with a character's baseXMLName by the string overload of ShowHero.
		/// </summary>
		const string Knight = "knight_nature";
		/// <summary>
		/// Unique ID of a weapon on the server player. It is wrapped in RxGukey for server lookups
		/// and compared as a string with inventory cells' IDs and the client's equipped item.
		/// </summary>
		const string Sword = "c1000000000000000000000000000001";

		[Fact]
		public void BarracksShowAHeroWhoseSlotEquipsAnItemAndTakesItOffForItsPrice()
		{
			BarracksScreenController barracks = OpenBarracks();
			Character knight = ShowHero(barracks, Knight);
			// Tab 0 of the barracks tab group is treated as the info tab. Its panel must be active
			// once a hero is shown, and its name text must read the hero's localized name.
			Barracks_InfoPanel info = barracks.tabButtonGroup.tabButtonList[0].tabContentObject.GetComponent<Barracks_InfoPanel>();
			Assert.True(info.gameObject.activeInHierarchy);
			Assert.Equal(knight.localizedName, info.heroInfo.characterNameText.text);

			// OpenSlot selects the equipment tab and taps the weapon slot, leaving the Equipment
			// screen current.
			EquipmentDialogControllerV2 screen = OpenSlot(barracks, RxEquipment_SlotType.weapon);
			PlayerState player = GameSession.Server.Player;
			// Later asserts read this same reference after each reply, so they rely on the server
			// updating this record in place.
			RxItem_EquipmentItem sword = player.Equipment(new RxGukey(Sword));
			// Taken before the equip, so the final check of soft minus price also shows that
			// equipping charged nothing.
			long soft = player.GetCurrency("soft_currency");

			// The weapon slot lists the unequipped weapons; the sword's info view equips it.
			EquipmentScrollViewCell cell = InventoryCell(screen, Sword);
			// Tapping the cell opens the inventory item info view, which is checked on the next
			// line.
			GameSession.Click(cell);
			Assert.True(screen.inventoryItemInfoView.gameObject.activeSelf);
			// Lets the newly shown info view run a frame before its equip button is tapped. The
			// same step precedes taps on freshly opened views and dialogs below.
			EngineLoop.Frame();
			GameSession.Click(screen.inventoryItemInfoView.itemCell.equipButton);
			// The equip's reply closes the info view.
			Assert.True(GameSession.RunUntil(() => !screen.inventoryItemInfoView.gameObject.activeSelf, 10f), "the equip was not answered");
			// The equip is checked in three places: the sword's server record, the hero's server
			// slot list, and the client Character, whose weapon's ID is compared as a string with
			// Sword.
			Assert.Equal(knight.uniqueID, sword.equippedHeroID);
			Assert.Contains(player.Hero(knight.uniqueID).equippedSlots, s => s.itemID == sword.uniqueID && s.slotType == RxEquipment_SlotType.weapon);
			Assert.Equal(Sword, knight.getEquipmentInSlot(RxEquipment_SlotType.weapon).uniqueID.ToString());

			// The equipped slot's info button shows the sword, whose unequip asks to pay its price.
			EquippedItemSlot slot = screen.equippedItemsPanel.equippedItemSlots.First(s => s.slotType == RxEquipment_SlotType.weapon);
			EngineLoop.Frame();
			// The slot must show the very Equipment object the client Character holds, not just an
			// equal one.
			Assert.Same(knight.getEquipmentInSlot(RxEquipment_SlotType.weapon), slot.GetEquipment());
			GameSession.Click(slot.getInfoButton);
			Assert.True(screen.equippedItemInfoView.gameObject.activeSelf);
			EngineLoop.Frame();
			GameSession.Click(screen.equippedItemInfoView.itemCell.unequipButton);
			UnequipConfirmDialog confirm = Assert.IsType<UnequipConfirmDialog>(ScreenDirector.Director.currentDialog);
			// Computed from the sword's stars and level with false as the third argument, the same
			// arguments the destroy test uses for its replacement cost. It must be positive, so
			// the currency check below shows a real charge.
			int price = GameDataManager.getUnequipCostForEquipment(sword.stars, sword.level, false);
			Assert.True(price > 0);
			// The confirm dialog shows the price as a plain integer string.
			Assert.Equal(price.ToString(), confirm.costText.text);
			EngineLoop.Frame();
			GameSession.Click(confirm.confirmButton);
			// The unequip's reply closes the info view.
			Assert.True(GameSession.RunUntil(() => !screen.equippedItemInfoView.gameObject.activeSelf, 10f), "the unequip was not answered");
			Assert.Null(knight.getEquipmentInSlot(RxEquipment_SlotType.weapon));
			Assert.Equal(new RxGukey(), sword.equippedHeroID);
			Assert.DoesNotContain(player.Hero(knight.uniqueID).equippedSlots, s => s.itemID == sword.uniqueID);
			// The server's charge is exact as soon as the reply is seen. The client's balance
			// arrives separately, so it is polled for up to five seconds.
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
			Assert.Null(ScreenDirector.Director.currentDialog);

			// Back asserts that the screen is current, so the equipment screen must be left before
			// the barracks.
			Back(screen);
			Back(barracks);
		}

		[Fact]
		public void EquippingIntoAHeldSlotAsksAndDestroyingRemovesTheHeldItem()
		{
			BarracksScreenController barracks = OpenBarracks();
			Character cleric = ShowHero(barracks, "cleric_water");
			EquipmentDialogControllerV2 screen = OpenSlot(barracks, RxEquipment_SlotType.weapon);
			PlayerState player = GameSession.Server.Player;
			// Two weapons no test equips: the first goes in, the second replaces it.
			RxItem_EquipmentItem first = player.Equipment(new RxGukey("c1000000000000000000000000000004"));
			RxItem_EquipmentItem second = player.Equipment(new RxGukey("c1000000000000000000000000000005"));
			// Equip answers no dialog, so the slot must start empty for the first item to go
			// straight in.
			Assert.Null(cleric.getEquipmentInSlot(RxEquipment_SlotType.weapon));
			Equip(screen, first.uniqueID.ToString());
			Assert.Equal(first.uniqueID, cleric.getEquipmentInSlot(RxEquipment_SlotType.weapon).uniqueID);
			// Read after the first equip, so only the replacement's effect on the balance is
			// measured.
			long soft = player.GetCurrency("soft_currency");

			GameSession.Click(InventoryCell(screen, second.uniqueID.ToString()));
			EngineLoop.Frame();
			GameSession.Click(screen.inventoryItemInfoView.itemCell.equipButton);
			// Equipping into an occupied slot opens the destroy-confirm dialog instead of
			// equipping at once.
			EquipmentDestroyConfirmDialog dialog = Assert.IsType<EquipmentDestroyConfirmDialog>(ScreenDirector.Director.currentDialog);
			Assert.True(dialog.destroyButton.gameObject.activeSelf);
			// The replacement cost shown is the unequip cost of the item already held, not of the
			// incoming one. Its undead counterpart must stay hidden.
			Assert.Equal(GameDataManager.getUnequipCostForEquipment(first.stars, first.level, false).ToString(), dialog.replacementCostText.text);
			Assert.False(dialog.undeadReplacementCostText.gameObject.activeInHierarchy);
			EngineLoop.Frame();
			GameSession.Click(dialog.destroyButton);
			Assert.True(GameSession.RunUntil(() => !screen.inventoryItemInfoView.gameObject.activeSelf, 10f), "the equip was not answered");
			// The held item leaves the server's equipment list entirely, rather than only being
			// unequipped. The client's weapon list is checked for it too.
			Assert.DoesNotContain(first, player.equipment);
			Assert.Equal(cleric.uniqueID, second.equippedHeroID);
			Assert.Contains(player.Hero(cleric.uniqueID).equippedSlots, slot => slot.itemID == second.uniqueID);
			Assert.Equal(second.uniqueID, cleric.getEquipmentInSlot(RxEquipment_SlotType.weapon).uniqueID);
			Assert.DoesNotContain(ClientAccountData.LocalPlayer.getEquipmentBySlot(RxEquipment_SlotType.weapon), e => e.uniqueID == first.uniqueID);
			// Destroying costs nothing.
			Assert.Equal(soft, player.GetCurrency("soft_currency"));

			// The cleric goes back to no weapon.
			EquippedItemSlot weaponSlot = screen.equippedItemsPanel.equippedItemSlots.First(slot => slot.slotType == RxEquipment_SlotType.weapon);
			EngineLoop.Frame();
			GameSession.Click(weaponSlot.getInfoButton);
			EngineLoop.Frame();
			GameSession.Click(screen.equippedItemInfoView.itemCell.unequipButton);
			UnequipConfirmDialog confirm = Assert.IsType<UnequipConfirmDialog>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			// This second unequip is paid like the first test's, and only the emptied slot is
			// checked afterwards.
			GameSession.Click(confirm.confirmButton);
			Assert.True(GameSession.RunUntil(() => !screen.equippedItemInfoView.gameObject.activeSelf, 10f), "the unequip was not answered");
			Assert.Null(cleric.getEquipmentInSlot(RxEquipment_SlotType.weapon));

			Back(screen);
			Back(barracks);
		}

		/// <summary>Taps the item's inventory cell, then its equip button, and waits for the reply.</summary>
		static void Equip(EquipmentDialogControllerV2 screen, string itemId)
		{
			GameSession.Click(InventoryCell(screen, itemId));
			EngineLoop.Frame();
			GameSession.Click(screen.inventoryItemInfoView.itemCell.equipButton);
			Assert.True(GameSession.RunUntil(() => !screen.inventoryItemInfoView.gameObject.activeSelf, 10f), "the equip was not answered");
		}

		[Fact]
		public void AnItemsUpgradeButtonRaisesItsLevelForThePriceOfTheNextLevel()
		{
			BarracksScreenController barracks = OpenBarracks();
			ShowHero(barracks, Knight);
			EquipmentDialogControllerV2 screen = OpenSlot(barracks, RxEquipment_SlotType.weapon);
			PlayerState player = GameSession.Server.Player;
			RxItem_EquipmentItem sword = player.Equipment(new RxGukey(Sword));
			// Level and balance are captured before the tap, so both changes can be measured
			// exactly.
			int level = sword.level;
			long soft = player.GetCurrency("soft_currency");
			// The next level's row of the equipment levels table.
			int price = GameDataManager.getUpgradeCostForEquipment(sword.stars, level);
			// Cross-checks the cost function against the table. The row key joins stars and the
			// next level with an underscore, so stars 3 at level 4 read row "3_5", whose
			// soft_currencyRequired column is the price.
			Assert.Equal(System.Convert.ToInt32(GameDataManager.equipmentLevelsData[sword.stars + "_" + (level + 1)]["soft_currencyRequired"]), price);

			GameSession.Click(InventoryCell(screen, Sword));
			EngineLoop.Frame();
			ItemInfoViewItemCell itemCell = screen.inventoryItemInfoView.itemCell;
			// With enough gold, the plain upgrade button shows while the undead button and its
			// text stay hidden. The next test covers the reverse.
			Assert.True(itemCell.upgradeButton.gameObject.activeSelf);
			Assert.False(itemCell.undeadUpgradeButton.gameObject.activeSelf);
			Assert.False(itemCell.undeadUpgradeButtonText.gameObject.activeInHierarchy);
			GameSession.Click(itemCell.upgradeButton);
			// The client's copy of the sword. Its level is polled because the client learns of the
			// upgrade only from the server's reply.
			Equipment item = ClientAccountData.LocalPlayer.getEquipmentByID(sword.uniqueID);
			Assert.True(GameSession.RunUntil(() => item.level == level + 1, 10f), "the sword was not upgraded");
			// The server record rose by exactly one level, and the charge equals the next-level
			// row's price.
			Assert.Equal(level + 1, sword.level);
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
			// The button now offers the level after.
			Assert.Contains(GameDataManager.getUpgradeCostForEquipment(sword.stars, level + 1).ToString(), itemCell.upgradeButtonText.text);

			Back(screen);
			Back(barracks);
		}

		[Fact]
		public void WithoutTheGoldForAnUpgradeTheItemOffersTheGamesDialogAndNothingIsSpent()
		{
			BarracksScreenController barracks = OpenBarracks();
			ShowHero(barracks, Knight);
			EquipmentDialogControllerV2 screen = OpenSlot(barracks, RxEquipment_SlotType.weapon);
			PlayerState player = GameSession.Server.Player;
			RxItem_EquipmentItem sword = player.Equipment(new RxGukey(Sword));
			int level = sword.level;
			int price = GameDataManager.getUpgradeCostForEquipment(sword.stars, level);
			// Amount to remove so that exactly price - 1 remains. For 1000 gold and a price of
			// 300, spent is 1000 - 299 = 701, leaving 299.
			long spent = player.GetCurrency("soft_currency") - (price - 1);
			// The player's gold is spent elsewhere, down to one short of the upgrade.
			ChangeGold(-spent);
			// The finally block hands the removed gold back even when an assert fails, so the
			// player's balance is restored whatever the outcome.
			try
			{
				GameSession.Click(InventoryCell(screen, Sword));
				EngineLoop.Frame();
				ItemInfoViewItemCell itemCell = screen.inventoryItemInfoView.itemCell;
				// One short of the price, the plain upgrade button is hidden and the undead one is
				// shown. Tapping it opens a basic dialog instead of upgrading.
				Assert.False(itemCell.upgradeButton.gameObject.activeSelf);
				Assert.True(itemCell.undeadUpgradeButton.gameObject.activeSelf);
				GameSession.Click(itemCell.undeadUpgradeButton);

				BasicDialogController dialog = Assert.IsType<BasicDialogController>(ScreenDirector.Director.currentDialog);
				// Title and message are compared with localized strings for fixed keys, so the
				// check holds in any language the data provides.
				Assert.Equal(GameDataManager.getLocalizedString("equipment_inventory_upgrade"), dialog.DialogTitleText.text);
				Assert.Equal(GameDataManager.getLocalizedString("insufficient_currency"), dialog.DialogMessage.text);
				EngineLoop.Frame();
				// Confirming only dismisses the dialog; no upgrade request follows.
				GameSession.Click(dialog.ConfirmButton);
				EngineLoop.Frame();
				Assert.Null(ScreenDirector.Director.currentDialog);
				// Nothing was spent: the balance is still price - 1, and the level is unchanged on
				// both server and client.
				Assert.Equal(price - 1, player.GetCurrency("soft_currency"));
				Assert.Equal(level, sword.level);
				Assert.Equal(level, ClientAccountData.LocalPlayer.getEquipmentByID(sword.uniqueID).level);
			}
			finally
			{
				ChangeGold(spent);
			}

			Back(screen);
			Back(barracks);
		}

		[Fact]
		public void TheSellDialogSellsTheMarkedItemForItsLevelsPriceTimesItsRarity()
		{
			BarracksScreenController barracks = OpenBarracks();
			ShowHero(barracks, Knight);
			EquipmentDialogControllerV2 screen = OpenSlot(barracks, RxEquipment_SlotType.helm);
			PlayerState player = GameSession.Server.Player;
			// An unequipped helm of rarity above normal.
			RxItem_EquipmentItem helm = player.equipment.First(e => e.slotType == RxEquipment_SlotType.helm && e.equippedHeroID == new RxGukey() && e.rarity != RxEquipment_Rarity.Normal);
			Equipment item = ClientAccountData.LocalPlayer.getEquipmentByID(helm.uniqueID);
			// The client's sell price for the helm, read from its soft_currency entry.
			int price = item.getSellPrice()["soft_currency"];
			// Expected price is the current level row's sellPrice times the rarity row's
			// sellPriceMod, both parsed as floats, with the int cast truncating toward zero. For
			// example, 150 × 1.5 = 225, and 101 × 1.5 = 151.5 becomes 151.
			Assert.Equal((int)(float.Parse(GameDataManager.equipmentLevelsData[helm.stars + "_" + helm.level]["sellPrice"].ToString()) * float.Parse(GameDataManager.equipmentRarityData[helm.rarity.ToString()]["sellPriceMod"].ToString())), price);
			long soft = player.GetCurrency("soft_currency");

			// The sell-mode button opens the sell dialog as the current dialog.
			GameSession.Click(screen.sellItemsModeButton);
			EquipmentSellDialogController sell = Assert.IsType<EquipmentSellDialogController>(ScreenDirector.Director.currentDialog);
			EquipmentScrollViewCell cell = null;
			// GetCells can return null before the list is built, which the null check covers while
			// the helm's cell is polled for.
			Assert.True(GameSession.RunUntil(() =>
			{
				var cells = sell.inventoryEquipmentScrollView.scrollView.GetCells();
				cell = cells == null ? null : cells.Cast<EquipmentScrollViewCell>().FirstOrDefault(c => c.GetItem() != null && c.GetItem().uniqueID == helm.uniqueID);
				return cell != null;
			}, 10f), "the sell dialog does not list the helm");
			// The sell button stays disabled until a cell is marked; tapping the helm's cell shows
			// its check mark and enables the button.
			Assert.False(sell.sellItemsNowButton.interactable);
			GameSession.Click(cell);
			Assert.True(cell.checkMarkImage.gameObject.activeSelf);
			Assert.True(sell.sellItemsNowButton.interactable);
			GameSession.Click(sell.sellItemsNowButton);

			// The floaty result text appearing is the sign that the sale was answered.
			Assert.True(GameSession.RunUntil(() => sell.sellResultFloatyText.gameObject.activeSelf, 10f), "the sale was not answered");
			Assert.DoesNotContain(helm, player.equipment);
			Assert.DoesNotContain(ClientAccountData.LocalPlayer.getEquipmentBySlot(RxEquipment_SlotType.helm), e => e.uniqueID == helm.uniqueID);
			Assert.Equal(soft + price, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft + price, 5f));
			// Once the sold helm is gone, the sell button is disabled again.
			Assert.False(sell.sellItemsNowButton.interactable);

			EngineLoop.Frame();
			// The close button is found by its child name, and the dialog slot must be empty one
			// frame later.
			GameSession.Click(sell.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			Back(screen);
			Back(barracks);
		}

		[Fact]
		public void PowerUpFusesAMaterialHeroIntoTheHeroWhoGainsItsExperience()
		{
			BarracksScreenController barracks = OpenBarracks();
			Character knight = ShowHero(barracks, Knight);
			PlayerState player = GameSession.Server.Player;
			RxItem_HeroItem target = player.Hero(knight.uniqueID);
			// A hero in no team and not locked: the material.
			RxItem_HeroItem material = player.heroes.First(h => h != target && !h.isLocked && !player.teams.Any(t => t.heroes.Contains(h.uniqueID)));
			Character materialHero = ClientAccountData.LocalPlayer.getHeroByID(material.uniqueID);
			// XP the material would give the knight, computed client-side with 0f as its second
			// argument. It must be positive for the xp check to show a gain.
			int materialXp = materialHero.sacrificeXPFusingIntoHero(knight, 0f);
			Assert.True(materialXp > 0);
			long xp = target.xp;
			long soft = player.GetCurrency("soft_currency");
			// Price is the first currency amount of the server offer whose ID
			// Character.GetFuseOfferID derives from the target and material pair.
			long price = player.offers.First(o => o.offerID == Character.GetFuseOfferID(knight, materialHero)).price.currencyPairs[0].currencyAmount;

			// The info tab's power-up button goes to fusion with the hero as its target.
			Barracks_InfoPanel info = barracks.tabButtonGroup.tabButtonList[0].tabContentObject.GetComponent<Barracks_InfoPanel>();
			Assert.True(info.powerUpButton.gameObject.activeSelf);
			GameSession.Click(info.powerUpButton);
			// The power-up button replaces the barracks with the Fusion screen, whose chooser
			// starts with only the knight selected.
			Assert.Equal("Fusion", GameSession.CurrentScreen);
			Assets.Scripts.Game.Fusion.FusionScreenController fusion = (Assets.Scripts.Game.Fusion.FusionScreenController)ScreenDirector.Director.currentScreen;
			Assert.Equal(new[] { knight.uniqueID }, fusion.characterChooser.SelectedCharacterIDs);

			// The material's cell puts it in a slot; the power-up button fuses it.
			ChooseInFusion(fusion, material.uniqueID);
			// Both ID lists are sorted by their string form before comparing, so the chooser's
			// internal order does not matter.
			Assert.Equal(new[] { knight.uniqueID, material.uniqueID }.OrderBy(id => id.ToString()), fusion.characterChooser.SelectedCharacterIDs.OrderBy(id => id.ToString()));
			Assert.True(fusion.powerupPanelPowerupButton.gameObject.activeSelf);
			GameSession.Click(fusion.powerupPanelPowerupButton);

			// The material's removal from the client is polled for; the server is then checked to
			// have dropped it too.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.getAllHeroes().All(h => h.uniqueID != material.uniqueID), 10f), "the material was not used up");
			Assert.DoesNotContain(material, player.heroes);
			// Server xp is exactly the old xp plus the material's computed gain.
			Assert.Equal(xp + materialXp, target.xp);
			// The server's hero update and answer may come a frame after the material's removal.
			Assert.True(GameSession.RunUntil(() => knight.xp == xp + materialXp, 5f), "the hero has " + knight.xp + " xp");
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
			// The fusion screen's level text must come to match the hero's level after the xp
			// update.
			Assert.True(GameSession.RunUntil(() => fusion.levelText.text == knight.level.ToString(), 5f), "the fusion shows level " + fusion.levelText.text + ", the hero is " + knight.level);
			Assert.Null(ScreenDirector.Director.currentDialog);

			// Fusion took the barracks' place: its back button returns to the map.
			Back(fusion);
			// Backing out of fusion lands on the world map, not the barracks.
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}

		[Fact]
		public void AHeroAtItsTopLevelEvolvesWithAsManyHeroesOfItsStarsAsItHas()
		{
			BarracksScreenController barracks = OpenBarracks();
			PlayerState player = GameSession.Server.Player;
			// A hero at the top level of its stars, and heroes of its stars in no team.
			RxItem_HeroItem target = player.heroes.First(h => ClientAccountData.LocalPlayer.getHeroByID(h.uniqueID).isMaxLevel() && !ClientAccountData.LocalPlayer.getHeroByID(h.uniqueID).isMaxStar());
			// Up to target.stars unlocked heroes with equal stars and the knight_nature key that
			// are in no team. Take caps the count, and the next assert fails if there are fewer; a
			// 3-star target needs three 3-star knights.
			List<RxItem_HeroItem> materials = player.heroes.Where(h => h != target && h.stars == target.stars && h.heroKey == "knight_nature" && !h.isLocked && !player.teams.Any(t => t.heroes.Contains(h.uniqueID))).Take(target.stars).ToList();
			Assert.Equal(target.stars, materials.Count);
			int stars = target.stars;
			long soft = player.GetCurrency("soft_currency");
			// The evolution price comes from the offer named by the evolutionOffer column of
			// heroStarsData for the current stars.
			long price = player.offers.First(o => o.offerID == (string)GameDataManager.heroStarsData[stars]["evolutionOffer"]).price.currencyPairs[0].currencyAmount;

			// The predicate overload picks the exact hero by unique ID rather than by key.
			Character hero = ShowHero(barracks, c => c.uniqueID == target.uniqueID);
			Barracks_InfoPanel info = barracks.tabButtonGroup.tabButtonList[0].tabContentObject.GetComponent<Barracks_InfoPanel>();
			GameSession.Click(info.powerUpButton);
			Assets.Scripts.Game.Fusion.FusionScreenController fusion = (Assets.Scripts.Game.Fusion.FusionScreenController)ScreenDirector.Director.currentScreen;
			// At top level, the fusion screen opens on the evolve panel instead of the power-up
			// panel.
			Assert.True(fusion.evolvePanel.activeSelf);
			Assert.False(fusion.powerupPanel.activeSelf);
			foreach (RxItem_HeroItem material in materials)
			{
				// The evolve button must stay hidden until the last material is chosen. With three
				// required, it is checked hidden before each of the three taps and shown only
				// after the third.
				Assert.False(fusion.evolvePanelEvolveButton.gameObject.activeSelf);
				ChooseInFusion(fusion, material.uniqueID);
			}
			Assert.True(fusion.evolvePanelEvolveButton.gameObject.activeSelf);
			GameSession.Click(fusion.evolvePanelEvolveButton);

			// Evolving raises the stars by one, resets server xp to zero and client level to 1,
			// and uses up every material.
			Assert.True(GameSession.RunUntil(() => hero.stars == stars + 1, 10f), "the hero did not evolve");
			Assert.Equal(stars + 1, target.stars);
			Assert.Equal(0, target.xp);
			Assert.Equal(1, hero.level);
			Assert.All(materials, m => Assert.DoesNotContain(m, player.heroes));
			// The client's hero list is polled until none of the materials remain.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.getAllHeroes().All(h => materials.All(m => m.uniqueID != h.uniqueID)), 5f), "the materials stayed");
			Assert.Equal(soft - price, player.GetCurrency("soft_currency"));
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == soft - price, 5f));
			Assert.Null(ScreenDirector.Director.currentDialog);

			Back(fusion);
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}

		[Fact]
		public void TheHeroCollectionShowsEachElementsHeroesCollectedAsTheServerKeepsThem()
		{
			BarracksScreenController barracks = OpenBarracks();
			// The collection button opens the hero collection as the current dialog.
			GameSession.Click(barracks.heroCollectionButton);
			Assets.Scripts.Game.HeroCollection.HeroCollectionDialogController collection = Assert.IsType<Assets.Scripts.Game.HeroCollection.HeroCollectionDialogController>(ScreenDirector.Director.currentDialog);
			PlayerState player = GameSession.Server.Player;

			// Each element's tab lists its collectible heroes, marked collected for those the player has had.
			foreach (Assets.Scripts.Game.Shared.TabButton tab in collection.tabGroup.tabButtonList)
			{
				// A frame passes before each tab tap, so the previous tab's list can settle first.
				EngineLoop.Frame();
				GameSession.Click(tab);
				// The tab's tabData string names its element. Character.elementFromString converts
				// it, and the result selects that element's templates.
				Character.Element element = Character.elementFromString(tab.tabData);
				List<GameDataManager.HeroCollectionTemplate> templates = GameDataManager.heroCollectionTemplates[element];
				Assert.NotEmpty(templates);
				List<Assets.Scripts.Game.HeroCollection.HeroCollectionContentCell> cells = null;
				// Polls until there is one cell per template, each bound to a template of this
				// element with its hero image shown, so cells still showing the previous tab fail
				// the check.
				Assert.True(GameSession.RunUntil(() =>
				{
					var all = collection.scrollView.GetCells();
					cells = all == null ? null : all.Cast<Assets.Scripts.Game.HeroCollection.HeroCollectionContentCell>().ToList();
					return cells != null && cells.Count == templates.Count && cells.All(c => c.template != null && c.template.element == element && c.heroImage.gameObject.activeSelf);
				}, 10f), "the " + tab.tabData + " tab does not show its heroes");
				foreach (var cell in cells)
				{
					// A template counts as collected when any server hero has its xmlName as
					// heroKey. The client's isHeroInCollection must agree for owned and unowned
					// heroes alike.
					bool owned = player.heroes.Any(h => h.heroKey == cell.template.xmlName);
					Assert.Equal(owned, ClientAccountData.LocalPlayer.isHeroInCollection(cell.template.xmlName));
				}
			}

			// The close button is found by child name. The barracks must be current again for the
			// final Back.
			GameSession.Click(collection.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			Back(barracks);
		}

		/// <summary>Changes the player's gold on the server, which tells the game as it does after a purchase.</summary>
		static void ChangeGold(long amount)
		{
			PlayerState player = GameSession.Server.Player;
			Messages.currency.RxCurrency_Data data;
			// The change and the currency snapshot that gets sent are taken together under a lock
			// on the player object.
			lock (player)
			{
				// AlterCurrency must report success. A negative amount removes gold, as the
				// insufficient-gold test does before restoring it.
				Assert.True(player.AlterCurrency("soft_currency", amount));
				data = player.CurrencyData();
			}
			// The whole currency data goes out as an account currency update, the same message the
			// client gets after a purchase.
			GameSession.Server.Send(new Messages.account.RxAccount_CurrencyUpdateMessage { accountCurrencyData = data });
			long gold = player.GetCurrency("soft_currency");
			// Waits until the client's balance equals the server's new one.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency("soft_currency") == gold, 5f), "the game did not take the gold update");
		}

		/// <summary>Taps the HUD's heroes button on the world map and waits for the barracks and their heroes.</summary>
		internal static BarracksScreenController OpenBarracks()
		{
			// Starts the session, which must land on the world map before the HUD can be searched.
			GameSession.Start();
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
			MainHUDController hud = ScreenDirector.Director.currentScreen.GetComponentInChildren<MainHUDController>(true);
			// Finds the HUD left button whose ScreenNavigator targets the Barracks key, then takes
			// its Button to tap.
			Button heroes = hud.leftButtons.Select(b => b.GetComponent<ScreenNavigator>()).First(n => n.ScreenKeyTarget == "Barracks").GetComponent<Button>();
			GameSession.Click(heroes);
			Assert.Equal("Barracks", GameSession.CurrentScreen);
			BarracksScreenController barracks = (BarracksScreenController)ScreenDirector.Director.currentScreen;
			// The chooser must list one cell per hero the client knows, since ShowHero picks from
			// this full list.
			int count = ClientAccountData.LocalPlayer.getAllHeroes().Count;
			Assert.True(GameSession.RunUntil(() => barracks.chooser.scrollView.GetCells() != null && barracks.chooser.scrollView.GetCells().Count == count, 10f), "the barracks did not list the heroes");
			return barracks;
		}

		/// <summary>Taps the hero's cell in the barracks' chooser.</summary>
		internal static Character ShowHero(BarracksScreenController barracks, string heroKey)
		{
			// Delegates to the predicate overload, matching on baseXMLName.
			return ShowHero(barracks, c => c.baseXMLName == heroKey);
		}

		internal static Character ShowHero(BarracksScreenController barracks, System.Func<Character, bool> which)
		{
			// First cell whose portrait character matches. First throws if none does, which fails
			// the test.
			CharacterChooserScrollViewContentCell cell = barracks.chooser.scrollView.GetCells().Cast<CharacterChooserScrollViewContentCell>().First(c => which(c.characterPortraitContainer.character));
			GameSession.Click(cell);
			// A frame passes after the tap before the caller reads the hero's panels.
			EngineLoop.Frame();
			return cell.characterPortraitContainer.character;
		}

		/// <summary>Taps the hero's cell in the fusion screen's chooser, once listed.</summary>
		static void ChooseInFusion(Assets.Scripts.Game.Fusion.FusionScreenController fusion, RxGukey heroId)
		{
			CharacterChooserScrollViewContentCell cell = null;
			Assert.True(GameSession.RunUntil(() =>
			{
				var cells = fusion.characterChooser.scrollView.GetCells();
				// Cells whose portrait has no character yet are skipped before their IDs are
				// compared.
				cell = cells == null ? null : cells.Cast<CharacterChooserScrollViewContentCell>().FirstOrDefault(c => c.characterPortraitContainer.character != null && c.characterPortraitContainer.character.uniqueID == heroId);
				return cell != null;
			}, 10f), "the chooser does not list " + heroId);
			GameSession.Click(cell);
		}

		/// <summary>Taps the equipment tab, then the slot, which opens the equipment screen on it.</summary>
		internal static EquipmentDialogControllerV2 OpenSlot(BarracksScreenController barracks, RxEquipment_SlotType slotType)
		{
			// The equipment tab is found by its tabData, and its content panel must be active
			// before a slot is tapped.
			GameSession.Click(barracks.tabButtonGroup.tabButtonList.First(t => t.tabData == "equipment"));
			EquipmentPanel panel = barracks.tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<EquipmentPanel>();
			Assert.True(panel.gameObject.activeInHierarchy);
			// The tapped slot is the first panel entry with the requested slot type; the tap must
			// switch to the Equipment screen.
			GameSession.Click(panel.equipment.First(e => e.slot == slotType));
			Assert.Equal("Equipment", GameSession.CurrentScreen);
			// One frame passes before the screen is returned to callers.
			EngineLoop.Frame();
			return (EquipmentDialogControllerV2)ScreenDirector.Director.currentScreen;
		}

		/// <summary>The inventory list's cell of the item, once the list is built.</summary>
		internal static EquipmentScrollViewCell InventoryCell(EquipmentDialogControllerV2 screen, string itemId)
		{
			EquipmentScrollViewCell cell = null;
			Assert.True(GameSession.RunUntil(() =>
			{
				var cells = screen.inventoryEquipmentScrollView.scrollView.GetCells();
				// IDs are compared as strings, so callers can pass a constant such as Sword or an
				// ID converted with ToString.
				cell = cells == null ? null : cells.Cast<EquipmentScrollViewCell>().FirstOrDefault(c => c.GetItem() != null && c.GetItem().uniqueID.ToString() == itemId);
				return cell != null;
			}, 10f), "the inventory does not list " + itemId);
			return cell;
		}

		/// <summary>Taps the screen's back button.</summary>
		internal static void Back(ScreenController screen)
		{
			// The screen must be current before its back button is tapped. Afterwards it is either
			// destroyed, which Unity's overloaded == reports as null, or no longer current.
			Assert.Same(screen, ScreenDirector.Director.currentScreen);
			GameSession.Click(screen.transform.Find("BackButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.True(screen == null || ScreenDirector.Director.currentScreen != screen);
		}
	}
}
