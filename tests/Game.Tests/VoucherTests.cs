using System;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Example;
using GameServer;
using Messages.equipment;
using Messages.voucher;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The vouchers of the inbox, from the world map's inbox button: the server redeems only the vouchers
	/// of its own list for the player, and grants what they hold.
	/// </summary>
	public class VoucherTests
	{
		/// <summary>The voucher the server's player data ships: a sword.</summary>
		static readonly RxGukey ShippedVoucher = new RxGukey("e1000000000000000000000000000001");

		/// <summary>The inbox, opened by the HUD's inbox button.</summary>
		static VoucherScreenDialogController OpenInbox()
		{
			GameSession.Click(StoreTests.Hud().inboxButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is VoucherScreenDialogController, 10f), "the inbox did not open");
			EngineLoop.Frame();
			return (VoucherScreenDialogController)ScreenDirector.Director.currentDialog;
		}

		static VoucherCell Cell(VoucherScreenDialogController inbox, RxGukey voucherID)
		{
			return inbox.mainPanel.scrollView.scrollRect.content.GetComponentsInChildren<VoucherCell>().SingleOrDefault(c => c.Voucher.uniqueID == voucherID);
		}

		[Fact]
		public void AVoucherRedeemedFromTheHudsInboxGrantsItsItemAndLeavesTheInbox()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			int equipment = server.equipment.Count;

			VoucherScreenDialogController inbox = OpenInbox();
			VoucherCell cell = Cell(inbox, ShippedVoucher);
			Assert.NotNull(cell);
			Assert.Equal("A welcome gift: " + GameDataManager.getLocalizedString("equipment_sword_power"), cell.subjectText.text);
			// It expires far off: its time left is not shown.
			Assert.False(cell.expirationText.gameObject.activeInHierarchy);

			GameSession.Click(cell.redeemButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is ItemRewardDialog, 10f), "the reward was not shown");
			ItemRewardDialog reward = (ItemRewardDialog)ScreenDirector.Director.currentDialog;

			// The sword is the player's now, under the id the server gave it, and the voucher is gone.
			Assert.Equal(equipment + 1, server.equipment.Count);
			RxItem_EquipmentItem sword = server.equipment.Last();
			Assert.Equal("sword_power", sword.equipmentKey);
			Assert.Equal(2, sword.stars);
			Assert.DoesNotContain(server.vouchers, v => v.uniqueID == ShippedVoucher);
			RewardItemPanel shown = reward.rewardItemPanels[0];
			Assert.True(shown.gameObject.activeSelf);
			Assert.Equal(sword.uniqueID, shown.item.uniqueID);
			Assert.Equal("New Item!", shown.titleTMP.text);
			Assert.False(shown.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			Assert.NotNull(local.getEquipmentByID(sword.uniqueID));
			Assert.Null(Cell(inbox, ShippedVoucher));

			GameSession.Click(reward.transform.Find("ConfirmButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Same(inbox, ScreenDirector.Director.currentDialog);
			GameSession.Click(inbox.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
			Assert.Equal(Program.WorldMapScreenKey, GameSession.CurrentScreen);
		}

		[Fact]
		public void ACurrencyVoucherRedeemedFromTheInboxGrantsItsCurrencyAndFloatsItUp()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long scrolls = server.GetCurrency("summon_scroll");

			// A gift of 4 summon scrolls arrives in the server's list; the inbox's refresh button fetches it.
			RxItem_VoucherItem gift = CurrencyGift("summon_scroll", 4);
			lock (server)
			{
				server.vouchers.Add(gift);
			}
			VoucherScreenDialogController inbox = OpenInbox();
			GameSession.Click(inbox.refreshButton);
			Assert.True(GameSession.RunUntil(() => Cell(inbox, gift.uniqueID) != null, 10f), "the new gift did not show");
			EngineLoop.Frame();
			Assert.Equal("A welcome gift: Summon Scrolls", Cell(inbox, gift.uniqueID).subjectText.text);

			// The scrolls float up over the inbox, and the reward dialog closes by itself.
			GameSession.Click(Cell(inbox, gift.uniqueID).redeemButton);
			Assert.True(GameSession.RunUntil(() => UnityEngine.Object.FindObjectsOfType<FloatyTextPrefab>().Any(f => f.type == FloatyTextManager.FloatyTextType.Reward && f.texts.Any(t => t.text == "Summon Scroll x4")), 10f), "the scrolls did not float up");
			Assert.Equal(scrolls + 4, server.GetCurrency("summon_scroll"));
			Assert.Equal(scrolls + 4, local.currency.getCurrency("summon_scroll"));
			Assert.DoesNotContain(server.vouchers, v => v.uniqueID == gift.uniqueID);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == inbox, 5f), "the reward dialog did not close");
			Assert.Null(Cell(inbox, gift.uniqueID));

			GameSession.Click(inbox.transform.Find("CloseButton").GetComponent<Button>());
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
		}

		/// <summary>A voucher of currency, as the server sends one.</summary>
		static RxItem_VoucherItem CurrencyGift(string currencyKey, int quantity)
		{
			return DataBinder.Fill(new RxItem_VoucherItem
			{
				type = Messages.item.RxItem_InventoryType.Voucher,
				uniqueID = RxGukey.NewRandom(),
				quantity = 1,
				senderAccountName = "",
				voucherType = RxVoucher_VoucherType.Currency,
				itemQuantity = quantity,
				serializedItemJSON = "{\"currencyKey\":\"" + currencyKey + "\",\"quantity\":" + quantity + "}",
				expirationTime = DateTime.UtcNow.AddDays(7),
				iconName = "inboxGift",
				subjectStringID = "voucher_subject_welcome_gift",
				offerDisplayID = ""
			});
		}

		[Fact]
		public void AVoucherTheServerNoLongerHoldsIsRefusedAndTheGameSaysTheClaimFailed()
		{
			PlayerState server = GameSession.Server.Player;
			ClientAccountData local = ClientAccountData.LocalPlayer;
			long gems = server.GetCurrency("hard_currency");

			// A gift of gems arrives in the server's list; the inbox's refresh button fetches it.
			RxItem_VoucherItem gift = DataBinder.Fill(new RxItem_VoucherItem
			{
				type = Messages.item.RxItem_InventoryType.Voucher,
				uniqueID = RxGukey.NewRandom(),
				quantity = 1,
				senderAccountName = "",
				voucherType = RxVoucher_VoucherType.Currency,
				itemQuantity = 50,
				serializedItemJSON = "{\"currencyKey\":\"hard_currency\",\"quantity\":50}",
				expirationTime = DateTime.UtcNow.AddDays(7),
				iconName = "inboxGift",
				subjectStringID = "voucher_subject_welcome_gift",
				offerDisplayID = ""
			});
			lock (server)
			{
				server.vouchers.Add(gift);
			}
			VoucherScreenDialogController inbox = OpenInbox();
			GameSession.Click(inbox.refreshButton);
			Assert.True(GameSession.RunUntil(() => Cell(inbox, gift.uniqueID) != null, 10f), "the new gift did not show");
			// Its cell wires its redeem button when it starts, on the next frame.
			EngineLoop.Frame();

			// Claimed elsewhere meanwhile: the server's list no longer has it.
			lock (server)
			{
				server.vouchers.Remove(gift);
			}
			GameSession.Click(Cell(inbox, gift.uniqueID).redeemButton);
			BasicDialogController error = StoreTests.WaitForDialog("Claim Failed");
			Assert.Equal("This gift could not be claimed.", error.DialogMessage.text);
			Assert.DoesNotContain(ScreenDirector.Director.DialogsOnStack(), d => d is VoucherScreenDialogController);
			Assert.Equal(gems, server.GetCurrency("hard_currency"));
			Assert.Equal(gems, local.currency.getCurrency("hard_currency"));

			GameSession.Click(error.ConfirmButton);
			EngineLoop.Frame();
			Assert.Null(ScreenDirector.Director.currentDialog);
		}
	}
}
