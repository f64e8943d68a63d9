/*
 * Runs combat missions as MissionInstance objects, either shown on screen or simulated in the
 * background. BeginCombat and the Simulate methods each build a MissionInfo, name it through
 * SetNameAndData, add a new instance to the shared list, set its clock and start it. A coroutine
 * started by Startup ticks the listed instances one per frame in turn. Instances leave the list
 * through ShutdownMissionEvent, which stop also raises for the visible instance. Event listeners
 * are added in the constructor and removed in Shutdown, and autoplay requests from the screens are
 * passed to the visible instance only.
 */
using System.Collections;
using System.Collections.Generic;
using Messages.mission;
using UnityEngine;
using Assets.Scripts.Game.Shared;
using Messages.hero;
using Assets.Scripts.Game.Battleships;
using Messages.multiplayer;

public class MissionManager : CoroutineExecutor
{
	/// <summary>
	/// Given as the name of every TestBattle mission in SetNameAndData.
	/// </summary>
	public const string DEBUG_MISSION_NAMEPLATE = "testing mission";

	/// <summary>
	/// The single instance attached to the visualizer; set by BeginCombat and cleared when that
	/// instance is shut down.
	/// </summary>
	public MissionInstance currentVisibleInstance { get; private set; }
    private BaseMissionData.AutoplayState defaultAutoplayState;

    public BaseMissionData.AutoplayState DefaultAutoplayState { get { return defaultAutoplayState; } set { defaultAutoplayState = value; } }

    public static BaseMissionData.AutoplaySpeedSettings defaultAutoplaySpeed = BaseMissionData.AutoplaySpeedSettings.Normal; // The speed at which all autoplay missions play

    public static bool actionCamEnabled = true;

    /// <summary>
    /// Every running mission, visible or simulated; the tick coroutine walks it in turn.
    /// </summary>
    private List<MissionInstance> instances = new List<MissionInstance>();
    
    public MissionManager()
    {
        EventManager.addListener<ShutdownMissionEvent>(OnShutdownMissionEvent);
        EventManager.addListener<RequestAutoplayToggleMessage>(OnRequestAutoplayToggleMessage); //listens to gameplay screens like combatScreen and turns on or off autoplay
        EventManager.addListener<RequestAutoplaySpeedShiftMessage>(OnRequestAutoplaySpeedShiftMessage);
    }

    public bool NeedsReconnectToSendMissionResults { get; private set; }

    /// <summary>
    /// Until this is called no mission advances, even after beginMission.
    /// </summary>
    public void Startup()
    {
        this.tickRoutine = StartCoroutine(this.tick());
    }

    public new void Shutdown()
    {
        // Runs before the listeners are removed, because stop raises the shutdown handler itself.
        this.stop();

        EventManager.removeListener<ShutdownMissionEvent>(OnShutdownMissionEvent);
        EventManager.removeListener<RequestAutoplayToggleMessage>(OnRequestAutoplayToggleMessage);
        EventManager.removeListener<RequestAutoplaySpeedShiftMessage>(OnRequestAutoplaySpeedShiftMessage);
    }

    protected void stop()
    {
        if (this.currentVisibleInstance != null)
        {
            // Calls the handler directly rather than firing the event, so the visible instance is
            // taken out of the list and shut down at once.
            this.OnShutdownMissionEvent(new ShutdownMissionEvent(this.currentVisibleInstance.missionInfo));
        }

        if (tickRoutine != null)
        {
            StopCoroutine(tickRoutine);
            tickRoutine = null;
        }
    }

    /// <summary>
    /// Position in instances of the next mission to tick.
    /// </summary>
    private int _index = 0;
    private Coroutine tickRoutine;

    /// <summary>
    /// Round robin: each frame advances exactly one mission, and the delta passed is the time since
    /// that mission last ticked, not the frame time. With three instances at 60 frames a second
    /// each is ticked every third frame with a delta of about 0.05 seconds.
    /// </summary>
    private IEnumerator tick()
    {
        while (true)
        {
            if (instances.Count > 0)
            {
                // The list can shrink between frames, so the index is wrapped here before use.
                if (this._index >= instances.Count)
                {
                    this._index = 0;
                }

                MissionInstance mission = this.instances[this._index++];
                mission.tick(Time.time - mission.lastTime);
                mission.lastTime = Time.time;
            }
            yield return null;
        }
    }

    #region Simulate

