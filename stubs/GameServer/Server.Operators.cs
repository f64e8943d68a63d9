// Stand-in of the game's server.
// What happens on the server without the game asking: the operators' notices and the turn of the day,
// which the players online are told of by messages pushed over their game connections; and the telemetry
// the game sent.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Engine.Network;
using Messages.@base;
using Messages.dailyloginrewards;
using Messages.systemmessage;
using Messages.timeddialogs;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Server
	{
		/// <summary>The telemetry events the game sent (the launch service takes them), in the order they came.</summary>
		public List<JsonElement> TelemetryEvents { get { return m_launch.TelemetryEvents; } }

		/// <summary>
		/// The operators post a system message, one text per locale: it stands for the logins to come and is
		/// shown at once to the players online.
		/// </summary>
		public void PostSystemMessage(List<RxTextProperty> texts)
		{
			lock (Player) Player.systemMessages = texts;
			Debug.Log("GameServer: system message posted");
			Send(new RxSystemMessage_UpdateMessage { localizedSystemMessages = texts });
		}

		/// <summary>The operators schedule a timed dialog (a row of timed_dialogs) for the player; the game gets the new schedule.</summary>
		public void ScheduleTimedDialog(string dialogID)
		{
			List<RxTimedDialogs_DialogData> schedule;
			lock (Player)
			{
				Player.timedDialogs.Add(new RxTimedDialogs_DialogData { dialogID = dialogID, lastShown = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc) });
				schedule = Replies.TimedDialogs(Player);
			}
			Send(new RxTimedDialogs_StatusResponse { success = true, dialogIDs = schedule });
		}

		/// <summary>
		/// The day turns over: the next day of each login calendar comes, is granted, and the game is told
		/// (the calendars, then the currencies).
		/// </summary>
		public void TurnDay()
		{
			List<RxNetMessageBase> updates = new List<RxNetMessageBase>();
			RxDailyLoginRewards_UpdateMessage calendars;
			lock (Player)
			{
				DateTime now = DateTime.UtcNow;
				foreach (RxDailyLoginRewards_CalendarData calendar in new[] { Player.dailyLoginRewards.dailyLoginCalendar, Player.dailyLoginRewards.newPlayerCalendar, Player.dailyLoginRewards.lapsedLoginCalendar })
				{
					if (calendar.nextGrantingDate > now) calendar.nextGrantingDate = now;
				}
				calendars = LoginCalendars.GrantDue(Player, m_tables, now, updates);
			}
			Send(calendars);
			foreach (RxNetMessageBase update in updates) Send(update);
		}
	}
}
