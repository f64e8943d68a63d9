/*
 * Holds the client-side copy of a player's world map: lists of regular, epic, scroll, hero event,
 * daily, co-op, guild temple and story regions, at most one mine region, and a table from temple
 * key to node index, all built from a server world map message. UpdateWorldMap reconciles a fresh
 * server snapshot against those lists and reuses each region object whose ID is still present;
 * story regions are matched by key instead. The On* handlers, registered by
 * SubscribeToServerMessages, apply single changes pushed by the server. Every change becomes
 * EventManager events, player notifications or world map notifications for the rest of the client.
 * Enumerating the map yields every region in a fixed order and skips an inactive mine, and the
 * query methods build on that or search the lists one by one.
 */
using Engine.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Implements the non-generic IEnumerable, so a foreach over the map hands out plain objects, and
/// callers cast them, as the methods below do with BaseRiftRegion.
/// </summary>
public class WorldMap : CoroutineExecutor, IEnumerable
{
    /// <summary>
    /// Regular regions. Together with scrollRegionsData these are the only lists counted by
    /// GetNumberOfActiveUnFixedRegions, and so the only ones that use up the slots reported by
    /// GetOpenSlots.
    /// </summary>
    List<RiftRegion> regionsData;
    /// <summary>
    /// Epic regions have their own type but are counted with regular and scroll regions in
    /// GetCountForRegionKey.
    /// </summary>
    List<EpicRegion> epicRegionsData;
    /// <summary>
    /// Hero event regions. They are searched by ID here, and by key through the enumerator in
    /// OnUpdateHeroRegionProgress.
    /// </summary>
    List<HeroEventRegion> heroEventRegions;
    /// <summary>
    /// Scroll regions share the RiftRegion type with regionsData. They are kept apart only by which
    /// list they sit in, which OnAddRegion chooses from the message type.
    /// </summary>
    List<RiftRegion> scrollRegionsData;
    /// <summary>
    /// Daily regions are searched first by GetTempleRegionForKey and by the daily node getter.
    /// </summary>
    List<DailyRegion> dailyRegions;
    List<GuildTempleRegion> guildTempleRegions;
    /// <summary>
    /// Story regions are matched by regionKey rather than regionID during reconciliation and
    /// progress updates.
    /// </summary>
    List<StoryRegion> storyRegions;
    /// <summary>
    /// Maps a temple region key to its current node index. UpdateWorldMap rebuilds it in full, and
    /// OnUpdateTempleProgress inserts or overwrites one key at a time. A key absent here reads as 0
    /// through GetTempleProgress.
    /// </summary>
    Dictionary<string, int> templeProgress;
    /// <summary>
    /// Holds at most one mine region, and null means the map has none. Code that reads it checks
    /// for null first. The enumerator and GetActiveRegionForID also skip it while its state is
    /// inactive.
    /// </summary>
    MineRegion mineRegion;
    /// <summary>
    /// Co-op regions keep floor progress, which OnUpdateCoopDungeonRegionProgress compares and
    /// refreshes.
    /// </summary>
    List<CoopRegion> coopRegions;

    /// <summary>
    /// Receives hero event notifications through AddEvent. Most other additions go to the local
    /// player's client notifications instead.
    /// </summary>
    public WorldMapNotifsManager notifsManager;

    UnityEngine.Coroutine _worldMapUpdatingCoroutine;
    /// <summary>
    /// Set while a RefreshWorldmapSilently request is in flight, so a second call sends no second
    /// request. It is cleared inside the response callback.
    /// </summary>
    bool _silentlyRefreshing;

    /// <summary>
    /// Builds every list from the server snapshot in message order and wraps each entry in its
    /// region type. Server messages are not handled until SubscribeToServerMessages is called, so a
    /// map built here is static until then.
    /// </summary>
    public WorldMap(Messages.worldmap.RxWorldMap_WorldMap map)
    {
        // regions
        regionsData = new List<RiftRegion>();
        foreach (Messages.region.RxWorldMap_ServerRegion rData in map.regions)
        {
            regionsData.Add(new RiftRegion(rData));
        }
        // epic regions
        epicRegionsData = new List<EpicRegion>();
        foreach (Messages.region.RxWorldMap_ServerRegion epicData in map.epicRegions)
        {
            epicRegionsData.Add(new EpicRegion(epicData));
        }
        // heroEvent regions
        heroEventRegions = new List<HeroEventRegion>();
        foreach (Messages.region.RxWorldMap_HeroEventRegion heroEventData in map.heroEventRegions)
        {
            heroEventRegions.Add(new HeroEventRegion(heroEventData));
        }
        // scroll regions
        scrollRegionsData = new List<RiftRegion>();
        foreach (Messages.region.RxWorldMap_ServerRegion scrollRData in map.scrollRegions)
        {
            scrollRegionsData.Add(new RiftRegion(scrollRData));
        }
        // temple regions
        dailyRegions = new List<DailyRegion>();
        foreach (Messages.region.RxWorldMap_ServerRegion dailyData in map.dailyRegions)
        {
            dailyRegions.Add(new DailyRegion(dailyData));
        }
        // co-op regions
        coopRegions = new List<CoopRegion>();
        foreach (Messages.region.RxWorldMap_CoopRegion coopData in map.coopRegions)
        {
            coopRegions.Add(new CoopRegion(coopData));
        }
        // guild temple regions
        guildTempleRegions = new List<GuildTempleRegion>();
        foreach (Messages.region.RxWorldMap_ServerRegion guildTempleData in map.guildTempleRegions)
        {
            guildTempleRegions.Add(new GuildTempleRegion(guildTempleData));
        }
        // Story regions
        storyRegions = new List<StoryRegion>();
        foreach (Messages.region.RxWorldMap_ServerStoryRegion storyRegion in map.storyRegions)
        {
            storyRegions.Add(new StoryRegion(storyRegion));
        }
        // mine
        mineRegion = map.mineRegion.isNull ? null : new MineRegion(map.mineRegion);

        // temple progress
        templeProgress = new Dictionary<string, int>();
        foreach (Messages.worldmap.RxWorldMap_TempleProgress tProgress in map.templeProgress)
        {
            // Dictionary.Add throws if the snapshot repeats a temple key, so the snapshot must
            // carry each key once.
            templeProgress.Add(tProgress.templeRegionKey, tProgress.currentNodeIndex);
        }

        notifsManager = new WorldMapNotifsManager();
    }

    /// <summary>
    /// Counts only scroll regions. The enumerator and GetNumberOfActiveUnFixedRegions include more
    /// lists.
    /// </summary>
    public int ScrollRegionsCount { get { return scrollRegionsData.Count; } }

