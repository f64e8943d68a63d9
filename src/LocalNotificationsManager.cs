/*
 * Schedules device local notifications for game timers when the app loses focus, and cancels all
 * of them when it regains focus. On login, a coroutine waits two seconds, fetches epic boss start
 * times from the server and keeps them in _epicDates for the next scheduling pass.
 * ScheduleLocalNotifications reads the local player's world map, mine, currencies, hero events,
 * guild war and store state. Each helper builds an RBLocalNotification with a localized body and
 * registers it under a NotificationType key. Fire dates are computed from ClientTime, and most
 * candidates are also checked against DateTime.UtcNow so that past times are not scheduled.
 */
using System.Collections;
using System.Collections.Generic;
using Messages.store;
using Messages.worldmap;
using System;
using UnityEngine;

public class LocalNotificationsManager : MonoBehaviour
{
	/// <summary>
	/// Epic boss start times from the last successful server response; the list is empty until one
	/// arrives and is kept as is when a request fails or gets no response.
	/// </summary>
	private List<DateTime> _epicDates = new List<DateTime>();

	private void Start()
	{
		EventManager.addListener<PlayerDidLoginMessage>(OnPlayerLoggedIn);
	}

	private void OnDestroy()
	{
		EventManager.removeListener<PlayerDidLoginMessage>(OnPlayerLoggedIn);
	}

	private void OnApplicationFocus(bool focused)
	{
		// Scheduling happens on focus loss and everything is cancelled on return, so alerts only
		// cover time spent outside the app.
		if (focused == false)
		{
			ScheduleLocalNotifications();		
		}
		else
		{
			CancelAllLocalNotifications();
		}
	}

	protected void OnPlayerLoggedIn(PlayerDidLoginMessage msg)
	{
		// Stops any pending GetEpicTimes from an earlier login before starting a new one, so only
		// one request runs per login.
		StopAllCoroutines();
		StartCoroutine(GetEpicTimes());
	}

	IEnumerator GetEpicTimes()
	{
		yield return new WaitForSeconds(2f);
		
		// A failed response is only logged, and a missing response changes nothing.
		CommsManager.Instance.RequestServerResponse<RxWorldMap_EpicTimesResponse>(new RxWorldMap_EpicTimesRequest(), (bool receivedResponse, RxWorldMap_EpicTimesResponse response) => {
			if(receivedResponse) {
				if(response.success) {
					_epicDates = response.startTimes;
				}
				else {
					Debug.LogError("LocalNotificationsManager got a failed RxWorldMap_EpicTimesResponse: " + response.failReasonStr);
				}
			}
		}, false, 10f);
	}

	private void ScheduleLocalNotifications()
	{
		// Base time for the relative fire dates computed below.
		DateTime currentTime = ClientTime.CurrentTime();

		if (ClientAccountData.LocalPlayer != null)
        {
	        WorldMap worldMap = ClientAccountData.LocalPlayer.worldMap;
	        // World-map timers need both a map and finished intro tutorials.
	        if (worldMap != null && ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted())
	        {
				foreach (BaseRiftRegion region in worldMap)
				{
					RiftRegion riftRegion = region as RiftRegion;
					if (riftRegion != null)
					{

						// Rift Invade completes
						if (riftRegion.regionState == Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateUnexplored
						    && riftRegion.explorationTask != null
						    && riftRegion.explorationTask.IsComplete() == false)
						{
							// Fires when the rift region's exploration task finishes, counted from
							// client time by the task's remaining seconds.
							DateTime notificationDate = currentTime.AddSeconds(riftRegion.explorationTask.SecondsRemainingOnTask());

							if (notificationDate > DateTime.UtcNow)
							{
								RBLocalNotification localNotif = new RBLocalNotification(notificationDate, "notif_region_explored");
								localNotif.alertBody = GameDataManager.getLocalizedString("notif_region_explored");
								RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.RiftExploration, localNotif);
							}
						}
					}

					// Raid completes
					if (region.raidTask != null &&
					    currentTime < region.raidTask.CompleteDate() && 
						region.raidTask.CompleteDate() > DateTime.UtcNow)
					{
						// Only raids whose completion is still ahead of both client time and UTC
						// get a notification, which fires at the completion date.
						RBLocalNotification localNotif = new RBLocalNotification(region.raidTask.CompleteDate(), "notif_raid_complete");
						localNotif.alertBody = GameDataManager.getLocalizedString("notif_raid_complete");
						RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.Raid, localNotif);
					}
				}

				// Daily Rift Dump
				DateTime dailyRiftResetTime = currentTime.Date;
				// Today's date at midnight plus the configured reset hour. For example, with reset
				// hour 5 and a current time of 14:00, 05:00 today has already passed, so the next
				// step moves the time to 05:00 tomorrow.
				dailyRiftResetTime = dailyRiftResetTime.AddHours(GameDataManager.gameDefs.GetInt("daily_reset_hour")); 
				// If the current time is after today's daily reset, then the next reset is tomorrow
				if (currentTime >= dailyRiftResetTime)
				{
					dailyRiftResetTime = dailyRiftResetTime.AddDays(1);
				}

				if (dailyRiftResetTime > DateTime.UtcNow)
				{
					RBLocalNotification localNotif = new RBLocalNotification(dailyRiftResetTime, "notif_rift_dump");
					localNotif.alertBody = GameDataManager.getLocalizedString("notif_rift_dump");
					RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.RiftDump, localNotif, true);
				}

