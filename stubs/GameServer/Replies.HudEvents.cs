// Stand-in of the game's server.
// The server's answer for the scheduled events the world map's HUD shows a button for: the events of the
// game data (events.csv) whose timespan (the player's timespans) holds now, and those still to come.
// Tournaments have their own schedule and are not sent as events.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.copyserverdata;
using Messages.events;

namespace GameServer
{
	public sealed partial class Replies
	{
		IEnumerable<RxNetMessageBase> On(RxEvents_EventsDataRequest request)
		{
			DateTime now = DateTime.UtcNow;
			List<RxEvents_EventRecord> events = new List<RxEvents_EventRecord>();
			List<RxEvents_EventRecord> nextEvents = new List<RxEvents_EventRecord>();
			foreach (Dictionary<string, string> row in m_tables.Rows("events").Where(r => r["eventTypeID"] != "tournament"))
			{
				RxTimeSpanData span = m_player.timeSpans.FirstOrDefault(t => t.key == row["activeTimespan"]);
				if (span == null) continue;
				if (TimespanContains(span.key, now)) events.Add(new RxEvents_EventRecord { eventID = row["eventID"] });
				else if (TimespanDate(span.startTime) > now) nextEvents.Add(new RxEvents_EventRecord { eventID = row["eventID"] });
			}
			yield return new RxEvents_EventsUpdateMessage
			{
				nextUpdateTime = now.Date.AddDays(1),
				events = events,
				nextEvents = nextEvents,
				nextEvent = nextEvents.FirstOrDefault() ?? new RxEvents_EventRecord()
			};
			yield return new RxEvents_EventsDataResponse { success = true };
		}
	}
}