    /// <summary>
    /// Reconciles the whole map with a fresh snapshot. Each list is rebuilt in the snapshot's
    /// order. An entry whose ID already exists keeps its existing object, updated in place, so
    /// references held elsewhere stay valid. An unknown entry gets a new object. A local region
    /// missing from the snapshot is dropped together with the old list. Example: local IDs A and B
    /// against snapshot B and C give a new list holding the same B object, updated, followed by a
    /// new C, with A gone.
    /// </summary>
    public void UpdateWorldMap(Messages.worldmap.RxWorldMap_WorldMap map)
    {
        // Build a new list of regions.
        {
            List<RiftRegion> newRegionList = new List<RiftRegion>();
            foreach (Messages.region.RxWorldMap_ServerRegion rData in map.regions)
            {
                // The existence check decides between building a new region and reusing the old
                // object. The same branch shape repeats for every list below.
                if (!regionsData.ContainsRegionWithID(rData.regionID))
                {
                    newRegionList.Add(new RiftRegion(rData));
                }
                else
                {
                    var region = regionsData.GetRegionWithID(rData.regionID);
                    // Updating in place, instead of replacing the object, keeps any screen or
                    // cache that holds this region pointing at live data.
                    region.UpdateRegion(rData);
                    newRegionList.Add(region);
                }
            }

            // Clearing the old list empties it for anything still holding that list object. The
            // regions being kept are already in the new list, so clearing first loses none of
            // them.
            regionsData.Clear();
            regionsData = newRegionList;
        }
        // Build a new list of  epic regions.
        {
            List<EpicRegion> newEpicRegionList = new List<EpicRegion>();
            foreach (Messages.region.RxWorldMap_ServerRegion epicData in map.epicRegions)
            {
                if (!epicRegionsData.ContainsRegionWithID(epicData.regionID))
                {
                    newEpicRegionList.Add(new EpicRegion(epicData));
                }
                else
                {
                    var epicRegion = epicRegionsData.GetRegionWithID(epicData.regionID);
                    epicRegion.UpdateRegion(epicData);
                    newEpicRegionList.Add(epicRegion);
                }
            }

            epicRegionsData.Clear();
            epicRegionsData = newEpicRegionList;
        }
        // Build a new list of heroEvents.
        {
            List<HeroEventRegion> heroEventRegionData = new List<HeroEventRegion>();
            foreach (Messages.region.RxWorldMap_HeroEventRegion rData in map.heroEventRegions)
            {
                // Hero event regions reconcile by ID, like all the other lists except story
                // regions.
                if (!heroEventRegions.ContainsRegionWithID(rData.regionID))
                {
                    heroEventRegionData.Add(new HeroEventRegion(rData));
                }
                else
                {
                    var region = heroEventRegions.GetRegionWithID(rData.regionID);
                    region.UpdateRegion(rData);
                    heroEventRegionData.Add(region);
                }
            }

            heroEventRegions.Clear();
            heroEventRegions = heroEventRegionData;
        }
        // Build a new list of  scroll regions.
        {
            List<RiftRegion> newScrollRegionList = new List<RiftRegion>();
            foreach (Messages.region.RxWorldMap_ServerRegion scrollRData in map.scrollRegions)
            {
                if (!scrollRegionsData.ContainsRegionWithID(scrollRData.regionID))
                {
                    newScrollRegionList.Add(new RiftRegion(scrollRData));
                }
                else
                {
                    var scrollRegion = scrollRegionsData.GetRegionWithID(scrollRData.regionID);
                    scrollRegion.UpdateRegion(scrollRData);
                    newScrollRegionList.Add(scrollRegion);
                }
            }

            scrollRegionsData.Clear();
            scrollRegionsData = newScrollRegionList;
        }

        // Temples
        {
            // dailys
            {
                // Daily, co-op and guild temple lists are reconciled the same way, each against
                // its own old list. A region ID present in two lists is handled separately in
                // each.
                List<DailyRegion> dailyRegionData = new List<DailyRegion>();
                foreach (Messages.region.RxWorldMap_ServerRegion tData in map.dailyRegions)
                {
                    if (!dailyRegions.ContainsRegionWithID(tData.regionID))
                    {
                        dailyRegionData.Add(new DailyRegion(tData));
                    }
                    else
                    {
                        var region = dailyRegions.GetRegionWithID(tData.regionID);
                        region.UpdateRegion(tData);
                        dailyRegionData.Add(region);
                    }
                }

                dailyRegions.Clear();
                dailyRegions = dailyRegionData;
            }
            // coops
            {
                List<CoopRegion> coopRegionData = new List<CoopRegion>();
                foreach (Messages.region.RxWorldMap_CoopRegion tData in map.coopRegions)
                {
                    if (!coopRegions.ContainsRegionWithID(tData.regionID))
                    {
                        coopRegionData.Add(new CoopRegion(tData));
                    }
                    else
                    {
                        var region = coopRegions.GetRegionWithID(tData.regionID);
                        region.UpdateRegion(tData);
                        coopRegionData.Add(region);
                    }
                }

                coopRegions.Clear();
                coopRegions = coopRegionData;
            }
            // guild temple
            {
                List<GuildTempleRegion> guildTempleRegionData = new List<GuildTempleRegion>();
                foreach (Messages.region.RxWorldMap_ServerRegion guildTempleData in map.guildTempleRegions)
                {
                    if (!guildTempleRegions.ContainsRegionWithID(guildTempleData.regionID))
                    {
                        guildTempleRegionData.Add(new GuildTempleRegion(guildTempleData));
                    }
                    else
                    {
                        var region = guildTempleRegions.GetRegionWithID(guildTempleData.regionID);
                        region.UpdateRegion(guildTempleData);
                        guildTempleRegionData.Add(region);
                    }
                }

                guildTempleRegions.Clear();
                guildTempleRegions = guildTempleRegionData;
            }
        }

        // Story regions
        {
            List<StoryRegion> storyRegionData = new List<StoryRegion>();
            foreach (Messages.region.RxWorldMap_ServerStoryRegion storyRegion in map.storyRegions)
            {
                // Story regions are found by regionKey rather than regionID. A story region whose
                // server ID changes but whose key stays the same is still updated in place.
                if (!storyRegions.ContainsRegionWithKey(storyRegion.regionKey))
                {
                    storyRegionData.Add(new StoryRegion(storyRegion));
                }
                else
                {
                    var region = storyRegions.GetRegionWithKey(storyRegion.regionKey);
                    region.UpdateRegion(storyRegion);
                    storyRegionData.Add(region);
                }
            }
            // The old story list is emptied only after the new one is complete, so the lookups
            // above still see every old region.
            storyRegions.Clear();
            storyRegions = storyRegionData;
            // Send a notification for each of the storyRegions.
            foreach (var storyRegion in storyRegions)
            {
                // Each story region, new or kept, gets an UpdateStoryProgressMessage with the
                // new-region flag false and an empty difficulty. OnUpdateStoryProgress differs: it
                // marks new regions as new and passes the completed difficulty.
                EventManager.fire(new UpdateStoryProgressMessage(storyRegion, false, string.Empty));
            }
        }

        // temple progress
        {
            // Temple progress is replaced rather than merged, so a key missing from the snapshot
            // reads as 0 afterwards.
            templeProgress.Clear();
            foreach (Messages.worldmap.RxWorldMap_TempleProgress tProgress in map.templeProgress)
            {
                templeProgress.Add(tProgress.templeRegionKey, tProgress.currentNodeIndex);
            }
        }

        // The mine goes through AddMineRegion. That method creates, replaces, updates or clears
        // the mine to match the snapshot. When the mine ID changes, it can also fire a
        // RemoveRegionMessage.
        AddMineRegion(map.mineRegion);
        // Fired only after every list and the mine have been reconciled, so listeners see a
        // consistent map.
        EventManager.fire(new WorldMapUpdatedMessage());
    }

    /// <summary>
    /// Applies only the story part of UpdateWorldMap to the given list, with the same key-based
    /// reuse and per-region events. It fires no WorldMapUpdatedMessage and leaves every other list
    /// and the temple progress alone.
    /// </summary>
    public void DebugUpdateStoryRegions(List<Messages.region.RxWorldMap_ServerStoryRegion> storyRegionsData)
    {
        List<StoryRegion> storyRegionData = new List<StoryRegion>();
        foreach (Messages.region.RxWorldMap_ServerStoryRegion storyRegion in storyRegionsData)
        {
            if (!storyRegions.ContainsRegionWithKey(storyRegion.regionKey))
            {
                storyRegionData.Add(new StoryRegion(storyRegion));
            }
            else
            {
                var region = storyRegions.GetRegionWithKey(storyRegion.regionKey);
                region.UpdateRegion(storyRegion);
                storyRegionData.Add(region);
            }
        }
        storyRegions.Clear();
        storyRegions = storyRegionData;
        // Send a notification for each of the storyRegions.
        foreach (var storyRegion in storyRegions)
        {
            EventManager.fire(new UpdateStoryProgressMessage(storyRegion, false, string.Empty));
        }
    }

