// Stand-in of the game's server.
// The login calendars (daily, new player, lapsed player): each day of a calendar is granted once its
// date has come, at the player's login or, for a player online when the day turns over, pushed to the
// game. A calendar's days are the rows of the game's calendar_rewards table under its id.
using System;
using System.Collections.Generic;
using Engine.Network;
using Messages.account;
using Messages.dailyloginrewards;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The calendars as they stand, after granting the days that have come (the login's grant).</summary>
		IEnumerable<RxNetMessageBase> On(RxDailyLoginRewards_RewardsDataRequest request)
		{
			List<RxNetMessageBase> updates = new List<RxNetMessageBase>();
			RxDailyLoginRewards_UpdateMessage status = LoginCalendars.GrantDue(m_player, m_tables, DateTime.UtcNow, updates);
			foreach (RxNetMessageBase update in updates) yield return update;
			yield return new RxDailyLoginRewards_RewardsDataResponse { success = true, status = status };
		}
	}

	public static class LoginCalendars
	{
		/// <summary>
		/// Grants, on each calendar whose next day has come, that day's reward items, and sets the next day
		/// at the next daily reset (midnight UTC). Returns the calendars, saying which granted a day now; the
		/// currency update goes to <paramref name="updates"/>.
		/// </summary>
		public static RxDailyLoginRewards_UpdateMessage GrantDue(PlayerState player, GameTables tables, DateTime now, List<RxNetMessageBase> updates)
		{
			RxDailyLoginRewards_UpdateMessage calendars = player.dailyLoginRewards;
			RxDailyLoginRewards_UpdateMessage status = new RxDailyLoginRewards_UpdateMessage
			{
				dailyLoginRewardGrantedNow = GrantDue(player, tables, calendars.dailyLoginCalendar, now),
				newPlayerRewardGrantedNow = GrantDue(player, tables, calendars.newPlayerCalendar, now),
				lapsedRewardGrantedThisLogin = GrantDue(player, tables, calendars.lapsedLoginCalendar, now),
				dailyLoginCalendar = Copy(calendars.dailyLoginCalendar),
				newPlayerCalendar = Copy(calendars.newPlayerCalendar),
				lapsedLoginCalendar = Copy(calendars.lapsedLoginCalendar)
			};
			if (status.dailyLoginRewardGrantedNow || status.newPlayerRewardGrantedNow || status.lapsedRewardGrantedThisLogin)
			{
				updates.Add(new RxAccount_CurrencyUpdateMessage { accountCurrencyData = player.CurrencyData() });
			}
			return status;
		}

		static bool GrantDue(PlayerState player, GameTables tables, RxDailyLoginRewards_CalendarData calendar, DateTime now)
		{
			if (string.IsNullOrEmpty(calendar.currentCalendarId) || calendar.nextGrantingDate > now) return false;
			List<Dictionary<string, string>> days = tables.Group("calendar_rewards", calendar.currentCalendarId);
			if (calendar.numGranted >= days.Count) return false;
			// Reward items as the client reads them: "quantity key", several separated by commas.
			foreach (string item in days[calendar.numGranted]["rewardItems"].Split(','))
			{
				string[] parts = item.Trim().Split(' ');
				player.AlterCurrency(parts[parts.Length - 1], parts.Length == 2 ? long.Parse(parts[0]) : 1);
			}
			calendar.numGranted++;
			calendar.nextGrantingDate = now.Date.AddDays(1);
			Debug.Log("GameServer: " + player.account.accountName + " was granted day " + calendar.numGranted + " of " + calendar.currentCalendarId);
			return true;
		}

		static RxDailyLoginRewards_CalendarData Copy(RxDailyLoginRewards_CalendarData calendar)
		{
			return new RxDailyLoginRewards_CalendarData { startDate = calendar.startDate, nextGrantingDate = calendar.nextGrantingDate, numGranted = calendar.numGranted, currentCalendarId = calendar.currentCalendarId };
		}
	}
}