    /// <summary>
    /// Builds a local ticket with a new random ticket ID and no allies, adds the given ally teams
    /// and runs the mission without a visualizer. The instance gets the result callback and uses a
    /// fake visualizer, which may save a replay when forceReplaySave is set.
    /// </summary>
    public MissionInstance SimulateCoop(List<RxGukey> characterIDs, List<RxMultiplayer_Team> teams,
        RxGukey nodeID, RxGukey regionID, string nodeKey, string missionXMLString, 
        List<int> lastStageAttackOrder = null, MissionInstance.MissionResultCallback resultCallback = null, 
        bool forceReplaySave = false)
    {
        RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
        RxMission_Ticket ticket = new RxMission_Ticket();
        ticket.nodeID = nodeID;
        ticket.nodeKey = nodeKey;
        ticket.regionID = regionID;
        ticket.characterIDs = characterIDs;
        ticket.ticket = RxGukey.NewRandom();
        ticket.allyIDs = new List<RxGukey>();
        missionInfo.ticket = ticket;

        missionInfo.missionXMLString = missionXMLString;
        MissionInfo info = new MissionInfo(missionInfo); // net new mission to just be run locally
        info.AddAllyTeams(teams);

        // The autobattle description may still be replaced inside SetNameAndData when the mission
        // has a node type.
        SetNameAndData(info, GameDataManager.getLocalizedString("missiondesc_autobattle", ClientAccountData.LocalPlayer.AccountName, info.missionName));

        MissionInstance mission = new MissionInstance(info, true, resultCallback);
        mission.lastTime = Time.time;
        this.instances.Add(mission);
        mission.lastStageAttackOrder = lastStageAttackOrder;
        mission.initFakeVisualizer(forceReplaySave);

        mission.beginMission();

        Debug.LogWarning("(Start) MissionManager: now has " + this.instances.Count + " instances active");
        return mission;
    }

    /// <summary>
    /// Same path as SimulateCoop but with no ally teams, and the mission type is forced to
    /// RegionRaid before naming.
    /// </summary>
    public MissionInstance SimulateCombat(List<RxGukey> characterIDs, RxGukey nodeID, RxGukey regionID, string nodeKey,
        string missionXMLString, List<int> lastStageAttackOrder = null, MissionInstance.MissionResultCallback resultCallback = null,
        bool forceReplaySave = false)
	{

		RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
		RxMission_Ticket ticket = new RxMission_Ticket();
		ticket.nodeID = nodeID;
		ticket.nodeKey = nodeKey;
		ticket.regionID = regionID;
		ticket.characterIDs = characterIDs;
		ticket.ticket = RxGukey.NewRandom();
		missionInfo.ticket = ticket;

		missionInfo.missionXMLString = missionXMLString;
		MissionInfo info = new MissionInfo(missionInfo);
		info.missionType = MissionType.RegionRaid;

		SetNameAndData(info, GameDataManager.getLocalizedString("missiondesc_autobattle", ClientAccountData.LocalPlayer.AccountName, info.missionName));

		MissionInstance mission = new MissionInstance(info, true, resultCallback);
		mission.lastTime = Time.time;
		this.instances.Add(mission);
		mission.lastStageAttackOrder = lastStageAttackOrder;
        mission.initFakeVisualizer(forceReplaySave);

        mission.beginMission();

		Debug.LogWarning("(Start) MissionManager: now has " + this.instances.Count + " instances active");
		return mission;
	}
    #endregion

    /// <summary>
    /// Wraps the server's mission info, with an optional node level override, and hands it to the
    /// other overload; note that overload takes overrideMissionType before callback.
    /// </summary>
    public MissionInstance BeginCombat(RxMission_MissionInfo serverMissionInfo, string missionDescription,
        bool visualize, List<int> lastStageAttackOrder,
        MissionInstanceVisualizer.OnMissionInstanceAttachmentLoadScreenWillBePushed callback = null,
        int nodeLevelOverride = -1, MissionType overrideMissionType = MissionType.Unknown,
        Dictionary<RxGukey, float> characterHealthFractions = null,
        string customLoadingScreenAsset = null,
        string customLoadingScreenTip = null)
    {
        var missionInfo = new MissionInfo(serverMissionInfo, nodeLevelOverride);
        return BeginCombat(missionInfo, missionDescription, visualize, lastStageAttackOrder, overrideMissionType, callback, characterHealthFractions, customLoadingScreenAsset, customLoadingScreenTip);
    }

    /// <summary>
    /// Picks the display name and whether the mission allows continuing from the mission type.
    /// Tournament keeps its name and only turns continuing off. Any other type with a node type
    /// reads title and allowContinue from the node types table and replaces the description with
    /// "account name vs mission name"; with an empty node type nothing but the description is set.
    /// </summary>
    protected void SetNameAndData(MissionInfo info, string missionDescription) // Helper method for beginCombat and SimulateCombat
    {
        info.missionDescription = missionDescription;
        if (info.missionType == MissionType.TestBattle)
        {
            info.missionName = DEBUG_MISSION_NAMEPLATE;
        }
        else if (info.missionType == MissionType.FriendlyBattle)
        {
            info.missionName = GameDataManager.getLocalizedString("friendly_mission_name");
            info.SetAllowContinue(false);
        }
        else if (info.missionType == MissionType.Arena)
        {
            info.missionName = GameDataManager.getLocalizedString("arena_mission_name");
            info.SetAllowContinue(false);
        }
        else if (info.missionType == MissionType.Tournament)
        {
            info.SetAllowContinue(false);
        }
        else if (info.missionType == MissionType.GuildWarPvE || info.missionType == MissionType.GuildWarPvP)
        {
            info.missionName = GameDataManager.getLocalizedString("guildwar_mission_name");
            info.SetAllowContinue(false);
        }
        else if (info.missionType == MissionType.PathOfTheAncients)
        {
            info.missionName = GameDataManager.getLocalizedString("conquest_mission_name");
            info.SetAllowContinue(false); //POTA battles don't have directly controllable post battle screens
        }
        else if (info.getNodeType() != string.Empty)
        {
            CSVDataRow nodeBonusQualification = GameDataManager.nodeTypesData[info.getNodeType()];
            info.missionName = GameDataManager.getLocalizedString(Assets.Scripts.Core_Library.Extensions.GenericDictionaryExtensions.GetStringWithDefault(nodeBonusQualification, "title", string.Empty));
            info.SetAllowContinue(Assets.Scripts.Core_Library.Extensions.GenericDictionaryExtensions.GetBoolWithDefault(nodeBonusQualification, "allowContinue", false));

            info.missionDescription = ClientAccountData.LocalPlayer.AccountName + " vs " + info.missionName;
        }
    }