    /// <summary>
    /// Registers one handler for each incremental server message type. UnsubscribeToServerMessages
    /// removes every listener added here with the same method group. The two methods must stay in
    /// step, or a handler keeps running against this map after it is unsubscribed.
    /// </summary>
    public void SubscribeToServerMessages()
    {
        // Region and node removals come first, followed by additions for each special region kind.
        CommsManager.Instance.AddServerMessageListener<Messages.region.RxWorldMap_RemoveRegionMessage>(OnRemoveRegion);
        CommsManager.Instance.AddServerMessageListener<Messages.node.RxWorldMap_RemoveNodeMessage>(OnRemoveNode);

        CommsManager.Instance.AddServerMessageListener<Messages.mine.RxWorldMap_AddMineRegionMessage>(OnAddMineRegion);
        CommsManager.Instance.AddServerMessageListener<Messages.dailydungeon.RxWorldMap_AddDailyRegionMessage>(OnAddDailyRegion);
        CommsManager.Instance.AddServerMessageListener<Messages.worldmap.RxWorldMap_AddGuildTempleRegionMessage>(OnAddGuildTempleRegion);
        CommsManager.Instance.AddServerMessageListener<Messages.worldmap.RxWorldMap_AddCoopRegionMessage>(OnAddCoopRegion);
        CommsManager.Instance.AddServerMessageListener<Messages.worldmap.RxWorldMap_AddHeroEventRegionMessage>(OnAddHeroEventRegion);

        CommsManager.Instance.AddServerMessageListener<Messages.region.RxWorldMap_AddRegionMessage>(OnAddRegion);
        CommsManager.Instance.AddServerMessageListener<Messages.region.RxWorldMap_UpdateLastUsedTeamMessage>(OnUpdateLastUsedTeam);
        CommsManager.Instance.AddServerMessageListener<Messages.region.RxWorldMap_RegionExploredMessage>(OnExploredRegion);

        CommsManager.Instance.AddServerMessageListener<Messages.mine.RxWorldMap_MineWonMessage>(OnMineWon);
        CommsManager.Instance.AddServerMessageListener<Messages.mine.RxWorldMap_MineLostMessage>(OnMineLost);
        CommsManager.Instance.AddServerMessageListener<Messages.mine.RxWorldMap_ExpiredMineRegionMessage>(OnMineRegionExpired);

        // Story progress and node completion only relay events and notifications. Of the two, only
        // story progress changes map state.
        CommsManager.Instance.AddServerMessageListener<Messages.worldmap.RxWorldMap_UpdateStoryProgressMessage>(OnUpdateStoryProgress);        
        CommsManager.Instance.AddServerMessageListener<Messages.worldmap.RxWorldMap_NodeCompletedMessage>(OnNodeCompleted);
        
        CommsManager.Instance.AddServerMessageListener<Messages.mine.RxWorldMap_StartMineExpirationMessage>(OnStartMineExpiration);
        CommsManager.Instance.AddServerMessageListener<Messages.node.RxWorldMap_UpdateNodeMessage>(OnUpdateNode);

        CommsManager.Instance.AddServerMessageListener<Messages.worldmap.RxWorldMap_UpdateTempleProgressMessage>(OnUpdateTempleProgress);
        CommsManager.Instance.AddServerMessageListener<Messages.worldmap.RxWorldMap_UpdateHeroRegionProgressMessage>(OnUpdateHeroRegionProgress);
        CommsManager.Instance.AddServerMessageListener<Messages.worldmap.RxWorldMap_UpdateCoopDungeonRegionProgressMessage>(OnUpdateCoopDungeonRegionProgress);
    }

    /// <summary>
    /// Mirrors SubscribeToServerMessages entry for entry. Method-group delegates built for the same
    /// instance and method compare equal, which lets these new delegates match the ones that were
    /// registered.
    /// </summary>
    public void UnsubscribeToServerMessages()
    {
        CommsManager.Instance.RemoveServerMessageListener<Messages.region.RxWorldMap_RemoveRegionMessage>(OnRemoveRegion);
        CommsManager.Instance.RemoveServerMessageListener<Messages.node.RxWorldMap_RemoveNodeMessage>(OnRemoveNode);

        CommsManager.Instance.RemoveServerMessageListener<Messages.mine.RxWorldMap_AddMineRegionMessage>(OnAddMineRegion);
        CommsManager.Instance.RemoveServerMessageListener<Messages.dailydungeon.RxWorldMap_AddDailyRegionMessage>(OnAddDailyRegion);
        CommsManager.Instance.RemoveServerMessageListener<Messages.worldmap.RxWorldMap_AddGuildTempleRegionMessage>(OnAddGuildTempleRegion);
        CommsManager.Instance.RemoveServerMessageListener<Messages.worldmap.RxWorldMap_AddCoopRegionMessage>(OnAddCoopRegion);
        CommsManager.Instance.RemoveServerMessageListener<Messages.worldmap.RxWorldMap_AddHeroEventRegionMessage>(OnAddHeroEventRegion);

        CommsManager.Instance.RemoveServerMessageListener<Messages.region.RxWorldMap_AddRegionMessage>(OnAddRegion);
        CommsManager.Instance.RemoveServerMessageListener<Messages.region.RxWorldMap_UpdateLastUsedTeamMessage>(OnUpdateLastUsedTeam);
        CommsManager.Instance.RemoveServerMessageListener<Messages.region.RxWorldMap_RegionExploredMessage>(OnExploredRegion);

        CommsManager.Instance.RemoveServerMessageListener<Messages.mine.RxWorldMap_MineWonMessage>(OnMineWon);
        CommsManager.Instance.RemoveServerMessageListener<Messages.mine.RxWorldMap_MineLostMessage>(OnMineLost);
        CommsManager.Instance.RemoveServerMessageListener<Messages.mine.RxWorldMap_ExpiredMineRegionMessage>(OnMineRegionExpired);

        CommsManager.Instance.RemoveServerMessageListener<Messages.worldmap.RxWorldMap_UpdateStoryProgressMessage>(OnUpdateStoryProgress);
        CommsManager.Instance.RemoveServerMessageListener<Messages.worldmap.RxWorldMap_NodeCompletedMessage>(OnNodeCompleted);

        CommsManager.Instance.RemoveServerMessageListener<Messages.mine.RxWorldMap_StartMineExpirationMessage>(OnStartMineExpiration);
        CommsManager.Instance.RemoveServerMessageListener<Messages.node.RxWorldMap_UpdateNodeMessage>(OnUpdateNode);

        CommsManager.Instance.RemoveServerMessageListener<Messages.worldmap.RxWorldMap_UpdateTempleProgressMessage>(OnUpdateTempleProgress);
        CommsManager.Instance.RemoveServerMessageListener<Messages.worldmap.RxWorldMap_UpdateHeroRegionProgressMessage>(OnUpdateHeroRegionProgress);
        CommsManager.Instance.RemoveServerMessageListener<Messages.worldmap.RxWorldMap_UpdateCoopDungeonRegionProgressMessage>(OnUpdateCoopDungeonRegionProgress);
    }

    /// <summary>
    /// AddMineRegion returns the mine whenever the message carries a non-null mine, whether it
    /// created, replaced or updated it, so the notification fires in all three cases. A null result
    /// comes only from a message flagged isNull, and in that case any existing mine has already
    /// been cleared before the warning is logged.
    /// </summary>
    private void OnAddMineRegion(Messages.mine.RxWorldMap_AddMineRegionMessage msg)
    {
        var region = AddMineRegion(msg.mineRegion);
        if (region != null)
        {
            var notif = new AddMineRegionMessage(region);
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(notif);
        }
        else
        {
            RxLog.Warning("mine region already exists", RxLog.ReportingMethod.LocalOnly, true, null);
        }
    }

