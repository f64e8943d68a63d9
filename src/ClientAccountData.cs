/*
 * Keeps the logged-in player's account state on the client: name, xp and VIP xp, currencies and
 * their regeneration tick dates, buildings, heroes, battleships, airships, equipment, jewels,
 * teams, guild and friend summaries, event ids, and the feature managers. After the constructor,
 * init fills the maps from the login payload in a fixed order and creates most managers.
 * LocalPlayerDidLogin then registers the server message handlers and starts the managers, and
 * LocalPlayerDidLogout removes those handlers again. Between those calls, the private On...
 * handlers keep the maps in step with server push messages, and many of them fire EventManager
 * events so views can refresh. Several handlers reach state through the static LocalPlayer rather
 * than this, so they expect LoginManager to hold this same instance. Static helpers derive levels
 * from cumulative xp tables and full-refill dates from tick timestamps and per-minute rates, and
 * other helpers report which items are busy in a given context.
 */
using Assets.Scripts.Game.Battleships;
using Assets.Scripts.Game.CalendarRewards;
using Assets.Scripts.Game.Guilds;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game.Tournament;
using Assets.Scripts.Game.Tutorial;
using Assets.Scripts.Core_Library.Screen_Management;
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.battleship;
using Messages.building;
using Messages.currency;
using Messages.dailyloginrewards;
using Messages.equipment;
using Messages.events;
using Messages.friends;
using Messages.guild;
using Messages.hero;
using Messages.inventory;
using Messages.item;
using Messages.pathoftheancients;
using Messages.permissions;
using Messages.pvp;
using Messages.quest;
using Messages.region;
using Messages.voucher;
using Messages.worldmap;
using UnityEngine;
using Assets.Scripts.Logic;

/// <summary>
/// One instance is built per player gukey. init must run before LocalPlayerDidLogin, because the
/// login step calls into managers that only init creates, such as the store, voucher, quest and
/// world map objects.
/// </summary>
public class ClientAccountData
{
    /// <summary>
    /// Fired after a successful rename and after each account update message, so listeners can
    /// re-read the name, level and VIP level.
    /// </summary>
    public class Updated : global::EventManagerEvent { }

    /// <summary>
    /// Shown until init copies the account name from the login data or a rename replaces it.
    /// </summary>
    private string _accountName = "Unnamed_Player";

    /// <summary>
    /// The constructor replaces this default with a gukey built from its string argument, so this
    /// initial value is not read through the public properties.
    /// </summary>
    private RxGukey _rumPlayerGukey = new RxGukey();
    private PlayerGuild _guildData;

    // Hero Collection
    public int maxHeroCount = 100;
    /// <summary>
    /// Uses the same comma-wrapped form as the collection string. SyncHeroCollectionInfo and
    /// SetHeroSeen replace it with the server's copy, while addHeroToCollection appends to it
    /// locally.
    /// </summary>
    public string unseenHeroString = string.Empty;
    /// <summary>
    /// Empty until the SyncHeroCollectionInfo reply arrives or addHeroToCollection adds a first
    /// entry, so until then isHeroInCollection returns false for any name.
    /// </summary>
    private string heroCollectionString = string.Empty;

    /// <summary>
    /// Written only by SyncEmblemCollectionInfo. While it is empty, IsEmblemInCollection returns
    /// false for every emblem id.
    /// </summary>
    private string _emblemCollectionString = string.Empty;

    private string _accountEmblemID = string.Empty;
    /// <summary>
    /// Written through the AccountXP setter in init and in OnAccountUpdateMessage, so the level
    /// cached in PlayerPrefs stays in step with it. Writing the field directly would skip that
    /// cache.
    /// </summary>
    private int _accountXP = 0;
    private int _accountVIPXP = 0;

    /// <summary>
    /// Replaced as a whole object by init and by each currency update message rather than changed
    /// in place. The full-date methods read current amounts from whichever object is here when they
    /// run.
    /// </summary>
    public AccountCurrencyData currency = new AccountCurrencyData();

    public WorldMap worldMap { get; private set; }

    /// <summary>
    /// Keyed by team id. init builds the entries from the login team data, addTeam, removeTeam and
    /// updateTeam change them, and removeCharacterByID drops teams left without heroes.
    /// </summary>
    public Dictionary<RxGukey, Team> teams = new Dictionary<RxGukey, Team>();

    public bool assist = false;

    public bool autoDeselectAfterEvolution = false;

    /// <summary>
    /// Becomes true only after a successful reserve barracks request, and nothing in this class
    /// sets it back to false.
    /// </summary>
    private bool reserveBarracksLoaded = false;

    private InventoryData _inventoryData;

    private FriendsManager _friendsManager;

    /// <summary>
    /// These seven dates hold the last regeneration tick of each timed currency. init copies them
    /// from the currency login data, the matching timer message replaces each one, and each
    /// full-date method adds whole seconds to one of them.
    /// </summary>
    private DateTime _lastEnergyTick;
    private DateTime _lastTempleKeyTick;
    private DateTime _lastArenaKeyTick;
    private DateTime _lastGuildWarEnergyKeyTick;
    private DateTime _lastHeroEventEnergyTick;
    private DateTime _lastDungeonEventKeyTick;
    private DateTime _lastCoopDungeonEnergyTick;

    public GuildWarManager guildWarManager { get; private set; }

    public PathOfTheAncientsData pathOfTheAncientsData { get; set; }

    /// <summary>
    /// key = (string) buildingKey
    /// value = (Building) inventory item
    /// </summary>
    private OrderedDictionary<string, Building> buildingsByKey = new OrderedDictionary<string, Building>();
    /// <summary>
    /// key = (string) building unique ID
    /// value = (Building) inventory item
    /// </summary>
    private OrderedDictionary<RxGukey, Building> buildingsByID = new OrderedDictionary<RxGukey, Building>();

    /// <summary>
    /// Active heroes. Team building in init, getHeroByID, the star counts and the busy checks look
    /// only here, so an inactive hero is invisible to them.
    /// </summary>
    private OrderedDictionary<RxGukey, Character> heroesByID = new OrderedDictionary<RxGukey, Character>();
    /// <summary>
    /// Inactive heroes. updateCharacter and OnHeroActivationStateChanged remove an id from one of
    /// the two maps before adding it to the other when the active flag changes.
    /// </summary>
    private OrderedDictionary<RxGukey, Character> inactiveHeroesByID = new OrderedDictionary<RxGukey, Character>();
    /// <summary>
    /// Written with the indexer in addBattleship, so a repeated id replaces the stored ship instead
    /// of throwing.
    /// </summary>
    private OrderedDictionary<RxGukey, Battleship> shipsByID = new OrderedDictionary<RxGukey, Battleship>();

    /// <summary>
    /// Jewels, equipment and airships use plain Dictionary maps, whose Add throws on a repeated id,
    /// so a second add of the same id from login data or an item message fails.
    /// </summary>
    private Dictionary<RxGukey, Jewel> jewelsByID = new Dictionary<RxGukey, Jewel>();
    private Dictionary<RxGukey, Equipment> equipmentByID = new Dictionary<RxGukey, Equipment>();
    private Dictionary<RxGukey, Airship> airshipsByID = new Dictionary<RxGukey, Airship>();

    public List<RxGukey> lastTeamUsed = new List<RxGukey>();

    /// <summary>
    /// The three summary lists are cleared and rebuilt by refillFriendsAndGuildmates. The combined
    /// list is deduplicated by player id and sorted by account name.
    /// </summary>
    public List<RxAccount_PlayerSummary> friendAndGuildmateSummaries = new List<RxAccount_PlayerSummary>();
    public List<RxAccount_PlayerSummary> friendSummaries = new List<RxAccount_PlayerSummary>();
    public List<RxAccount_PlayerSummary> guildmateSummaries = new List<RxAccount_PlayerSummary>();

    /// <summary>
    /// Keyed by player id. GetGuildRequests refills it only on a successful reply, and
    /// RemoveGuildRequest drops single entries.
    /// </summary>
    private Dictionary<string, RxGuildRequest> _guildRequests = new Dictionary<string, RxGuildRequest>();

    public MissionManager MissionManager { get; private set; }
    public ChatManager ChatManager { get; private set; }

    public StoreManager storeManager { get; private set; }
    public InAppPurchasesManager iapManager { get; private set; }
    public VoucherManager voucherManager { get; private set; }
    public QuestManager questManager { get; private set; }
    public FestivalManager festivalManager { get; private set; }
    public TournamentManager tournamentManager { get; private set; }
    public PerkManager perkManager { get; private set; }
    public DailyLoginRewardsManager dailyLoginRewardsManager { get; private set; }
    public ClientNotificationsManager clientNotifsManager { get; private set; }
    public ServerNotificationsManager serverNotifsManager { get; private set; }
    public SystemMessageManager systemMessageManager { get; private set; }
    public HeroRatingManager heroRatingManager { get; private set; }
    public ReferAFriendManager referAFriendManager { get; private set; }
    public TimedDialogManager timedDialogsManager { get; private set; }
    
    /// <summary>
    /// Set once in init from the permissions data. The QA flag on the next line is also true
    /// whenever this one is.
    /// </summary>
    public bool HasDeveloperPermissons { get; private set; }
    public bool HasQAPermissions { get; private set; }

    /// <summary>
    /// Copied from the login data in init and not changed afterwards in this class.
    /// </summary>
    public DateTime PreviousLastSessionStartDate { get; private set; }

    /// <summary>
    /// Reads the saved autoplay, action camera and evolution preferences from PlayerPrefs into
    /// static mission settings and this instance. Only the mission, chat and guild war managers are
    /// created here; the others wait for init.
    /// </summary>
    public ClientAccountData(string rumplayerGukey)
    {
        _rumPlayerGukey = new RxGukey(rumplayerGukey);
        // Both guild strings start empty rather than null, so HasGuildOfficerPriviledges can call
        // Equals on guildGrade before any guild data is loaded.
        guildLeaderGukey = string.Empty;
        guildGrade = string.Empty;
        MissionManager = new MissionManager();
        // The saved integer is cast straight to the enum, so a stored value outside the enum's
        // range stays an unnamed enum value. A missing key reads as 1.
        global::MissionManager.defaultAutoplaySpeed = (BaseMissionData.AutoplaySpeedSettings)PlayerPrefs.GetInt("autoplay_speed", 1);
        // A missing key reads as 1, so the action camera counts as enabled until a 0 or another
        // number is saved.
        global::MissionManager.actionCamEnabled = PlayerPrefs.GetInt("actioncam_enabled", 1) == 1;
        // Only a stored 1 turns the option on. A missing key or any other value leaves it off.
        autoDeselectAfterEvolution = PlayerPrefs.GetInt("autodeselectafterevolution", 0) == 1;
        // Only the Active state is ever applied here. Without a saved 1, MissionManager keeps
        // whatever default state it already had.
        if (PlayerPrefs.GetInt("autoplay_on", 0) == 1)
        {
            MissionManager.DefaultAutoplayState = BaseMissionData.AutoplayState.Active;
        }
        ChatManager = new ChatManager();
        guildWarManager = new GuildWarManager();
    }

    /// <summary>
    /// Returns whatever instance LoginManager holds. Handlers here that go through this property
    /// act on that instance rather than on this.
    /// </summary>
    public static ClientAccountData LocalPlayer
    {
        get { return LoginManager.Instance.LocalPlayer; }
    }

    /// <summary>
    /// Reports LoginManager's login state, not whether init has run on the instance.
    /// </summary>
    public static bool IsLocalPlayerInitialized
    {
        get { return LoginManager.Instance.IsLoggedIn; }
    }

    public FriendsManager GetFriendsManager()
    {
        return _friendsManager;
    }

    private static bool firstTimeLoaded = true;