				// Mine Expires
				MineRegion mineRegion = worldMap.GetMineRegion();
				// Mine notifications are skipped when the world map has no mine region.
				if (mineRegion != null)
				{
					if (mineRegion.expirationTask != null)
					{
						if (mineRegion.expirationTask.CompleteDate() > currentTime && 
						    mineRegion.expirationTask.CompleteDate() > DateTime.UtcNow)
						{
							RBLocalNotification localNotif = new RBLocalNotification(mineRegion.expirationTask.CompleteDate(), "notif_mine_region_expired");
							localNotif.alertBody = GameDataManager.getLocalizedString("notif_mine_region_expired");
							RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.MineExpires, localNotif, true);
						}
					}

					// A raided notification is only set when the raid ends before the mine
					// expires, so none are set without an expiration task.
					foreach (MineNode node in mineRegion.GetNodes())
					{
						// Mine Raided
						if (node.raidedTask != null &&
						    mineRegion.expirationTask != null &&
						    node.raidedTask.CompleteDate() < mineRegion.expirationTask.CompleteDate() &&
						    node.raidedTask.CompleteDate() > DateTime.UtcNow)
						{
							RBLocalNotification localNotif = new RBLocalNotification(node.raidedTask.CompleteDate(), "notif_mine_raided");
							localNotif.alertBody = GameDataManager.getLocalizedString("notif_mine_raided");
							RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.MineRaided, localNotif, true);
						}
					}
				}

				// Energy Full
				ScheduleTimedCurrencyNotif("energy", "notif_energy_full", NotificationType.EnergyFull);

				// Temple Keys
				ScheduleTimedCurrencyNotif("temple_key", "notif_temple_keys_full", NotificationType.TempleKeysFull);

				// Arena Energy
				ScheduleTimedCurrencyNotif("arena_energy", "notif_arena_tokens_full", NotificationType.ArenaEnergyFull);

				//Hero Event
				foreach(CSVDataRow regionRow in GameDataManager.dailyRegionsData.Values) {
					string regionID = regionRow.GetStringWithDefault("region_id");
					string rType = regionRow.GetStringWithDefault("regionType");

					// Hero event energy is scheduled at most once, on the first heroEvent row that
					// still has time remaining, which is why the loop breaks.
					if(!string.IsNullOrEmpty(rType) && rType == "heroEvent" && HeroEventRegionsView.GetSecondsRemainingForHeroEventWithKey(regionID) > 0f ) {
						ScheduleTimedCurrencyNotif("hero_event_energy","notif_hero_event_energy_full",NotificationType.HeroEventEnergyFull);
						break;
					}
				}
				
				// Airship without assignment
				List<RxGukey> occupiedAirships = ClientAccountData.LocalPlayer.getOccupiedItemIDsByContext(ClientAccountData.BusyContext.RiftExploreMission);
				ICollection<Airship> airships = ClientAccountData.LocalPlayer.getAllAirships();
				int numFreeAirships = 0;
				foreach (InventoryItem airship in airships)
				{
					if (occupiedAirships.Contains(airship.uniqueID))
					{
						numFreeAirships++;
					}
				}

				if (numFreeAirships == 0)
				{
					int hoursUntilNotif = GameDataManager.gameDefs.GetInt("hours_til_airship_notif", 0);
					DateTime dt = currentTime.AddHours(hoursUntilNotif);
					if (dt > DateTime.UtcNow)
					{
						RBLocalNotification localNotif = new RBLocalNotification(dt, "notif_unassigned_airships");
						localNotif.alertBody = GameDataManager.getLocalizedString("notif_unassigned_airships");
						RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.UnassignedAirships, localNotif, true);
					}
				}

				// Epic boss
				foreach (DateTime epicDate in _epicDates)
				{
					if (epicDate > currentTime && epicDate > DateTime.UtcNow)
					{
						// Range with integer bounds excludes the upper bound, so each notification
						// is pushed back by 0 to 299 seconds past the epic start.
						int rand = UnityEngine.Random.Range(0, 300);
						DateTime delayedEpicDate = epicDate.AddSeconds(rand);

						RBLocalNotification localNotif = new RBLocalNotification(delayedEpicDate, "notif_epic_spawned");
						localNotif.alertBody = GameDataManager.getLocalizedString("notif_epic_spawned");
						RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.Epic, localNotif);
					}
				}
	        }

	        // These run whenever a local player exists, even without a world map or before the
	        // tutorials are finished.
	        ScheduleRetentionNotifs();
	        ScheduleEventNotifs();
	        ScheduleHeroEventNotifs();
	        ScheduleGuildWarNotifs();

	        // Guild Fund donations
	        if (ClientAccountData.LocalPlayer.HasGuild)
	        {
		        // Each offer ID listed in guild_contribution_notif_offer_ids is checked separately
		        // for a contribution notification.
		        string[] validOffers = GameDataManager.gameDefs.GetStringArray("guild_contribution_notif_offer_ids");
		        foreach (string offerID in validOffers)
		        {
			        SendGuildContibutionNotif(offerID);
		        }
	        }
        }
	}

	void ScheduleRetentionNotifs()
    {
        DateTime currentTime = ClientTime.CurrentTime();

        // Each retention row yields one notification, hoursTilNotif hours after client time (0
        // when the column is missing), and its message key is also localized as the body.
        foreach (CSVDataRow csvRow in GameDataManager.retentionNotifs)
        {
	        string notifString = csvRow.GetStringWithDefault("message", string.Empty);
	        DateTime dt = currentTime.AddHours(csvRow.GetIntWithDefault("hoursTilNotif", 0));

	        if (dt > DateTime.UtcNow)
	        {
		        RBLocalNotification localNotif = new RBLocalNotification(dt, notifString);
		        localNotif.alertBody = GameDataManager.getLocalizedString(notifString);
				RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.RetentionNotif, localNotif);
	        }
        }
    }

	/// <summary>
	/// Events arrive sorted by start time, so the cap of local_notifs_event_max_num_notifs (default
	/// 10) keeps the earliest future starts within the local_notifs_event_start_time_limit_days
	/// window (default 10 days).
	/// </summary>
	void ScheduleEventNotifs()
	{
		DateTime currentTime = ClientTime.CurrentTime();

		int numNotifsSent = 0;
		int maxNotifsToSend = GameDataManager.gameDefs.GetInt("local_notifs_event_max_num_notifs", 10);
		DateTime startTimeLimit = currentTime.AddDays(GameDataManager.gameDefs.GetInt("local_notifs_event_start_time_limit_days", 10));
		foreach (var eventData in GameDataManager.GetEventsDataSortedByStartTime())
		{
			string notifString = eventData.GetNotifTextID();
			DateTime dt = eventData.GetStartTime();
			if (dt != DateTime.MaxValue && dt > currentTime && dt < startTimeLimit) // Don't schedule extremely far out events
			{
				RBLocalNotification localNotif = new RBLocalNotification(dt, notifString);
				localNotif.alertBody = GameDataManager.getLocalizedString(notifString);
				RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.GlobalEvent, localNotif);

				numNotifsSent++;
				if (numNotifsSent >= maxNotifsToSend)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// While a hero event is running, schedules one ends-soon alert; otherwise, if a next event
	/// exists, schedules one begins alert at its next timespan start.
	/// </summary>
	void ScheduleHeroEventNotifs() {
		DateTime currentTime = ClientTime.CurrentTime();
		CSVDataRow currentEvt = HeroEventButtonController.GetCurrentEventDataRow();
		CSVDataRow nextEvt = HeroEventButtonController.GetNextEventDataRow();

		if(currentEvt != null) {
			// The lead times are in descending order, so the loop picks the largest lead whose
			// fire time is still ahead. If the event ends in 10 hours, the 24-hour and 16-hour
			// marks are past and the 8-hour mark (2 hours from now) is chosen, giving numHours
			// "8".
			List<TimeSpan> eventEndNotifTimes = new List<TimeSpan> {
				new TimeSpan(24,0,0),
				new TimeSpan(16,0,0),
				new TimeSpan(8,0,0),
				new TimeSpan(4,0,0)
			};
			string evtTimeSpanStr = currentEvt.GetStringWithDefault("activeTimespan");
			if(!string.IsNullOrEmpty(evtTimeSpanStr)) {
				DateTime timespanEnd = GameDataManager.GetNextTimespanEnd(currentTime,evtTimeSpanStr);
				int notifTimeIndex = -1;
				for(int i = 0; i < eventEndNotifTimes.Count; i++) {
					TimeSpan notifSpan = eventEndNotifTimes[i];
					DateTime notifDate = timespanEnd - notifSpan;
					if(notifDate > currentTime) {
						notifTimeIndex = i;
						break;
					}
				}

				// If even the 4-hour mark has passed, no end notification is scheduled.
				if(notifTimeIndex >= 0) {
					string eventTitleKey = currentEvt.GetStringWithDefault("eventTitleKey","Hero Rift");
					string eventTitle = GameDataManager.getLocalizedString(eventTitleKey);
					string numHours = eventEndNotifTimes[notifTimeIndex].TotalHours.ToString();
					// Fires the chosen number of hours before the event end; the same value is
					// used in the message text.
					RBLocalNotification localNotif = new RBLocalNotification(timespanEnd - eventEndNotifTimes[notifTimeIndex],"notif_hero_event_ends");
					localNotif.alertBody = GameDataManager.getLocalizedString("notif_hero_event_ends",eventTitle,numHours);
					RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.HeroEventEnds,localNotif,true);
				}
			}
		} else if(nextEvt != null) {
			string evtTimeSpanStr = nextEvt.GetStringWithDefault("activeTimespan");
			if(!string.IsNullOrEmpty(evtTimeSpanStr)) {
				DateTime dt = GameDataManager.GetNextTimespanStart(currentTime,evtTimeSpanStr);
				if(dt > currentTime) {
					string eventTitleKey = nextEvt.GetStringWithDefault("eventTitleKey","Hero Rift");
					string eventTitle = GameDataManager.getLocalizedString(eventTitleKey);
					RBLocalNotification localNotif = new RBLocalNotification(dt,"notif_hero_event_begins");
					localNotif.alertBody = GameDataManager.getLocalizedString("notif_hero_event_begins",eventTitle);
					RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.HeroEventBegins,localNotif,true);
				}
			}
		}
	}

	/// <summary>
	/// Only acts on a war in progress: before the prep phase ends it sets a war-start alert at prep
	/// end; otherwise, before the post phase starts, it sets a war-end alert at post start.
	/// </summary>
	void ScheduleGuildWarNotifs() {
		Assets.Scripts.Game.GuildWar.GuildWarData gwd = ClientAccountData.LocalPlayer.guildWarManager.guildWar;
		if(gwd != null && gwd.inProgress()) {
			DateTime currentTime = ClientTime.CurrentTime();
			DateTime prepEnds = gwd.GetPrepPhaseEnd();
			DateTime postStarts = gwd.GetPostPhaseStart();
			if(currentTime < prepEnds) {
				RBLocalNotification localNotif = new RBLocalNotification(prepEnds,"notif_war_start");
				localNotif.alertBody = GameDataManager.getLocalizedString("notif_war_start");
				RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.GuildWarBegins,localNotif,true);
			} else if(currentTime < postStarts) {
				RBLocalNotification localNotif = new RBLocalNotification(postStarts,"notif_war_end");
				localNotif.alertBody = GameDataManager.getLocalizedString("notif_war_end");
				RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.GuildWarEnds,localNotif,true);
			}

			DateTime dt = ClientAccountData.LocalPlayer.CurrencyFullDate("guild_war_energy");
			// Guild war energy is only notified when it refills strictly inside the window between
			// prep end and post start.
			if(dt < postStarts && dt > prepEnds) {
				ScheduleTimedCurrencyNotif("guild_war_energy","notif_war_energy_full",NotificationType.GuildWarEnergyFull);
			}
		}
	}

	/// <summary>
	/// Schedules the currency-full alert at the date the currency refills, only if that date is
	/// later than both client time and UTC.
	/// </summary>
	void ScheduleTimedCurrencyNotif(string currencyKey, string currencyFullStringKey, NotificationType notifType)
	{
		DateTime currentTime = ClientTime.CurrentTime();
		DateTime dt = ClientAccountData.LocalPlayer.CurrencyFullDate(currencyKey);
		if(dt > currentTime && dt > DateTime.UtcNow) {
			RBLocalNotification localNotif = new RBLocalNotification(dt,currencyFullStringKey);
			localNotif.alertBody = GameDataManager.getLocalizedString(currencyFullStringKey);
			RBLocalNotification.ScheduleLocalNotificationWithKey(notifType,localNotif,true);
		}
	}

	void SendGuildContibutionNotif(string offerID)
	{
		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
		// Only limited offers that can no longer be redeemed and have zero redeems left lead to a
		// notification, timed for when the offer becomes available again.
		if (storeManager != null && storeManager.IsLimitedOffer(offerID))
		{
			int numRedeemsRemaining = storeManager.GetRedeemsRemainingForLimitedOffer(offerID);
			if (!storeManager.CanRedeemLimitedOffer(offerID) && numRedeemsRemaining == 0)
			{
				TimeSpan timeUntilNextOfferAvailable = TimeSpan.Zero;
				RxStore_OfferItem validOfferData = storeManager.GetStoreOfferForOfferID(offerID);
				// Offers with no refresh use their own remaining time, and daily, weekly or
				// monthly offers use the next refresh. Any other refresh type leaves the span at
				// zero, which skips the notification.
				switch (validOfferData.refreshType)
				{
					case RxStore_OfferRefreshType.none:
						timeUntilNextOfferAvailable = storeManager.GetTimeRemainingForLimitedOffer(validOfferData.offerID);
					break;

					case RxStore_OfferRefreshType.daily:
					case RxStore_OfferRefreshType.weekly:
					case RxStore_OfferRefreshType.monthly:
						timeUntilNextOfferAvailable = StoreManager.GetTimeUntilNextOfferRefresh(validOfferData.refreshType);
					break;
				}

				if (timeUntilNextOfferAvailable != TimeSpan.Zero)
				{
					DateTime dt = ClientTime.CurrentTime().AddSeconds(timeUntilNextOfferAvailable.TotalSeconds);
					if (dt > DateTime.UtcNow)
					{
						RBLocalNotification localNotif = new RBLocalNotification(dt, "notif_guild_contribution");
						localNotif.alertBody = GameDataManager.getLocalizedString("notif_guild_contribution");
						RBLocalNotification.ScheduleLocalNotificationWithKey(NotificationType.GuildContribution, localNotif);
					}
				}
			}
		}
	}

	private void CancelAllLocalNotifications()
	{
		VelmeTixNotificationAdditions.CancelAllLocalNotifications();
	}
}