    /// <summary>
    /// AddDailyRegion returns null only when a daily region with that ID already exists. The
    /// notification and the AddTempleRegionMessage event therefore go out only for a region that is
    /// actually new.
    /// </summary>
    private void OnAddDailyRegion(Messages.dailydungeon.RxWorldMap_AddDailyRegionMessage msg)
    {
        var region = AddDailyRegion(msg.dailyRegion);
        if (region != null)
        {
            var notif = new AddRegionMessage(region);
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(notif);
            EventManager.fire(new AddTempleRegionMessage(region));
        }
        else
        {
            RxLog.Warning("daily region already exists", RxLog.ReportingMethod.LocalOnly, true, null);
        }
    }

    /// <summary>
    /// Follows the same pattern as OnAddDailyRegion and fires the same AddTempleRegionMessage event
    /// type, so listeners treat guild temples and dailies alike.
    /// </summary>
    private void OnAddGuildTempleRegion(Messages.worldmap.RxWorldMap_AddGuildTempleRegionMessage msg)
    {
        var region = AddGuildTempleRegion(msg.guildTempleRegion);
        if (region != null)
        {
            var notif = new AddRegionMessage(region);
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(notif);
            EventManager.fire(new AddTempleRegionMessage(region));
        }
        else
        {
            RxLog.Warning("guild temple region already exists", RxLog.ReportingMethod.LocalOnly, true, null);
        }
    }

    /// <summary>
    /// Co-op additions fire their own AddCoopRegionMessage event but share AddRegionMessage for the
    /// notification.
    /// </summary>
    private void OnAddCoopRegion(Messages.worldmap.RxWorldMap_AddCoopRegionMessage msg)
    {
        var region = AddCoopRegion(msg.coopRegion);
        if (region != null)
        {
            var notif = new AddRegionMessage(region);
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(notif);
            EventManager.fire(new AddCoopRegionMessage(region));
        }
        else
        {
            RxLog.Warning("coop region already exists", RxLog.ReportingMethod.LocalOnly, true, null);
        }
    }

    /// <summary>
    /// Unlike the other add handlers, this one sends its notification to this map's own
    /// notifsManager through AddEvent, not to the player's client notifications.
    /// </summary>
    private void OnAddHeroEventRegion(Messages.worldmap.RxWorldMap_AddHeroEventRegionMessage msg)
    {
        var region = AddHeroEventRegion(msg.heroEventRegion);
        if (region != null)
        {
            var notif = new AddRegionMessage(region);
            this.notifsManager.AddEvent(notif);
            EventManager.fire(new AddHeroEventRegionMessage(region));
        }
        else
        {
            RxLog.Warning("hero event region already exists: " + msg.heroEventRegion.regionKey, RxLog.ReportingMethod.LocalOnly, true, null);
        }
    }

    /// <summary>
    /// Looks the ID up across all lists through GetActiveRegionForID, so any region kind can be
    /// updated except an inactive mine, which that lookup skips.
    /// </summary>
    private void OnUpdateLastUsedTeam(Messages.region.RxWorldMap_UpdateLastUsedTeamMessage msg)
    {
        var region = GetActiveRegionForID(msg.regionID);
        if (region != null)
        {
            region.UpdateLastUsedTeam(msg.lastUsedTeam);
        }
        else
        {
            RxLog.Warning("OnUpdateLastUsedTeam: could not find region");
        }
    }

    /// <summary>
    /// The message type picks the target list: scroll and epic regions each have their own list,
    /// and every other type, HeroEventRegion included, goes into the regular list. The type is then
    /// checked again to pick the notification. Epic and default additions go to the player's client
    /// notifications, and the HeroEventRegion type goes to this map's notifsManager.
    /// </summary>
    private void OnAddRegion(Messages.region.RxWorldMap_AddRegionMessage msg)
    {
        RiftRegion region = null;
        if (msg.type == Messages.region.RxWorldMap_RiftRegionType.ScrollRegion)
        {
            region = AddScrollRegion(msg.region);
        }
        else if (msg.type == Messages.region.RxWorldMap_RiftRegionType.EpicRegion)
        {
            region = AddEpicRegion(msg.region);
        }
        else
        {
            region = AddRegion(msg.region);
        }

        if (region != null)
        {
            if (msg.type == Messages.region.RxWorldMap_RiftRegionType.EpicRegion)
            {
                var notif = new AddEpicRegionMessage(region);
                ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(notif);
            }
            else if (msg.type == Messages.region.RxWorldMap_RiftRegionType.HeroEventRegion)
            {
                var notif = new AddHeroEventRegionMessage(region);
                this.notifsManager.AddEvent(notif);
            }
            else
            {
                var notif = new AddRegionMessage(region);
                ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(notif);
            }
        }
        else
        {
            // A null region means the chosen list already holds this ID. The region key is
            // attached to the local log entry for context.
            var extraInfo = new Dictionary<string, string>();
            extraInfo["regionKey"] = msg.region.regionKey;
            RxLog.Warning("region with the same regionID already exists", RxLog.ReportingMethod.LocalOnly, true, extraInfo);
        }
    }

    /// <summary>
    /// RemoveRegion searches every list except the story list. The one RemoveRegionMessage object
    /// is both queued as a player notification and fired at once as an event.
    /// </summary>
    private void OnRemoveRegion(Messages.region.RxWorldMap_RemoveRegionMessage msg)
    {
        bool successfulRemoval = RemoveRegion(msg.regionID);

        if (successfulRemoval)
        {
            var notif = new RemoveRegionMessage(msg.regionID, msg.riftLocation, msg.cleared);
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(notif);
            EventManager.fire(notif);
        }
        else
        {
            RxLog.Warning("could not remove region", RxLog.ReportingMethod.LocalOnly, new Dictionary<string, string> { { "regionID", msg.regionID.ToString() } });
        }
    }

    /// <summary>
    /// RemoveNode reports success as soon as the region is found, whatever happens to the node
    /// inside it. The event therefore fires even for a node ID the region did not have.
    /// </summary>
    private void OnRemoveNode(Messages.node.RxWorldMap_RemoveNodeMessage msg)
    {
        bool successfulNodeRemove = RemoveNode(msg.nodeIDInfo.regionID, msg.nodeIDInfo.nodeID);

        if (successfulNodeRemove)
        {
            EventManager.fire(new RemoveNodeMessage(msg.nodeIDInfo.regionID, msg.nodeIDInfo.nodeID));
        }
        else
        {
            RxLog.Warning("could not remove node " + msg.nodeIDInfo.nodeID + " for region " + msg.nodeIDInfo.regionID, RxLog.ReportingMethod.LocalOnly, true, null);
        }
    }

    /// <summary>
    /// The boolean from UpdateNode is not examined, so WorldMapNodeUpdatedMessage fires whether or
    /// not the region and node were found. The node data arrives as a JSON string and is parsed
    /// into a JsonObject before it is handed on.
    /// </summary>
    private void OnUpdateNode(Messages.node.RxWorldMap_UpdateNodeMessage msg)
    {
        UpdateNode(msg.nodeIDInfo.regionID, msg.nodeIDInfo.nodeID, new JsonObject(msg.nodeJsonData));
        EventManager.fire(new WorldMapNodeUpdatedMessage(msg.nodeIDInfo));
    }

    /// <summary>
    /// Searches every list through GetActiveRegionForID and casts the result to RiftRegion before
    /// switching it to the explored state and firing the event.
    /// </summary>
    private void OnExploredRegion(Messages.region.RxWorldMap_RegionExploredMessage msg)
    {
        RiftRegion exploredRegion = (RiftRegion)GetActiveRegionForID(msg.regionID);
        if (exploredRegion != null)
        {
            exploredRegion.EnterExploredState();
            EventManager.fire(new ExploredRegionMessage(msg.regionID));
        }
        else
        {
            RxLog.Warning("could not finish exploring region " + msg.regionID);
        }
    }

    /// <summary>
    /// With no mine, or a node ID the mine does not contain, the handler does nothing and logs
    /// nothing.
    /// </summary>
    private void OnMineWon(Messages.mine.RxWorldMap_MineWonMessage msg)
    {
        MineNode node = GetMineNodeForID(msg.nodeID);
        if (node != null)
        {
            // The node state is refreshed from the message before the notification is queued, so
            // the notification's reader sees the updated mine.
            node.FromNetMessage(msg.mine);
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(new MineWonMessage(msg.nodeID));
        }
    }

