using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Extensions;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using GameServer;
using Messages.dailyloginrewards;
using Messages.worldmap;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The new player and lapsed player calendars: a day they grant shows the new player calendar over the
	/// map, and the HUD's calendar buttons show each of them with its days claimed so far.
	/// </summary>
	public class CalendarTests
	{
		[Fact]
		public void TheNewPlayerAndLapsedPlayerCalendarsShowFromTheMapsNoticeAndTheHudButtons()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			RxDailyLoginRewards_UpdateMessage calendars = player.dailyLoginRewards;
			try
			{
				// The player has both calendars from now; the day turns and grants each one's first day.
				lock (player)
				{
					calendars.newPlayerCalendar = new RxDailyLoginRewards_CalendarData { currentCalendarId = "new_player", startDate = DateTime.UtcNow, nextGrantingDate = DateTime.UtcNow };
					calendars.lapsedLoginCalendar = new RxDailyLoginRewards_CalendarData { currentCalendarId = "lapsed_player", startDate = DateTime.UtcNow, nextGrantingDate = DateTime.UtcNow };
				}
				long soft = player.GetCurrency("soft_currency");
				long hard = player.GetCurrency("hard_currency");
				long dailyGold = DailyDayGold(calendars.dailyLoginCalendar);
				GameSession.Server.TurnDay();
				Assert.Equal(1, calendars.newPlayerCalendar.numGranted);
				Assert.Equal(1, calendars.lapsedLoginCalendar.numGranted);
				Assert.Equal(soft + 500 + dailyGold, player.GetCurrency("soft_currency"));
				Assert.True(player.GetCurrency("hard_currency") >= hard + 20);

				// The map shows the new player calendar, its first day marked claimed.
				NewPlayerRewardsScreenDialogController shown = Shown<NewPlayerRewardsScreenDialogController>();
				Assert.True(GameSession.RunUntil(() => shown.dayClaimedMarks[0].activeSelf, 5f));
				AssertShowsCalendar(shown, "new_player", 1);
				GameSession.TapBesideDialog();
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

				// With the map's next update the HUD shows both calendar buttons, each showing its calendar.
				GameSession.Server.Send(DataBinder.Fill(new RxWorldMap_UpdateWorldMessage { map = player.worldMap }));
				MainHUDController hud = UnityEngine.Object.FindObjectOfType<MainHUDController>();
				Assert.True(GameSession.RunUntil(() => hud.newPlayerCalendarButton.gameObject.activeSelf && hud.lapsedPlayerCalendarButton.gameObject.activeSelf, 5f), "the HUD shows no calendar buttons");

				GameSession.Click(hud.newPlayerCalendarButton);
				AssertShowsCalendar(Shown<NewPlayerRewardsScreenDialogController>(), "new_player", 1);
				GameSession.TapBesideDialog();
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

				GameSession.Click(hud.lapsedPlayerCalendarButton);
				LapsedPlayerRewardsScreenDialogController lapsed = Shown<LapsedPlayerRewardsScreenDialogController>();
				AssertShowsCalendar(lapsed, "lapsed_player", 1);

				// A tap on a day's reward shows its details.
				GameSession.Click(lapsed.dayRewards[1].GetComponent<UnityEngine.UI.Button>());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is RewardInfoPopUpDialogController, 5f), "the reward's details did not show");
				RewardInfoPopUpDialogController info = (RewardInfoPopUpDialogController)ScreenDirector.Director.currentDialog;
				Assert.Equal(lapsed.dayRewards[1].rewardQuantity.text, info.rewardVis.rewardQuantity.text);
				Assert.Equal(lapsed.dayRewards[1].rewardName.text, info.rewardVis.rewardName.text);
				Assert.False(info.rewardVis.tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
				UnityEngine.EngineLoop.Frame();
				GameSession.Click(info.ConfirmButton);
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == lapsed, 5f), "the reward's details did not close");
				GameSession.TapBesideDialog();
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			}
			finally
			{
				// The shipped player has neither calendar, as the other tests expect.
				lock (player)
				{
					calendars.newPlayerCalendar = new RxDailyLoginRewards_CalendarData();
					calendars.lapsedLoginCalendar = new RxDailyLoginRewards_CalendarData();
				}
			}
		}

		/// <summary>The gold the daily calendar's next day grants, if it has one.</summary>
		static long DailyDayGold(RxDailyLoginRewards_CalendarData daily)
		{
			List<CSVDataRow> days = GameDataManager.calendarRewardsData[daily.currentCalendarId];
			if (daily.numGranted >= days.Count) return 0;
			RewardItem reward = GameDataManager.getRewardItemPairsFromString(days[daily.numGranted].GetStringWithDefault("rewardItems")).Single();
			return reward.rewardItemKey == "soft_currency" ? reward.quantity : 0;
		}

		/// <summary>The calendar dialog of that kind, once it shows and has the server's calendar.</summary>
		static T Shown<T>() where T : ScreenDialogController
		{
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is T, 5f), typeof(T).Name + " did not show");
			T dialog = (T)ScreenDirector.Director.currentDialog;
			Assert.True(GameSession.RunUntil(() => ((Assets.Scripts.Game.CalendarRewards.DailyLoginRewardsScreenDialogController)(object)dialog).dayRewards[0].rewardQuantity.text != "", 5f), "the calendar was not filled");
			return dialog;
		}

		/// <summary>Each day of the calendar shows its reward, and the days granted are marked claimed.</summary>
		static void AssertShowsCalendar(Assets.Scripts.Game.CalendarRewards.DailyLoginRewardsScreenDialogController dialog, string calendar, int granted)
		{
			List<CSVDataRow> days = GameDataManager.calendarRewardsData[calendar];
			Assert.Equal(days.Count, dialog.dayRewards.Count);
			for (int i = 0; i < days.Count; i++)
			{
				RewardItem reward = GameDataManager.getRewardItemPairsFromString(days[i].GetStringWithDefault("rewardItems")).Single();
				Assert.Equal(GameDataManager.getLocalizedString("rewardVis_item_quantity", reward.quantity), dialog.dayRewards[i].rewardQuantity.text);
				Assert.Equal(i < granted, dialog.dayClaimedMarks[i].activeSelf);
				// The reward's name tooltip shows only while the reward is held.
				Assert.False(dialog.dayRewards[i].tooltipTapTarget.tooltipText.gameObject.activeInHierarchy);
			}
		}
	}
}
