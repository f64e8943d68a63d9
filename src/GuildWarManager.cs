/*
 * Holds the client's view of the current guild war and keeps it up to date. LoadGuildWar fetches
 * the state with a request, and the server message handlers registered in PlayerDidLogin update it
 * afterwards; PlayerDidLogout removes those same handlers. Every state handler records the arrival
 * time for TimeSinceLastGuildWarStatusMessageReceived, and most of them fire
 * GuildWarRefreshMessage so listeners can redraw. Defense events from both paths go into a queue
 * capped at ten, which is saved as JSON in PlayerPrefs and reloaded at login. Guild colors come
 * from SetColors and are looked up by the guild's index in the war data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Assets.Scripts.Game.GuildWar;
using Engine.Network;
using Messages.guild;
using Messages.guildwar;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = System.Object;

public class GuildWarManager
{
    /// <summary>
    /// On success failReasonStr is null and the list holds the response's events. On failure the
    /// list is null and the string holds the server's reason or a localized message.
    /// </summary>
    public delegate void OnGuildWarLoaded(bool success, string failReasonStr, List<RxGuildWar_DefenseEvent> toastMessages);

    public GuildWarData guildWar { get; private set; }
    public bool MaintenanceActive { get; private set; }

    private readonly string MOST_RECENT_DEFENSE_EVENTS_PREFS_KEY = "mostRecentDefenseEvents";
    private readonly int MAXIMUM_DEFENSE_EVENTS = 10;
    /// <summary>
    /// Oldest event at the head; QueueDefenseEvent trims from the head to keep at most
    /// MAXIMUM_DEFENSE_EVENTS entries.
    /// </summary>
    public Queue<RxGuildWar_DefenseEvent> _mostRecentDefenseEvents = new Queue<RxGuildWar_DefenseEvent>();
    /// <summary>
    /// Indexed by the value GuildWarData.getIndexForGuild returns, so only indices 0 to 2 are
    /// valid.
    /// </summary>
    private readonly Color[] colors = new Color[3];
    private Color neutralColor;
    /// <summary>
    /// Stays 0 until the first message arrives, so until then the elapsed-time property equals the
    /// time since startup.
    /// </summary>
    private float _lastRealtimeMessageReceived;

    public bool HasGuildWarData
    {
        // A maintenance message keeps guildWar but makes this false until a successful refresh
        // clears MaintenanceActive.
        get { return guildWar != null && !MaintenanceActive; }
    }

    public float TimeSinceLastGuildWarStatusMessageReceived
    {
        get { return Time.realtimeSinceStartup - _lastRealtimeMessageReceived; }
    }

    public void SetColors(Color guild1Color, Color guild2Color, Color guild3Color, Color neutralColorArg)
	{
		colors[0] = guild1Color;
		colors[1] = guild2Color;
		colors[2] = guild3Color;
        neutralColor = neutralColorArg;
    }

    private void LoadMostRecentDefenseEvents()
    {
        string mostRecentDefenseEventsJson = PlayerPrefs.GetString(MOST_RECENT_DEFENSE_EVENTS_PREFS_KEY);
        // PlayerPrefs returns an empty string when nothing is saved, so a first login loads
        // nothing.
        if (!mostRecentDefenseEventsJson.IsNullOrEmpty())
        {
            JsonArray jsonArray = new JsonArray(mostRecentDefenseEventsJson);
            foreach (JsonObject jsonObject in jsonArray)
            {
                // Each entry is parsed separately, so a malformed entry is skipped and the entries
                // around it still load.
                try
                {
                    RxGuildWar_DefenseEvent defenseEvent = DefenseEventFromJson(jsonObject);
                    QueueDefenseEvent(defenseEvent);
                }
                catch (Exception)
                {
                    RxLog.Warning("Exception parsing json for defense event", RxLog.ReportingMethod.LocalOnly);
                }
            }
        }
    }

    /// <summary>
    /// The whole queue is rewritten, oldest first, so the saved list matches the in-memory cap.
    /// </summary>
    private void SaveMostRecentDefenseEvents()
    {
        JsonArray jsonArray = new JsonArray();
        foreach (RxGuildWar_DefenseEvent e in _mostRecentDefenseEvents)
        {
            jsonArray.Add(DefenseEventToJson(e));
        }
        PlayerPrefs.SetString(MOST_RECENT_DEFENSE_EVENTS_PREFS_KEY, jsonArray.ToString());
    }

    private void QueueDefenseEvent(RxGuildWar_DefenseEvent defenseEvent)
    {
        _mostRecentDefenseEvents.Enqueue(defenseEvent);
        // A while loop is used because the queue can already hold more than one surplus entry. For
        // example, with 10 stored and one added, the count is 11, so one oldest entry is dropped.
        while (_mostRecentDefenseEvents.Count > MAXIMUM_DEFENSE_EVENTS)
        {
            _mostRecentDefenseEvents.Dequeue();
        }
    }

    public void LoadGuildWar(OnGuildWarLoaded callback = null)
	{
		RxGuildWar_GetStateRequest request = new RxGuildWar_GetStateRequest();

	    const bool showResponseLoadingSpinner = true;
	    CommsManager.Instance.RequestServerResponse(request, new CommsManagerNetMessageResponse<RxGuildWar_RefreshStateMessage>(
		    (success, resp) =>
		    {
			    // The outer flag reports whether a response arrived at all; resp.success reports
			    // whether the server could supply the war state.
			    if(success)
			    {
				    if(resp.success)
				    {
				        _lastRealtimeMessageReceived = Time.realtimeSinceStartup;

                        // A full load replaces any existing war data, whereas
                        // OnRefreshStateMessage updates the existing instance.
                        guildWar = new GuildWarData();
						guildWar.setWar(resp.war, resp.startTime, resp.endTime, resp.doubleBannerTimeInMins, resp.postTimeInMins, resp.prepTimeInMins);

						// Events are appended as received without any matching against ones
						// already queued; only the cap bounds the queue.
						for (int i = 0; i < resp.events.Count; i++)
						{
                            QueueDefenseEvent(resp.events[i]);
						}
					    SaveMostRecentDefenseEvents();

                        // Store offers are refreshed once war data exists; the result is ignored.
                        ClientAccountData.LocalPlayer.storeManager.RequestOffers((bool requestOffersSuccess) => {});

                        if (callback != null)
						{
						    callback(true, null, resp.events);
						}
				    }
				    else
				    {
                        // A refusal from the server still counts as a received status message, so
                        // the elapsed-time clock resets.
                        _lastRealtimeMessageReceived = Time.realtimeSinceStartup;

						if (callback != null)
						{
							callback(false, resp.failReasonStr, null);
						}
				    }
			    }
			    else if(callback != null)
			    {
				    // When no response arrives, the timestamp is not touched and a localized
				    // generic reason is reported.
				    callback(false, GameDataManager.getLocalizedString("guildwar_failed_to_load_war"), null);
			    }
		    }), showResponseLoadingSpinner, 10f);
	}

    /// <summary>
    /// Saved events are read before the listeners are added, so pushed events are queued after the
    /// restored ones.
    /// </summary>
    public void PlayerDidLogin()
    {
        LoadMostRecentDefenseEvents();
        CommsManager.Instance.AddServerMessageListener<RxGuildWarServer_ClaimPointsResponse>(OnClaimPointsResponse);
        CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshStateMessage>(OnRefreshStateMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshTerritoryMessage>(OnRefreshTerritoryMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshNodeMessage>(OnRefreshNodeMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuildWar_RefreshOccupiedIDsMessage>(OnRefreshOccupiedIDsMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuildWar_MajorityTerritoryControlChangedMessage>(OnMajorityTerritoryControlChangedMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuildWar_MaintenanceMessage>(OnMaintenanceMessage);
    }

	public void PlayerDidLogout()
	{
		CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshStateMessage>(OnRefreshStateMessage);
		CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshOccupiedIDsMessage>(OnRefreshOccupiedIDsMessage);
		CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshTerritoryMessage>(OnRefreshTerritoryMessage);
		CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_RefreshNodeMessage>(OnRefreshNodeMessage);
		CommsManager.Instance.RemoveServerMessageListener<RxGuildWarServer_ClaimPointsResponse> (OnClaimPointsResponse);
        CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_MajorityTerritoryControlChangedMessage>(OnMajorityTerritoryControlChangedMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxGuildWar_MaintenanceMessage>(OnMaintenanceMessage);
	}

	public Color GetColorForLocalPlayerGuild()
	{
		return getColorForGuild (ClientAccountData.LocalPlayer.guildData.guildID);
	}

	/// <summary>
	/// Requires guildWar to be set. A guild not in the war gets index -1 and the neutral color;
	/// index 1 would give colors[1].
	/// </summary>
	public Color getColorForGuild(RxGukey guildID)
	{
		int index = guildWar.getIndexForGuild (guildID);
		Color col = neutralColor;

		if (index != -1) 
		{
			col = colors [index];
		}

		return col;
	}

	public Color getColorForNoGuild()
	{
		return neutralColor;
	}

	/// <summary>
	/// Stays true during maintenance, unlike HasGuildWarData.
	/// </summary>
	public bool IsWarActive()
	{
		return guildWar != null;
	}

    private void OnClaimPointsResponse(RxGuildWarServer_ClaimPointsResponse msg)
    {
    }

    private void OnRefreshStateMessage(RxGuildWar_RefreshStateMessage msg)
    {
        _lastRealtimeMessageReceived = Time.realtimeSinceStartup;

        if (msg.success)
        {
            // An existing instance is updated in place, so references other code holds to it stay
            // valid.
            if (guildWar == null)
            {
                guildWar = new GuildWarData();
            }
            guildWar.setWar(msg.war, msg.startTime, msg.endTime, msg.doubleBannerTimeInMins, msg.postTimeInMins, msg.prepTimeInMins);
            for (int i = 0; i < msg.events.Count; ++i)
            {
                QueueDefenseEvent(msg.events[i]);
            }

            SaveMostRecentDefenseEvents();
            // Only a successful refresh ends maintenance mode.
            MaintenanceActive = false;
            ClientAccountData.LocalPlayer.ChatManager.OnGuildWarLoaded();

            ClientAccountData.LocalPlayer.storeManager.RequestOffers((bool requestOffersSuccess) => {});
        }

        // Fired even when msg.success is false, so listeners are notified of failed refreshes too.
        EventManager.fire(new GuildWarRefreshMessage());
    }

    private void OnRefreshTerritoryMessage(RxGuildWar_RefreshTerritoryMessage msg)
    {
        _lastRealtimeMessageReceived = Time.realtimeSinceStartup;

        // Assumes a war was already loaded; guildWar is dereferenced without a null check.
        guildWar.updateTerritory(msg);
        EventManager.fire(new GuildWarRefreshMessage());
    }

    private void OnRefreshNodeMessage(RxGuildWar_RefreshNodeMessage msg)
    {
        _lastRealtimeMessageReceived = Time.realtimeSinceStartup;

        guildWar.updateNode(msg);
        EventManager.fire(new GuildWarRefreshMessage());
    }

    private void OnRefreshOccupiedIDsMessage(RxGuildWar_RefreshOccupiedIDsMessage msg)
    {
        _lastRealtimeMessageReceived = Time.realtimeSinceStartup;

        guildWar.occupiedIDs.Clear();
        // The list is replaced wholesale with the server's set instead of being merged.
        guildWar.occupiedIDs.AddRange(msg.ids);

        // Don't update any ui since this isn't tied to user interaction
    }

    private void OnMajorityTerritoryControlChangedMessage(RxGuildWar_MajorityTerritoryControlChangedMessage msg)
    {
        _lastRealtimeMessageReceived = Time.realtimeSinceStartup;

        // A default key means the territory had no previous controller, so no name lookup is
        // needed and the old guild name is passed as null.
        if (msg.oldControllingGuildGukey != default(RxGukey))
        {
            List<string> guildIDsList = new List<string>();
            guildIDsList.Add(msg.oldControllingGuildGukey.ToString());

            GlobalDataCache.getGuildData(guildIDsList,
            (success, results) =>
            {
                string oldGuildName = null;
                // If the lookup fails or returns nothing, no chat event is sent for this change.
                if (success && results.Count > 0)
                {
                    oldGuildName = results[0].name;
                    // The same event goes to both the guild war chat and the guild chat.
                    ChatSpecialEvent specialEvent = ChatSpecialEvent.FactorySpecialEventForGuildWarTerritoryControlTaken(ClientAccountData.LocalPlayer.AccountName, msg.conqueringPlayerGukey.ToString(),
                        guildWar.getUnlocalizedNameForTerritory(msg.territoryID), oldGuildName, ClientAccountData.LocalPlayer.guildData.name);

                    ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildWarChat(specialEvent);
                    ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(specialEvent);
                }
            }, false);
        }
        else
        {
            ChatSpecialEvent specialEvent = ChatSpecialEvent.FactorySpecialEventForGuildWarTerritoryControlTaken(ClientAccountData.LocalPlayer.AccountName, msg.conqueringPlayerGukey.ToString(),
                guildWar.getUnlocalizedNameForTerritory(msg.territoryID), null, ClientAccountData.LocalPlayer.guildData.name);

            ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildWarChat(specialEvent);
            ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(specialEvent);
        }
    }

    private void OnMaintenanceMessage(RxGuildWar_MaintenanceMessage msg)
    {
        _lastRealtimeMessageReceived = Time.realtimeSinceStartup;

        // The war data is kept; only HasGuildWarData reports it as unavailable.
        MaintenanceActive = true;
    }

    /// <summary>
    /// Keys are stored as strings and the timestamp as DateTime ticks, matching what
    /// DefenseEventFromJson reads back.
    /// </summary>
    private static JsonObject DefenseEventToJson(RxGuildWar_DefenseEvent defenseEvent)
    {
        JsonObject jsonObject = new JsonObject();

        jsonObject.PutString("attackerAccountID", defenseEvent.attackerAccountID.ToString());
        JsonArray attackerHeroIDsJsonArray = new JsonArray();
        foreach (RxGukey rxGukey in defenseEvent.attackerHeroIDs)
        {
            attackerHeroIDsJsonArray.AddString(rxGukey.ToString());
        }
        jsonObject.PutJsonArray("attackerHeroIDs", attackerHeroIDsJsonArray);
        jsonObject.PutString("attackerReplayID", defenseEvent.attackerReplayID.ToString());
        jsonObject.PutBool("defenseSuccess", defenseEvent.defenseSuccess);
        jsonObject.PutString("nodeID", defenseEvent.nodeID);
        jsonObject.PutString("messageID", defenseEvent.messageID.ToString());
        jsonObject.PutLong("timestamp", defenseEvent.timestamp.Ticks);

        return jsonObject;
    }

    /// <summary>
    /// Any parse failure throws out of here to the catch in LoadMostRecentDefenseEvents.
    /// </summary>
    private RxGuildWar_DefenseEvent DefenseEventFromJson(JsonObject json)
    {
        RxGuildWar_DefenseEvent defenseEvent = new RxGuildWar_DefenseEvent();

        defenseEvent.attackerAccountID = new RxGukey(json.GetString("attackerAccountID"));
        foreach (string str in json.GetStringArray("attackerHeroIDs"))
        {
            defenseEvent.attackerHeroIDs.Add(new RxGukey(str));
        }
        defenseEvent.attackerReplayID = new RxGukey(json.GetString("attackerReplayID"));
        defenseEvent.defenseSuccess = json.GetBool("defenseSuccess");
        defenseEvent.nodeID = json.GetString("nodeID");
        defenseEvent.messageID = new RxGukey(json.GetString("messageID"));
        // Rebuilt from ticks alone, so the restored DateTime has Kind Unspecified whatever it was
        // when saved.
        defenseEvent.timestamp = new DateTime(json.GetLong("timestamp"));

        return defenseEvent;
    }
}