    /// <summary>
    /// Same flow as OnMineWon, with the reward flag passed on to the notification.
    /// </summary>
    private void OnMineLost(Messages.mine.RxWorldMap_MineLostMessage msg)
    {
        MineNode node = GetMineNodeForID(msg.nodeID);
        if (node != null)
        {
            node.FromNetMessage(msg.mine);
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(new MineLostMessage(msg.nodeID, msg.hasRewards));
        }
    }

    /// <summary>
    /// Only raises the notification and leaves the mine region itself in place. The error branch
    /// covers both a missing mine and an ID mismatch, and it logs the received ID under the gukey
    /// field.
    /// </summary>
    private void OnMineRegionExpired(Messages.mine.RxWorldMap_ExpiredMineRegionMessage msg)
    {
        if (mineRegion != null && msg.regionID == mineRegion.regionID)
        {
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(new ExpiredMineRegionMessage(msg.hasRewards));
        }
        else
        {
            var extraInfo = new Dictionary<string, string>();
            extraInfo["gukey"] = msg.regionID.ToString();
            RxLog.Error("Mine region does not exist or match gukey", RxLog.ReportingMethod.LocalOnly, true, extraInfo);
        }
    }

    /// <summary>
    /// Inserts or updates by story key. An existing region is updated in place and reported as not
    /// new, with the completed difficulty. An unknown key creates and appends a region, which is
    /// reported as new with an empty difficulty.
    /// </summary>
    private void OnUpdateStoryProgress(Messages.worldmap.RxWorldMap_UpdateStoryProgressMessage msg)
    {
        UpdateStoryProgressMessage updateMessage;
        if (storyRegions.ContainsRegionWithKey(msg.storyKey))
        {
            var region = storyRegions.GetRegionWithKey(msg.storyKey);
            region.UpdateRegion(msg.storyRegion);
            updateMessage = new UpdateStoryProgressMessage(region, false, msg.completedDifficulty);
        }
        else
        {
            var region = new StoryRegion(msg.storyRegion);
            storyRegions.Add(region);
            updateMessage = new UpdateStoryProgressMessage(region, true, string.Empty);
        }
        // The one message object is fired as an event and also queued as a low-priority
        // notification.
        EventManager.fire(updateMessage);
        ClientAccountData.LocalPlayer.clientNotifsManager.AddNotifWithPriority(updateMessage, NotificationsPriority.Low);
    }

    /// <summary>
    /// Changes no map state. It only relays the completed node key, both as an event and as a
    /// low-priority notification.
    /// </summary>
    private void OnNodeCompleted(Messages.worldmap.RxWorldMap_NodeCompletedMessage msg)
    {
        var updateMessage = new CompletedNodeMessage(msg.nodeKey);
        EventManager.fire(updateMessage);
        ClientAccountData.LocalPlayer.clientNotifsManager.AddNotifWithPriority(updateMessage, NotificationsPriority.Low);
    }

    /// <summary>
    /// An existing key is overwritten and a new key is added, so unlike the snapshot path this
    /// never throws on a repeated key.
    /// </summary>
    private void OnUpdateTempleProgress(Messages.worldmap.RxWorldMap_UpdateTempleProgressMessage msg)
    {
        if (templeProgress.ContainsKey(msg.progress.templeRegionKey))
        {
            templeProgress[msg.progress.templeRegionKey] = msg.progress.currentNodeIndex;
        }
        else
        {
            templeProgress.Add(msg.progress.templeRegionKey, msg.progress.currentNodeIndex);
        }
        EventManager.fire(new UpdateTempleProgressMessage(msg.progress.templeRegionKey));
    }

    /// <summary>
    /// Walks the whole map through the enumerator and picks the first region whose runtime type is
    /// exactly HeroEventRegion, so a subclass would not match, and whose key equals the message
    /// key. It stores the node index as that region's highestNode. The event fires even when no
    /// region matched.
    /// </summary>
    private void OnUpdateHeroRegionProgress(Messages.worldmap.RxWorldMap_UpdateHeroRegionProgressMessage msg)
    {
        HeroEventRegion targetRegion = null;
        foreach (BaseRiftRegion region in this)
        {
            if (region.GetType() == typeof(HeroEventRegion))
            {
                var heroEventRegion = region as HeroEventRegion;
                if (heroEventRegion.regionKey == msg.heroRegionKey)
                {
                    targetRegion = heroEventRegion;
                    targetRegion.highestNode = msg.currentNodeIndex;
                    break;
                }
            }            
        }
        EventManager.fire(new UpdateHeroRegionProgressMessage(msg.heroRegionKey, msg.currentNodeIndex));
    }