    /// <summary>
    /// Returns the stored list itself, so changes a caller makes to it change the stored team. A
    /// team type never set returns null.
    /// </summary>
    public List<Character> getHeroesForPVPTeam(RxPVP_TeamType teamType) {
        if (_pvpInfo.ContainsKey(teamType))
        {
            return _pvpInfo[teamType];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Removing and then adding replaces any earlier list for the type. The list is kept by
    /// reference, and the same list goes out in the fired event.
    /// </summary>
    public void setHeroesForPVPTeam(RxPVP_TeamType teamType, List<Character> heroes)
    {
        if (_pvpInfo.ContainsKey(teamType))
        {
            _pvpInfo.Remove(teamType);
        }

        _pvpInfo.Add(teamType, heroes);

        EventManager.fire(new SetPVPTeamMembersEvent(teamType, heroes));
    }

    /// <summary>
    /// Filled only through setHeroesForPVPTeam; init does not load it, so it is empty after login.
    /// </summary>
    private Dictionary<RxPVP_TeamType, List<Character>> _pvpInfo = new Dictionary<RxPVP_TeamType, List<Character>>();

    /// <summary>
    /// Keyed by leaderboard id plus separator plus period offset. This class adds entries but does
    /// not remove them.
    /// </summary>
    private Dictionary<string, LeaderboardDataSource> _leaderboardData = new Dictionary<string, LeaderboardDataSource>();

    /// <summary>
    /// Both id lists start empty and are refilled by OnEventsUpdateMessage.
    /// </summary>
    private List<string> _activeEventIDs = new List<string>();
    private List<string> _nextEventIDs = new List<string>();
    /// <summary>
    /// Empty until the first events update. DEBUG_PrintEvents treats an empty string as no next
    /// event.
    /// </summary>
    private string _nextEventID = string.Empty;

    #region Load

    /// <summary>
    /// Order matters here. Heroes must be loaded before teams, because teams resolve hero ids;
    /// inactive heroes are not found there. The friends manager must exist before setGuildData,
    /// whose reply uses it.
    /// </summary>
    public void init(
        RxAccount_AccountLoginData accountData,
        RxPermissions_PermissionsData permissionsData,
        RxAccount_CurrencyLoginData currencyData,
        List<RxItem_BuildingItem> buildingData,
        List<RxItem_HeroItem> heroData,
        List<RxItem_BattleshipItem> battleshipData,
        List<RxItem_JewelItem> jewelData,
        List<RxItem_EquipmentItem> equipmentData,
        List<RxTeam_TeamData> teamsData,
        RxWorldMap_LoginData worldMapData,
        RxGuild guildData,
        List<RxFriends_FriendInfo> friends,
        int maxNumFriends,
        int maxHeroesUsage,
        DateTime lastGiftRollover,
        List<string> giftsRecipientsForDay,
        DateTime lastHeroUsedRollover,
        List<string> heroUsedFriendIDsForDay,
        PerkManager perkManager,
        RxQuest_QuestInstanceStatusMessage questStatus,
        RxDailyLoginRewards_UpdateMessage dailyLoginRewardsStatus
	)
    {
        // Only the first entry of the last client info is used, and null when the list is empty.
        AdSDKManager.LastSessionClientInfo = accountData.lastClientInfo.Count > 0 ? accountData.lastClientInfo[0] : null;
        PreviousLastSessionStartDate = accountData.previousLastSessionStartDate;
        _accountName = accountData.accountName;
        // Set through the property so the derived level is written to PlayerPrefs as well. VIP xp
        // on the next line is stored in the raw field without any cache.
        AccountXP = accountData.accountXp;
        _accountVIPXP = accountData.accountVIPXp;
        _accountEmblemID = accountData.accountEmblemID;
        // Developer permissions imply QA permissions.
        HasQAPermissions = permissionsData.qaPermissions || permissionsData.developerPermissions;
        HasDeveloperPermissons = permissionsData.developerPermissions;
        _firstLoadCompleteDate = accountData.firstLoadCompleteDate;
        // Replaces the default currency object built at field initialization with one built from
        // the login data.
        currency = AccountCurrencyData.fromRxNetSerializable(currencyData.accountCurrencyData);
        _lastEnergyTick = currencyData.lastEnergyTickDate;
        _lastTempleKeyTick = currencyData.lastTempleKeyTickDate;
        _lastArenaKeyTick = currencyData.lastArenaKeyTickDate;
        _lastGuildWarEnergyKeyTick = currencyData.lastGuildWarEnergyTickDate;
        _lastHeroEventEnergyTick = currencyData.lastHeroEventEnergyTickDate;
        _lastDungeonEventKeyTick = currencyData.lastDungeonEventKeyTickDate;
        _lastCoopDungeonEnergyTick = currencyData.lastCoopDungeonEnergyTickDate;

        foreach (RxItem_BuildingItem buildingItem in buildingData)
        {
            // The cast uses as, so a factory result of another type gives null, and the key lookup
            // on the next line then throws. The same pattern holds for the other item loops below.
            Building building = InventoryItem.factory(buildingItem) as Building;
            // A duplicate building key or id in the login data throws, because Add rejects
            // existing keys.
            buildingsByKey.Add(building.GetBuildingKey(), building);
            buildingsByID.Add(building.uniqueID, building);
        }

        foreach (RxItem_JewelItem jewelItem in jewelData)
        {
            Jewel jewel = InventoryItem.factory(jewelItem) as Jewel;
            // Jewels are keyed by unique id; a repeated id in the login list makes Add throw.
            jewelsByID.Add(jewel.uniqueID, jewel);
        }

        foreach (RxItem_EquipmentItem equipmentItem in equipmentData)
        {
            Equipment equipment = InventoryItem.factory(equipmentItem) as Equipment;
            equipmentByID.Add(equipment.uniqueID, equipment);
        }

        foreach (RxItem_HeroItem heroItem in heroData)
        {
            Character character = InventoryItem.factory(heroItem) as Character;

            // Every hero lands in exactly one of the two maps, chosen by its active flag.
            if (heroItem.isActive) {
                heroesByID.Add(character.uniqueID, character);
            } else {
                inactiveHeroesByID.Add(character.uniqueID, character);
            }
        }

        foreach (RxItem_BattleshipItem battleshipItem in battleshipData)
        {
            // Battleships go through addBattleship, which overwrites, so repeated ids in the login
            // list keep the last one instead of throwing.
            Battleship bs = InventoryItem.factory(battleshipItem) as Battleship;

            // not supporting inactive battleships
            addBattleship(bs);
        }

        // Airships come from the account login data, not from a separate list parameter like the
        // other item types.
        foreach (RxItem_AirshipItem airshipItem in accountData.airships)
        {
            Airship newAirship = InventoryItem.factory(airshipItem) as Airship;
            airshipsByID.Add(newAirship.uniqueID, newAirship);
        }

        foreach (RxTeam_TeamData team in teamsData)
        {
            // Each login team is rebuilt as a new Team and marked as a player team before its
            // heroes are resolved by id.
            Team newTeam = new Team(team.teamID, team.teamName);
            newTeam.teamType = global::Team.TeamType.Player;
            foreach (RxGukey c in team.heroes)
            {
                Character characterToAdd = getHeroByID(c);
                // A hero id missing from the active map gives null here, and it is still passed
                // on.
                newTeam.addCharacter(characterToAdd, true);
            }
            // Teams are keyed by team id; two login teams with the same id make Add throw.
            teams.Add(newTeam.teamID, newTeam);
        }
        
        // Passing null sends the request with no tap shield and no callback. The collection
        // strings stay empty until the reply arrives.
        SyncHeroCollectionInfo(null);

        _friendsManager = new FriendsManager(friends, maxNumFriends, maxHeroesUsage, lastGiftRollover, giftsRecipientsForDay, lastHeroUsedRollover, heroUsedFriendIDsForDay);
        // Runs the friends handler by hand, because the event listener is registered only at
        // login.
        OnFriendsUpdated(new FriendsManager.FriendsUpdated());
        // setGuildData reads LocalPlayer's gukey and, in its async reply, the friends manager, so
        // LoginManager must already hold this instance when init runs.
        setGuildData(guildData);

        // The world map exists only after this line, so the busy checks and rift counters that
        // read it cannot run before init.
        worldMap = new WorldMap(worldMapData.map);

        // These managers are created here rather than in the constructor, and LocalPlayerDidLogin
        // calls into them, so init has to come first.
        storeManager = new StoreManager();
        iapManager = new InAppPurchasesManager();
        // MissionManager is created in the constructor but started here. ShutdownLocalPlayer is
        // the matching call that shuts it down.
        MissionManager.Startup();
        voucherManager = new VoucherManager();
        dailyLoginRewardsManager = new DailyLoginRewardsManager();
        clientNotifsManager = new ClientNotificationsManager();
        serverNotifsManager = new ServerNotificationsManager();
        questManager = new QuestManager(questStatus);
        systemMessageManager = new SystemMessageManager();
        heroRatingManager = new HeroRatingManager();
        // The quest status is forwarded through the comms layer after the quest manager exists, so
        // its listeners can receive it.
        CommsManager.Instance.ReceiveForwardedServerMessage(questStatus);
        festivalManager = new FestivalManager();
        tournamentManager = new TournamentManager();
        timedDialogsManager = new TimedDialogManager();
        referAFriendManager = new ReferAFriendManager();
        // The perk manager comes from the caller. Currency caps and tick rates read it, and
        // OnPerksMessage reloads it in place rather than replacing it.
        this.perkManager = perkManager;

        // The flag is static, so the main music starts only on the first load in the process, not
        // on later logins.
        if (firstTimeLoaded)
        {
            firstTimeLoaded = false;
            SoundManager.instance.changeMusicTrack("mainmusic");
        }

        // The tutorial is initialized last, after the account, inventory, guild and managers are
        // in place.
        TutorialManager.Instance.Initialize();
    }

    /// <summary>
    /// Reuses or creates the source under "id:offset". Example: "arena-weekly" at offset 0 becomes
    /// "arena-weekly:0".
    /// </summary>
    public LeaderboardDataSource getLeaderboardData(string leaderboardID, Int64 timestamp = -1, int periodOffset = 0)
    {
        // The helper adds the source under the same key if needed, so the dictionary read on the
        // next line finds it. Callbacks are null, so results arrive only through the source
        // itself.
        getLeaderboardDataWithCallbacks(leaderboardID, null, null, null, timestamp, periodOffset);
        return _leaderboardData[leaderboardID + LEADERBOARD_KEY_SEPARATOR + periodOffset];
    }

    private const string LEADERBOARD_KEY_SEPARATOR = ":";

    /// <summary>
    /// Example: "g1" with "wins" gives "g1-wins".
    /// </summary>
    public static string FormatLeaderboardID(string entityID, string leaderboardSuffix)
    {
        return entityID + "-" + leaderboardSuffix;
    }

    public LeaderboardDataSource getLeaderboardDataWithCallbacks(string leaderboardID, LeaderboardDataSourceLoadedCallback statsCallback = null,
            LeaderboardDataSourceLoadedCallback ranksCallback = null, LeaderboardDataSourceLoadedCallback topRanksCallback = null, Int64 timestamp = -1, int periodOffset = 0)
    {
        // Example: id "arena-weekly" with offset 2 gives the key "arena-weekly:2", so the same
        // board at different offsets gets separate sources.
        string leaderboardKey = leaderboardID + LEADERBOARD_KEY_SEPARATOR + periodOffset;
        if (!_leaderboardData.ContainsKey(leaderboardKey))
        {
            // The source is built with the bare id; the period offset is passed on each load call
            // instead.
            LeaderboardDataSource lbSource = new LeaderboardDataSource(leaderboardID);
            _leaderboardData.Add(leaderboardKey, lbSource);
        }

        // A load runs on every call, even when the source is cached.
        _leaderboardData[leaderboardKey].loadWithCallback(statsCallback, ranksCallback, topRanksCallback, timestamp, false, periodOffset);

        // Returns the same cached source object for every call with the same id and offset.
        return _leaderboardData[leaderboardKey];
    }

    public RxGukey RumplayerGukey
    {
        get { return _rumPlayerGukey; }
    }

    /// <summary>
    /// The same player gukey, under the name the chat, co-op and special-event callers use.
    /// </summary>
    public RxGukey NorlarioGukey
    {
        get { return _rumPlayerGukey; }
    }

    public delegate void OnGuildInformationReloaded();
    /// <summary>
    /// The callback runs only when a guild with a non-default id is returned. A failed request or
    /// no guild never calls it.
    /// </summary>
    public void reloadGuildInformation(OnGuildInformationReloaded callback = null)
    {
        CommsManager.Instance.RequestServerResponse(new RxGuild_GetMyGuildInfoRequest(),
                new CommsManagerNetMessageResponse<RxGuild_GetMyGuildInfoResponse>((guildMemberSuccess, guildMemberResponse) =>
                    {
                        if (guildMemberSuccess)
                        {
                            if (guildMemberResponse.guild != null)
                            {
                                // A default id means no membership, and in that case the local
                                // guild data is left unchanged.
                                if (guildMemberResponse.guild.guildID != new RxGukey())
                                {
                                    RxLog.Log("ClientAccountData.reloadGuildInformation guild memberships is " + guildMemberResponse.guild.guildID, RxLog.ReportingMethod.LocalOnly);
                                    // Replaces the guild and recomputes the local grade and the
                                    // leader id from the new member list.
                                    setGuildData(guildMemberResponse.guild);
                                    // Offers are requested again with an empty completion handler
                                    // once guild data changes.
                                    storeManager.RequestOffers(success =>
                                        {
                                        });
                                    EventManager.fire(new PlayerGuildInformationChanged());
                                    // Reads the guild through the property, which now holds the
                                    // data that setGuildData just stored.
                                    ChatManager.RegisterWithGuild(guildData.guildID);

                                    // NotSet means the reply carries no membership change, so no
                                    // notice is queued.
                                    if (guildMemberResponse.membershipChangedStatus != RxGuild_MembershipChangedStatus.NotSet)
                                    {
                                        // The membership notice is shown only when the local
                                        // player is not the guild leader.
                                        if(LocalPlayer.RumplayerGukey.ToString() != LocalPlayer.guildLeaderGukey)
                                        {
                                            RxGuild_GuildMembershipChangedMessage newMsg = new RxGuild_GuildMembershipChangedMessage();
                                            newMsg.membershipChangedStatus = guildMemberResponse.membershipChangedStatus;
                                            serverNotifsManager.AddNotif(newMsg);

                                            // Only an Added status is tracked as a guild join;
                                            // other statuses queue the notice only.
                                            if (guildMemberResponse.membershipChangedStatus == RxGuild_MembershipChangedStatus.Added)
                                            {
                                                AdSDKManager.TrackGuildJoinEvent();
                                            }
                                        }
                                    }

                                    if (callback != null)
                                        callback();
                                }
                            }
                        }
                    }));
    }

    /// <summary>
    /// Sends the inventory request and reads nothing from the reply. _inventoryData is set only in
    /// OnInventoryDataMessage.
    /// </summary>
    public void LoadInventoryInformation()
    {
        CommsManager.Instance.RequestServerResponse(
                new RxInventory_InventoryDataRequest(),
                new CommsManagerNetMessageResponse<RxInventory_InventoryDataResponse>(
                    (success, response) =>
                    {
                        // On success this branch does nothing, and a failure is not reported to
                        // any caller.
                        if (success)
                        {
                        }
                    }));
    }

    public delegate void LoadVoucherInformationCallback(bool success);
    /// <summary>
    /// Vouchers are cleared before the request, so they stay empty if it fails.
    /// </summary>
    public void LoadVoucherInformation(LoadVoucherInformationCallback callback = null)
    {
        RxLog.Log("voucher data request", RxLog.ReportingMethod.LocalOnly);
        voucherManager.ClearVouchers();
        CommsManager.Instance.RequestServerResponse(
                new RxVoucher_VoucherDataRequest(),
                new CommsManagerNetMessageResponse<RxVoucher_VoucherDataResponse>(
                    (success, response) =>
                    {
                        RxLog.Log("voucher data response " + (success ? "success" : "fail"), RxLog.ReportingMethod.LocalOnly);
                        if (success)
                        {
                            // The change event fires on transport success even when the server's
                            // own flag is false.
                            EventManager.fire(new VoucherDataChangeMessage());
                            // On transport success the server's own success flag is passed on.
                            if (callback.NonNull())
                                callback(response.success);
                        }
                        else
                        {
                            if (callback.NonNull())
                                callback(false);
                        }
                    }));
    }

    public delegate void LoadEventsInformationCallback(bool success);
    /// <summary>
    /// The reply content is not stored; the event id lists are filled only by
    /// OnEventsUpdateMessage. The callback receives the server's flag on transport success and
    /// false otherwise.
    /// </summary>
    public void LoadEventsInformation(LoadEventsInformationCallback callback = null)
    {
        RxLog.Log("events data request", RxLog.ReportingMethod.LocalOnly);
        CommsManager.Instance.RequestServerResponse(
                new RxEvents_EventsDataRequest(),
                new CommsManagerNetMessageResponse<RxEvents_EventsDataResponse>(
                    (success, response) =>
                    {
                        RxLog.Log("events data response " + (success ? "success" : "fail"), RxLog.ReportingMethod.LocalOnly);
                        if (success)
                        {
                            if (callback.NonNull())
                                callback(response.success);
                        }
                        else
                        {
                            if (callback.NonNull())
                                callback(false);
                        }
                    }));
    }

    #endregion

    #region FLC

    /// <summary>
    /// Set in init from the login data and replaceable through SetFirstLoadCompleteDate.
    /// </summary>
    private DateTime _firstLoadCompleteDate;
    public DateTime GetFirstLoadCompleteDate() { return _firstLoadCompleteDate; }
    public void SetFirstLoadCompleteDate(DateTime flc) { _firstLoadCompleteDate = flc; }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Every listener added here must be removed in LocalPlayerDidLogout, or a later login would
    /// register it twice.
    /// </summary>
    public void LocalPlayerDidLogin()
    {
        CommsManager.Instance.AddServerMessageListener<RxHero_RemovedMessage>(OnCharacterRemovedMessage);
        CommsManager.Instance.AddServerMessageListener<RxHero_UpdateMessage>(OnCharacterUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxHero_XpUpdateMessage>(OnHeroXpUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxHero_ActivationStateChangedMessage>(OnHeroActivationStateChanged);
        CommsManager.Instance.AddServerMessageListener<RxBattleship_UpdateMessage>(OnBattleshipUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxBattleship_XpUpdateMessage>(OnBattleshipXpUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxBuilding_UpdateMessage>(OnBuildingUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxItem_AddMessage>(OnItemAddedMessage);
        CommsManager.Instance.AddServerMessageListener<RxEquipment_ItemsRemovedMessage>(OnItemsRemovedMessage);
        CommsManager.Instance.AddServerMessageListener<RxEquipment_UpdateMessage>(OnEquipmentUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxEquipment_JewelUpdateMessage>(OnJewelUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxAccount_AccountUpdateMessage>(OnAccountUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxAccount_CurrencyUpdateMessage>(OnCurrencyUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxAccount_AccountLevelUpMessage>(OnAccountLevelUp);
        CommsManager.Instance.AddServerMessageListener<RxWorldMap_UpdateWorldMessage>(OnUpdateWorld);
        CommsManager.Instance.AddServerMessageListener<RxInventory_InventoryDataMessage>(OnInventoryDataMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuild_GuildXPUpdateMessage>(OnGuildXPUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuild_GuildMembershipChangedMessage>(OnGuildMembershipChangedMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuild_GuildGradeChangedMessage>(OnGuildGradeChangedMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuild_GuildMaxNumMembersUpdateMessage>(OnGuildMaxNumMembersUpdateMessage);
        CommsManager.Instance.AddServerMessageListener<RxAccount_PerksMessage>(OnPerksMessage);
        CommsManager.Instance.AddServerMessageListener<RxCurrency_UpdateEnergyTimerMessage>(OnUpdateEnergyTimerMessage);
        CommsManager.Instance.AddServerMessageListener<RxCurrency_UpdateTempleKeyTimerMessage>(OnUpdateTempleKeyTimerMessage);
        CommsManager.Instance.AddServerMessageListener<RxAccount_AccountVIPLevelUpMessage>(OnAccountVIPLevelUpMessage);
        CommsManager.Instance.AddServerMessageListener<RxCurrency_UpdateArenaKeyTimerMessage>(OnUpdateArenaKeyTimerMessage);
        CommsManager.Instance.AddServerMessageListener<RxCurrency_UpdateGuildWarEnergyTimerMessage>(OnUpdateGuildWarEnergyTimerMessage);
        CommsManager.Instance.AddServerMessageListener<RxCurrency_UpdateHeroEventEnergyTimerMessage>(OnUpdateHeroEventEnergyTimerMessage);
        CommsManager.Instance.AddServerMessageListener<RxCurrency_UpdateDungeonEventKeyTimerMessage>(OnUpdateDungeonEventEnergyTimerMessage);
        CommsManager.Instance.AddServerMessageListener<RxCurrency_UpdateCoopDungeonEnergyTimerMessage>(OnUpdateCoopDungeonEnergyTimerMessage);
        CommsManager.Instance.AddServerMessageListener<RxGuild_LevelUpMessage>(OnGuildLevelUpMessage);
        CommsManager.Instance.AddServerMessageListener<RxEvents_EventsUpdateMessage>(OnEventsUpdateMessage);

        // Manager startup follows the listener registration above, so server messages those
        // managers trigger already reach the handlers in this class.
        dailyLoginRewardsManager.PlayerDidLogin();
        voucherManager.SubscribeToServerMessages();
        storeManager.RequestContextualOffersScheduled();
        storeManager.RequestOffers(success =>
            {
            });

        // These three requests are sent without waiting for each other; their replies may arrive
        // in any order.
        LoadInventoryInformation();
        LoadVoucherInformation();
        LoadEventsInformation();
        timedDialogsManager.PlayerDidLogin();
        iapManager.PlayerDidLogin();
        worldMap.SubscribeToServerMessages();
        storeManager.SubscribeToServerMessages();
        questManager.PlayerDidLogin();
        festivalManager.PlayerDidLogin();
        tournamentManager.PlayerDidLogin();
        heroRatingManager.PlayerDidLogin();
        // The friends manager was created in init, so this call needs init to have run first.
        _friendsManager.SubscribeToServerMessages();
        referAFriendManager.PlayerDidLogin();
        systemMessageManager.PlayerDidLogin();
        AdSDKManager.Instance.PlayerDidLogin();
        // Chat login uses the connection data LoginManager kept from its last server connection.
        ChatManager.PlayerDidLogin(LoginManager.Instance.LastServerConnectionData);
        // A guild loaded at init is registered with chat here, since chat login happens only now.
        if (_guildData != null)
        {
            ChatManager.RegisterWithGuild(_guildData.guildID);
        }

        // Fired after the managers have started and chat has joined any guild, so listeners see a
        // ready account.
        EventManager.fire(new PlayerDidLoginMessage());

        DefeatScreenManager.Instance.SetupList();
        DefeatScreenManager.Instance.SubscribeToEventMessages();

        // Added last, after chat and the managers have started; init calls the handler directly
        // because this listener does not exist at that point.
        EventManager.addListener<FriendsManager.FriendsUpdated>(OnFriendsUpdated);
        guildWarManager.PlayerDidLogin();
    }

    /// <summary>
    /// Must mirror the subscriptions made in LocalPlayerDidLogin.
    /// </summary>
    public void LocalPlayerDidLogout()
    {
        CommsManager.Instance.RemoveServerMessageListener<RxHero_RemovedMessage>(OnCharacterRemovedMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxHero_UpdateMessage>(OnCharacterUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxHero_XpUpdateMessage>(OnHeroXpUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxHero_ActivationStateChangedMessage>(OnHeroActivationStateChanged);
        CommsManager.Instance.RemoveServerMessageListener<RxBattleship_UpdateMessage>(OnBattleshipUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxBattleship_XpUpdateMessage>(OnBattleshipXpUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxItem_AddMessage>(OnItemAddedMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxBuilding_UpdateMessage>(OnBuildingUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxEquipment_ItemsRemovedMessage>(OnItemsRemovedMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxEquipment_UpdateMessage>(OnEquipmentUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxEquipment_JewelUpdateMessage>(OnJewelUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxAccount_AccountUpdateMessage>(OnAccountUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxAccount_AccountLevelUpMessage>(OnAccountLevelUp);
        CommsManager.Instance.RemoveServerMessageListener<RxAccount_CurrencyUpdateMessage>(OnCurrencyUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxWorldMap_UpdateWorldMessage>(OnUpdateWorld);
        CommsManager.Instance.RemoveServerMessageListener<RxInventory_InventoryDataMessage>(OnInventoryDataMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxGuild_GuildMembershipChangedMessage>(OnGuildMembershipChangedMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxGuild_GuildXPUpdateMessage>(OnGuildXPUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxGuild_GuildGradeChangedMessage>(OnGuildGradeChangedMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxGuild_GuildMaxNumMembersUpdateMessage>(OnGuildMaxNumMembersUpdateMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxAccount_PerksMessage>(OnPerksMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxCurrency_UpdateEnergyTimerMessage>(OnUpdateEnergyTimerMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxCurrency_UpdateTempleKeyTimerMessage>(OnUpdateTempleKeyTimerMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxAccount_AccountVIPLevelUpMessage>(OnAccountVIPLevelUpMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxCurrency_UpdateArenaKeyTimerMessage>(OnUpdateArenaKeyTimerMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxCurrency_UpdateGuildWarEnergyTimerMessage>(OnUpdateGuildWarEnergyTimerMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxCurrency_UpdateHeroEventEnergyTimerMessage>(OnUpdateHeroEventEnergyTimerMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxCurrency_UpdateDungeonEventKeyTimerMessage>(OnUpdateDungeonEventEnergyTimerMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxCurrency_UpdateCoopDungeonEnergyTimerMessage>(OnUpdateCoopDungeonEnergyTimerMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxGuild_LevelUpMessage>(OnGuildLevelUpMessage);
        CommsManager.Instance.RemoveServerMessageListener<RxEvents_EventsUpdateMessage>(OnEventsUpdateMessage);

        // Mirrors the FriendsUpdated listener added at the end of LocalPlayerDidLogin.
        EventManager.removeListener<FriendsManager.FriendsUpdated>(OnFriendsUpdated);

        // Manager shutdown runs after the server listeners are gone, so no handler here changes
        // state while managers stop.
        iapManager.PlayerDidLogout();
        dailyLoginRewardsManager.PlayerDidLogout();
        tournamentManager.PlayerDidLogout();
        guildWarManager.PlayerDidLogout();
        ChatManager.PlayerDidLogout();
        worldMap.UnsubscribeToServerMessages();
        storeManager.UnsubscribeToServerMessages();
        voucherManager.UnsubscribeToServerMessages();
        systemMessageManager.PlayerDidLogout();
        referAFriendManager.PlayerDidLogout();
        _friendsManager.UnsubscribeToServerMessages();
        timedDialogsManager.PlayerDidLogout();
        AdSDKManager.Instance.PlayerDidLogout();

        DefeatScreenManager.Instance.SubscribeToEventMessages();

        // The logout event carries this account's gukey, so listeners can tell which player left.
        EventManager.fire(new PlayerDidLogoutMessage(_rumPlayerGukey));
    }

    /// <summary>
    /// Separate from LocalPlayerDidLogout; only the mission manager is shut down here.
    /// </summary>
    public void ShutdownLocalPlayer()
    {
        MissionManager.Shutdown();
    }

    /// <summary>
    /// A level change reloads the whole guild and the offers. Smaller xp changes only fire the
    /// change event.
    /// </summary>
    private void OnGuildXPUpdateMessage(RxGuild_GuildXPUpdateMessage msg)
    {
        // A missing guild or an unchanged total is ignored. The new total is stored before levels
        // are compared.
        if (_guildData != null && _guildData.xp != msg.guildXPTotal)
        {
            int oldxp = _guildData.xp;
            _guildData.xp = msg.guildXPTotal;
            // Old and new totals go through GameDataManager.GuildLevelForXP; only a strict rise
            // takes the reload path, and a drop in xp takes the else path.
            if (GameDataManager.GuildLevelForXP(_guildData.xp) > GameDataManager.GuildLevelForXP(oldxp))
            {
                reloadGuildInformation();
                LocalPlayer.storeManager.RequestOffers(success =>
                    {
                    });
            }
            else
            {
                // if guild xp doesn't change any unlocks just send the update event
                EventManager.fire(new PlayerGuildInformationChanged());
            }
        }
    }

    /// <summary>
    /// Only a raised cap triggers a reload.
    /// </summary>
    private void OnGuildMaxNumMembersUpdateMessage(RxGuild_GuildMaxNumMembersUpdateMessage msg)
    {
        if (_guildData != null && _guildData.maxMembers < msg.maxNumMembers)
        {
            reloadGuildInformation();
        }
    }

    /// <summary>
    /// Queues the level-up notice, refreshes offers, then sends the guild's current fields back to
    /// the server.
    /// </summary>
    private void OnGuildLevelUpMessage(RxGuild_LevelUpMessage msg)
    {
        serverNotifsManager.AddNotif(msg);
        storeManager.RequestOffers(success =>
            {
            });

        // send an update message so that the server knows about the server-induced change
        RxGuild_UpdateGuildRequest updateGuildRequest = new RxGuild_UpdateGuildRequest();
        updateGuildRequest.motto = LocalPlayer.guildData.motto;
        updateGuildRequest.announcement = LocalPlayer.guildData.announcement;
        updateGuildRequest.open = LocalPlayer.guildData.open;
        updateGuildRequest.emblemID = LocalPlayer.guildData.emblemID;
        updateGuildRequest.guildXP = LocalPlayer.guildData.xp;

        // The reply is not read; the trailing true is passed as the request's third argument.
        CommsManager.Instance.RequestServerResponse(
                updateGuildRequest,
                new CommsManagerNetMessageResponse<RxGuild_UpdateGuildResponse>((receivedResponse, response) =>
                    {
                    }), true);
    }

    /// <summary>
    /// Any membership change triggers a full guild reload rather than a local edit.
    /// </summary>
    private void OnGuildMembershipChangedMessage(RxGuild_GuildMembershipChangedMessage msg)
    {
        reloadGuildInformation();
    }

    private void OnGuildGradeChangedMessage(RxGuild_GuildGradeChangedMessage message)
    {
        // The reload is asynchronous, so the dialog uses the guild name already cached.
        reloadGuildInformation();

        // Uses the guild name already cached; the reload started above has not answered yet.
        string message_text = GameDataManager.getLocalizedString("guild_promoted_owner_message", _guildData.name);
        BasicDialogPresenter.PresentDefaultBasicDialog("guild_promoted_owner_title", message_text, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
    }

    /// <summary>
    /// The grade strings are computed once per instance so HasGuildOfficerPriviledges compares
    /// strings without converting enums on each read.
    /// </summary>
    private readonly string guildGradeOfficer = GeneralUtils.convertToString(RxGuild_Grade.officer);
    private readonly string guildGradeOwner = GeneralUtils.convertToString(RxGuild_Grade.owner);

    /// <summary>
    /// Reloads the shared perk manager, so caps and tick lengths read after this use the new perk
    /// values.
    /// </summary>
    private void OnPerksMessage(RxAccount_PerksMessage msg)
    {
        perkManager.Reload(msg.perks);
    }

    /// <summary>
    /// The factory result is read for its type before any null check, so a null item fails here
    /// before the default branch is reached.
    /// </summary>
    private void OnItemAddedMessage(RxItem_AddMessage msg)
    {
        InventoryItem newItem = InventoryItem.factory(msg.itemJson);

        switch (newItem.type)
        {
            case RxItem_InventoryType.Hero:
                {
                    // addCharacter uses Add, so a hero id already in the active map throws here.
                    addCharacter(newItem as Character);

                    // Goes through addPossibleHeroToCollection, so a hero already in the
                    // collection is not appended again, and a new one is also marked unseen.
                    LocalPlayer.addPossibleHeroToCollection((newItem as Character).xmlName);

                    EventManager.fire(new CharacterRosterChangeMessage());
                    break;
                }
            case RxItem_InventoryType.Equipment:
                // Add throws if the id is already present.
                equipmentByID.Add(newItem.uniqueID, newItem as Equipment);
                break;
            case RxItem_InventoryType.Jewel:
                // Jewels, like equipment above, are added with Add, which throws if the id is
                // already present.
                jewelsByID.Add(newItem.uniqueID, newItem as Jewel);
                break;
            case RxItem_InventoryType.Airship:
                {
                    airshipsByID.Add(newItem.uniqueID, newItem as Airship);
                    break;
                }
            case RxItem_InventoryType.Voucher:
                // Vouchers are built from the raw JSON, not from the factory item.
                RxItem_VoucherItem voucherItem = new RxItem_VoucherItem();
                Voucher.PopulateVoucherItemFieldsFromJSON(voucherItem, new JsonObject(msg.itemJson));
                voucherManager.AddVoucher(voucherItem);
                break;
            case RxItem_InventoryType.Battleship:
                // Battleships overwrite through addBattleship and then announce the roster change.
                addBattleship(newItem as Battleship);
                EventManager.fire(new BattleshipRosterChangeMessage());
                break;
            // The currency pseudo-item takes no action in this handler.
            case RxItem_InventoryType.FAKEITEM_CURRENCY_ITEM:
                break;
            default: 
            	{
	                if (newItem.NonNull())
	                {
	                    RxLog.Error("got a new InventoryItem, but the type (" + newItem.type + ")  was not handled", RxLog.ReportingMethod.LocalAndRemote);
	                }
	                else
	                {
	                    RxLog.Error("got a new InventoryItem, but could not create it", RxLog.ReportingMethod.LocalAndRemote);
	                }
	                break;
	            }
        }
    }

    private void OnItemsRemovedMessage(RxEquipment_ItemsRemovedMessage msg)
    {
        // An id absent from both maps is ignored.
        foreach (RxGukey item in msg.itemIDs)
        {
            if (jewelsByID.ContainsKey(item))
            {
                jewelsByID.Remove(item);
            }
            else if (equipmentByID.ContainsKey(item))
            {
                equipmentByID.Remove(item);
            }
        }
    }

    private void OnEventsUpdateMessage(RxEvents_EventsUpdateMessage message)
    {
        RxLog.Log("OnEventsUpdateMessage", RxLog.ReportingMethod.LocalOnly);

        // The lists are cleared and refilled in place, so callers holding them from
        // GetActiveEventIDs or GetNextEventIDs see the new contents.
        _activeEventIDs.Clear();
        foreach (var ev in message.events)
        {
            _activeEventIDs.Add(ev.eventID);
        }

        _nextEventIDs.Clear();
        foreach (var ev in message.nextEvents)
        {
            _nextEventIDs.Add(ev.eventID);
        }

        // nextEvent is dereferenced directly, so a message must always carry one.
        _nextEventID = message.nextEvent.eventID;

        // Fired after all three fields are set, so listeners read a consistent snapshot.
        EventManager.fire(new EventsUpdatedEvent());
    }

    /// <summary>
    /// These return the live lists, which are cleared and refilled on each update.
    /// </summary>
    public List<string> GetActiveEventIDs()
    {
        return _activeEventIDs;
    }

    public List<string> GetNextEventIDs()
    {
        return _nextEventIDs;
    }

    public string GetNextEventID()
    {
        return _nextEventID;
    }

    /// <summary>
    /// An event button's id is its event's id, so the event is active when the last events update
    /// listed it.
    /// </summary>
    public bool IsEventActiveByButtonID(string buttonID)
    {
        return _activeEventIDs.Contains(buttonID);
    }

    /// <summary>
    /// Logs each active event's timespan, end and time remaining, then the next event's start. Each
    /// id is looked up in GameDataManager.eventsData.
    /// </summary>
    public void DEBUG_PrintEvents()
    {
        RxLog.Log("num active events " + _activeEventIDs.Count, RxLog.ReportingMethod.LocalOnly);
        var now = ClientTime.CurrentTime();
        foreach (var evID in _activeEventIDs)
        {
            // The id is used straight as a key into eventsData.
            var evRow = GameDataManager.eventsData[evID];
            var timespan = evRow.GetStringWithDefault("activeTimespan");
            var end = GameDataManager.GetNextTimespanEnd(now, timespan);
            var timeRemaining = end.Subtract(now);
            var displayID = evRow.GetStringWithDefault("eventDisplayID");
            var name = GameDataManager.getLocalizedString(displayID);
            var withinTime = GameDataManager.IsTimeWithinTimespan(now, timespan);
            RxLog.Log("event '" + evID + "'  timespan '" + timespan + "'  end " + end.ToString() + "  remaining " + timeRemaining.ToString() + "  '" + name + "'  " + (withinTime ? "" : "NOT WITHIN"), RxLog.ReportingMethod.LocalOnly);
        }

        // An empty next id is the no-next-event case set before any update or carried by the
        // message.
        if (_nextEventID.Length > 0)
        {
            RxLog.Log("next event", RxLog.ReportingMethod.LocalOnly);
            var evRow = GameDataManager.eventsData[_nextEventID];
            var timespan = evRow.GetStringWithDefault("activeTimespan");
            var start = GameDataManager.GetNextTimespanStart(now, timespan);
            var end = GameDataManager.GetNextTimespanEnd(now, timespan);
            var timeRemaining = start.Subtract(now);
            var displayID = evRow.GetStringWithDefault("eventDisplayID");
            var name = GameDataManager.getLocalizedString(displayID);
            var withinTime = GameDataManager.IsTimeWithinTimespan(now, timespan);
            RxLog.Log("event '" + _nextEventID + "'  timespan '" + timespan + "'  start " + start.ToString() + "'  end " + end.ToString() + "  starts in " + timeRemaining.ToString() + "  '" + name + "'  " + (withinTime ? "" : "NOT WITHIN"), RxLog.ReportingMethod.LocalOnly);
        }
        else
        {
            RxLog.Log("no next event", RxLog.ReportingMethod.LocalOnly);
        }

    }

    #endregion

    #region Public Properties

    public bool AutoDeselectAfterEvolution
    {
        get { return autoDeselectAfterEvolution; }
        set { autoDeselectAfterEvolution = value; }
    }

    public string AccountName
    {
        get { return _accountName; }
    }

    /// <summary>
    /// Recomputed from xp on each read by scanning the account level table.
    /// </summary>
    public int AccountLevel
    {
        get
        {
            return AccountLevelForXP(_accountXP);
        }
    }

    /// <summary>
    /// Recomputed from the raw VIP xp on each read; VIP levels start at 0.
    /// </summary>
    public int AccountVIPLevel
    {
        get
        {
            return VIPLevelForXP(_accountVIPXP);
        }
    }

    /// <summary>
    /// Only the local value changes here; nothing is sent to the server.
    /// </summary>
    public string AccountEmblemID
    {
        get { return _accountEmblemID; }
        set { _accountEmblemID = value; }
    }

    public int AccountXP
    {
        get
        {
            return _accountXP;
        }
        // Every xp write also stores the derived level in PlayerPrefs through
        // LastKnownClientCachedAccountLevel.
        set
        {
            _accountXP = value;
            // We inspect the last known client cached 
            // account level in the account update flow to 
            // round-up on overlay launch AND onApplicationQuit
            // Also used to constrain some things by what we 
            // have clientside vs what the server tells us!
            LastKnownClientCachedAccountLevel = AccountLevel;
        }
    }

    /// <summary>
    /// This static value is stored on the device, not per account, and defaults to 0 when never
    /// set.
    /// </summary>
    public static int LastKnownClientCachedAccountLevel
    {
        get { return PlayerPrefs.GetInt("LastKnownClientCachedAccountLevel", 0); }
        set { PlayerPrefs.SetInt("LastKnownClientCachedAccountLevel", value); }
    }

    /// <summary>
    /// Stored as 1 or 0; any positive stored value reads as true.
    /// </summary>
    public static bool DoNotOfferEnablingFullDownloadsAgain
    {
        get { return PlayerPrefs.GetInt("DoNotOfferEnablingFullDownloadsAgain", 0) > 0 ? true : false; }
        // Saves right away so the choice is written to disk straight after it is set.
        set { PlayerPrefs.SetInt("DoNotOfferEnablingFullDownloadsAgain", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public int AccountVIPXP
    {
        get
        {
            return _accountVIPXP;
        }
    }

    /// <summary>
    /// The table row count is the top level, with level n read from row n - 1.
    /// </summary>
    private static int MaximumAccountLevel
    {
        get
        {
            return GameDataManager.accountData.Count;
        }
    }

    /// <summary>
    /// Level n reads VIP row n - 1, so the top VIP level equals the row count.
    /// </summary>
    public static int MaximumAccountVIPLevel
    {
        get
        {
            return GameDataManager.vipLevelsData.Count;
        }
    }

    /// <summary>
    /// Reads the maxTeams column of the level's row. Example: level 1 reads row 0. A null row or a
    /// missing column gives 0.
    /// </summary>
    public static int AirshipForLevel(int level)
    {
        int maxAirships = 0;
        // Levels are 1-based, while the table rows are 0-based.
        CSVDataRow levelRow = GameDataManager.accountData[level - 1];
        if (levelRow.NonNull())
        {
            int result = 0;
            if (levelRow.TryGetIntValue("maxTeams", out result))
            {
                maxAirships = result;
            }
        }
        return maxAirships;
    }

    // xpRequired is the cumulative xp required to obtain the specified level.
    public static int XPForLevel(int level)
    {
        // A missing row value leaves Int32.MaxValue, which no xp can reach, so the level scans
        // stop there.
        int xp = Int32.MaxValue;
        // Example: level 3 reads row 2 of the account table.
        CSVDataRow levelRow = GameDataManager.accountData[level - 1];
        if (levelRow.NonNull())
        {
            int xpResult = 0;
            if (levelRow.TryGetIntValue("xpRequired", out xpResult))
            {
                xp = xpResult;
            }
        }
        return xp;
    }

    // xpRequired is the cumulative xp required to obtain the specified level.
    public static int VIPXPForLevel(int level)
    {
        // Level 0 needs no xp and has no table row. Without this check, level - 1 would index row
        // -1.
        if (level == 0)
        {
            return 0;
        }

        int xp = Int32.MaxValue;
        CSVDataRow levelRow = GameDataManager.vipLevelsData[level - 1];
        if (levelRow.NonNull())
        {
            int xpResult = 0;
            if (levelRow.TryGetIntValue("xpRequired", out xpResult))
            {
                xp = xpResult;
            }
        }
        return xp;
    }

    /// <summary>
    /// VIP levels start at 0. The first level needing more xp than the player has ends the scan.
    /// Example: thresholds 10, 50 with xp 30 gives level 1.
    /// </summary>
    public static int VIPLevelForXP(int xp)
    {
        int level = 0;
        // Each step reads one row. The scan stops at the first unmet threshold, so at most
        // MaximumAccountVIPLevel rows are read.
        for (int i = 1; i <= MaximumAccountVIPLevel; i++)
        {
            if (xp >= ClientAccountData.VIPXPForLevel(i))
            {
                level = i;
            }
            else
            {
                break;
            }
        }

        return level;
    }

    /// <summary>
    /// Level 1 is the floor, and the scan starts at level 2. It stops at the first threshold not
    /// yet reached, so the thresholds must be ascending. Example: thresholds 0, 100, 250 with xp
    /// 180 gives level 2.
    /// </summary>
    public static int AccountLevelForXP(int xp)
    {
        int level = 1;
        // Level 1 is never looked up, so its row's threshold does not affect the result.
        for (int i = 2; i <= MaximumAccountLevel; i++)
        {
            if (xp >= ClientAccountData.XPForLevel(i))
            {
                level = i;
            }
            else
            {
                break;
            }
        }

        return level;
    }

    /// <summary>
    /// Returns the raw comma-wrapped string, not a parsed list.
    /// </summary>
    public string getHeroCollection()
    {
        return heroCollectionString;
    }

    /// <summary>
    /// The collection is a comma-delimited string with a leading and a trailing comma, for example
    /// ",hero_x,hero_y,". The commas keep one name from matching inside another.
    /// </summary>
    public bool isHeroInCollection(string xmlName)
    {
        return heroCollectionString.Contains("," + xmlName + ",");
    }

    /// <summary>
    /// Uses the same comma-wrapped match as the collection check.
    /// </summary>
    public bool isHeroUnseen(string xmlName)
    {
        return unseenHeroString.Contains("," + xmlName + ",");
    }

    /// <summary>
    /// Sends a request only when the hero is unseen locally. The local string changes only when the
    /// reply arrives, so a second call before then sends another request.
    /// </summary>
    public void SetHeroSeen(string xmlName)
    {
        if (isHeroUnseen(xmlName))
        {
            RxHero_SetHeroSeenRequest request = new RxHero_SetHeroSeenRequest();
            request.heroKey = xmlName;
            CommsManager.Instance.RequestServerResponse(request, new CommsManagerNetMessageResponse<RxHero_SetHeroSeenResponse>((receivedResponse, response) =>
                {
                    if (receivedResponse)
                    {
                        // The server's unseen string replaces the local one outright, including
                        // any local appends made since.
                        unseenHeroString = response.unseenHeroCollectionString;
                    }
                }));
        }
    }

    public string GetEmblemCollection()
    {
        return _emblemCollectionString;
    }

    /// <summary>
    /// Matches whole ids through the surrounding commas, like the hero check.
    /// </summary>
    public bool IsEmblemInCollection(string emblemID)
    {
        return _emblemCollectionString.Contains("," + emblemID + ",");
    }

    /// <summary>
    /// A case-insensitive "true" or "false" is taken literally. Any other string is parsed as a
    /// timespan.
    /// </summary>
    public static bool IsAfterOrAtEarliestTimespanStartOrBoolean(string timespanOrBooleanString)
    {
        bool result = false;
        string timespanOrBooleanStringLower = timespanOrBooleanString.ToLower();
        if (timespanOrBooleanStringLower == Boolean.FalseString.ToLower())
        {
            result = false;
        }
        else if (timespanOrBooleanStringLower == Boolean.TrueString.ToLower())
        {
            result = true;
        }
        else // parse as timespan
        {
            result = GameDataManager.IsAfterOrAtEarliestTimespanStart(timespanOrBooleanString);
        }
        return result;
    }

    public delegate void OnReserveBarracksLoadedCallback();

    /// <summary>
    /// This loads once per instance. Later calls run the callback right away.
    /// </summary>
    public void forceReserveBarracksLoaded(OnReserveBarracksLoadedCallback callback)
    {
        if (reserveBarracksLoaded)
        {
            callback();
        }
        else
        {
            // Batch messages that arrive while the request is pending add only ids not already
            // known, so existing objects are kept.
            Listener<RxHero_BatchUpdateMessage> heroListener = new Listener<RxHero_BatchUpdateMessage>(
                (RxHero_BatchUpdateMessage msg) =>
                    {
                        foreach (var newServerHero in msg.heros)
                        {
                            // Each batch entry goes into the active or inactive map by its server
                            // flag, with only that map checked for the id.
                            Character hero = InventoryItem.factory(newServerHero) as Character;
                            if (newServerHero.isActive)
                            {
                                if (!heroesByID.ContainsKey(hero.uniqueID))
                                {
                                    heroesByID.Add(hero.uniqueID, hero);
                                }
                            }
                            else
                            {
                                if (!inactiveHeroesByID.ContainsKey(hero.uniqueID))
                                {
                                    inactiveHeroesByID.Add(hero.uniqueID, hero);
                                }
                            }
                        }
                    });
            Listener<RxEquipment_BatchUpdateMessage> equipmentListener = new Listener<RxEquipment_BatchUpdateMessage>(
                (RxEquipment_BatchUpdateMessage msg) =>
                    {
                        foreach (var newServerEquipment in msg.updatedEquipmentBatch)
                        {
                            Equipment equipment = InventoryItem.factory(newServerEquipment) as Equipment;
                            if (!equipmentByID.ContainsKey(equipment.uniqueID))
                            {
                                equipmentByID.Add(equipment.uniqueID, equipment);
                            }
                        }
                    });
            Listener<RxEquipment_BatchJewelUpdateMessage> jewelListener = new Listener<RxEquipment_BatchJewelUpdateMessage>(
                (RxEquipment_BatchJewelUpdateMessage msg) =>
                    {
                        foreach (var newServerJewel in msg.updatedJewelBatch)
                        {
                            Jewel jewel = InventoryItem.factory(newServerJewel) as Jewel;
                            if (!jewelsByID.ContainsKey(jewel.uniqueID))
                            {
                                jewelsByID.Add(jewel.uniqueID, jewel);
                            }
                        }
                    });

            // The listeners are registered before the request, so batches that arrive before the
            // response are caught.
            CommsManager.Instance.AddServerMessageListener(heroListener);
            CommsManager.Instance.AddServerMessageListener(equipmentListener);
            CommsManager.Instance.AddServerMessageListener(jewelListener);
            CommsManager.Instance.RequestServerResponse(new RxHero_LoadReserveBarracksRequest(), new CommsManagerNetMessageResponse<RxHero_LoadReserveBarracksResponse>((heroSuccess, heroResponse) =>
                {
                    // The listeners are removed on both success and failure. The flag is set only
                    // on success, so a failure lets the next call try again, and the callback
                    // still runs.
                    CommsManager.Instance.RemoveServerMessageListener(heroListener);
                    CommsManager.Instance.RemoveServerMessageListener(equipmentListener);
                    CommsManager.Instance.RemoveServerMessageListener(jewelListener);
                    if (heroSuccess)
                    {
                        reserveBarracksLoaded = true;
                    }

                    callback();
                }), true, 60f);
        }
    }

    /// <summary>
    /// A trailing "_a" is stripped only to look up the data row. The stored entry keeps the full
    /// name given.
    /// </summary>
    public void addHeroToCollection(string xmlName, bool addToUnseenCollectionToo)
    {
        // Example: "knight_a" looks up the data row for "knight" but appends "knight_a" to the
        // collection.
        string possiblyAlteredXmlName = xmlName;
        if (xmlName.EndsWith("_a"))
        {
            // Drops the last two characters; with a 8-character name such as "knight_a" the
            // substring takes 6.
            possiblyAlteredXmlName = xmlName.Substring(0, xmlName.Length - 2);
        }
        // A name with no data row adds nothing.
        CSVDataRow heroData = GameDataManager.heroData[possiblyAlteredXmlName];
        if (heroData == null)
        {
            return;
        }

        // A row without the column counts as "false", so the hero is not collectible.
        bool heroIsCollectibleNow = IsAfterOrAtEarliestTimespanStartOrBoolean(heroData.GetStringWithDefault("collectibleTimespanStartOrBool", "false"));
        if (!heroIsCollectibleNow)
        {
            return;
        }

        // The first entry also writes the leading comma, which keeps the ",name," form the lookups
        // need.
        if (heroCollectionString.Length == 0)
        {
            heroCollectionString = "," + xmlName + ",";
        }
        else
        {
            // Example: ",a," plus "b" gives ",a,b,", keeping the trailing comma the lookups need.
            heroCollectionString = heroCollectionString + xmlName + ",";
        }

        if (addToUnseenCollectionToo)
        {
            if (unseenHeroString.Length == 0)
            {
                unseenHeroString = "," + xmlName + ",";
            }
            else
            {
                unseenHeroString = unseenHeroString + xmlName + ",";
            }
        }
    }

    /// <summary>
    /// Only the presence check guards against duplicates; addHeroToCollection itself appends again.
    /// </summary>
    public void addPossibleHeroToCollection(string xmlName)
    {
        if (!isHeroInCollection(xmlName))
        {
            addHeroToCollection(xmlName, true);
        }
    }

    public delegate void HeroCollectionSyncCallback(bool success);
    public void SyncHeroCollectionInfo(HeroCollectionSyncCallback callback)
    {
        // A tap shield is requested only when a caller waits for a callback. The server strings
        // replace the local ones outright.
        CommsManager.Instance.RequestServerResponse(new RxHero_GetHeroCollectionRequest(), new CommsManagerNetMessageResponse<RxHero_GetHeroCollectionResponse>((receivedResponse, response) =>
            {
                if (receivedResponse)
                {
                    // Both strings are replaced together on a received reply, dropping any local
                    // appends.
                    heroCollectionString = response.heroCollectionString;
                    unseenHeroString = response.unseenHeroCollectionString;
                    if (callback != null)
                        callback(true);
                }
                else if (callback != null)
                    callback(false);
            }), !callback.IsNull());
    }

    public delegate void EmblemCollectionSyncCallback(bool success);
    /// <summary>
    /// Sends the request with a tap shield only when a callback is given; on a received reply the
    /// server string replaces the local one.
    /// </summary>
    public void SyncEmblemCollectionInfo(EmblemCollectionSyncCallback callback)
    {
        CommsManager.Instance.RequestServerResponse(new RxAccount_GetEmblemCollectionRequest(), new CommsManagerNetMessageResponse<RxAccount_GetEmblemCollectionResponse>((receivedResponse, response) =>
        {
            if (receivedResponse)
            {
                // Replaces the emblem string outright; a failed request leaves the previous
                // string.
                _emblemCollectionString = response.emblemCollectionString;
                if (callback != null)
                    callback(true);
            }
            else if (callback != null)
                callback(false);
        }), !callback.IsNull());
    }

    /// <summary>
    /// Currency keys must match these literals exactly. An unknown key yields a cap of 0.
    /// </summary>
    public int GetMaxForCurrency(string currencyKey)
    {
        switch(currencyKey)
        {
            case "energy":
                // Perk values are cast to int, which truncates toward zero; for example, 59.9
                // becomes 59.
                return (int)perkManager.getPerkData(RxAccount_PerkType.MaxEnergy);
            case "arena_energy":
                return (int)perkManager.getPerkData(RxAccount_PerkType.MaxArenaTokens);
            case "temple_key":
                return (int)perkManager.getPerkData(RxAccount_PerkType.MaxKeys);
            case "guild_war_energy":
                return (int)perkManager.getPerkData(RxAccount_PerkType.MaxGuildWarEnergy);
            case "hero_event_energy":
                // The event and co-op caps come from game definitions, so perks do not change
                // them.
                return GameDataManager.gameDefs.GetInt("maxHeroEventEnergy");
            case "dungeon_event_key":
                return GameDataManager.gameDefs.GetInt("maxDungeonEventKeys");
            case "coop_dungeon_energy":
                return GameDataManager.gameDefs.GetInt("maxCoopDungeonEnergy");
            default:
                return 0;
        }
    }

    /// <summary>
    /// An unknown key returns the current time, so any full date derived from it is now.
    /// </summary>
    public DateTime GetLastCurrencyTick(string currencyKey)
    {
        switch(currencyKey)
        {
            case "energy":
                return _lastEnergyTick;
            case "arena_energy":
                return _lastArenaKeyTick;
            case "temple_key":
                return _lastTempleKeyTick;
            case "guild_war_energy":
                return _lastGuildWarEnergyKeyTick;
            case "hero_event_energy":
                return _lastHeroEventEnergyTick;
            case "dungeon_event_key":
                return _lastDungeonEventKeyTick;
            case "coop_dungeon_energy":
                return _lastCoopDungeonEnergyTick;
            default:
                return ClientTime.CurrentTime();
        }
    }

    /// <summary>
    /// An unknown key returns 0 seconds per tick.
    /// </summary>
    public int SecondsPerCurrencyTick(string currencyKey)
    {
        switch(currencyKey)
        {
            case "energy":
                return SecondsPerEnergyTick;
            case "arena_energy":
                return SecondsPerArenaTokenTick;
            case "temple_key":
                return SecondsPerTempleKeyTick;
            case "guild_war_energy":
                return SecondsPerGuildWarEnergyTick;
            case "hero_event_energy":
                return SecondsPerHeroEventEnergyTick;
            case "dungeon_event_key":
                return SecondsPerDungeonEventKeyTick;
            case "coop_dungeon_energy":
                return SecondsPerCoopDungeonEnergyTick;
            default:
                return 0;
        }
    }

    /// <summary>
    /// An unknown key returns the current time, meaning already full.
    /// </summary>
    public DateTime CurrencyFullDate(string currencyKey)
    {
        switch(currencyKey)
        {
            case "energy":
                return EnergyFullDate();
            case "arena_energy":
                return ArenaTokensFullDate();
            case "temple_key":
                return TempleKeysFullDate();
            case "guild_war_energy":
                return GuildWarEnergyFullDate();
            case "hero_event_energy":
                return HeroEventEnergyFullDate();
            case "dungeon_event_key":
                return DungeonEventKeyFullDate();
            case "coop_dungeon_energy":
                return CoopDungeonEnergyFullDate();
            default:
                return ClientTime.CurrentTime();

        }
    }

    /// <summary>
    /// Full-refill time assumes every missing point arrives one tick apart from the last tick.
    /// Example: max 60, current 50, 300 s per tick gives lastTick + 10 × 300 s = lastTick + 3000 s.
    /// If current is above max, the count is negative and the date falls before the last tick.
    /// </summary>
    private DateTime EnergyFullDate()
    {
        // The perk value is a float, so the difference from the current amount is truncated toward
        // zero by the cast.
        int maxEnergy = (int)(perkManager.getPerkData(RxAccount_PerkType.MaxEnergy) - currency.getCurrency("energy"));
        return _lastEnergyTick.AddSeconds(SecondsPerEnergyTick * maxEnergy);
    }

    // Note: This is the max time in seconds between increases in the player's Energy.
    private int SecondsPerEnergyTick
    {
        get
        {
            // Seconds per point is 60 / (rate per minute × (1 + increase)). Example: 0.2 per
            // minute with a 0.25 increase gives 60 / 0.25 = 240 seconds. The result is truncated
            // to an int, and a zero rate makes the float division infinite before the cast.
            return (int)(1.0f / (perkManager.getPerkData(RxAccount_PerkType.EnergyPerMin) * (1 + perkManager.getPerkData(RxAccount_PerkType.EnergyPerMinIncrease))) * 60);
        }
    }

    /// <summary>
    /// This uses the same refill formula as energy, with the temple key perks and tick.
    /// </summary>
    private DateTime TempleKeysFullDate()
    {
        int maxTempleKeys = (int)(perkManager.getPerkData(RxAccount_PerkType.MaxKeys) - currency.getCurrency("temple_key"));
        return _lastTempleKeyTick.AddSeconds(SecondsPerTempleKeyTick * maxTempleKeys);
    }

    // Note: This is the max time in seconds between increases in the player's Key count.
    private int SecondsPerTempleKeyTick
    {
        get
        {
            return (int)(1.0f / (perkManager.getPerkData(RxAccount_PerkType.TempleKeysPerMin) * (1 + perkManager.getPerkData(RxAccount_PerkType.TempleKeysPerMinIncrease))) * 60);
        }
    }

    /// <summary>
    /// This uses the same refill formula as energy, with the arena token perks and tick.
    /// </summary>
    private DateTime ArenaTokensFullDate()
    {
        int maxArenaTokens = (int)(perkManager.getPerkData(RxAccount_PerkType.MaxArenaTokens) - currency.getCurrency("arena_energy"));
        return _lastArenaKeyTick.AddSeconds(SecondsPerArenaTokenTick * maxArenaTokens);
    }

    // Note: This is the max time in seconds between increases in the player's Arena Token count.
    private int SecondsPerArenaTokenTick
    {
        get
        {
            return (int)(1.0f / (perkManager.getPerkData(RxAccount_PerkType.ArenaTokensPerMin) * (1 + perkManager.getPerkData(RxAccount_PerkType.ArenaTokensPerMinIncrease))) * 60);
        }
    }

    /// <summary>
    /// This uses the same refill formula as energy, with the guild war energy perks and tick.
    /// </summary>
    private DateTime GuildWarEnergyFullDate()
    {
        int maxGuildWarEnergy = (int)(perkManager.getPerkData(RxAccount_PerkType.MaxGuildWarEnergy) - currency.getCurrency("guild_war_energy"));
        return _lastGuildWarEnergyKeyTick.AddSeconds(SecondsPerGuildWarEnergyTick * maxGuildWarEnergy);
    }

    private int SecondsPerGuildWarEnergyTick
    {
        get
        {
            return (int)(1.0f / (perkManager.getPerkData(RxAccount_PerkType.GuildWarEnergyPerMin) * (1 + perkManager.getPerkData(RxAccount_PerkType.GuildWarEnergyPerMinIncrease))) * 60);
        }
    }

    /// <summary>
    /// The cap comes from game definitions, not perks, through GetMaxForCurrency.
    /// </summary>
    private DateTime HeroEventEnergyFullDate()
    {
        int maxED = (int)(GetMaxForCurrency("hero_event_energy") - currency.getCurrency("hero_event_energy"));
        return _lastHeroEventEnergyTick.AddSeconds(SecondsPerHeroEventEnergyTick * maxED);
    }

    private int SecondsPerHeroEventEnergyTick
    {
        get
        {
            // This divides the per-minute rate by 60 to get a per-second rate, then inverts it.
            // Example: 0.5 per minute gives 1 / (0.5 / 60) = 120 seconds. Unlike the perk-based
            // timers, no perk increase applies here.
            return (int)(1.0f / (GameDataManager.gameDefs.GetFloat("heroEventEnergyPerMin") / 60.0f));
        }
    }

    /// <summary>
    /// The cap comes from game definitions, through GetMaxForCurrency.
    /// </summary>
    private DateTime DungeonEventKeyFullDate()
    {
        int maxKeys = (int)(GetMaxForCurrency("dungeon_event_key") - currency.getCurrency("dungeon_event_key"));
        return _lastDungeonEventKeyTick.AddSeconds(SecondsPerDungeonEventKeyTick * maxKeys);
    }

    private int SecondsPerDungeonEventKeyTick
    {
        get
        {
            // Same inversion as hero event energy with its own rate: 2 keys per minute gives 1 /
            // (2 / 60) = 30 seconds.
            return (int)(1.0f / (GameDataManager.gameDefs.GetFloat("dungeonEventKeysPerMin") / 60.0f));
        }
    }

    /// <summary>
    /// The cap comes from game definitions, through GetMaxForCurrency.
    /// </summary>
    private DateTime CoopDungeonEnergyFullDate()
    {
        int maxED = (int)(GetMaxForCurrency("coop_dungeon_energy") - currency.getCurrency("coop_dungeon_energy"));
        return _lastCoopDungeonEnergyTick.AddSeconds(SecondsPerCoopDungeonEnergyTick * maxED);
    }

    private int SecondsPerCoopDungeonEnergyTick
    {
        get
        {
            // Same formula again: 0.25 per minute gives 1 / (0.25 / 60) = 240 seconds.
            return (int)(1.0f / (GameDataManager.gameDefs.GetFloat("coopDungeonEnergyPerMin") / 60.0f));
        }
    }

    /// <summary>
    /// Counts the cached requests from the last successful fetch, less any removed since.
    /// </summary>
    public int GetNumGuildRequests()
    {
        return _guildRequests.Count;
    }

    /// <summary>
    /// Removing an id that is not present does nothing.
    /// </summary>
    public void RemoveGuildRequest(string playerID)
    {
        _guildRequests.Remove(playerID);
    }

    public delegate void GuildRequestsCallback(bool success, List<RxGuildRequest> results);
    /// <summary>
    /// On timeout the callback is never called, and a connection dialog is shown instead.
    /// </summary>
    public void GetGuildRequests(GuildRequestsCallback callback, bool requestsTapShield = true)
    {
        // The tap shield follows requestsTapShield; setGuildData passes false together with a null
        // callback.
        CommsManager.Instance.RequestServerResponse(new RxGuild_GetGuildRequestsRequest(), new CommsManagerNetMessageResponse<RxGuild_GetGuildRequestsResponse>((requestSuccess, response) =>
        {
            if (requestSuccess)
            {
                if (response.success)
                {
                    RxLog.Log("GlobalDataCache get guild requests success", RxLog.ReportingMethod.LocalOnly);
                    // The cache is cleared only inside the success branch, so a failure or timeout
                    // keeps the previous requests.
                    _guildRequests.Clear();
                    foreach (RxGuildRequest request in response.requests)
                    {
                        // The indexer keeps one request per player id when the server lists
                        // duplicates.
                        _guildRequests[request.playerID] = request;
                    }

                    if (callback.NonNull())
                    {
                        // The callback gets the server's list as sent, which can hold repeats that
                        // the cache collapsed.
                        callback(true, response.requests);
                    }
                }
                else
                {
                    RxLog.Log("GlobalDataCache get guild requests failure", RxLog.ReportingMethod.LocalOnly);
                    if (callback.NonNull())
                    {
                        callback(false, null);
                    }
                }
            }
            else
            {
                RxLog.Log("GlobalDataCache get guild requests timeout", RxLog.ReportingMethod.LocalOnly);
                // The timeout dialog is shown even when a null callback was passed.
                BasicDialogPresenter.PresentBasicConnectionErrorDialog();
            }
        }), requestsTapShield);
    }

    public delegate void OnPlayerNameUpdatedCallback(bool success, string failReasonStr);
    public void RequestToUpdatePlayerName(string newPlayerName, OnPlayerNameUpdatedCallback callback)
    {
        // The name is set optimistically and is overwritten only if the server succeeds. A failure
        // leaves the requested name in place.
        _accountName = newPlayerName;
        // The tap shield is requested, and the reply decides the final name.
        CommsManager.Instance.RequestServerResponse(new RxAccount_UpdateAccountNameRequest() { newAccountName = newPlayerName },
                new CommsManagerNetMessageResponse<RxAccount_UpdateAccountNameResponse>((bool success, RxAccount_UpdateAccountNameResponse response) =>
                {
                    if (success)
                    {
                        // On transport success the name comes from the response whatever its own
                        // success flag says, so the server's spelling wins.
                        _accountName = response.accountName;
                        EventManager.fire(new Updated());
                    }
                    else if (response.NonNull())
                    {
                        RxLog.Warning("Unable to update account name to " + newPlayerName + "\nReason:" + response.failReasonStr, RxLog.ReportingMethod.LocalAndRemote);
                    }
                    else
                    {
                        RxLog.Warning("Unable to update account name", RxLog.ReportingMethod.LocalAndRemote);
                    }

                    // Example: transport success with a server refusal gives false plus the
                    // server's reason; transport failure gives false and null.
                    callback(
                            success && response.success,
                            success ? response.failReasonStr : null);
                }), true);
    }

    public delegate void OnPlayerRegisterEmailCallback(bool success, string failReasonStr);
    /// <summary>
    /// The callback's second argument carries the response's errorCode rather than a fail reason
    /// string, and null when the transport failed.
    /// </summary>
    public void RequestToRegisterEmail(string regemail, OnPlayerRegisterEmailCallback callback)
    {
        CommsManager.Instance.RequestServerResponse(new RxAccount_RegisterEmailRequest() { email = regemail, locale = GameDataManager.GetCurrentLocale() },
                new CommsManagerNetMessageResponse<RxAccount_RegisterEmailResponse>((bool success, RxAccount_RegisterEmailResponse response) =>
                {
                    // True only when both the transport and the server report success.
                    callback(
                            success && response.success,
                            success ? response.errorCode : null);
                }), true);
    }

    public delegate void OnPlayerRecoverAccountCallback(bool success, string failReasonStr);
    public void RequestToRecoverAccount(string regemail, string code, OnPlayerRecoverAccountCallback callback)
    {
        // Sends the email, code, channel id from VelmeTix, LoginManager's network id and the
        // current locale; the callback pairs both success flags like the other account requests.
        CommsManager.Instance.RequestServerResponse(
                new RxAccount_RecoverAccountRequest() { email = regemail, code = code, channel = VelmeTix.GetChannelId(), networkId = LoginManager.Instance.GetNetworkID(), locale = GameDataManager.GetCurrentLocale() },
                new CommsManagerNetMessageResponse<RxAccount_RecoverAccountResponse>((bool success, RxAccount_RecoverAccountResponse response) =>
                {
                    callback(
                            success && response.success,
                            success ? response.failReasonStr : null);
                }), true);
    }

    public delegate void OnPlayerRecoverAccountCodeRequestCallback(bool success, string failReasonStr);
    public void RequestCodeToRecoverAccount(string eml, OnPlayerRecoverAccountCodeRequestCallback callback)
    {
        // Same callback pairing as registration, with the response's errorCode as the second
        // argument.
        CommsManager.Instance.RequestServerResponse(new RxAccount_RecoverAccountCodeRequest() { email = eml, channel = VelmeTix.GetChannelId(), networkId = LoginManager.Instance.GetNetworkID(), locale = GameDataManager.GetCurrentLocale() },
                new CommsManagerNetMessageResponse<RxAccount_RecoverAccountCodeRequestResponse>((bool success, RxAccount_RecoverAccountCodeRequestResponse response) =>
                {
                    callback(
                            success && response.success,
                            success ? response.errorCode : null);
                }), true);
    }

    /// <summary>
    /// Forwards to the world map; init must have created it first.
    /// </summary>
    public void UpdateWorldMap(RxWorldMap_WorldMap map)
    {
        worldMap.UpdateWorldMap(map);
    }

    /// <summary>
    /// Example: "Ann" is valid, while a 25-character name or one with an apostrophe is not.
    /// </summary>
    public static bool isPlayerNameValid(string playerName)
    {
        bool valid = true;

        // Valid names are 1 to 24 ASCII characters with no single or double quotes.
        if (playerName.IsNullOrEmpty() || playerName.Length > 24 || !Utils.IsStringASCIICharset(playerName) ||
                playerName.Contains("'") || playerName.Contains("\""))
        {
            valid = false;
        }

        return valid;
    }

    public List<RxGukey> getOccupiedItemIDs()
    {
        List<RxGukey> occupiedItemIDs = new List<RxGukey>();

        // Any and None are skipped, because Any would call back into this method.
        foreach (BusyContext busyContext in Enum.GetValues(typeof(BusyContext)))
        {
            if (busyContext != BusyContext.Any && busyContext != BusyContext.None)
            {
                occupiedItemIDs.AddRange(getOccupiedItemIDsByContext(busyContext));
            }
        }

        return occupiedItemIDs;
    }

    /// <summary>
    /// Takes the first airship in enumeration order whose id is not busy in the given context; with
    /// Any, every context is checked.
    /// </summary>
    public RxGukey firstAvailableAirshipID(BusyContext busyContext)
    {
        // Reads through LocalPlayer, so it uses LoginManager's instance's occupied list.
        List<RxGukey> occupiedIDs = LocalPlayer.getOccupiedItemIDsByContext(busyContext);
        foreach (Airship ship in airshipsByID.Values)
        {
            if (!occupiedIDs.Contains(ship.uniqueID))
            {
                return ship.uniqueID;
            }
        }
        // A default id means no free airship.
        return new RxGukey();
    }

    public int getAirshipsBusyByContext(BusyContext context)
    {
        // for each airship, go through each item in BusyContext
        // if any are busy, add that ship to the count

        int result = 0;
        if (context == BusyContext.None)
        {
            result = 0;
        }
        else
        {
            ICollection<Airship> ships = getAllAirships();
            foreach (var ship in ships)
            {
                // With Any, each ship counts once at most, however many contexts hold it.
                if (context == BusyContext.Any)
                {
                    // The loop also passes None, which returns false, and Any, which repeats the
                    // full check; the break keeps each ship counted at most once either way.
                    Array values = Enum.GetValues(typeof(BusyContext));
                    var enumerator = values.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (IsItemWithIDBusyInContext(ship.uniqueID, (BusyContext)enumerator.Current))
                        {
                            ++result;
                            break;
                        }
                    }
                }
                else if (IsItemWithIDBusyInContext(ship.uniqueID, context))
                {
                    ++result;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// None and Any are not real contexts. Code that loops over all values skips them or handles
    /// them specially.
    /// </summary>
    public enum BusyContext
    {
        None,
        RiftExploreMission,
        GuildWar,
        PathOfTheAncients,
        Any
    }

    // Check if an item with the specified id is in the specified context
    // In context Any it will return if the item is busy in any context
    public bool IsItemWithIDBusyInContext(RxGukey itemID, BusyContext context)
    {
        switch (context)
        {
            case BusyContext.None:
                return false;
            // Any is skipped in the loop, so the recursion ends.
            case BusyContext.Any:
                foreach (BusyContext busyContext in Enum.GetValues(typeof(BusyContext)))
                {
                    if (busyContext != BusyContext.Any && IsItemWithIDBusyInContext(itemID, busyContext))
                    {
                        return true;
                    }
                }
                return false;
            case BusyContext.RiftExploreMission:
                // Rift mission occupancy is decided by the world map.
                return worldMap.IsItemOccupied(itemID);
            case BusyContext.GuildWar:
                // Without guild war data nothing counts as busy in that context.
                if (!guildWarManager.HasGuildWarData)
                {
                    return false;
                }
                // Reached only when guild war data exists.
                return guildWarManager.guildWar.IsItemOccupied(itemID);
            case BusyContext.PathOfTheAncients:
                // Without path data nothing counts as busy in this context.
                if (pathOfTheAncientsData.IsNull())
                {
                    return false;
                }
                switch (pathOfTheAncientsData.GetCurrentPhaseType())
                {
                    // In survival only fallen heroes, with health at or below zero, count as busy.
                    case RxPathOfTheAncients_PhaseType.survival:
                        foreach (RxPathOfTheAncients_NodeData nodeData in pathOfTheAncientsData.GetNodeData())
                        {
                            // are any of the heroes on this team dead (meaning they are too busy to be used in other teams)
                            foreach (RxPathOfTheAncients_HeroData heroData in nodeData.heroData)
                            {
                                if (heroData.heroID == itemID &&
                                    heroData.healthFraction <= 0.0)
                                {
                                    return true;
                                }
                            }
                        }
                        return false;
                    // In split every assigned hero is busy.
                    case RxPathOfTheAncients_PhaseType.split:
                        foreach (RxPathOfTheAncients_NodeData nodeData in pathOfTheAncientsData.GetNodeData())
                        {
                            foreach (RxPathOfTheAncients_HeroData heroData in nodeData.heroData)
                            {
                                if (heroData.heroID == itemID)
                                {
                                    return true;
                                }
                            }
                        }
                        return false;
                    default:
                        return false;
                }
        }
        return false;
    }

    // Get a list of item IDs that are in the specified context
    // In context Any it will return a list of all busy items in all contexts
    public List<RxGukey> getOccupiedItemIDsByContext(BusyContext context)
    {
        // None yields a new empty list.
        if (context == BusyContext.None)
        {
            return new List<RxGukey>();
        }

        if (context == BusyContext.Any)
        {
            // getOccupiedItemIDs skips Any and None, so this does not recurse back here.
            return getOccupiedItemIDs();
        }

        switch (context)
        {
            case BusyContext.RiftExploreMission:
                return worldMap.GetOccupiedItemIDs();
            case BusyContext.GuildWar:
                // This branch checks the guildWar object itself rather than HasGuildWarData.
                if (guildWarManager.guildWar == null)
                {
                    return new List<RxGukey>();
                }                
                return guildWarManager.guildWar.GetOccupiedItemIDs();
            case BusyContext.PathOfTheAncients:
                if (pathOfTheAncientsData.IsNull())
                {
                    return new List<RxGukey>();
                }

                switch (pathOfTheAncientsData.GetCurrentPhaseType())
                {
                    case RxPathOfTheAncients_PhaseType.survival:
                        // Survival mode collects only heroes whose health fraction is at or below
                        // zero.
                        List<RxGukey> occupiedItems = new List<RxGukey>();
                        foreach (RxPathOfTheAncients_NodeData nodeData in pathOfTheAncientsData.GetNodeData())
                        {
                            // are any of the heroes on this team dead (meaning they are too busy to be used in other teams)
                            foreach (RxPathOfTheAncients_HeroData heroData in nodeData.heroData)
                            {
                                if (heroData.healthFraction <= 0.0)
                                {
                                    occupiedItems.Add(heroData.heroID);
                                }
                            }
                        }
                        return occupiedItems;

                    case RxPathOfTheAncients_PhaseType.split:
                        // Split mode collects every assigned hero; a hero listed on several nodes
                        // appears more than once.
                        List<RxGukey> takenItems = new List<RxGukey>();
                        foreach (RxPathOfTheAncients_NodeData nodeData in pathOfTheAncientsData.GetNodeData())
                        {
                            foreach (RxPathOfTheAncients_HeroData heroData in nodeData.heroData)
                            {
                                takenItems.Add(heroData.heroID);
                            }
                        }
                        return takenItems;
                    default:
                        return new List<RxGukey>();
                }
        }

        return new List<RxGukey>();
    }

    /// <summary>
    /// Builds a new list per call by scanning all equipment.
    /// </summary>
    public List<Equipment> getEquipmentBySlot(RxEquipment_SlotType slot)
    {
        List<Equipment> allEquipment = new List<Equipment>();

        foreach (Equipment equipment in equipmentByID.Values)
        {
            if (equipment.slot == slot)
            {
                allEquipment.Add(equipment);
            }
        }

        return allEquipment;
    }

    /// <summary>
    /// Same scan as the single-slot version, with a set lookup per item.
    /// </summary>
    public List<Equipment> getEquipmentBySlots(HashSet<RxEquipment_SlotType> slots)
    {
        List<Equipment> allEquipment = new List<Equipment>();

        foreach (Equipment equipment in equipmentByID.Values)
        {
            if (slots.Contains(equipment.slot))
            {
                allEquipment.Add(equipment);
            }
        }

        return allEquipment;
    }

    /// <summary>
    /// Excluding equipped compares the jewel's equipment id with a default id, while
    /// getUnequippedJewels asks the jewel's IsEquipped instead.
    /// </summary>
    public List<Jewel> getJewelsByType(RxEquipment_JewelType type, bool excludeEquipped)
    {
        List<Jewel> allJewel = new List<Jewel>();
        foreach (Jewel jewel in jewelsByID.Values)
        {
            if (jewel.jewelType == type) {
                if(excludeEquipped) {
                    // A default equipment id means the jewel is not equipped.
                    if(jewel.equippedEquipmentID == new RxGukey()) {
                        allJewel.Add(jewel);
                    }
                }
                else {
                    allJewel.Add(jewel);
                }
            }
        }
        return allJewel;

    }

    /// <summary>
    /// Example: a shape set holding the value 2 matches jewels whose type value is 2.
    /// </summary>
    public List<Jewel> getJewelsByShapes(HashSet<RxEquipment_JewelShape> shapes, bool excludeEquipped)
    {
        List<Jewel> allJewel = new List<Jewel>();
        foreach (Jewel jewel in jewelsByID.Values)
        {
            // The jewel type is cast to the shape enum, so the two enums must share values.
            if(shapes.Contains((RxEquipment_JewelShape)jewel.jewelType)) {
                if(excludeEquipped) {
                    if(jewel.equippedEquipmentID == new RxGukey()) {
                        allJewel.Add(jewel);
                    }
                }
                else {
                    allJewel.Add(jewel);
                }
            }
        }

        return allJewel;
    }

    public ICollection<Character> getAllHeroes()
    {
        // Returns the map's value collection rather than a copy.
        return heroesByID.Values;
    }

    public int getHeroesCount()
    {
        return heroesByID.Count;
    }

    public ICollection<Battleship> getAllBattleships()
    {
        return shipsByID.Values;
    }

    public int GetBattleshipCount()
    {
        return shipsByID.Count;
    }

    public ICollection<Character> getAllInactiveHeroes()
    {
        return inactiveHeroesByID.Values;
    }

    public ICollection<Airship> getAllAirships()
    {
        // Dictionary's Values is a live view, so adding or removing airships while a caller
        // enumerates it throws.
        return airshipsByID.Values;
    }

    public ICollection<Equipment> getAllEquipment()
    {
        return equipmentByID.Values;
    }

    /// <summary>
    /// Copies matching equipment into a new list, so callers can keep it while the map changes.
    /// </summary>
    public ICollection<Equipment> getUnequippedEquipment()
    {
        List<Equipment> result = new List<Equipment>();
        foreach (var item in equipmentByID.Values)
        {
            if (!item.IsEquipped())
                result.Add(item);
        }
        return result;
    }

    public ICollection<Jewel> getAllJewels()
    {
        return jewelsByID.Values;
    }

    public ICollection<Jewel> getUnequippedJewels()
    {
        // A new list again, filtered by the jewel's IsEquipped.
        List<Jewel> result = new List<Jewel>();
        foreach (var item in jewelsByID.Values)
        {
            if (!item.IsEquipped())
                result.Add(item);
        }
        return result;
    }

    /// <summary>
    /// Looks only in the active map. Update paths pass false to probe the active and inactive maps
    /// without logging.
    /// </summary>
    public Character getHeroByID(RxGukey uniqueID, bool logOnFail = true)
    {   
        if (checkHeroIDExists(uniqueID))
        {
            return heroesByID[uniqueID];
        }

        // The warning is sent locally and remotely with the hero id attached.
        if (logOnFail)
        {
            Dictionary<string, string> logInfo = new Dictionary<string, string>();
            logInfo.Add("heroID", uniqueID.ToString());
            RxLog.Warning("getHeroByID couldn't find hero", RxLog.ReportingMethod.LocalAndRemote, true, logInfo);
        }

        return null;
    }

    /// <summary>
    /// Same pattern as heroes, for ships, logging a warning when the id is missing.
    /// </summary>
    public Battleship getBattleshipByID(RxGukey uniqueID, bool logOnFail = true)
    {
        if (checkBattleshipIDExists(uniqueID))
        {
            return shipsByID[uniqueID];
        }

        if (logOnFail)
        {
            Dictionary<string, string> logInfo = new Dictionary<string, string>();
            logInfo.Add("shipID", uniqueID.ToString());
            RxLog.Warning("getBattlehipByID couldn't find ship", RxLog.ReportingMethod.LocalAndRemote, true, logInfo);
        }
        return null;
    }

    /// <summary>
    /// The inactive lookup logs at Error level rather than Warning.
    /// </summary>
    public Character getInactiveHeroByID(RxGukey uniqueID, bool logOnFail = true)
    {
        if (inactiveHeroesByID.ContainsKey(uniqueID))
        {
            return inactiveHeroesByID[uniqueID];
        }

        if (logOnFail)
        {
            Dictionary<string, string> logInfo = new Dictionary<string, string>();
            logInfo.Add("heroID", uniqueID.ToString());
            // Passing logOnFail false skips this error log entirely.
            RxLog.Error("getInactiveHeroByID couldn't find hero", RxLog.ReportingMethod.LocalAndRemote, true, logInfo);
        }

        return null;
    }

    public bool checkHeroIDExists(RxGukey heroID)
    {
        return heroesByID.ContainsKey(heroID);
    }

    public bool checkInactiveHeroIDExists(RxGukey heroID)
    {
        return inactiveHeroesByID.ContainsKey(heroID);
    }

    public bool checkBattleshipIDExists(RxGukey shipID)
    {
        return shipsByID.ContainsKey(shipID);
    }

    /// <summary>
    /// Returns null without logging when the id is unknown.
    /// </summary>
    public Airship getAirshipByID(RxGukey uniqueID)
    {
        if (airshipsByID.ContainsKey(uniqueID))
        {
            return airshipsByID[uniqueID];
        }
        return null;
    }

    /// <summary>
    /// Checks only the active map, so an inactive hero counts as absent.
    /// </summary>
    public bool checkHeroExists(Character hero)
    {
        return checkHeroIDExists(hero.uniqueID);
    }

    /// <summary>
    /// Returns null for an unknown key without logging.
    /// </summary>
    public Building GetBuildingByBuildingKey(string buildingKey)
    {
        if (buildingsByKey.ContainsKey(buildingKey))
        {
            return buildingsByKey[buildingKey];
        }        

        return null;
    }

    /// <summary>
    /// Returns null for an unknown id without logging; UpdateBuilding and OnBuildingUpdateMessage
    /// use this result without a null check.
    /// </summary>
    public Building GetBuildingByID(RxGukey uniqueID)
    {
        if (buildingsByID.ContainsKey(uniqueID))
        {
            return buildingsByID[uniqueID];
        }

        return null;
    }

    /// <summary>
    /// Unlike buildings and airships, a missing jewel is logged as an error.
    /// </summary>
    public Jewel getJewelByID(RxGukey uniqueID)
    {  
        if(jewelsByID.ContainsKey(uniqueID))
        {
            return jewelsByID[uniqueID];
        }

        // The error carries the jewel id as extra log data.
        RxLog.Error("getJewelByID couldn't find jewel ID",
                RxLog.ReportingMethod.LocalAndRemote,
                new Dictionary<string, string>() { { "jewelID", uniqueID.ToString() } });

        return null;
    }

    public Equipment getEquipmentByID(RxGukey uniqueID)
    {
        if (equipmentByID.ContainsKey(uniqueID))
        {
            return equipmentByID[uniqueID];
        }

        RxLog.Error("getEquipmentByID couldn't find equipment",
                RxLog.ReportingMethod.LocalAndRemote,
                new Dictionary<string, string>() { { "equipmentID", uniqueID.ToString() } });

        return null;
    }

    /// <summary>
    /// Removes silently; unknown ids are ignored.
    /// </summary>
    public void removeEquipmentByID(RxGukey id)
    {
        if (equipmentByID.ContainsKey(id))
            equipmentByID.Remove(id);
    }

    /// <summary>
    /// Add throws on a duplicate id, unlike addBattleship, which overwrites.
    /// </summary>
    public void addCharacter(Character c)
    {
        heroesByID.Add(c.uniqueID, c);
    }

    /// <summary>
    /// The indexer adds a new ship or replaces one with the same id.
    /// </summary>
    public void addBattleship(Battleship bs)
    {
        shipsByID[bs.uniqueID] = bs;
    }

    public void removeCharacterByID(RxGukey id)
    {
        bool characterRemoved = false;

        // An inactive hero is in no team, so only removing an active hero touches teams.
        if (inactiveHeroesByID.ContainsKey(id))
        {
            characterRemoved = true;
            inactiveHeroesByID.Remove(id);
        }
        else if (heroesByID.ContainsKey(id))
        {
            characterRemoved = true;
            heroesByID.Remove(id);

            // Empty teams are collected first and removed afterwards, because teams cannot be
            // changed while it is being enumerated.
            List<Team> teamsToBeRemoved = new List<Team>();
            foreach (Team t in teams.Values)
            {
                // remove the character from the teams
                t.removeCharacter(id);

                // if the team is empty, it should be removed
                if (t.getCharacters().Count == 0)
                {
                    teamsToBeRemoved.Add(t);
                }
            }

            // find which teams need removed
            foreach (Team it in teamsToBeRemoved)
            {
                // Each removal fires its own TeamRemovedMessage.
                removeTeam(it.teamID);
            }
        }

        // The roster event fires only when one of the two maps held the id.
        if (characterRemoved)
            EventManager.fire(new CharacterRosterChangeMessage());

    }

    /// <summary>
    /// Add throws if a team with the same id already exists; the event fires only after the add
    /// succeeds.
    /// </summary>
    public void addTeam(Team team)
    {
        teams.Add(team.teamID, team);
        EventManager.fire(new TeamAddedMessage(team));
    }

    /// <summary>
    /// Fires TeamRemovedMessage even when no team had that id.
    /// </summary>
    public void removeTeam(RxGukey teamID)
    {
        teams.Remove(teamID);
        EventManager.fire(new TeamRemovedMessage(teamID));
    }

    public void updateTeam(Team team)
    {
        // The indexer adds the team if its id is new, or replaces the stored one.
        teams[team.teamID] = team;
        EventManager.fire(new TeamUpdatedMessage(team));
    }

    /// <summary>
    /// Null until the first inventory data message arrives.
    /// </summary>
    public InventoryData GetInventoryData()
    {
        return _inventoryData;
    }

    /// <summary>
    /// An unknown hero is ignored. A known one moves between the active and inactive maps to follow
    /// the server flag.
    /// </summary>
    public void updateCharacter(RxItem_HeroItem character)
    {
        bool shouldBeActive = character.isActive;
        // isActive means the hero currently sits in the active map, not what the server flag says.
        bool isActive = checkHeroIDExists(character.uniqueID);

        Character currentCharacter = isActive ? getHeroByID(character.uniqueID, false) : getInactiveHeroByID(character.uniqueID, false);
        if (currentCharacter != null)
        {
            // The object is updated before any move, so the map entry it ends up in carries the
            // new data.
            currentCharacter.updateFromInventoryItem(character);

            if (shouldBeActive)
            {
                if (!isActive)
                {
                    inactiveHeroesByID.Remove(character.uniqueID);
                    heroesByID.Add(character.uniqueID, currentCharacter);
                }
            }
            else
            {
                if (isActive)
                {
                    heroesByID.Remove(character.uniqueID);
                    inactiveHeroesByID.Add(character.uniqueID, currentCharacter);
                }
            }

            EventManager.fire(new CharacterRosterChangeMessage(currentCharacter));
        }
    }

    private void updateHeroXp(RxHero_XpUpdateMessage msg)
    {
        // The xp update goes to whichever map holds the hero; it does not move the hero between
        // maps.
        bool isActive = checkHeroIDExists(msg.heroID);
        
        Character currentCharacter = isActive ? getHeroByID(msg.heroID, false) : getInactiveHeroByID(msg.heroID, false);

        if (currentCharacter != null)
        {            
            currentCharacter.updateFromServerXpMessage(msg);

            EventManager.fire(new CharacterRosterChangeMessage(currentCharacter));
        }
    }

    public void updateBattleship(RxItem_BattleshipItem battleship)
    {
        // An unknown ship is ignored silently because logging is off.
        Battleship currentBattleship = getBattleshipByID(battleship.uniqueID, false);
        if (currentBattleship != null)
        {
            currentBattleship.UpdateFromInventoryItem(battleship);

            EventManager.fire(new BattleshipRosterChangeMessage(currentBattleship));
        }
    }

    private void updateBattleshipXp(RxBattleship_XpUpdateMessage msg)
    {
        // Same silent lookup as updateBattleship; only a known ship is updated and announced.
        Battleship currentBattleship = getBattleshipByID(msg.shipID, false);

        if (currentBattleship != null)
        {
            currentBattleship.UpdateFromServerXpMessage(msg);

            EventManager.fire(new BattleshipRosterChangeMessage(currentBattleship));
        }
    }

    private void OnHeroActivationStateChanged(RxHero_ActivationStateChangedMessage msg)
    {
        bool isActive = checkHeroIDExists(msg.heroID);
        
        // The lookups log when the hero is missing, and the null character would still be moved
        // and announced.
        Character currentCharacter = isActive ? getHeroByID(msg.heroID) : getInactiveHeroByID(msg.heroID);

        if (msg.activate)
        {
            if (!isActive)
            {
                inactiveHeroesByID.Remove(msg.heroID);
                heroesByID.Add(msg.heroID, currentCharacter);
            }
        }
        else
        {
            if (isActive)
            {
                heroesByID.Remove(msg.heroID);
                inactiveHeroesByID.Add(msg.heroID, currentCharacter);
            }
        }

        EventManager.fire(new CharacterRosterChangeMessage(currentCharacter));
    }

    /// <summary>
    /// An unknown building id gives null and throws here.
    /// </summary>
    public void UpdateBuilding(RxItem_BuildingItem buildingItem)
    {
        Building building = GetBuildingByID(buildingItem.uniqueID);
        building.updateFromServerMessage(buildingItem);
        EventManager.fire(new BuildingChangeMessage(building));
    }

    #endregion

    #region Message Handlers

    private void OnCharacterRemovedMessage(RxHero_RemovedMessage msg)
    {
        removeCharacterByID(msg.uniqueID);
    }

    private void OnJewelUpdateMessage(RxEquipment_JewelUpdateMessage msg)
    {
        if (jewelsByID.ContainsKey(msg.updatedJewel.uniqueID))
        {
            Jewel jewel = jewelsByID[msg.updatedJewel.uniqueID];
            jewel.update(msg.updatedJewel);
        }
        else
        {
            RxLog.Warning("Jewel Update received for unknown jewel", RxLog.ReportingMethod.LocalAndRemote);
        }
    }

    private void OnEquipmentUpdateMessage(RxEquipment_UpdateMessage msg)
    {
        if (equipmentByID.ContainsKey(msg.updatedEquipment.uniqueID))
        {
            Equipment equipment = equipmentByID[msg.updatedEquipment.uniqueID];
            equipment.update(msg.updatedEquipment);
        }
        else
        {
            RxLog.Warning("Equipment update received for unknown equipment", RxLog.ReportingMethod.LocalAndRemote);
        }
    }

    private void OnCharacterUpdateMessage(RxHero_UpdateMessage msg)
    {
        updateCharacter(msg.hero);
    }

    private void OnHeroXpUpdateMessage(RxHero_XpUpdateMessage msg)
    {
        updateHeroXp(msg);
    }

    private void OnBattleshipUpdateMessage(RxBattleship_UpdateMessage msg)
    {
        updateBattleship(msg.ship);
    }

    private void OnBattleshipXpUpdateMessage(RxBattleship_XpUpdateMessage msg)
    {
        updateBattleshipXp(msg);
    }

    private void OnBuildingUpdateMessage(RxBuilding_UpdateMessage msg)
    {
        // The building is read first so its current level can be compared with the message's
        // level.
        Building building = GetBuildingByID(msg.building.uniqueID);
        // Upgrades are counted before the update, while the old level is still readable.
        if (msg.building.level > building.GetLevel())
        {
            // The tutorial counts the upgrade by building key.
            TutorialManager.Instance.CountBuildingUpgrades(msg.building.buildingKey);
        }

        UpdateBuilding(msg.building);
    }

    private void OnAccountUpdateMessage(RxAccount_AccountUpdateMessage msg)
    {
        // An empty name in the message keeps the current name.
        if (!msg.accountName.IsNullOrEmpty())
        {
            _accountName = msg.accountName;
        }

        // Goes through the setter, so the cached level in PlayerPrefs is refreshed.
        AccountXP = (int)msg.accountXp;
        // VIP xp is stored raw; the VIP level is recomputed from it on read.
        _accountVIPXP = (int)msg.accountVIPXp;

        EventManager.fire(new Updated());
    }

    private void OnCurrencyUpdateMessage(RxAccount_CurrencyUpdateMessage msg)
    {
        // Replaces the whole currency object, so callers holding the old one see stale values.
        currency = AccountCurrencyData.fromRxNetSerializable(msg.accountCurrencyData);
        // Fired after the swap, so listeners read the new object.
        EventManager.fire(new AccountCurrencyData.Updated());
    }
    
    private void OnUpdateWorld(RxWorldMap_UpdateWorldMessage msg)
    {
        UpdateWorldMap(msg.map);
    }
    
    /// <summary>
    /// Queues the level-up notice, tracks the new level, then refreshes offers with an empty
    /// handler.
    /// </summary>
    private void OnAccountLevelUp(RxAccount_AccountLevelUpMessage msg)
    {
        serverNotifsManager.AddNotif(msg);

        AdSDKManager.TrackAccountLevelEvent(msg.newLevel);

        LocalPlayer.storeManager.RequestOffers(success =>
            {
            });
    }

    private void OnInventoryDataMessage(RxInventory_InventoryDataMessage msg)
    {
        // Each message replaces the previous inventory data object.
        _inventoryData = new InventoryData(msg.inventoryData);
        EventManager.fire(new InventoryDataChangeMessage());
    }

    private void OnUpdateEnergyTimerMessage(RxCurrency_UpdateEnergyTimerMessage msg)
    {
        // Only the tick date changes; amounts change only through currency update messages.
        _lastEnergyTick = msg.lastEnergyTickDate;
    }

    private void OnUpdateTempleKeyTimerMessage(RxCurrency_UpdateTempleKeyTimerMessage msg)
    {
        _lastTempleKeyTick = msg.lastTempleKeyTickDate;
    }

    private void OnUpdateArenaKeyTimerMessage(RxCurrency_UpdateArenaKeyTimerMessage msg)
    {
        _lastArenaKeyTick = msg.lastArenaKeyTickDate;
    }

    private void OnUpdateGuildWarEnergyTimerMessage(RxCurrency_UpdateGuildWarEnergyTimerMessage msg)
    {
        _lastGuildWarEnergyKeyTick = msg.lastGuildWarEnergyTickDate;
    }

    private void OnUpdateHeroEventEnergyTimerMessage(RxCurrency_UpdateHeroEventEnergyTimerMessage msg)
    {
        _lastHeroEventEnergyTick = msg.lastHeroEventEnergyTickDate;
    }

    private void OnUpdateDungeonEventEnergyTimerMessage(RxCurrency_UpdateDungeonEventKeyTimerMessage msg)
    {
        _lastDungeonEventKeyTick = msg.lastDungeonEventKeyTickDate;
    }

    private void OnUpdateCoopDungeonEnergyTimerMessage(RxCurrency_UpdateCoopDungeonEnergyTimerMessage msg)
    {
        _lastCoopDungeonEnergyTick = msg.lastCoopDungeonEnergyTickDate;
    }

    /// <summary>
    /// Same shape as the account level-up handler, without the tracking call.
    /// </summary>
    private void OnAccountVIPLevelUpMessage(RxAccount_AccountVIPLevelUpMessage msg)
    {
        serverNotifsManager.AddNotif(msg);

        LocalPlayer.storeManager.RequestOffers(success =>
            {
            });
    }
    #endregion

    #region Helpers

    public int RemainingXPToNextLevel
    {
        get
        {
            // At the top level there is no next threshold to look up, so the remaining xp is 0.
            if (MaximumAccountLevel == AccountLevel)
                return 0;

            // Example: at level 2 with xp 180 and a level 3 threshold of 250, the result is 70.
            return XPForLevel(AccountLevel + 1) - _accountXP;
        }
    }

    public float PercentTowardsNextAccountLevel
    {
        get
        {
            // Reports full progress at the cap so no out-of-range row is read.
            if (MaximumAccountLevel == AccountLevel)
                return 1f;

            // This is progress within the current level band. Example: level thresholds 100 and
            // 300 with xp 150 gives 50 / 200 = 0.25.
            return ((_accountXP - XPForLevel(AccountLevel)) / (float)(XPForLevel(AccountLevel + 1) - XPForLevel(AccountLevel)));
        }
    }

    public float PercentTowardsNextVIPLevel
    {
        get
        {
            if (MaximumAccountVIPLevel == AccountVIPLevel)
                return 1f;

            // Unlike account progress, this ratio runs from zero xp, not from the current level's
            // threshold. Example: 30 xp toward a 50 xp next level gives 0.6.
            return (_accountVIPXP / (float)VIPXPForLevel(AccountVIPLevel + 1));
        }
    }

    /// <summary>
    /// Also called directly from init before this handler is registered as a listener.
    /// </summary>
    private void OnFriendsUpdated(FriendsManager.FriendsUpdated friendsUpdatedEvent)
    {
        RxLog.Log("ClientAccountData.OnFriendsUpdated", RxLog.ReportingMethod.LocalOnly);
        refillFriendsAndGuildmates();
    }

    /// <summary>
    /// The three lists are rebuilt from scratch. The combined list is deduplicated by player id and
    /// sorted by name; the plain lists can contain repeats.
    /// </summary>
    private void refillFriendsAndGuildmates()
    {
        guildmateSummaries.Clear();
        friendSummaries.Clear();
        friendAndGuildmateSummaries.Clear();

        // build the list from a dictionary so guildmates and friends are not duplicated
        Dictionary<string, RxAccount_PlayerSummary> playerIDToSummary = new Dictionary<string, RxAccount_PlayerSummary>();

        if (_guildData.NonNull())
        {
            foreach (var guildMem in _guildData.members)
            {
                // Members whose summary lookup returns null are left out of every list.
                RxAccount_PlayerSummary summary = GlobalDataCache.getPlayerData(guildMem.playerID);
                if (summary != null)
                {
                    guildmateSummaries.Add(summary);
                    if (!playerIDToSummary.ContainsKey(summary.playerID))
                        playerIDToSummary.Add(summary.playerID, summary);
                }
            }
        }
        else // show self at least
        {
            RxAccount_PlayerSummary self = GlobalDataCache.getPlayerData(LocalPlayer.RumplayerGukey.ToString());
            if (self != null)
            {
                guildmateSummaries.Add(self);
                if (!playerIDToSummary.ContainsKey(self.playerID))
                    playerIDToSummary.Add(self.playerID, self);
            }
        }

        // Requires the friends manager, so this refill cannot run before init creates it.
        List<RxFriends_FriendInfo> friends = _friendsManager.GetFriends();

        foreach (var friend in friends)
        {
            RxAccount_PlayerSummary summary = friend.accountSummary;
            if (summary != null)
            {
                friendSummaries.Add(summary);
                if (!playerIDToSummary.ContainsKey(summary.playerID))
                    playerIDToSummary.Add(summary.playerID, summary);
            }
        }

        // The local player is always appended to the friend list, even when already present.
        RxAccount_PlayerSummary myself = GlobalDataCache.getPlayerData(LocalPlayer.RumplayerGukey.ToString());
        if (myself != null)
        {
            friendSummaries.Add(myself);
        }

        foreach (var playerSummary in playerIDToSummary.Values)
        {
            friendAndGuildmateSummaries.Add(playerSummary);
        }
        // string.Compare uses the current culture, and List.Sort is not stable, so equal names may
        // come out in any order.
        friendAndGuildmateSummaries.Sort((p1, p2) => string.Compare(p1.accountName, p2.accountName));
    }

    /// <summary>
    /// Drops the guild and leaves its chat channel.
    /// </summary>
    public void removeGuildData()
    {
        _guildData = null;
        ChatManager.UnregisterWithGuild();
    }

    /// <summary>
    /// Officers and owners both count.
    /// </summary>
    public bool HasGuildOfficerPriviledges
    {
        get
        {
            return guildGrade.Equals(guildGradeOfficer) || guildGrade.Equals(guildGradeOwner);
        }
    }

    public PlayerGuild guildData
    {
        get
        {
            return _guildData;
        }
    }

    /// <summary>
    /// Needs LocalPlayer to be set and the friends manager to exist, because of the async reply
    /// below.
    /// </summary>
    private void setGuildData(RxGuild newGuildData)
    {
        if (newGuildData == null)
        {
            // A null guild clears the local copy; the grade and leader strings are reset just
            // below.
            _guildData = null;
        }
        else
        {
            _guildData = new PlayerGuild(newGuildData);
        }

        if (_guildData == null)
        {
            guildLeaderGukey = String.Empty;
            guildGrade = String.Empty;
        }
        else
        {
            // find out what our grade is
            foreach( RxGuildMembership mem in guildData.members )
            {
                // Without a matching membership the previous grade is kept.
                if( mem.playerID == LocalPlayer.RumplayerGukey.ToString() )
                {
                    // The grade is the local player's membership row value.
                    guildGrade = mem.grade;
                    break;
                }
            }

            // find out who the guild leader is
            foreach( RxGuildMembership mem in guildData.members )
            {
                // The first member with the owner grade becomes the leader; later owners are
                // ignored.
                if( mem.grade == GeneralUtils.convertToString( RxGuild_Grade.owner ) )
                {
                    guildLeaderGukey = mem.playerID;
                    break;
                }
            }

            // add the guild summary to the global cache
            GlobalDataCache.addGuildSummary( GlobalDataCache.getGuildSummaryFromRxGuild( newGuildData ) );

            // load the player summaries of the guild members
            List<string> playerIDs = new List<string>();
            if( _guildData.NonNull() )
            {
                foreach( RxGuildMembership guildMem in _guildData.members )
                {
                    playerIDs.Add( guildMem.playerID );
                }
            }

            // Member summaries load asynchronously; the reply updates the friends manager and
            // rebuilds the three summary lists.
            GlobalDataCache.getPlayerData( playerIDs, (success, results) =>
            {
                _friendsManager.OnLocalPlayerSummaryChanged();
                refillFriendsAndGuildmates();
            }, false, false);

            // get the guild requests so we can show the notification
            GetGuildRequests(null, false);
        }
    }

    /// <summary>
    /// True whenever guild data is held, whatever the grade.
    /// </summary>
    public bool HasGuild
    {
        get
        {
            return !(guildData == null);
        }
    }

    /// <summary>
    /// Counts only active heroes whose current stars equal the value.
    /// </summary>
    public int GetHeroesWithNStars(int star)
    {
        int result = 0;
        foreach (var c in heroesByID.Values)
        {
            if (c.stars == star)
            {
                ++result;
            }
        }
        return result;
    }

    /// <summary>
    /// Counts active heroes at or above the given stars.
    /// </summary>
    public int GetHeroesAtLeastNStars(int minstar)
    {
        int result = 0;
        foreach (var c in heroesByID.Values)
        {
            if (c.stars >= minstar)
            {
                ++result;
            }
        }
        return result;
    }


    /// <summary>
    /// Natural stars are used here rather than current stars, again over active heroes only.
    /// </summary>
    public int Nat3Count
    {
        get
        {
            int result = 0;
            foreach (var c in heroesByID.Values)
            {
                if (c.naturalStars == 3)
                {
                    ++result;
                }
            }
            return result;
        }
    }

    public int Nat4Count
    {
        get
        {
            int result = 0;
            foreach (var c in heroesByID.Values)
            {
                if (c.naturalStars == 4)
                {
                    ++result;
                }
            }
            return result;
        }
    }

    public int Nat5Count
    {
        get
        {
            int result = 0;
            foreach (var c in heroesByID.Values)
            {
                if (c.naturalStars == 5)
                {
                    ++result;
                }
            }
            return result;
        }
    }

    public int RiftsReady
    {
        get
        {
            int result = 0;
            // Explored counts as ready to claim.
            foreach (var rift in worldMap.OfType<RiftRegion>())
            {
                if (rift.regionState == RxWorldMap_ServerRegionState.RiftRegionStateExplored)
                {
                    ++result;
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Counts unexplored rifts with an unfinished exploration task.
    /// </summary>
    public int RiftsExploring
    {
        get
        {
            int result = 0;
            foreach (var rift in worldMap.OfType<RiftRegion>())
            {
                // A rift counts as exploring when its exploration task exists and is unfinished.
                // Unexplored rifts with no task are counted separately.
                if (rift.regionState == RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && rift.explorationTask != null && !rift.explorationTask.IsComplete())
                {
                    ++result;
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Counts unexplored rifts with no exploration task at all.
    /// </summary>
    public int RiftsUnexplored
    {
        get
        {
            int result = 0;
            foreach (var rift in worldMap.OfType<RiftRegion>())
            {
                if (rift.regionState == RxWorldMap_ServerRegionState.RiftRegionStateUnexplored && rift.explorationTask == null)
                {
                    ++result;
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Claimed rifts and raiding rifts both count as active.
    /// </summary>
    public int RiftsActive
    {
        get
        {
            int result = 0;
            foreach (var rift in worldMap.OfType<RiftRegion>())
            {
                if (rift.regionState == RxWorldMap_ServerRegionState.RiftRegionStateExploredRewardsClaimed ||
                    rift.regionState == RxWorldMap_ServerRegionState.RiftRegionRaiding)
                {
                    ++result;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Empty when there is no guild; otherwise the local player's grade from the last membership
    /// list.
    /// </summary>
    public string guildGrade { get; private set; }

    /// <summary>
    /// Player id string of the first owner found; empty without a guild.
    /// </summary>
    public string guildLeaderGukey { get; private set; }

    #endregion
}
