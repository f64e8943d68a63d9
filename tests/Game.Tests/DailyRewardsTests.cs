using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Extensions;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.CalendarRewards;
using GameServer;
using Messages.dailyloginrewards;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The daily login calendar: the server grants the day's reward at login and the game shows the
	/// calendar once the intro tutorial is over; the HUD's calendar button shows it again; a day that
	/// turns while the player is on grants the next day, which the calendar marks claimed.
	/// </summary>
	public class DailyRewardsTests
	{
		const string Calendar = "daily_login";

		[Fact]
		public void TheLoginGrantsTheDaysRewardAndTheHudButtonShowsTheCalendarWithTheDaysClaimed()
		{
			GameSession.Start();
			RxDailyLoginRewards_CalendarData calendar = GameSession.Server.Player.dailyLoginRewards.dailyLoginCalendar;
			Assert.Contains("DailyLoginRewards", GameSession.DialogsAtStart);
			Assert.Equal(Calendar, calendar.currentCalendarId);
			Assert.True(calendar.numGranted >= 1);

			MainHUDController hud = UnityEngine.Object.FindObjectOfType<MainHUDController>();
			Assert.True(hud.dailyLoginCalendarButton.gameObject.activeSelf);
			GameSession.Click(hud.dailyLoginCalendarButton);
			DailyLoginRewardsScreenDialogController dialog = ShownCalendar();
			AssertShowsCalendar(dialog, calendar.numGranted);

			GameSession.TapBesideDialog();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
		}

		[Fact]
		public void EachDayThatTurnsGrantsTheNextDayUntilTheCalendarIsUsedUp()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxDailyLoginRewards_CalendarData calendar = player.dailyLoginRewards.dailyLoginCalendar;
			List<CSVDataRow> days = GameDataManager.calendarRewardsData[Calendar];

			while (calendar.numGranted < days.Count)
			{
				int day = calendar.numGranted;
				RewardItem reward = GameDataManager.getRewardItemPairsFromString(days[day].GetStringWithDefault("rewardItems")).Single();
				long before = player.GetCurrency(reward.rewardItemKey);

				GameSession.Server.TurnDay();
				DailyLoginRewardsScreenDialogController dialog = ShownCalendar();
				Assert.Equal(day + 1, calendar.numGranted);
				Assert.Equal(before + reward.quantity, player.GetCurrency(reward.rewardItemKey));
				Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.currency.getCurrency(reward.rewardItemKey) == player.GetCurrency(reward.rewardItemKey), 5f));

				// The day just granted is marked claimed a moment after the calendar opens.
				Assert.False(dialog.dayClaimedMarks[day].activeSelf);
				Assert.True(GameSession.RunUntil(() => dialog.dayClaimedMarks[day].activeSelf, 5f), "day " + (day + 1) + " was not marked claimed");
				AssertShowsCalendar(dialog, calendar.numGranted);
				GameSession.TapBesideDialog();
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			}

			// Every day granted: a day turning grants nothing and shows nothing.
			long soft = player.GetCurrency("soft_currency");
			GameSession.Server.TurnDay();
			Assert.False(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog != null, 2f), "a used-up calendar showed");
			Assert.Equal(days.Count, calendar.numGranted);
			Assert.Equal(soft, player.GetCurrency("soft_currency"));
		}

		/// <summary>The calendar dialog, once it shows and has the server's calendar.</summary>
		static DailyLoginRewardsScreenDialogController ShownCalendar()
		{
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is DailyLoginRewardsScreenDialogController, 5f), "the calendar did not show");
			DailyLoginRewardsScreenDialogController dialog = (DailyLoginRewardsScreenDialogController)ScreenDirector.Director.currentDialog;
			Assert.True(GameSession.RunUntil(() => dialog.dayRewards[0].rewardQuantity.text != "", 5f), "the calendar was not filled");
			return dialog;
		}

		/// <summary>Each day of the calendar shows its reward, and the days granted are marked claimed.</summary>
		static void AssertShowsCalendar(DailyLoginRewardsScreenDialogController dialog, int granted)
		{
			List<CSVDataRow> days = GameDataManager.calendarRewardsData[Calendar];
			Assert.Equal(days.Count, dialog.dayRewards.Count);
			for (int i = 0; i < days.Count; i++)
			{
				RewardItem reward = GameDataManager.getRewardItemPairsFromString(days[i].GetStringWithDefault("rewardItems")).Single();
				Assert.True(dialog.dayRewards[i].gameObject.activeSelf);
				Assert.Equal(GameDataManager.getLocalizedString("rewardVis_item_quantity", reward.quantity), dialog.dayRewards[i].rewardQuantity.text);
				Assert.Equal(i < granted, dialog.dayClaimedMarks[i].activeSelf);
				// The reward's name tooltip shows only while the reward is held.
				Assert.False(dialog.dayRewards[i].tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			}
		}
	}
}