    private void OnUpdateCoopDungeonRegionProgress(Messages.worldmap.RxWorldMap_UpdateCoopDungeonRegionProgressMessage msg)
    {
        // SingleOrDefault gives null when no co-op region has the key, and it throws if more than
        // one does.
        var targetRegion = coopRegions.SingleOrDefault(r => r.regionKey == msg.coopRegionKey);
        if (targetRegion.NonNull())
        {
            // If the new floor was defeated, send a chat message.
            if (msg.floorsDefeated > targetRegion._floorsDefeated)
            {
                CoopRegion.CoopDungeonData coopDungeonData;
                // The chat event needs the current co-op dungeon row for its localization key.
                // Without that row only a warning is logged, but the floor counts are still
                // refreshed below.
                if (CoopRegion.TryGetCurrentCoopDungeonData(out coopDungeonData))
                {
                    var row = coopDungeonData.row;
                    var leaderGK = msg.leader;
                    // Only the party leader's client posts the chat event, so a two-player party
                    // produces one guild message rather than two. The partner is taken as the
                    // first participant who is not the leader.
                    if (leaderGK == ClientAccountData.LocalPlayer.NorlarioGukey)
                    {
                        // Get the party member.
                        var partyMemberGK = msg.participants.FirstOrDefault(p => p != leaderGK);
                        var locKey = row.GetStringWithDefault("onNewFloorDefeatedMessage");

                        var guildChat = ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild);
                        // Both gukeys are compared against a freshly constructed RxGukey before
                        // use. When no partner passes that check, the chat event names the partner
                        // with a question mark.
                        if (leaderGK != new RxGukey())
                        {
                            if (partyMemberGK != new RxGukey())
                            {
                                // The partner's account name is fetched asynchronously. The
                                // callback runs later, after the floor counts below have already
                                // been refreshed, and posts the chat event only if the lookup
                                // succeeds and returns a player. The gukey becomes a string by
                                // concatenation with string.Empty.
                                GlobalDataCache.getPlayerDataSingle(partyMemberGK + string.Empty, (bool success, System.Collections.Generic.List<Messages.account.RxAccount_PlayerSummary> results) =>
                                {
                                    if (success)
                                    {
                                        Messages.account.RxAccount_PlayerSummary player = results.NullSafeGetFirstValue();
                                        if (player.NonNull())
                                        {
                                            var partyMemberName = player.accountName;
                                            var chatMessage = ChatSpecialEvent.FactorySpecialEventForCoopDungeonWin(ClientAccountData.LocalPlayer.AccountName, leaderGK + string.Empty, player.accountName, msg.floorsDefeated, locKey);
                                            guildChat.SendSpecialEvent(chatMessage);
                                        }
                                    }
                                }, true, false);
                            }
                            else
                            {
                                var chatMessage = ChatSpecialEvent.FactorySpecialEventForCoopDungeonWin(ClientAccountData.LocalPlayer.AccountName, leaderGK + string.Empty, "?", msg.floorsDefeated, locKey);
                                guildChat.SendSpecialEvent(chatMessage);
                            }
                        }
                    }
                }
                else
                {
                    RxLog.Warning("Cannot get current coop dungeon data");
                }
            }

            // Runs for every message about a known co-op region, whether or not a floor was newly
            // defeated.
            targetRegion.RefreshFloorsAttemptedDefeated(msg.floorsAttempted, msg.floorsDefeated);
        }
        // Fires even when the key matched no co-op region.
        EventManager.fire(new UpdateCoopDungeonRegionProgressMessage(msg.coopRegionKey));
    }

    /// <summary>
    /// Ignored when the map has no mine region. Otherwise the mine region handles the expiration
    /// itself.
    /// </summary>
    private void OnStartMineExpiration(Messages.mine.RxWorldMap_StartMineExpirationMessage msg)
    {
        if (mineRegion != null)
        {
            mineRegion.StartExpirationTask(msg);
        }
    }

    #region Public Methods

    /// <summary>
    /// Uses |= across all regions instead of returning early, so IsItemOccupied is called on every
    /// region. An inactive mine is left out by the enumerator.
    /// </summary>
    public bool IsItemOccupied(RxGukey item)
    {
        bool occupied = false;
        foreach (BaseRiftRegion region in this)
        {
            occupied |= region.IsItemOccupied(item);
        }

        return occupied;
    }

    /// <summary>
    /// Each region appends to the one shared list passed to it. This method does not remove
    /// duplicates itself.
    /// </summary>
    public List<RxGukey> GetOccupiedItemIDs()
    {
        List<RxGukey> occupiedChampionIDs = new List<RxGukey>();
        foreach (BaseRiftRegion region in this)
        {
            region.GetOccupiedItemIDs(occupiedChampionIDs);
        }

        return occupiedChampionIDs;
    }

    /// <summary>
    /// Returns null when no daily region has the ID, and also when the node found is not a
    /// DailyNode, because of the as cast. The co-op, guild temple and hero event node getters below
    /// follow the same rule for their own lists.
    /// </summary>
    public DailyNode GetDailyNodeForID(RxGukey regionID, RxGukey nodeID)
    {
        if (dailyRegions.ContainsRegionWithID(regionID))
        {
            DailyRegion region = dailyRegions.GetRegionWithID(regionID);
            return region.GetNodeByID(nodeID) as DailyNode;
        }
        return null;
    }

    public CoopNode GetCoopNodeForID(RxGukey regionID, RxGukey nodeID)
    {
        if (coopRegions.ContainsRegionWithID(regionID))
        {
            CoopRegion region = coopRegions.GetRegionWithID(regionID);
            return region.GetNodeByID(nodeID) as CoopNode;
        }
        return null;
    }

    public GuildTempleNode GetGuildTempleNodeForID(RxGukey regionID, RxGukey nodeID)
    {
        if (guildTempleRegions.ContainsRegionWithID(regionID))
        {
            GuildTempleRegion region = guildTempleRegions.GetRegionWithID(regionID);
            return region.GetNodeByID(nodeID) as GuildTempleNode;
        }
        return null;
    }

    public HeroEventNode GetHeroEventNodeForID(RxGukey regionID, RxGukey nodeID)
    {
        if (heroEventRegions.ContainsRegionWithID(regionID))
        {
            HeroEventRegion region = heroEventRegions.GetRegionWithID(regionID);
            return region.GetNodeByID(nodeID) as HeroEventNode;
        }
        return null;
    }

    /// <summary>
    /// Looks only in the mine region, by node ID alone, and ignores the mine's state, unlike
    /// GetActiveRegionForID.
    /// </summary>
    public MineNode GetMineNodeForID(RxGukey nodeID)
    {
        if (mineRegion != null)
        {
            return mineRegion.GetNodeByID(nodeID) as MineNode;
        }

        return null;
    }

    /// <summary>
    /// Returns a shallow copy. Callers can add or remove entries without touching the map's list,
    /// but the region objects themselves are shared. The other list getters below copy the same
    /// way.
    /// </summary>
    public List<DailyRegion> GetDailyRegions()
    {
        return new List<DailyRegion>(dailyRegions);
    }

    public List<GuildTempleRegion> GetGuildTempleRegions()
    {
        return new List<GuildTempleRegion>(guildTempleRegions);
    }

    public List<HeroEventRegion> GetHeroEventRegions()
    {
        return new List<HeroEventRegion>(heroEventRegions);
    }

    /// <summary>
    /// Returns the field itself: null when the map has no mine, and an inactive mine is included.
    /// </summary>
    public MineRegion GetMineRegion()
    {
        return mineRegion;
    }

    public List<CoopRegion> GetCoopRegions()
    {
        return new List<CoopRegion>(coopRegions);
    }

    /// <summary>
    /// Both key lookups return null for an unknown key and check for the key before calling
    /// GetRegionWithKey.
    /// </summary>
    public StoryRegion GetStoryRegionForKey(string storyKey)
    {
        return storyRegions.ContainsRegionWithKey(storyKey) ? storyRegions.GetRegionWithKey(storyKey) : null;
    }

    public CoopRegion GetCoopRegionForKey(string coopKey)
    {
        return coopRegions.ContainsRegionWithKey(coopKey) ? coopRegions.GetRegionWithKey(coopKey) : null;
    }

    /// <summary>
    /// Searches dailies, then guild temples, then hero events, and returns the first key match, or
    /// null. Returning guild temple and hero event regions as DailyRegion compiles only because
    /// those types convert to DailyRegion.
    /// </summary>
    public DailyRegion GetTempleRegionForKey(string templeKey)
    {
        foreach (DailyRegion region in dailyRegions)
        {
            if (region.regionKey == templeKey)
            {
                return region;
            }
        }

        foreach (GuildTempleRegion region in guildTempleRegions)
        {
            if (region.regionKey == templeKey)
            {
                return region;
            }
        }

        foreach (HeroEventRegion region in heroEventRegions)
        {
            if (region.regionKey == templeKey)
            {
                return region;
            }
        }

        return null;
    }

    /// <summary>
    /// Searches the lists in a fixed order and returns the first region with the ID: regular, epic,
    /// scroll, daily, co-op, guild temple, hero event, the mine when it is not inactive, and
    /// finally story. Returns null when nothing matches. Several handlers, UpdateNode and
    /// RemoveNode rely on this lookup, so an inactive mine is out of their reach.
    /// </summary>
    public BaseRiftRegion GetActiveRegionForID(RxGukey regionID)
    {
        if (regionsData.ContainsRegionWithID(regionID))
        {
            return regionsData.GetRegionWithID(regionID);
        }
        if (epicRegionsData.ContainsRegionWithID(regionID))
        {
            return epicRegionsData.GetRegionWithID(regionID);
        }
        if (scrollRegionsData.ContainsRegionWithID(regionID))
        {
            return scrollRegionsData.GetRegionWithID(regionID);
        }
        if (dailyRegions.ContainsRegionWithID(regionID))
        {
            return dailyRegions.GetRegionWithID(regionID);
        }
        if (coopRegions.ContainsRegionWithID(regionID))
        {
            return coopRegions.GetRegionWithID(regionID);
        }
        if (guildTempleRegions.ContainsRegionWithID(regionID))
        {
            return guildTempleRegions.GetRegionWithID(regionID);
        }
        if (heroEventRegions.ContainsRegionWithID(regionID))
        {
            return heroEventRegions.GetRegionWithID(regionID);
        }
        if (mineRegion != null && mineRegion.regionState != Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateInactive && mineRegion.regionID == regionID)
        {
            return mineRegion;
        }
        if (storyRegions.ContainsRegionWithID(regionID))
        {
            return storyRegions.GetRegionWithID(regionID);
        }

        return null;
    }

    /// <summary>
    /// An unknown temple key reads as node index 0.
    /// </summary>
    public int GetTempleProgress(string templeKey)
    {
        if (templeProgress.ContainsKey(templeKey))
        {
            return templeProgress[templeKey];
        }
        return 0;
    }

    /// <summary>
    /// Yields regions in this order: the mine if present and not inactive, then co-op, story,
    /// daily, guild temple, hero event, scroll, regular and epic regions. Each list field is read
    /// at the moment the loop reaches it, so a list replaced during enumeration is seen in its new
    /// form.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        if (mineRegion != null && mineRegion.regionState != Messages.region.RxWorldMap_ServerRegionState.RiftRegionStateInactive)
        {
            yield return mineRegion;
        }
        for (int index = 0; index < coopRegions.Count; index++)
        { 
            yield return coopRegions[index];
        }
        for (int index = 0; index < storyRegions.Count; index++)
        { 
            yield return storyRegions[index];
        }
        for (int index = 0; index < dailyRegions.Count; index++)
        { 
            yield return dailyRegions[index];
        }
        for (int index = 0; index < guildTempleRegions.Count; index++)
        { 
            yield return guildTempleRegions[index];
        }
        for (int index = 0; index < heroEventRegions.Count; index++)
        { 
            yield return heroEventRegions[index];
        }
        for (int index = 0; index < scrollRegionsData.Count; index++)
        { 
            yield return scrollRegionsData[index];
        }
        for (int index = 0; index < regionsData.Count; index++)
        { 
            yield return regionsData[index];
        }
        for (int index = 0; index < epicRegionsData.Count; index++)
        { 
            yield return epicRegionsData[index];
        }
        yield break;
    }

    // Get a list of all regions this map has. 
    public List<BaseRiftRegion> ActiveRegions()
    {
        // The capacity counts only regular and scroll regions. It is just a starting size, and the
        // list grows as the enumerator yields more.
        var regions = new List<BaseRiftRegion>(regionsData.Count + scrollRegionsData.Count);
        foreach (BaseRiftRegion r in this)
        {
            regions.Add(r);
        }
        return regions;
    }

    /// <summary>
    /// Returns false when the region, including an inactive mine, or the node is missing. On
    /// success the node's own UpdateNode takes in the JSON.
    /// </summary>
    public bool UpdateNode(RxGukey regionID, RxGukey nodeID, JsonObject nodeData)
    {
        BaseRiftRegion region = GetActiveRegionForID(regionID);
        if (region != null && region.GetNodeByID(nodeID) != null)
        {
            region.GetNodeByID(nodeID).UpdateNode(nodeData);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns true once the region is found. The node removal itself is left to the region, and
    /// its outcome is not reported.
    /// </summary>
    public bool RemoveNode(RxGukey regionID, RxGukey nodeID)
    {
        BaseRiftRegion region = GetActiveRegionForID(regionID);
        if (region != null)
        {
            region.RemoveNode(nodeID);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tries the lists in turn, removes the first region with the ID and calls CleanUp on it. The
    /// mine branch matches by ID whatever the mine's state and sets the field to null. Story
    /// regions are not searched, so a story region ID returns false.
    /// </summary>
    public bool RemoveRegion(RxGukey regionID)
    {
        if (regionsData.ContainsRegionWithID(regionID))
        {
            RiftRegion regionToRemove = regionsData.GetRegionWithID(regionID);
            regionsData.Remove(regionToRemove);
            regionToRemove.CleanUp();

            return true;
        }
        if (epicRegionsData.ContainsRegionWithID(regionID))
        {
            EpicRegion regionToRemove = epicRegionsData.GetRegionWithID(regionID);
            epicRegionsData.Remove(regionToRemove);
            regionToRemove.CleanUp();

            return true;
        }
        if (scrollRegionsData.ContainsRegionWithID(regionID))
        {
            RiftRegion scrollRegionToRemove = scrollRegionsData.GetRegionWithID(regionID);
            scrollRegionsData.Remove(scrollRegionToRemove);
            scrollRegionToRemove.CleanUp();

            return true;
        }
        if (dailyRegions.ContainsRegionWithID(regionID))
        {
            DailyRegion regionToRemove = dailyRegions.GetRegionWithID(regionID);
            dailyRegions.Remove(regionToRemove);
            regionToRemove.CleanUp();
            return true;
        }
        if (guildTempleRegions.ContainsRegionWithID(regionID))
        {
            GuildTempleRegion regionToRemove = guildTempleRegions.GetRegionWithID(regionID);
            guildTempleRegions.Remove(regionToRemove);
            regionToRemove.CleanUp();
            return true;
        }
        if (heroEventRegions.ContainsRegionWithID(regionID))
        {
            HeroEventRegion regionToRemove = heroEventRegions.GetRegionWithID(regionID);
            heroEventRegions.Remove(regionToRemove);
            regionToRemove.CleanUp();
            return true;
        }
        if (mineRegion != null && mineRegion.regionID == regionID)
        {
            mineRegion.CleanUp();
            mineRegion = null;

            return true;
        }
        if (coopRegions.ContainsRegionWithID(regionID))
        {
            CoopRegion regionToRemove = coopRegions.GetRegionWithID(regionID);
            coopRegions.Remove(regionToRemove);
            regionToRemove.CleanUp();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles five cases. A non-null message with no current mine creates one. A different ID
    /// replaces the current mine and removes the old one first. The same ID updates the mine in
    /// place. A message flagged isNull clears any current mine, and does nothing if there is none.
    /// Returns the resulting mine, which is null only in the isNull case.
    /// </summary>
    public MineRegion AddMineRegion(Messages.region.RxWorldMap_ServerRegion regionData)
    {
        if (!regionData.isNull)
        {
            if (mineRegion == null)
            {
                mineRegion = new MineRegion(regionData);
            }
            else if (mineRegion.regionID != regionData.regionID)
            {
                //If another region already has the mine key then remove it. This can happen if you were previously on a guild when you were gifted mine keys.
                var mineRegionID = mineRegion.regionID;
                // The ID and location are read before removal because RemoveRegion sets the field
                // to null, and the notification still needs them afterwards.
                var mineWorldMapLocation = mineRegion.WorldMapLocation;
                mineRegion.CleanUp();
                // RemoveRegion checks the other lists before reaching the mine branch. That branch
                // removes the mine by its ID and sets the field to null, before the new mine is
                // built below.
                var removeSuccess = RemoveRegion(mineRegion.regionID);
                if (removeSuccess)
                {
                    var notif = new RemoveRegionMessage(mineRegionID, mineWorldMapLocation, false);
                    ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(notif);
                    EventManager.fire(notif);
                }

                mineRegion = new MineRegion(regionData);
            }
            else
            {
                // Updating in place keeps the same MineRegion object for anything holding it.
                mineRegion.UpdateRegion(regionData);
            }
        }
        else if (mineRegion != null)
        {
            mineRegion.CleanUp();
            mineRegion = null;
        }

        return mineRegion;
    }

    /// <summary>
    /// Returns null when the ID is already present, and callers take null as a duplicate. The
    /// co-op, guild temple, hero event, regular, epic and scroll Add methods below follow the same
    /// rule for their own list.
    /// </summary>
    public DailyRegion AddDailyRegion(Messages.region.RxWorldMap_ServerRegion regionData)
    {
        if (!dailyRegions.ContainsRegionWithID(regionData.regionID))
        {
            DailyRegion newTempleRegion = new DailyRegion(regionData);
            dailyRegions.Add(newTempleRegion);

            return newTempleRegion;
        }

        return null;
    }

    public CoopRegion AddCoopRegion(Messages.region.RxWorldMap_CoopRegion regionData)
    {
        if (!coopRegions.ContainsRegionWithID(regionData.regionID))
        {
            CoopRegion newCoopRegion = new CoopRegion(regionData);
            coopRegions.Add(newCoopRegion);

            return newCoopRegion;
        }

        return null;
    }

    public GuildTempleRegion AddGuildTempleRegion(Messages.region.RxWorldMap_ServerRegion regionData)
    {
        if (!guildTempleRegions.ContainsRegionWithID(regionData.regionID))
        {
            GuildTempleRegion newTempleRegion = new GuildTempleRegion(regionData);
            guildTempleRegions.Add(newTempleRegion);

            return newTempleRegion;
        }

        return null;
    }

    public HeroEventRegion AddHeroEventRegion(Messages.region.RxWorldMap_HeroEventRegion regionData)
    {
        if (!heroEventRegions.ContainsRegionWithID(regionData.regionID))
        {
            HeroEventRegion newHeroEventRegion = new HeroEventRegion(regionData);
            heroEventRegions.Add(newHeroEventRegion);

            return newHeroEventRegion;
        }

        return null;
    }

    public RiftRegion AddRegion(Messages.region.RxWorldMap_ServerRegion regionData)
    {
        if (!regionsData.ContainsRegionWithID(regionData.regionID))
        {
            RiftRegion newRegion = new RiftRegion(regionData);
            regionsData.Add(newRegion);

            return newRegion;
        }

        return null;
    }

    /// <summary>
    /// Stores an EpicRegion in the epic list but returns it typed as RiftRegion, which lets
    /// OnAddRegion handle all three rift kinds with one variable.
    /// </summary>
    public RiftRegion AddEpicRegion(Messages.region.RxWorldMap_ServerRegion regionData)
    {
        if (!epicRegionsData.ContainsRegionWithID(regionData.regionID))
        {
            EpicRegion newRegion = new EpicRegion(regionData);
            epicRegionsData.Add(newRegion);

            return newRegion;
        }

        return null;
    }

    public RiftRegion AddScrollRegion(Messages.region.RxWorldMap_ServerRegion regionData)
    {
        if (!scrollRegionsData.ContainsRegionWithID(regionData.regionID))
        {
            RiftRegion newRegion = new RiftRegion(regionData);
            scrollRegionsData.Add(newRegion);

            return newRegion;
        }

        return null;
    }

    /// <summary>
    /// Finds the earliest dump time still ahead of the client clock within the current game day,
    /// which starts at daily_reset_hour. If no dump is still ahead, including when there is no dump
    /// data at all, it returns the next reset time instead. The candidate starts at
    /// TimeTools.DEFAULT_TIME and is replaced only by an earlier time.
    /// </summary>
    public DateTime GetNextRefreshTime()
    {
        DateTime time = TimeTools.DEFAULT_TIME;
        // Stays true only if every dump time in this game day has already passed.
        bool populatedEverything = true;
        // Add 24 hours if our daily reset hour is hignher than the hour
        // Eg. if our daily reset hour is 15 (3:00PM), dumps at hour 11 (11:00AM) and 14 (02:00PM), it should be considered the next day
        int resetHour = GameDataManager.gameDefs.GetInt("daily_reset_hour");
        DateTime currentStartOfDay = ClientTime.CurrentTime().Date;
        // Example with reset hour 15 at 10:00: the hour is below 15, so the game day began
        // yesterday. Dump hours 11 and 14 become 35 and 38 below, which is today at 11:00 and
        // 14:00; both are ahead, and 11:00 wins.
        if (ClientTime.CurrentTime().Hour < resetHour)
        {
            currentStartOfDay = currentStartOfDay.AddDays(-1);
        }

        foreach (var data in GameDataManager.mapDumpData.Values)
        {
            int hour = data.GetIntWithDefault("hour", 0);
            // Dump hours below the reset hour belong to the next calendar day of the game day, so
            // they get 24 added.
            if (hour < resetHour) hour += 24;

            DateTime nodeRefreshTime = currentStartOfDay.AddHours(hour); //add hour to 00:00 to get hour in question

            if (nodeRefreshTime > ClientTime.CurrentTime())
            {
                populatedEverything = false;
                if (time > nodeRefreshTime)
                {
                    time = nodeRefreshTime;
                }
            }
        }

        // Fallback example at 16:30 with reset hour 15 and a single dump at hour 16: the day start
        // stays today, and the dump at today 16:00 has passed. Since 16 is not below 15, the date
        // moves to tomorrow and 15 hours are added, giving tomorrow at 15:00.
        if (populatedEverything)
        {
            currentStartOfDay = ClientTime.CurrentTime().Date;
            if (ClientTime.CurrentTime().Hour >= resetHour)
            {
                currentStartOfDay = currentStartOfDay.AddDays(1);
            }
            currentStartOfDay = currentStartOfDay.AddHours(resetHour);
            time = currentStartOfDay;
        }

        return time;
    }

    public int GetOpenSlots()
    {
        // The result can go negative when more unfixed regions exist than the zone allows.
        // Example: regionCount 5 with 3 regular and 1 scroll region gives 1.
        return FurthestUnlockedZoneData().GetIntWithDefault("regionCount") - GetNumberOfActiveUnFixedRegions();
    }

    //Return the currently furthest unlocked zone data row
    private CSVDataRow FurthestUnlockedZoneData()
    {
        // Assumes zone rows are sorted by ascending unlock level, because the loop stops at the
        // first row above the player's account level. Row 0 is taken without any level check, so
        // it is the result even when it is locked.
        var currentRow = GameDataManager.zoneData[0];
        for (int i = 1; i < GameDataManager.zoneData.Count; i++)
        {
            CSVDataRow row = GameDataManager.zoneData[i];

            var unlockLevel = row.GetIntWithDefault("accountLevelUnlocked");
            if (unlockLevel <= ClientAccountData.LocalPlayer.AccountLevel)
            {
                currentRow = row;
            }
            else
            {
                break;
            }
        }

        return currentRow;
    }

    // this counts all reigons that can spawn all over the world
    public int GetNumberOfActiveUnFixedRegions()
    {
        // Only scroll and regular regions count. Epic, temple, co-op, story and mine regions are
        // left out.
        return scrollRegionsData.Count + regionsData.Count;
    }

    public bool HasStoryNodeUnlocked(string storyRegionKey, int nodeIndex)
    {
        // An unknown story key gives false. A node index equal to highestNodeIndex counts as
        // unlocked.
        StoryRegion region = GetStoryRegionForKey(storyRegionKey);
        if (region != null && region.highestNodeIndex >= nodeIndex)
        {
            return true;
        }
        return false;
    }

    public void RefreshWorldmapSilently()
    {
        if (!_silentlyRefreshing)
        {
            _silentlyRefreshing = true;
            // The player object is captured before the request, so a response that arrives after a
            // player switch is dropped with a warning instead of being applied to the new player.
            ClientAccountData currentLocalPlayer = ClientAccountData.LocalPlayer;
            CommsManager.Instance.RequestServerResponse<Messages.worldmap.RxWorldMap_LoginDataResponse>(new Messages.worldmap.RxWorldMap_LoginDataRequest(), new CommsManagerNetMessageResponse<Messages.worldmap.RxWorldMap_LoginDataResponse>((success, response) =>
            {
                if (success)
                {
                    if (ClientAccountData.LocalPlayer == currentLocalPlayer)
                    {
                        ClientAccountData.LocalPlayer.UpdateWorldMap(response.loginData.map);
                    }
                    else
                    {
                        RxLog.Warning("Worldmap Silent Refresh failed because the local player has changed.");
                    }
                }

                // The flag is cleared on success and on failure alike, which allows the next
                // refresh to go out.
                _silentlyRefreshing = false;
            }), false, 10f);
        }
    }

    /// <summary>
    /// Counts only regular, epic and scroll regions with the key. Other region kinds are not
    /// counted.
    /// </summary>
    public int GetCountForRegionKey(string regionKey)
    {
        var count = 0;
        foreach (RiftRegion region in regionsData)
        {
            if (region.regionKey == regionKey)
            {
                count++;
            }
        }

        foreach (RiftRegion region in epicRegionsData)
        {
            if (region.regionKey == regionKey)
            {
                count++;
            }
        }

        foreach (RiftRegion region in scrollRegionsData)
        {
            if (region.regionKey == regionKey)
            {
                count++;
            }
        }

        return count;
    }

    #endregion
}