    /// <summary>
    /// Starts a mission that is not simulated and has no result callback; when visualize is set it
    /// becomes the visible instance.
    /// </summary>
    public MissionInstance BeginCombat(MissionInfo info, string missionDescription,
        bool visualize, List<int> lastStageAttackOrder,
        MissionType overrideMissionType = MissionType.Unknown,
        MissionInstanceVisualizer.OnMissionInstanceAttachmentLoadScreenWillBePushed callback = null,
        Dictionary<RxGukey, float> characterHealthFractions = null,
        string customLoadingScreenAsset = null,
        string customLoadingScreenTip = null)
    {
        // Applied before naming so SetNameAndData sees the overridden type.
        if (overrideMissionType != MissionType.Unknown)
            info.missionType = overrideMissionType;

        SetNameAndData(info, missionDescription);

        MissionInstance mission = new MissionInstance(info, false, null);
        mission.lastTime = Time.time;
        this.instances.Add(mission);
        mission.lastStageAttackOrder = lastStageAttackOrder;
        if (visualize)
        {
            // Only one instance can be visualized. The new instance has already been added to
            // the list, so it is taken out again before this returns null.
            if(MissionInstanceVisualizer.currentInstance != null)
            {
                RxLog.Log("BeginCombat() called with visualize = true but we are already visualizing an instance!");
                this.instances.Remove(mission);
                return null;
            }

            this.currentVisibleInstance = mission;
            // A visible mission always starts with autoplay off, whatever DefaultAutoplayState
            // holds.
            mission.autoPlayState = BaseMissionData.AutoplayState.Off;
            mission.visualizerAttached = true;
            MissionInstanceVisualizer.AttachToInstance(mission, callback, customLoadingScreenAsset, customLoadingScreenTip);
        }

        // Starts only after the visualizer is attached, so the visualizer sees the mission from
        // its first step; the health fractions go straight to beginMission.
        mission.beginMission(characterHealthFractions);
        Debug.LogWarning("MissionManager: now has " + instances.Count + " instances active");
        return mission;
    }

    #region Event Handlers  - Network Communication - 
    /// <summary>
    /// Matches by ticket ID and handles only the first match. The instance is taken out of the list
    /// before its own Shutdown runs, so the tick loop cannot reach it again.
    /// </summary>
    private void OnShutdownMissionEvent(ShutdownMissionEvent evt)
    {
        if (instances != null)
        {
            for (int i = 0; i < instances.Count; i++)
            {
                MissionInstance instance = this.instances[i];
                if (instance.missionInfo.ticketID == evt.info.ticketID)
                {
                    if (instance == this.currentVisibleInstance)
                    {
                        this.currentVisibleInstance = null;
                    }

                    instances.RemoveAt(i);
                    instance.Shutdown(false);
                    return;
                }
            }
        }
        // Reached only when no listed instance has the event's ticket ID.
        RxLog.Error("MissionManager: Got ShutdownMissionEvent for a mission we don't have a ticket for");
    }
    /// <summary>
    /// Ignored when nothing is visible, so background simulations never change speed through this
    /// message.
    /// </summary>
    private void OnRequestAutoplaySpeedShiftMessage(RequestAutoplaySpeedShiftMessage msg)
    {
        if (this.currentVisibleInstance == null)
            return;

        this.currentVisibleInstance.requestAutoplaySpeedShiftMessage();
        EventManager.fire(new AutoplaySpeedSettingChangedMessage());
    }
    private void OnRequestAutoplayToggleMessage(RequestAutoplayToggleMessage msg)
    {
        if (this.currentVisibleInstance == null)
            return;

        this.currentVisibleInstance.requestAutoplayToggleMessage();
        EventManager.fire(new AutoplaySettingChangedMessage());
    }

    #endregion

    /// <summary>
    /// Only records the state; this class does not read it.
    /// </summary>
    public void LoginManagerDidAbandonReconnecting()
    {
        NeedsReconnectToSendMissionResults = true;
    }

    public void DidReconnectManually()
    {
        NeedsReconnectToSendMissionResults = false;
    }
}
