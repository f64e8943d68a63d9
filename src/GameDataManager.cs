/*
 * Loads the game's static data once per session and serves it to the rest of the client through
 * static fields and helpers. LoadAllResourcesData reads the locale list, the string tables and the
 * telemetry and bundle lists from the Resources folder. LoadAllGameData then runs LoadData, which
 * reads the asset bundles, merges the bundled strings into those same string tables, caches XML
 * text, parses CSV tables into the static fields and builds derived lookups, and then compiles the
 * word filters. Because of this, the resources load must finish before the game data load, and
 * locale changes need localeData to be filled first. The remaining static helpers only read the
 * loaded state: string lookup with fallbacks, reward-string parsing, equipment, jewel and guild
 * level and cost math, weekly or dated timespans, and the XML cache.
 */
using AssetBundles;
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.HeroCrafting;
using Engine.Network;
using Messages;
using Messages.account;
using Messages.copyserverdata;
using Messages.currency;
using Messages.equipment;
using Messages.item;
using Messages.leaderboard;
using Messages.mission;
using Messages.quest;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Single instance reached through Instance; it inherits StartCoroutine from CoroutineExecutor to
/// run the two asynchronous loaders. Almost all data lives in static fields, so helpers can read it
/// without the instance once a load has finished.
/// </summary>
public class GameDataManager : CoroutineExecutor
{
    /// <summary>
    /// Called when a load finishes. It is also called straight away when the matching data is
    /// already marked as loaded.
    /// </summary>
    public delegate void OnGameDataLoadedCallback();

    /// <summary>
    /// Culture used when no locale row names one; it pairs with DEFAULT_CULTURE.
    /// </summary>
    private static CultureInfo DEFAULT_CULTURE_INFO = new CultureInfo("en-US");

    /// <summary>
    /// The lowercase, underscore-separated key of the active locale, such as en_us. It always holds
    /// a result of GetValidLocale, so it is either a key of localeData or DEFAULT_LOCALE.
    /// </summary>
    private static string _currentLocale = DEFAULT_LOCALE;
    private static string _currentCulture = DEFAULT_CULTURE;
    /// <summary>
    /// Used by getLocalizedString so that numbers and dates put into strings follow the active
    /// language.
    /// </summary>
    private static CultureInfo _currentCultureInfo = DEFAULT_CULTURE_INFO;

    /// <summary>
    /// Timespan ID mapped to its start and end strings, in the "Day-HH-MM" or "yyyymmdd-HH-MM" form
    /// read by ParseTimespanString. Every timespan helper below looks IDs up here and treats an
    /// unknown ID as "never".
    /// </summary>
    public static Dictionary<string, RxTimeSpanData> timespanDict = new Dictionary<string, RxTimeSpanData>();

    /// <summary>
    /// Locale mapped to string key mapped to text. getUnformattedLocalizedString checks these
    /// entries before the loaded string tables.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> stringOverridesDict = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Collectible hero templates grouped by element. Each list is sorted by natural stars and then
    /// by name, which is the order collection pages use.
    /// </summary>
    public static Dictionary<Character.Element, List<GameDataManager.HeroCollectionTemplate>> heroCollectionTemplates = new Dictionary<Character.Element, List<GameDataManager.HeroCollectionTemplate>>();
    /// <summary>
    /// Lookup by base XML name and also by ascended XML name; both keys point to the same template
    /// object.
    /// </summary>
    public static Dictionary<string, GameDataManager.HeroCollectionTemplate> heroCollectionTemplatesByXMLName = new Dictionary<string, GameDataManager.HeroCollectionTemplate>();
    /// <summary>
    /// Copy of the xpRequired column of hero_levels, keyed the same way. Entries are assigned by
    /// key, so keys from an earlier load stay unless the new data replaces them.
    /// </summary>
    public static Dictionary<string, long> heroLevelXPRequired = new Dictionary<string, long>();
    /// <summary>
    /// Effect key mapped to its numeric "value" column, with 0 when the column is absent.
    /// </summary>
    public static Dictionary<string, float> effectsData = new Dictionary<string, float>();
    public static Dictionary<string, RxGuildWarScheduleData> guildWarSchedulesData = new Dictionary<string, RxGuildWarScheduleData>();
    public static Dictionary<string, string> monthlyCalendarData = new Dictionary<string, string>();
    public static List<string> loadingScreensTipData = new List<string>();
    public static List<HeroCraftingRecipe> heroCraftingRecipes = new List<HeroCraftingRecipe>();

    /// <summary>
    /// Filled by BuildEventsDataSortedByStartTime. GetEventsDataSortedByStartTime hands out this
    /// same list, so holders see the next rebuild.
    /// </summary>
    private static List<EventDataRecord> _eventsDataSortedByStartTime = new List<EventDataRecord>();

    /// <summary>
    /// Read-only record of one event that has not finished: its ID, the next start time worked out
    /// when the list was built, and the string ID for its notification text.
    /// </summary>
    public class EventDataRecord
    {
        private string _eventID;
        private DateTime _startTime;
        private string _notifTextID;

        public EventDataRecord(string eventID, DateTime startTime, string notifTextID)
        {
            _eventID = eventID;
            _startTime = startTime;
            _notifTextID = notifTextID;
        }

        public string GetEventID()
        {
            return _eventID;
        }

        public DateTime GetStartTime()
        {
            return _startTime;
        }

        public string GetNotifTextID()
        {
            return _notifTextID;
        }
    }

    /// <summary>
    /// Resources-relative folder for the CSV files read outside the asset bundles.
    /// </summary>
    public const string GAME_DATA_ROOT = "GameData/";
    private const string GAME_LOCALIZATION_DATA_ROOT = "GameData/localization/";
    private const string DEFAULT_LOCALE = "en_us"; //All lowercase
    private const string DEFAULT_CULTURE = "en-US"; //Proper case

    /// <summary>
    /// Created lazily by Instance.
    /// </summary>
    private static GameDataManager s_instance;

    /// <summary>
    /// Set at the end of LoadData and cleared by DataReloadRequired; LoadAllGameData uses it to
    /// skip a second load.
    /// </summary>
    private bool m_dataLoaded;
    /// <summary>
    /// Set by LoadResourcesData and cleared by DataReloadRequired; it gates LoadAllResourcesData in
    /// the same way.
    /// </summary>
    private bool m_localizationDataLoaded;

    /// <summary>
    /// Account gukeys for which InitLocale also sends its locale details to remote logging.
    /// </summary>
    private static string[] debugGukeys = new string[] 
    { "DEBUG_GUKEY_PLACEHOLDER_1"
    , "DEBUG_GUKEY_PLACEHOLDER_2"
    };

    // Game data
    public static JsonObject gameDefs;
    /// <summary>
    /// Loaded from Resources, not from the gamedata bundle, so it is ready before any asset bundle
    /// is read.
    /// </summary>
    public static CSVRowByKey telemetryFieldNames;
    public static CSVRowByKey initialDownloadBundles;
    public static CSVRowByKey bundleSizes;
    public static CSVRowByKey localeData;
    /// <summary>
    /// Locale key mapped to a Dictionary&lt;string, object&gt; of string key to text. It also has a
    /// "default" entry, which starts out as the same dictionary object as the en_us entry.
    /// </summary>
    public static Dictionary<string, object> localization;

    public static CSVRowByKey currencyData;

    public static CSVRowList accountData;

    public static CSVRowByKey heroData;
    public static CSVRowByKey heroLevelsData;
    public static CSVRowList heroStarsData;
    public static CSVRowByKey npcStatModData;

    public static CSVRowByKey statAscensionData;
    public static CSVRowsByKey statAscensionCosts;
    /// <summary>
    /// Stat type mapped to the increasePerLevel value from hero_ascension_data. It is cleared and
    /// rebuilt on each load and read through getStatAscensionMult.
    /// </summary>
    private static Dictionary<Character.StatType, float> _statAscensionMults = new Dictionary<Character.StatType, float>();

    public static CSVRowByKey battleshipData;
    public static CSVRowList battleshipInventoryData;
    public static CSVRowByKey mapDumpData;
    public static CSVRowList zoneData;
    public static CSVRowByKey storyRegionData;
    public static CSVRowByKey regionTypesData;
    public static CSVRowByKey regionLevelsData;
    public static CSVRowByKey nodeTypesData;
    public static CSVRowList nodeLevelsData;
    public static CSVRowByKey itemDropsData;
    public static CSVRowByKey exploreTimesData;
    public static CSVRowList difficultyData;
    public static CSVRowList storyDifficultyData;
    /// <summary>
    /// Built from the mission_difficulty_table rows.
    /// </summary>
    public static MissionDifficultyTableData missionDifficultyTableData;
    public static CSVRowList minesData;
    /// <summary>
    /// IDs of node types whose "type" column is "mine", rebuilt on each load.
    /// </summary>
    public static HashSet<string> mineNodeKeys;

    public static CSVRowByKey buildingsData;
    public static CSVRowByKey buildingLevelsData;

    public static CSVRowList heroInventoryData;
    public static CSVRowList heroInactiveInventoryData;
    public static CSVRowList equipmentInventoryData;
    public static CSVRowList jewelInventoryData;
    public static CSVRowByKey equipmentData;
    public static CSVRowByKey equipmentLevelsData;
    /// <summary>
    /// Star rating from 1 to 6 mapped to the highest level that has a consecutive row in
    /// equipment_levels.
    /// </summary>
    public static Dictionary<int, int> equipmentMaxLevelForStarsData;
    /// <summary>
    /// Slot type string mapped to per-star maximum levels taken from gameDefs max_equipment_levels.
    /// Index 0 holds the value for 1 star.
    /// </summary>
    public static Dictionary<string, List<int>> equipmentMaxLevelOverride;
    public static CSVRowByKey equipmentSetData;
    /// <summary>
    /// Stored as fractions. LoadData divides the percent values in equipment_sets by 100, so 25 in
    /// the table gives 0.25. The defaults here hold only until the first load.
    /// </summary>
    public static float SUPERCRIT_CHANCE = 0;
    public static float SUPERCRIT_MULT = 1;
    public static float GUARDIAN_DAMAGE_REDUCTION = 0;

    public static CSVRowByKey equipmentSlotData;
    public static CSVRowList equipmentSlotDataOrdered;
    public static CSVRowByKey equipmentRarityData;
    public static CSVRowByKey equipmentArtifactData;
    public static CSVRowByKey equipmentArtifactStatData;
    public static CSVRowByKey jewelData;
    public static CSVRowByKey jewelLevelsData;
    /// <summary>
    /// Same star-to-maximum-level mapping as for equipment, built from jewel_levels.
    /// </summary>
    public static Dictionary<int, int> jewelMaxLevelForStarsData;
    public static CSVRowList vipLevelsData;


    public static CSVRowByKey expeditionData;
    public static CSVRowByKey expeditionRegionData;
    public static CSVRowList expeditionRewards;
    public static CSVRowByKey fakePlayerData;
    public static CSVRowByKey guildMinesRewardData;

    public static CSVRowByKey dailyRegionsData;

    // Rank Data
    public static CSVRowList leagueRanksData;

    //leaderboard
    public static Dictionary<string, RxLeaderboardDataRow> leaderboardData;
    public static CSVRowByKey leaderboardGroupData;
    public static CSVRowsByKey leaderboardRewardTables;

    public static CSVRowByKey essenceFusionData;

    //guild
    public static CSVRowList guildLevelsData;
    public static CSVRowList guildLevelsRewardsData;
    public static CSVRowList arenaTierData;

    // quests
    public static CSVRowByKey questData;
    public static CSVRowByKey questConvosData;
    public static CSVRowByKey questMissionData;
    public static CSVRowByKey questAchievementData;

    // achievement emblem data
    public static CSVRowByKey emblemsData;

    // Retention Rewards
    public static CSVRowList retentionNotifs;

    // Guild War - always read from csv tables - MUST be sorted on the server-side
    public static CSVRowsByKey guildWarTerritoryData;
    public static CSVRowByKey guildWarTierData;
    public static CSVRowByKey guildWarCompletionRewards;

    // Path of the Ancients - always read from csv tables - MUST be sorted on the server-side
    public static CSVRowsByKey pathOfTheAncientsData;
    public static CSVRowByKey pathOfTheAncientsScheduleData;

    public static CSVRowByKey coopDungeonData;

    // Events
    public static CSVRowByKey eventsData;

    // Festivals
    public static CSVRowByKey festivalsData;

    // Hero Events
    public static CSVRowByKey heroEventsData;

    // Calendar Rewards - MUST be sorted on the server-side
    public static CSVRowsByKey calendarRewardsData;

    // Consumables
    public static CSVRowByKey consumablesData;

    // Loading Screen Data
    public static CSVRowList loadingScreensData;

    // Defeat Tip Data 
    public static CSVRowsByKey defeatTipData;

    // Tournaments
    public static CSVRowByKey tournamentScheduleData;
    public static CSVRowsByKey tournamentRewardsData;

    // Tournament Queue Data
    public static CSVRowsByKey tournamentQueueData;

    // dynamic event dialogs
    public static CSVRowByKey dynamicEventDialogData;

    // timed event dialogs.
    public static CSVRowByKey timedDialogsData;

    // Store
    public static CSVRowByKey storeCategoryData;
    public static CSVRowList storeOfferIconData;
    public static CSVRowByKey storeEquipmentData;
    public static CSVRowByKey storeJewelData;

    //Hero crafting
    public static CSVRowByKey heroCraftingData;

    //Referral program
    public static CSVRowList referafriendRewardsData;

    //Mission help data
    public static CSVRowByKey missionHelpData;

    //Word filtering 
    public static Regex badWordFilter; //ie. "\s(word1|words2|word3)[.,!?\s]"
    /// <summary>
    /// Both filters are compiled in LoadGameData from localized patterns and ignore case.
    /// </summary>
    public static Regex aggressiveBadWordFilter; //ie. "\s(word1|words2|word3)[.,!?\s]"

    // AutoPlay settings based on currently selected option {speed, actionCamAllowed}
    public class AutoplaySettings
    {
        //float, bool
        public float mult;
        public bool actionCamAllowed;

        /// <summary>
        /// Speed multiplier and action-camera permission for one autoplay speed. LoadData builds
        /// one per speed from gameDefs and uses 1 and true when a field is missing.
        /// </summary>
        public AutoplaySettings(float mult, bool actionCam)
        {
            this.mult = mult;
            actionCamAllowed = actionCam;
        }

    }

    /// <summary>
    /// Holds the Normal, Fast and Fastest entries, cleared and refilled on each load.
    /// </summary>
    public static Dictionary<global::BaseMissionData.AutoplaySpeedSettings, AutoplaySettings> autoplaySettings = new Dictionary<BaseMissionData.AutoplaySpeedSettings, AutoplaySettings>();

    // Xml caching
    private static Dictionary<string, string> xmlCache = new Dictionary<string, string>();
    /// <summary>
    /// Used only for CharacterXML. Every other type goes through genericXmlDeserializer.
    /// </summary>
    private static CharacterXmlDeserializerInstance characterDeserializer = new CharacterXmlDeserializerInstance();
    public static XmlDeserializerInstance genericXmlDeserializer = new XmlDeserializerInstance();

    /// <summary>
    /// This datatype is used to cache the rows of the heroData CSV in a way that can be sorted and easily used to generate collection pages, etc..
    /// </summary>
    public class HeroCollectionTemplate
    {
        /// <summary>
        /// Filled from one heroes row by the constructor. When a column is missing, the string
        /// fields stay empty.
        /// </summary>
        public string xmlName;
        public int natStars;
        public string ascendedXMLName;
        public Character.Element element;
        public string bundleName;
        public string ascendedBundleName;
        public string archetype;

        public HeroCollectionTemplate(CSVDataRow heroRow)
        {
            //Caution: some heroes that we write into these data rows could not actually yet be available to this player
            //if we have prereleased them

            xmlName = heroRow.GetStringWithDefault("heroKey", string.Empty);
            // When the columns are missing, the hero counts as 1 star and fire; the element text
            // is lowercased before it is converted.
            natStars = heroRow.GetIntWithDefault("natStars", 1);
            element = Character.elementFromString(heroRow.GetStringWithDefault("element", "fire").ToLower());
            ascendedXMLName = heroRow.GetStringWithDefault("ascendedXmlName", string.Empty);
            bundleName = heroRow.GetStringWithDefault("bundle", string.Empty);
            ascendedBundleName = heroRow.GetStringWithDefault("bundleAscended", string.Empty);
            archetype = heroRow.GetStringWithDefault("archetype", string.Empty);
        }
    }

    /// <summary>
    /// Created on first access and kept for the rest of the session.
    /// </summary>
    public static GameDataManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameDataManager();
            }
            return s_instance;
        }
    }

    public bool IsDataLoaded
    {
        get { return m_dataLoaded; }
    }

    /// <summary>
    /// Clears both loaded flags so the next LoadAllGameData and LoadAllResourcesData calls read
    /// everything again. Data that is already loaded stays in place until then.
    /// </summary>
    public void DataReloadRequired()
    {
        m_dataLoaded = false;
        m_localizationDataLoaded = false;
    }

    public void InitLocale(GameLaunchData gameLaunchData)
    {
        // The game and system languages are read here only for the log lines below.
        String gameLanguage = VelmeTix.GetGameLanguage();
        String systemLanguage = VelmeTix.GetSystemLanguage();

        // Check for saved langauge, if not set use device language.
        String userLang = PlayerPrefs.GetString("user_locale");
        // A saved user_locale preference wins. PlayerPrefs gives an empty string when none was
        // saved, and in that case the locale chosen in LoadResourcesLocalization is kept.
        RxLog.Log("InitLocale  gameLanguage '" + gameLanguage + "'  systemLanguage '" + systemLanguage + "'  user language '" + userLang + "'", RxLog.ReportingMethod.LocalOnly);
        if (userLang.Length > 0)
        {
            // RequestSetCurrentLocale indexes localeData, so LoadAllResourcesData must have
            // completed before InitLocale runs.
            RequestSetCurrentLocale(userLang);
        }

        // For the listed gukeys, the same details are also logged as a warning that goes to remote
        // reporting.
        if (debugGukeys.Contains(gameLaunchData.RumplayerGukey))
        {
            RxLog.Warning("InitLocale  gameLanguage '" + gameLanguage + "'  systemLanguage '" + systemLanguage + "'  user language '" + userLang + "'", RxLog.ReportingMethod.LocalAndRemote);
        }
    }

    /// <summary>
    /// Runs LoadGameData only when the data is not loaded yet; otherwise it calls callback at once.
    /// On that immediate path callback must not be null, while the coroutine path checks for null.
    /// </summary>
    public void LoadAllGameData(OnGameDataLoadedCallback callback)
    {
        if (m_dataLoaded)
        {
            callback();
        }
        else
        {
            StartCoroutine(LoadGameData(callback));
        }
    }

    /// <summary>
    /// Same pattern for the Resources-folder data. Its result, localization and localeData, must
    /// exist before LoadAllGameData runs.
    /// </summary>
    public void LoadAllResourcesData(OnGameDataLoadedCallback callback)
    {
        if (m_localizationDataLoaded)
        {
            callback();
        }
        else
        {
            StartCoroutine(LoadResourcesData(callback));
        }
    }

    /// <summary>
    /// Gives 0 for a stat type that has no hero_ascension_data row.
    /// </summary>
    public static float getStatAscensionMult(Character.StatType statType)
    {
        if (!_statAscensionMults.ContainsKey(statType))
        {
            return 0f;
        }
        return _statAscensionMults[statType];
    }

    /// <summary>
    /// Coroutine that waits for each asset bundle in turn and then parses all tables in one frame.
    /// It merges strings into localization, which must already exist from
    /// LoadResourcesLocalization.
    /// </summary>
    private IEnumerator LoadData()
    {
        // Asset name mapped to text asset. The CSVReader calls below look tables up here by name.
        Dictionary<string, TextAsset> gameDataAssets = new Dictionary<string, TextAsset>();
        // Local data
        AssetBundleLoadAllAssetsOperation gameDataLoadOperation = AssetBundleManager.LoadAllAssetsAsync("gamedata");
        // Waiting on the operation pauses this coroutine until the bundle's assets can be read.
        yield return gameDataLoadOperation;
        // Non-text assets are logged and skipped. Two text assets with the same name make Add
        // throw and stop the load.
        foreach (UnityEngine.Object asset in gameDataLoadOperation.GetAllAssets())
        {
            TextAsset textAsset = asset as TextAsset;
            if (textAsset == null)
            {
                RxLog.Error(
                    "Non-text asset included in gamedata bundle.  This is not allowed. Name: " + asset.name,
                    RxLog.ReportingMethod.LocalAndRemote);
            }
            else
            {
                gameDataAssets.Add(textAsset.name, textAsset);
            }
        }

        // Bundled strings go into the current locale's table, replacing texts from Resources that
        // have the same key.
        AssetBundleLoadAllAssetsOperation localizationAssetsLoadOperation = AssetBundleManager.LoadAllAssetsAsync("gamedata_localization");
        yield return localizationAssetsLoadOperation;
        // Runs before the default bundle. Both write into shared dictionaries; see
        // LoadDefaultLocalizationAssetBundle.
        LoadLocalizationAssetBundle(localizationAssetsLoadOperation.GetAllAssets());

        //Also load the default localization assets, to make sure something is present
        AssetBundleLoadAllAssetsOperation defaultLocalizationAssetsLoadOperation = AssetBundleManager.LoadAllAssetsAsync("gamedata_localization_default");
        yield return defaultLocalizationAssetsLoadOperation;
        // Writes into localization["default"], which is the same dictionary object as the en_us
        // table, so these strings also replace en_us entries.
        LoadDefaultLocalizationAssetBundle(defaultLocalizationAssetsLoadOperation.GetAllAssets());

        //XML data
        AssetBundleLoadAllAssetsOperation xmlDataLoadOperation = AssetBundleManager.LoadAllAssetsAsync("gamedata_xmldata");
        // Every XML text in this bundle goes into xmlCache, where LoadXML and related helpers read
        // it.
        yield return xmlDataLoadOperation;
        // The XML assets are read from this collection one by one.
        ICollection<UnityEngine.Object> files = xmlDataLoadOperation.GetAllAssets();
        foreach (UnityEngine.Object asset in files)
        {
            TextAsset textAsset = asset as TextAsset;
            if (textAsset == null)
            {
                RxLog.Error("Non-text asset included in gamedata_xmldata bundle.  This is not allowed. Name: " + asset.name, RxLog.ReportingMethod.LocalAndRemote);
            }
            else
            {
                // Cached under the asset name; CacheXMLFile lowercases it.
                CacheXMLFile(textAsset.name, textAsset.text);
            }
        }

        // These four collections are rebuilt from scratch. Other derived dictionaries, such as
        // heroLevelXPRequired, effectsData and monthlyCalendarData, are only assigned key by key.
        _statAscensionMults.Clear();
        autoplaySettings.Clear();
        heroCollectionTemplates.Clear();
        heroCollectionTemplatesByXMLName.Clear();

        // Game definitions
        gameDefs = new JsonObject(gameDataAssets["game_defs"].text);
        // From here on each table is looked up by asset name in gameDataAssets. "AsDict" builds a
        // map keyed by row key, "AsList" keeps file order, and "AsDictList" groups rows by the
        // named column.
        currencyData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "currencies");
        accountData = CSVReader.LoadCSVFileAsList(gameDataAssets, "player_account");
        heroData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "heroes");
        heroLevelsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "hero_levels");
        // Caches each level's xpRequired as a long, with 0 when the column is missing.
        foreach (string heroLevelKey in heroLevelsData.Keys)
        {
            heroLevelXPRequired[heroLevelKey] = heroLevelsData[heroLevelKey].GetLongWithDefault("xpRequired", 0);
        }
        heroStarsData = CSVReader.LoadCSVFileAsList(gameDataAssets, "hero_stars");
        npcStatModData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "npc_stat_mods");

        // Rows are grouped by their ascensionCostTable column, so one cost table can span many
        // rows.
        statAscensionCosts = CSVReader.LoadCSVFileAsDictList(gameDataAssets, "hero_ascension_costs", "ascensionCostTable");
        statAscensionData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "hero_ascension_data");
        battleshipData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "battleships");
        battleshipInventoryData = CSVReader.LoadCSVFileAsList(gameDataAssets, "battleship_inventory");
        // Each hero_ascension_data row adds one multiplier; a stat type without a statType column
        // counts as power. Two rows with the same stat type make Add throw.
        foreach (CSVDataRow row in statAscensionData.Values)
        {
            // Adds the multiplier for this row's stat type, with 0 when increasePerLevel is
            // missing.
            _statAscensionMults.Add(Character.statTypeFromString(row.GetStringWithDefault("statType", "power")), row.GetFloatWithDefault("increasePerLevel", 0f));
        }

        //Populate the 3 autoplay settings based on the settings in gameDefs
        JsonObject autoplayBase = gameDefs.GetJsonObject("autoplaySettings");
        // Each of the three speeds needs its own object under gameDefs autoplaySettings, named
        // Normal, Fast and Fastest.
        JsonObject autoplaySetting = autoplayBase.GetJsonObject("Normal");
        AutoplaySettings settings = new AutoplaySettings(
                autoplaySetting.GetFloat("mult", 1f),
                    autoplaySetting.GetBool("actionCam", true));
        autoplaySettings.Add(global::BaseMissionData.AutoplaySpeedSettings.Normal, settings);

        autoplaySetting = autoplayBase.GetJsonObject("Fast");
        settings = new AutoplaySettings(
            autoplaySetting.GetFloat("mult", 1f),
                autoplaySetting.GetBool("actionCam", true));
        autoplaySettings.Add(global::BaseMissionData.AutoplaySpeedSettings.Fast, settings);

        autoplaySetting = autoplayBase.GetJsonObject("Fastest");
        settings = new AutoplaySettings(
            autoplaySetting.GetFloat("mult", 1f),
                autoplaySetting.GetBool("actionCam", true));
        autoplaySettings.Add(global::BaseMissionData.AutoplaySpeedSettings.Fastest, settings);

        // Map, zone, region, node, quest and difficulty tables are stored as read, with no derived
        // data.
        mapDumpData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "map_dumps");
        zoneData = CSVReader.LoadCSVFileAsList(gameDataAssets, "zones");
        storyRegionData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "story_regions");
        regionTypesData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "region_types");
        regionLevelsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "region_levels");
        nodeTypesData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "node_types");
        nodeLevelsData = CSVReader.LoadCSVFileAsList(gameDataAssets, "node_levels");
        itemDropsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "item_drops");
        exploreTimesData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "explore_times");
        difficultyData = CSVReader.LoadCSVFileAsList(gameDataAssets, "difficulties");
        storyDifficultyData = CSVReader.LoadCSVFileAsList(gameDataAssets, "storyDifficulties");
        questData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "quest");
        questConvosData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "quest_convos");
        questMissionData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "quest_mission_info");
        questAchievementData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "quest_achievement_mapping");

        // The difficulty table is wrapped in its own type instead of being kept as raw rows.
        missionDifficultyTableData = new MissionDifficultyTableData(CSVReader.LoadCSVFileAsList(gameDataAssets, "mission_difficulty_table"));

        minesData = CSVReader.LoadCSVFileAsList(gameDataAssets, "mines");

        buildingsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "buildings");
        buildingLevelsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "building_levels");

        // Created anew on each load, then filled from nodeTypesData below.
        mineNodeKeys = new HashSet<string>();
        // Collects the "id" of every node type whose "type" column is exactly "mine".
        foreach (string key in nodeTypesData.Keys)
        {
            CSVDataRow row = nodeTypesData[key];
            string nodeType = row["type"].ToString();
            if (nodeType == "mine")
            {
                mineNodeKeys.Add(row["id"].ToString());
            }
        }

        // Inventory and equipment tables are stored as read.
        heroInventoryData = CSVReader.LoadCSVFileAsList(gameDataAssets, "hero_inventory");
        heroInactiveInventoryData = CSVReader.LoadCSVFileAsList(gameDataAssets, "hero_inactive_inventory");
        equipmentInventoryData = CSVReader.LoadCSVFileAsList(gameDataAssets, "equipment_inventory");
        jewelInventoryData = CSVReader.LoadCSVFileAsList(gameDataAssets, "jewel_inventory");
        equipmentData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "equipment");
        equipmentLevelsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "equipment_levels");

        equipmentSetData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "equipment_sets");

        // The supercrit and guardian rows must exist in equipment_sets. Their setBonusVar and
        // setBonusVar2 percent values become fractions, so 150 gives a multiplier of 1.5.
        SUPERCRIT_CHANCE = equipmentSetData["supercrit"].GetFloatWithDefault("setBonusVar", 0f) / 100f;
        SUPERCRIT_MULT = equipmentSetData["supercrit"].GetFloatWithDefault("setBonusVar2", 0f) / 100f;
        GUARDIAN_DAMAGE_REDUCTION = equipmentSetData["guardian"].GetFloatWithDefault("setBonusVar", 0f) / 100f;

        equipmentArtifactData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "equipment_artifacts");
        equipmentArtifactStatData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "equipment_artifact_stats");

        equipmentSlotData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "equipment_slots");
        // The same file is loaded twice: once keyed for lookups and once as a list that keeps the
        // file's slot order.
        equipmentSlotDataOrdered = CSVReader.LoadCSVFileAsList(gameDataAssets, "equipment_slots");
        equipmentRarityData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "equipment_rarity");
        jewelData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "jewels");
        jewelLevelsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "jewel_levels");

        vipLevelsData = CSVReader.LoadCSVFileAsList(gameDataAssets, "vip_levels");

        // Effects
        CSVRowByKey effectRawData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "effects");
        // Keeps only the numeric "value" of each effect row.
        foreach (string effectKey in effectRawData.Keys)
        {
            effectsData[effectKey] = effectRawData[effectKey].GetFloatWithDefault("value", 0);
        }

        // League info
        leagueRanksData = CSVReader.LoadCSVFileAsList(gameDataAssets, "league_ranks");

        // leaderboard()
        leaderboardGroupData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "leaderboard_group_data");
        // Each leaderboard_data row becomes a typed RxLeaderboardDataRow keyed by its
        // leaderboardID column.
        CSVRowByKey leaderboardRawData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "leaderboard_data");
        leaderboardData = new Dictionary<string, RxLeaderboardDataRow>();
        // Missing columns become empty strings, or false for the guild flag.
        foreach (CSVDataRow row in leaderboardRawData.Values)
        {
            RxLeaderboardDataRow newRow = new RxLeaderboardDataRow();
            newRow.appendGuildToLeaderboardID = row.GetBoolWithDefault("appendGuildToLeaderboardID", false);
            newRow.leaderboardID = row.GetStringWithDefault("leaderboardID", string.Empty);
            newRow.keyType = row.GetStringWithDefault("keyType", string.Empty);
            newRow.leaderboardType = row.GetStringWithDefault("leaderboardType", string.Empty);
            newRow.period = row.GetStringWithDefault("period", string.Empty);
            newRow.rewardType = row.GetStringWithDefault("rewardType", string.Empty);
            newRow.thresholdValue = row.GetStringWithDefault("thresholdValue", string.Empty);
            newRow.thresholdStyle = row.GetStringWithDefault("thresholdStyle", string.Empty);
            newRow.rewardTableID = row.GetStringWithDefault("rewardTableID", string.Empty);
            newRow.displayName = row.GetStringWithDefault("displayName", string.Empty);
            newRow.expireTimespan = row.GetStringWithDefault("expireTimespan", string.Empty);
            newRow.currencyWatches = row.GetStringWithDefault("currencyWatches", string.Empty);
            newRow.thresholdStyle = row.GetStringWithDefault("thresholdStyle", string.Empty);
            // Two rows with the same leaderboardID make Add throw.
            leaderboardData.Add(newRow.leaderboardID, newRow);
        }
        // Reward rows are grouped by rewardTableID, which the leaderboard rows refer to.
        leaderboardRewardTables = CSVReader.LoadCSVFileAsDictList(gameDataAssets, "leaderboard_reward_table", "rewardTableID");

        //Essence Fusion
        essenceFusionData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "essence_fusion");

        // guild
        guildLevelsData = CSVReader.LoadCSVFileAsList(gameDataAssets, "guild_levels");
        guildLevelsRewardsData = CSVReader.LoadCSVFileAsList(gameDataAssets, "guild_levels_rewards");
        arenaTierData = CSVReader.LoadCSVFileAsList(gameDataAssets, "arena_tier_data");

        // expedition
        expeditionData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "expedition");
        expeditionRegionData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "expedition_region");
        expeditionRewards = CSVReader.LoadCSVFileAsList(gameDataAssets, "expedition_rewards");
        fakePlayerData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "players");
        guildMinesRewardData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "guild_mine_rewards");

        //emblems
        emblemsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "emblems");

        // region schedule
        dailyRegionsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "region_schedule");

        // retention notifications
        retentionNotifs = CSVReader.LoadCSVFileAsList(gameDataAssets, "retention_notifs");

        // guild war
        guildWarTerritoryData = CSVReader.LoadCSVFileAsDictList(gameDataAssets, "guildwar_territory", "warMapID");
        // The territory rows above are grouped by warMapID and keep the row order the server
        // wrote, which the comment on the field requires.
        guildWarTierData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "guildwar_tier_data");
        guildWarCompletionRewards = CSVReader.LoadCSVFileAsDict(gameDataAssets, "guildwar_completion_rewards");

        // path of the ancients
        pathOfTheAncientsData = CSVReader.LoadCSVFileAsDictList(gameDataAssets, "pathoftheancients_data", "pathID");
        pathOfTheAncientsScheduleData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "pathoftheancients_schedule");


        //co-op 
        coopDungeonData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "coopdungeon_data");

        //events
        eventsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "events");

        //festivals
        festivalsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "festival");

        //hero events
        heroEventsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "hero_events");

        //tournaments
        tournamentQueueData = CSVReader.LoadCSVFileAsDictList(gameDataAssets, "tournament_queue_data", "tournamentTier");
        // Queue and reward rows are both grouped by tournamentTier.
        tournamentRewardsData = CSVReader.LoadCSVFileAsDictList(gameDataAssets, "tournament_rewards", "tournamentTier");
        tournamentScheduleData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "tournament_schedule");

        // calendar rewards
        calendarRewardsData = CSVReader.LoadCSVFileAsDictList(gameDataAssets, "calendar_rewards", "calendarId");

        // monthly calendar activations
        CSVRowByKey monthlyCalendarRawData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "monthly_calendar");
        // Keeps only each calendar entry's activeTimespan ID, which is a key of timespanDict.
        foreach (string monthlyCalendarKey in monthlyCalendarRawData.Keys)
        {
            monthlyCalendarData[monthlyCalendarKey] = monthlyCalendarRawData[monthlyCalendarKey].GetStringWithDefault("activeTimespan", string.Empty);
        }

        // loading screen tips
        CSVRowList loadingScreensTipRawData = CSVReader.LoadCSVFileAsList(gameDataAssets, "loading_tips");
        // Cleared first so reloading does not add the tips twice.
        loadingScreensTipData.Clear();
        for (int i = 0; i < loadingScreensTipRawData.Count; ++i)
        {
            loadingScreensTipData.Add(loadingScreensTipRawData[i].GetStringWithDefault("stringId", string.Empty));
        }

        // loading screen data
        loadingScreensData = CSVReader.LoadCSVFileAsList(gameDataAssets, "loading_screens");

        // defeat tip data
        defeatTipData = CSVReader.LoadCSVFileAsDictList(gameDataAssets, "defeat_tips", "prereqQuestComplete");

        // consumables
        consumablesData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "consumables");

        //dynamic event stuff
        dynamicEventDialogData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "dynamic_events");
        timedDialogsData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "timed_dialogs");

        //store
        storeCategoryData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "store_categories");
        storeOfferIconData = CSVReader.LoadCSVFileAsList(gameDataAssets, "offerhudicons");
        storeEquipmentData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "store_equipment");
        storeJewelData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "store_jewels");

        //hero crafting
        heroCraftingData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "hero_crafting");
        // One recipe per hero_crafting row. The list is cleared first, so a reload replaces it.
        heroCraftingRecipes.Clear();
        // Builds a recipe object from each hero_crafting row.
        foreach (string heroCraftingDataKey in heroCraftingData.Keys)
        {
            heroCraftingRecipes.Add(new HeroCraftingRecipe(heroCraftingData[heroCraftingDataKey]));
        }

        // Second pass, run after every recipe exists: each required hero is linked to the recipe
        // that produces it, so a recipe tree can be followed down.
        foreach (HeroCraftingRecipe hcr in heroCraftingRecipes)
        {
            // Position in requiredHeroData. The matching recipe is stored at the same position in
            // requiredHeroRecipes.
            int i = 0;
            // A required hero with no producing recipe leaves its slot untouched.
            foreach (Character c in hcr.requiredHeroData)
            {
                foreach (HeroCraftingRecipe subHcr in heroCraftingRecipes)
                {
                    if (subHcr.outputHero.baseXMLName == c.baseXMLName)
                    {
                        // The first recipe whose output has the same base XML name wins.
                        hcr.requiredHeroRecipes[i] = subHcr;
                        break;
                    }
                }
                ++i;
            }
        }

        //referral program
        referafriendRewardsData = CSVReader.LoadCSVFileAsList(gameDataAssets, "referafriend");

        //mission helper
        missionHelpData = CSVReader.LoadCSVFileAsDict(gameDataAssets, "mission_help_data");

        // additional setup due to aspects of the above data load

        // Compute the maximum level a piece of equipment can be at based on star rating.
        equipmentMaxLevelForStarsData = new Dictionary<int, int>();
        // For each star rating, counts up through keys "stars_level" until one is missing. For
        // example, if "3_1" to "3_40" exist and "3_41" does not, 3 stars gets maximum level 40. A
        // star rating with no "_1" row gets 0.
        for (int stars = 1; stars <= 6; ++stars)
        {
            // Has no end condition of its own; it stops at the first missing key.
            for (int i = 1; ; i++)
            {
                if (!equipmentLevelsData.ContainsKey(stars.ToString() + "_" + i))
                {
                    equipmentMaxLevelForStarsData.Add(stars, i - 1);
                    break;
                }
            }
        }

        //special overrides on clamping equipment levels by slot type
        equipmentMaxLevelOverride = new Dictionary<string, List<int>>();
        // Each key of max_equipment_levels is a slot type string, and its value is an int array
        // with one maximum per star rating.
        JsonObject maxEqLevels = gameDefs.GetJsonObject("max_equipment_levels");
        foreach (string slotTypeStr in maxEqLevels.Keys)
        {
            List<int> overrideMaxLevels = new List<int>();
            // Copies that slot's per-star maximum levels into a list.
            int[] overrideValues = maxEqLevels.GetArray<int>(slotTypeStr);
            foreach (int overrideMaxLevel in overrideValues)
                overrideMaxLevels.Add(overrideMaxLevel);
            equipmentMaxLevelOverride[slotTypeStr] = overrideMaxLevels;
        }

        // do the same for jewels
        jewelMaxLevelForStarsData = new Dictionary<int, int>();
        // Same scan over jewel_levels, such as "2_1", "2_2" and so on.
        for (int stars = 1; stars <= 6; ++stars)
        {
            for (int i = 1; ; i++)
            {
                if (!jewelLevelsData.ContainsKey(stars.ToString() + "_" + i))
                {
                    jewelMaxLevelForStarsData.Add(stars, i - 1);
                    break;
                }
            }
        }

        // Load hero data
        foreach (Character.Element e in System.Enum.GetValues(typeof(Character.Element)))
        {
            // Every element gets a list, even one that stays empty, so
            // heroCollectionTemplates[element] never misses a key.
            heroCollectionTemplates.Add(e, new List<HeroCollectionTemplate>());
        }

        // Turns heroes rows into collection templates.
        foreach (CSVDataRow cdr in heroData.Values)
        {
            // Leaves out heroes whose collectibleTimespanStartOrBool has not started or is false;
            // a missing column counts as "false".
            if (!ClientAccountData.IsAfterOrAtEarliestTimespanStartOrBoolean(cdr.GetStringWithDefault("collectibleTimespanStartOrBool", "false")))
            {
                continue;
            }

            // Builds the template from this heroes row.
            HeroCollectionTemplate collectibleHero = new HeroCollectionTemplate(cdr);

            // Adds the template to its element's list.
            heroCollectionTemplates[collectibleHero.element].Add(collectibleHero);
            // Two collectible rows with the same heroKey make Add throw and stop the load.
            heroCollectionTemplatesByXMLName.Add(collectibleHero.xmlName, collectibleHero);
            // Only the first hero that claims an ascended name gets it. Heroes with no ascended
            // name all share the empty key, and that key goes to the first of them.
            if (!heroCollectionTemplatesByXMLName.ContainsKey(collectibleHero.ascendedXMLName))
                heroCollectionTemplatesByXMLName.Add(collectibleHero.ascendedXMLName, collectibleHero);
        }

        // Sorts each element's list for display.
        foreach (List<HeroCollectionTemplate> templates in heroCollectionTemplates.Values)
        {
            // Orders by natural stars, lowest first, and breaks ties by XML name. For example,
            // 3-star "b" comes before 3-star "c", and both come before any 4-star hero.
            templates.Sort(delegate(HeroCollectionTemplate p1, HeroCollectionTemplate p2)
            {
                if (p1.natStars != p2.natStars)
                {
                    return p1.natStars.CompareTo(p2.natStars);
                }
                else
                {
                    return p1.xmlName.CompareTo(p2.xmlName);
                }
            });
        }

        // Unload asset bundle -- we are responsible for this
        AssetBundleManager.UnloadAssetBundle("gamedata");
        // The text of these two bundles has been copied into fields and dictionaries by now.
        AssetBundleManager.UnloadAssetBundle("gamedata_localization");
        // Set last, so IsDataLoaded turns true only after every table above is in place.
        m_dataLoaded = true;
    }

    /// <summary>
    /// Returns the localized name of the last arena tier whose minTrophyCount is at or below
    /// trophyCount. With minimums 0, 100 and 500, a count of 250 gives the second tier.
    /// </summary>
    public static string ArenaRankForTrophyCount(int trophyCount)
    {
        // Rows are read in file order.
        CSVRowList tiers = arenaTierData;
        // Starts from the first tier, which also covers counts below every minimum. The table must
        // have at least one row.
        CSVDataRow currentTier = tiers[0];
        // Checks every tier and keeps the last one the count reaches.
        for (int i = 0; i < tiers.Count; ++i)
        {
            // A tier with no minTrophyCount counts as 0, so it always matches.
            if (trophyCount >= tiers[i].GetIntWithDefault("minTrophyCount", 0))
            {
                currentTier = tiers[i];
            }
        }
        // getLocalizedString returns the key itself when no text exists.
        return getLocalizedString(currentTier.GetStringWithDefault("tierNameID"));
    }

    /// <summary>
    /// Returns the first hero event row, in dictionary enumeration order, whose activeTimespan
    /// contains the current client time, or null when none does.
    /// </summary>
    public static CSVDataRow GetCurrentHeroEventData()
    {
        // Stays null when no hero event is active.
        CSVDataRow currentHeroEvent = null;
        // All hero events are checked against this one moment.
        DateTime currentTime = ClientTime.CurrentTime();
        // Checks each hero event row in turn.
        foreach (string heroEventKey in heroEventsData.Keys)
        {
            CSVDataRow heroEventRow = heroEventsData[heroEventKey];
            string activeTimespan = heroEventRow.GetStringWithDefault("activeTimespan");
            // An unknown or empty timespan ID never matches; see IsTimeWithinTimespan.
            if (IsTimeWithinTimespan(currentTime, activeTimespan))
            {
                currentHeroEvent = heroEventRow;
                break;
            }
        }
        // Null means no hero event is active.
        return currentHeroEvent;
    }

    /// <summary>
    /// Guilds are locked while the local player's account level is below the guilds_unlockedLevel
    /// value in gameDefs.
    /// </summary>
    public static bool GetGuildsLocked()
    {
        int accountLevel = ClientAccountData.LocalPlayer.AccountLevel;
        int unlockLevel = gameDefs.GetInt("guilds_unlockedLevel");
        // At exactly the unlock level, guilds are unlocked.
        return accountLevel < unlockLevel;
    }

    /// <summary>
    /// Fills the given string with the unlock level, for use as its {0}.
    /// </summary>
    public static string GetGuildsLockedText(string stringID)
    {
        int unlockLevel = gameDefs.GetInt("guilds_unlockedLevel");
        // Formats the string with the unlock level.
        return getLocalizedString(stringID, unlockLevel);
    }

    /// <summary>
    /// Coroutine started by LoadAllGameData that runs LoadData and then compiles the word filters.
    /// </summary>
    private IEnumerator LoadGameData(OnGameDataLoadedCallback callback)
    {
        // Waits one frame before the bundle work starts.
        yield return null;

        // Runs LoadData as a nested coroutine and resumes only after it has finished.
        yield return LoadData();

        // The filter patterns are localized strings, so they are read after LoadData has merged
        // the bundled strings. A missing key gives the key itself, which then becomes the pattern.
        string localizedRegexPattern = GameDataManager.getUnformattedLocalizedString("bad_word_filter");
        // Compiles the filter so that it ignores case.
        badWordFilter = new Regex(localizedRegexPattern, RegexOptions.IgnoreCase);
        string aggressiveLocalizedRegexPattern = GameDataManager.getUnformattedLocalizedString("aggressive_filter");
        aggressiveBadWordFilter = new Regex(aggressiveLocalizedRegexPattern, RegexOptions.IgnoreCase);

        //data is done loading, run any callbacks needed
        if (callback != null)
        {
            // Runs only after the filters exist, so callers can use them right away.
            callback();
        }
        yield break;
    }

    /// <summary>
    /// Coroutine started by LoadAllResourcesData that reads the Resources-folder data LoadData
    /// depends on.
    /// </summary>
    private IEnumerator LoadResourcesData(OnGameDataLoadedCallback callback)
    {
        // Waits one frame, as LoadGameData does.
        yield return null;

        // Local localization data
        localization = LoadResourcesLocalization();

        // These three tables come only from Resources, so they do not need any asset bundle.
        telemetryFieldNames = CSVReader.LoadCSVDataAsDict(Resources.Load<TextAsset>(GAME_DATA_ROOT + "telemetry_events").text);
        initialDownloadBundles = CSVReader.LoadCSVDataAsDict(Resources.Load<TextAsset>(GAME_DATA_ROOT + "initial_download_bundles").text);
        bundleSizes = CSVReader.LoadCSVDataAsDict(Resources.Load<TextAsset>(GAME_DATA_ROOT + "bundle_sizes").text);

        // Set before the callback, so it can already see the data as loaded.
        m_localizationDataLoaded = true;
        if (callback != null)
        {
            callback();
        }
        yield break;
    }

    //sorts eventData by start time
    public static void BuildEventsDataSortedByStartTime()
    {
        // Rebuilt from scratch each call, using eventsData and the current client time.
        _eventsDataSortedByStartTime.Clear();

        // All events are measured against this one moment.
        DateTime currentTime = ClientTime.CurrentTime();
        foreach (KeyValuePair<string, CSVDataRow> pair in eventsData)
        {
            string eventID = pair.Key;
            CSVDataRow dataRow = pair.Value;

            string notifTextID = dataRow.GetStringWithDefault("notifTextID", string.Empty);
            string activeTimespan = dataRow.GetStringWithDefault("activeTimespan");
            // GetNextTimespanEnd gives the first end after now, or MaxValue when there is none.
            DateTime endTime = GameDataManager.GetNextTimespanEnd(currentTime, activeTimespan);
            // Keeps only events that still have an end ahead of them, whether they are running now
            // or upcoming.
            if ((endTime != DateTime.MaxValue) && (endTime > currentTime))
            {
                // The start is the next one after now. A weekly event that is running gets next
                // week's start, and a dated event that has already started gets DateTime.MaxValue,
                // so it sorts last.
                DateTime startTime = GameDataManager.GetNextTimespanStart(currentTime, activeTimespan);
                _eventsDataSortedByStartTime.Add(new EventDataRecord(eventID, startTime, notifTextID));
            }
        }

        // Sorts in ascending order of start time.
        _eventsDataSortedByStartTime.Sort(
            delegate(EventDataRecord lhs, EventDataRecord rhs)
            {
                return lhs.GetStartTime().CompareTo(rhs.GetStartTime());
            });
    }

    public static List<EventDataRecord> GetEventsDataSortedByStartTime()
    {
        // The list is handed out without copying.
        return _eventsDataSortedByStartTime;
    }

    /// <summary>
    /// Returns, in key order, the locale keys whose isValid column is true. The result is empty
    /// before LoadResourcesLocalization has filled localeData.
    /// </summary>
    public static List<string> GetAvailableLocales()
    {
        List<string> availableLocales = new List<string>();
        // Returns the empty list when localeData has not been loaded.
        if (localeData.NonNull())
        {
            foreach (string locale in localeData.Keys)
            {
                // A locale without an isValid column is left out.
                if (localeData[locale].GetBoolWithDefault("isValid", false))
                {
                    availableLocales.Add(locale);
                }
            }
        }
        return availableLocales;
    }

    /// <summary>
    /// Returns the active locale key.
    /// </summary>
    public static string GetCurrentLocale()
    {
        return _currentLocale;
    }

    /// <summary>
    /// Switches the active locale and culture, then fires LocaleChanged so that listeners can
    /// refresh their text. It needs localeData.
    /// </summary>
    public static void RequestSetCurrentLocale(string desiredLocale)
    {
        // Normalizes the request first. An unknown locale falls back to its language or to en_us,
        // so the lookup below always finds a row.
        _currentLocale = GetValidLocale(desiredLocale);
        // The row's culture column gives the .NET culture name; without it, en-US is used.
        _currentCulture = localeData[_currentLocale].GetStringWithDefault("culture", DEFAULT_CULTURE);
        _currentCultureInfo = new CultureInfo(_currentCulture);

        // Listeners are told only after both the locale and the culture have been updated.
        EventManager.fire(new LocaleChanged());
    }

    //Verifies the passed in value is a valid locale, if it is valid the passed value is returned
    //If it is not valid the language part before the '_' is tried
    //If that fails the default locale is returned to ensure some valid locale is being used
    private static string GetValidLocale(string desiredLocale)
    {
        // Normalizes the input to the key form. For example, "pt-BR" becomes "pt_br", and if there
        // is no pt_br row, "pt" is tried. When neither exists, en_us is returned.
        desiredLocale = desiredLocale.Replace("-", "_").ToLower();
        // The full locale wins when localeData has it.
        if (localeData.ContainsKey(desiredLocale))
        {
            return desiredLocale;
        }
        else
        {
            // Split always gives at least one piece, so the first piece is the language part or
            // the whole string.
            string[] localeSplit = desiredLocale.Split('_');
            // Tries the language alone.
            if ((localeSplit.Length > 0) &&
                localeData.ContainsKey(localeSplit[0]))
            {
                return localeSplit[0];
            }
        }

        // Falls back to the default locale.
        return DEFAULT_LOCALE;
    }

    /// <summary>
    /// Loads localeData, picks the start-up locale, and builds the string tables from every CSV
    /// under the localization Resources folder.
    /// </summary>
    private static Dictionary<string, object> LoadResourcesLocalization()
    {
        // localeData must be filled before GetValidLocale runs below, since that method looks keys
        // up in it.
        localeData = CSVReader.LoadCSVDataAsDict(Resources.Load<TextAsset>(GAME_DATA_ROOT + "locales").text);

        //check for user forcibly setting a locale, otherwise use the system language.
        string desiredLocale = BuildConfig.GetStrConfigValue("FORCE_SYSTEM_LOCALE");
        // A FORCE_SYSTEM_LOCALE build setting takes the place of the device language.
        string localeToUse = desiredLocale.NonNull() ? desiredLocale : VelmeTix.GetSystemLanguage();
        // Normalizes the chosen locale to a valid key.
        _currentLocale = GetValidLocale(localeToUse);
        // Takes the culture from that locale's row, defaulting to en-US.
        _currentCulture = localeData[_currentLocale].GetStringWithDefault("culture", DEFAULT_CULTURE);
        _currentCultureInfo = new CultureInfo(_currentCulture);
        RxLog.Log("LoadResourcesLocalization locale '" + _currentLocale + "'", RxLog.ReportingMethod.LocalOnly);

        // Look for ./localization folder
        TextAsset[] localizationTextAssets = Resources.LoadAll<TextAsset>(GAME_LOCALIZATION_DATA_ROOT);

        // Local to this method until it is returned and stored in localization by
        // LoadResourcesData.
        Dictionary<string, object> localeDict = new Dictionary<string, object>(localizationTextAssets.Length);
        // Each localization asset is one CSV whose locale is named in square brackets in its name.
        foreach (TextAsset localizationAsset in localizationTextAssets)
        {
            // For a name like "strings[fr]", the split gives "strings", "fr" and an empty string,
            // so the locale is "fr".
            string[] assetNameSplit = localizationAsset.name.Split(new char[] { '[', ']' });
            string locale = string.Empty;
            // The second piece is the locale.
            if (assetNameSplit.Length > 1)
            {
                locale = assetNameSplit[1];
            }
            else
            {
                // A name without brackets stops the loop, so assets after it are not read.
                break;
            }

            // Make sure locale key exists in dict
            if (!localeDict.ContainsKey(locale))
            {
                // Several files for one locale merge into one table.
                localeDict[locale] = new Dictionary<string, object>();
            }

            // Each row key maps to the row's "text" column. A later file with the same key
            // replaces the earlier text.
            CSVRowByKey localeRows = CSVReader.LoadCSVDataAsDict(localizationAsset.text);
            Dictionary<string, object> loc = localeDict[locale] as Dictionary<string, object>;
            foreach (string key in localeRows.Keys)
            {
                IDictionary<string, object> row = localeRows[key];
                // Stores that row's text under its key.
                loc[key] = row["text"];
            }
        }

        // Map empty locale to the default
        localeDict["default"] = localeDict[DEFAULT_LOCALE];

        // Becomes the localization field.
        return localeDict;
    }

    /// <summary>
    /// Merges the gamedata_localization bundle into the table of whichever locale is active when
    /// LoadData runs, whatever the assets are named.
    /// </summary>
    private void LoadLocalizationAssetBundle(ICollection<UnityEngine.Object> localizationTextAssets)
    {
        RxLog.Log("LoadLocalizationAssetBundle locale '" + _currentLocale + "'", RxLog.ReportingMethod.LocalOnly);

        // Add locales from the localization asset bundle
        foreach (UnityEngine.Object o in localizationTextAssets)
        {
            // Only text assets hold strings.
            TextAsset localizationAsset = o as TextAsset;

            if (localizationAsset == null)
            {
                RxLog.Warning("Non-text asset in localization with name : " + o.name, RxLog.ReportingMethod.LocalAndRemote);
                // The first non-text asset stops the loop, so the assets after it are not read.
                break;
            }

            RxLog.Log("localization asset '" + localizationAsset.name + "'", RxLog.ReportingMethod.LocalOnly);

            // Every asset here is filed under the active locale.
            string locale = _currentLocale;

            // Make sure locale key exists in dict
            if (!localization.ContainsKey(locale))
            {
                localization[locale] = new Dictionary<string, object>();
            }

            // Keys already in the table take the bundle's text.
            CSVRowByKey localeRows = CSVReader.LoadCSVDataAsDict(localizationAsset.text);
            Dictionary<string, object> loc = localization[locale] as Dictionary<string, object>;
            foreach (string key in localeRows.Keys)
            {
                IDictionary<string, object> row = localeRows[key];
                loc[key] = row["text"];
            }

        }
    }

    /// <summary>
    /// Same merge as LoadLocalizationAssetBundle, but into the "default" table, which is shared
    /// with en_us.
    /// </summary>
    private void LoadDefaultLocalizationAssetBundle(ICollection<UnityEngine.Object> localizationTextAssets)
    {
        RxLog.Log("LoadDefaultLocalizationAssetBundle", RxLog.ReportingMethod.LocalOnly);

        // Add locales from the default localization asset bundle
        foreach (UnityEngine.Object o in localizationTextAssets)
        {
            TextAsset localizationAsset = o as TextAsset;

            if (localizationAsset == null)
            {
                RxLog.Warning("Non-text asset in localization with name : " + o.name, RxLog.ReportingMethod.LocalAndRemote);
                break;
            }

            RxLog.Log("localization asset '" + localizationAsset.name + "'", RxLog.ReportingMethod.LocalOnly);

            // The fallback table that getUnformattedLocalizedString checks second.
            string locale = "default";

            // Make sure locale key exists in dict
            if (!localization.ContainsKey(locale))
            {
                localization[locale] = new Dictionary<string, object>();
            }

            CSVRowByKey localeRows = CSVReader.LoadCSVDataAsDict(localizationAsset.text);
            Dictionary<string, object> loc = localization[locale] as Dictionary<string, object>;
            foreach (string key in localeRows.Keys)
            {
                IDictionary<string, object> row = localeRows[key];
                loc[key] = row["text"];
            }

        }
    }

    //Simply returns the text without any parameter replacement, if it exists, else the key
    public static string getUnformattedLocalizedString(string key)
    {
        //First check if local overrides exist
        if (stringOverridesDict.ContainsKey(_currentLocale) && stringOverridesDict[_currentLocale].ContainsKey(key) )
            return stringOverridesDict[_currentLocale][key];

        // Lookup order: overrides for the current locale, then the current locale's table, then
        // "default", then overrides for en_us, and finally the key itself. The current locale must
        // have an entry in localization.
        Dictionary<string, object> locale = localization[_currentLocale] as Dictionary<string, object>;
        // The active locale's table is checked first.
        if (locale.ContainsKey(key))
        {
            string raw = locale[key] as string;
            return raw;
        }
        else
        {
            // This flag is always true, so the default table is always checked after a miss.
            bool useDefaultLocale = true;
            if (useDefaultLocale == true)
            {
                //look in default locale
                locale = localization["default"] as Dictionary<string, object>;
                // "default" is the en_us table together with anything from the default bundle.
                if (locale.ContainsKey(key))
                {
                    string raw = locale[key] as string;
                    return raw;
                }
                //or fallback to local overrides anyway
                if (stringOverridesDict.ContainsKey(DEFAULT_LOCALE) && stringOverridesDict[DEFAULT_LOCALE].ContainsKey(key))
                    return stringOverridesDict[DEFAULT_LOCALE][key];
            }
        }

        // The caller gets the key back, so a missing string shows up as its ID rather than as
        // null.
        return key;
    }

    /// <summary>
    /// Looks up the text and, only when arguments are given, fills {0}, {1} and so on using the
    /// active culture. For example, "{0} gems" with 5 gives "5 gems". With no arguments, the braces
    /// stay as written.
    /// </summary>
    public static string getLocalizedString(string key, params object[] args)
    {
        // Can be the key itself when no text exists.
        string res = GameDataManager.getUnformattedLocalizedString(key);

        //only format if args.length > 0
        if (res != null && args.Length > 0)
        {
            // The active culture's number format is used, such as its decimal separator.
            try
            {
                // must always format according to current language
                res = string.Format(_currentCultureInfo, res, args);
            }
            catch (Exception)
            {
                // A pattern that does not fit the arguments is logged, and the unformatted text is
                // returned.
                RxLog.Error("localized string format error for key " + key + " with locale " + _currentLocale, RxLog.ReportingMethod.LocalAndRemote);
            }
        }

        // Returns the formatted text, or the raw text when formatting failed.
        return res;
    }
    //Combines getLocalizedString and personalization
    public static string getPersonalizedLocalizedString(string key, params object[] args)
    {
        // Localizes and formats first, then puts the local player's account name in place of every
        // "%p". With no local player, "%p" is left as it is.
        string unpersonalized = GameDataManager.getLocalizedString(key, args);
        if (ClientAccountData.LocalPlayer != null)
        {
            // Replaces every "%p" with the account name.
            return Regex.Replace(unpersonalized, "(%p)", ClientAccountData.LocalPlayer.AccountName);
        }
        else
        {
            return unpersonalized;
        }
    }

    /// <summary>
    /// Returns the store's localized price text, or an empty string when the product, its metadata
    /// or the price text is missing.
    /// </summary>
    public static string getLocalizedIAPPrice(Product iapProduct)
    {
        // Missing product data gives an empty string, not an error.
        if (iapProduct == null || iapProduct.metadata == null)
        {
            return string.Empty;
        }

        // Price text from the store metadata.
        string price = iapProduct.metadata.localizedPriceString;
        if (price == null)
        {
            return string.Empty;
        }

        // Swaps that one currency symbol for the letters ILS; every other price text is returned
        // as given.
        price = price.Replace("₪", "ILS");
        return price;
    }

    /// <summary>
    /// Uses the same "stringID value, stringID value" format as VIP bonuses.
    /// </summary>
    public static List<string> PlayerAccountBonusesFromString(string bonusesString)
    {
        return VIPBonusesFromString(bonusesString);
    }

    /// <summary>
    /// Turns a string like "bonus_a 10, bonus_b 2.5" into one localized line per bonus, each
    /// formatted with its number. Null or empty input gives an empty list.
    /// </summary>
    public static List<string> VIPBonusesFromString(string bonusesString)
    {
        List<string> bonuses = new List<string>();
        // Null or empty input gives an empty list.
        if (!bonusesString.IsNullOrEmpty())
        {
            // Entries are separated by commas; spaces around each entry are trimmed.
            foreach (string bonusString in bonusesString.Trim().Split(','))
            {
                // Each entry must be exactly a string ID and a value separated by one space.
                // Anything else is logged and skipped.
                string[] splitString = bonusString.Trim().Split(' ');
                // An entry that does not have exactly two parts is rejected.
                if (splitString.Length != 2)
                {
                    RxLog.Error("Malformed vip bonus: " + bonusString, RxLog.ReportingMethod.LocalAndRemote);
                }
                else
                {
                    string bonusStringID = splitString[0];
                    string bonusValueString = splitString[1];
                    // Stays int.MaxValue when the value cannot be parsed, and that number is still
                    // shown.
                    float bonusValue = int.MaxValue;
                    try
                    {
                        // Parses the bonus value.
                        bonusValue = float.Parse(bonusValueString);
                    }
                    catch (FormatException)
                    {
                        RxLog.Error("Exception parsing bonus value in vip string: " + bonusString, RxLog.ReportingMethod.LocalAndRemote);
                    }
                    // The value fills the localized string's {0}.
                    bonuses.Add(getLocalizedString(bonusStringID, bonusValue));
                }
            }
        }
        // Lines come back in input order.
        return bonuses;
    }

    //create a data reward item from a list (adding to the str string) of currencies in int, item form
    public static List<RxCurrency_Pair> getCurrencyPairsFromString(string input)
    {
        // Parses "amount key" pairs separated by commas, such as "100 gold, 5 gems". Each entry
        // must start with a whole number and have a key.
        List<RxCurrency_Pair> pairs = new List<RxCurrency_Pair>();

        // Splits the input on commas.
        string[] pairStrings = input.Trim().Split(',');
        foreach (string pairString in pairStrings)
        {
            string[] splitString = pairString.Trim().Split(' ');

            RxCurrency_Pair pair = new RxCurrency_Pair();
            // An entry without a leading number or without a key throws, here or on the next line.
            pair.currencyAmount = long.Parse(splitString[0]);
            pair.currencyKey = splitString[1];

            pairs.Add(pair);
        }
        return pairs;
    }

    //create a data reward item from a list (adding to the str string) of currencies/etc in int, item form
    public static List<RewardItem> getRewardItemPairsFromString(string input)
    {
        // Parses entries of the form "[quantity] key" separated by commas. For example, "3 hero_x,
        // gold" gives hero_x ×3 and gold ×1.
        List<RewardItem> rewardItems = new List<RewardItem>();

        // Null or empty input gives an empty list.
        if (input.IsNullOrEmpty())
        {
            return rewardItems;
        }

        // Splits the input on commas.
        string[] pairStrings = input.Trim().Split(',');
        foreach (string pairString in pairStrings)
        {
            string[] splitString = pairString.Trim().Split(' ');

            // An entry with only a key counts as quantity 1.
            int qty = 1;
            // Only a two-part entry is read as quantity plus key; with three or more parts the
            // quantity stays 1.
            if (splitString.Length == 2)
            {
                qty = int.Parse(splitString[0]);
            }
            // have the guaranteed currency resource be the last part of the item string
            // (set at the end of it)
            RewardItem rewardItem = new RewardItem(splitString[splitString.Length - 1], qty);
            // The key is always the last part of the entry.
            rewardItems.Add(rewardItem);
        }
        return rewardItems;
    }

    //create a data reward item from a list (adding to the str string) of currencies/etc in int, item form
    public static List<RxItem_ItemDefinition> getItemPairsFromString(string input)
    {
        // Same "[quantity] key" format as getRewardItemPairsFromString, but each key is resolved
        // to an item definition, and keys found in no table are dropped.
        List<RxItem_ItemDefinition> rewardItems = new List<RxItem_ItemDefinition>();

        string[] pairStrings = input.Trim().Split(',');
        foreach (string pairString in pairStrings)
        {
            string[] splitString = pairString.Trim().Split(' ');

            // An entry without a number counts as quantity 1.
            int qty = 1;
            if (splitString.Length == 2)
            {
                qty = int.Parse(splitString[0]);
            }
            // have the guaranteed currency resource be the last part of the item string
            // (set at the end of it)

            RxItem_ItemDefinition item = GetItemDefinitionFromKeyAndQuantity(splitString[splitString.Length - 1], qty);
            // Unknown keys give null and are skipped.
            if (item.NonNull())
            {
                rewardItems.Add(item);
            }
        }
        return rewardItems;
    }

    /// <summary>
    /// Decides what kind of item a key names by checking the tables in a fixed order: currencies,
    /// heroes, equipment, jewels, consumables and then battleships. The first table that has the
    /// key wins, and null is returned when none does.
    /// </summary>
    public static RxItem_ItemDefinition GetItemDefinitionFromKeyAndQuantity(string key, int quantity)
    {
        RxItem_ItemDefinition rewardItem = new RxItem_ItemDefinition();
        rewardItem.quantity = quantity;

        // Currency keys take priority over every other kind.
        if (currencyData.ContainsKey(key))
        {
            rewardItem.currencyKey = key;
        }
        else if (heroData.ContainsKey(key))
        {
            rewardItem.heroKey = key;
        }
        else if (equipmentData.ContainsKey(key))
        {
            rewardItem.equipmentKey = key;
        }
        else if (jewelData.ContainsKey(key))
        {
            rewardItem.jewelKey = key;
        }
        else if (consumablesData.ContainsKey(key))
        {
            rewardItem.consumableKey = key;
        }
        else if (battleshipData.ContainsKey(key))
        { 
            rewardItem.shipKey = key;
        }

        // Nothing matched, so no kind of key was set.
        if (rewardItem.currencyKey.IsNullOrEmpty() && rewardItem.heroKey.IsNullOrEmpty()
            && rewardItem.equipmentKey.IsNullOrEmpty() && rewardItem.jewelKey.IsNullOrEmpty()
            && rewardItem.consumableKey.IsNullOrEmpty() && rewardItem.shipKey.IsNullOrEmpty())
        {
            return null;
        }

        return rewardItem;
    }

    /// <summary>
    /// Fills the text "title × quantity" and the icon name for a currency. It returns false, with
    /// both outputs empty, when the key is null or empty.
    /// </summary>
    public static bool TryGetCurrencyTextAndImageFromKey(string currencyKey, int quantity, out string text, out string imgName)
    {
        CSVDataRow currencyDataRow = null;

        text = String.Empty;
        imgName = String.Empty;

        if (currencyKey.NonEmpty())
        {
            // The key is looked up as given, so it should name a currencies row.
            currencyDataRow = GameDataManager.currencyData[currencyKey];
            text = GameDataManager.getLocalizedString("rewardVis_item_with_quantity",
                    new object[] { GameDataManager.getLocalizedString(currencyDataRow.GetStringWithDefault("titleSingular"))
                    , quantity
                    });
            // The icon column goes through localization as well. A key with no string comes back
            // unchanged, so a plain icon name still works.
            imgName = GameDataManager.getLocalizedString(currencyDataRow.GetStringWithDefault("icon"));

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the column "place{n}GuildWarRating" from the tier's completion row. For example, place
    /// 2 reads place2GuildWarRating, and a missing column gives 0.
    /// </summary>
    public static RewardItem GetGuildWarPlacementRewardsForTierAndPlace(string tier, int place)
    {
        // The tier must be a key of guildWarCompletionRewards.
        int ratingReward = guildWarCompletionRewards[tier].GetIntWithDefault("place" + place + "GuildWarRating",0);

        RewardItem rating = new RewardItem("guild_rating", ratingReward);

        return rating;
    }

    /// <summary>
    /// Maps a guild grade to its full-name string ID. Any other grade, including different letter
    /// case, gives null.
    /// </summary>
    public static string GuildMemberGradeStringIDByGrade(string grade)
    {
        switch (grade)
        {
            case "owner":
                return "guild_grade_owner";
            case "officer":
                return "guild_grade_officer";
            case "member":
                return "guild_grade_member";
            case "pledge":
                return "guild_grade_pledge";
            default:
                return null;
        }
    }

    /// <summary>
    /// Short-name version of GuildMemberGradeStringIDByGrade, with the same null for unknown
    /// grades.
    /// </summary>
    public static string GuildMemberGradeShortStringIDByGrade(string grade)
    {
        switch (grade)
        {
            case "owner":
                return "guild_grade_short_owner";
            case "officer":
                return "guild_grade_short_officer";
            case "member":
                return "guild_grade_short_member";
            case "pledge":
                return "guild_grade_short_pledge";
            default:
                return null;
        }
    }

    /// <summary>
    /// Row i of guild_levels holds the xpRequired of level i + 1. The result is the number of rows
    /// whose requirement the given xp meets, counted up to the first row it misses.
    /// </summary>
    public static int GuildLevelForXP(int xp)
    {
        // With xpRequired values 0, 100 and 300, an xp of 150 stops at row 2 and gives level 2.
        for (int i = 0; i < guildLevelsData.Count; ++i)
        {
            int xpReq = guildLevelsData[i].GetIntWithDefault("xpRequired", 0);
            // The first requirement above the xp ends the count.
            if (xpReq > xp)
            {
                return i;
            }
        }

        // Reaching every requirement gives the highest level, which equals the row count.
        return guildLevelsData.Count;
    }

    /// <summary>
    /// Inverse of GuildLevelForXP: returns the xpRequired of level `level`, which is in row level -
    /// 1. It gives Int32.MaxValue past the last level or when the column cannot be read.
    /// </summary>
    public static int GuildXPForLevel(int level)
    {
        // Stays at the maximum value when no row can be read.
        int xpReq = Int32.MaxValue;

        // Levels past the table keep the maximum value.
        if ((level - 1) < GameDataManager.guildLevelsData.Count)
        {
            // Level 1 reads row 0.
            CSVDataRow rewardRow = GameDataManager.guildLevelsData[level - 1];
            if (rewardRow.NonNull())
            {
                int xpVal;
                if (rewardRow.TryGetIntValue("xpRequired", out xpVal))
                {
                    xpReq = xpVal;
                }
            }
        }

        return xpReq;
    }

    /// <summary>
    /// Share of the way from the local player's guild level to the next one, from 0 to 1. At the
    /// highest level it is 1.
    /// </summary>
    public static float FractionTowardsNextGuildLevel()
    {
        // Uses the local player's guild xp.
        int xp = ClientAccountData.LocalPlayer.guildData.xp;
        // Converts that xp to a level.
        int level = GuildLevelForXP(xp);
        // At the highest level, there is no next level to measure against.
        if (GameDataManager.guildLevelsData.Count == level)
        {
            return 1f;
        }
        else
        {
            // With the table 0, 100 and 300 and xp 150, the level is 2, so this gives 100 and the
            // next level needs 300. The result is (150 - 100) / (300 - 100) = 0.25.
            int lastLevelXPReq = GuildXPForLevel(level);
            // The float cast makes this a real division instead of an integer one.
            return (xp - lastLevelXPReq) / (float)(GuildXPForLevel(level + 1) - lastLevelXPReq);
        }
    }
    
    /// <summary>
    /// Converts an explore_times row's "time" column from minutes to seconds. For example, 15 gives
    /// 900. A missing row is logged and gives 0.
    /// </summary>
    public static int GetExploreTimeForKey(string exploreTimeKey)
    {
        // Looks up the row for this key.
        CSVDataRow exploreTimeRow = exploreTimesData[exploreTimeKey];
        if (exploreTimeRow.NonNull())
        {
            // The "time" text must be a whole number, or int.Parse throws.
            int seconds = int.Parse(exploreTimeRow["time"].ToString()) * 60;
            return seconds;
        }


        // Reached only when no row was found for the key.
        RxLog.Warning("Unknown explore time key: " + exploreTimeKey, RxLog.ReportingMethod.LocalAndRemote);
        return 0;
    }

    /**
     * Compute the maximum level a piece of equipment of a particular set can be at based on star rating.
     */
    public static int getMaxLevelForEquipmentOfStars(int stars, RxEquipment_SlotType slot = RxEquipment_SlotType.none)
    {
        // A per-slot override from gameDefs wins when it has an entry for this star count. For
        // example, with the override [10, 20, 30], 2 stars gives 20 and 4 stars falls through to
        // the table maximum.
        if (slot != RxEquipment_SlotType.none)
        {
            string slotKey = GeneralUtils.convertToString(slot);
            if (GameDataManager.equipmentMaxLevelOverride.ContainsKey(slotKey))
            {
                var levelList = GameDataManager.equipmentMaxLevelOverride[slotKey];
                // List index 0 is 1 star.
                if (levelList.Count >= stars)
                {
                    return levelList[stars - 1];
                }
            }
        }

        // Star ratings outside 1 to 6 have no entry here.
        return GameDataManager.equipmentMaxLevelForStarsData[stars];
    }

    /// <summary>
    /// Resolves an emblem ID to an icon or sprite name. IDs of the form "hero|heroKey[_a]" use the
    /// hero's bundle column. Other IDs go through the emblems table, and IDs in neither form come
    /// back unchanged.
    /// </summary>
    public static string emblemIDToPath(string emblemID, bool isGuildEmblem = false)
    {
        // An empty ID, or a guild emblem missing from the table, is replaced with a default before
        // it is resolved.
        if (emblemID == string.Empty ||
            (isGuildEmblem && !emblemsData.ContainsKey(emblemID)))
        {
            if (isGuildEmblem)
            {
                // The guild default row's icon name then goes through the same checks below.
                emblemID = "guild_default";
                CSVDataRow backupEmblemRow = emblemsData[emblemID];
                emblemID = backupEmblemRow.GetStringWithDefault("iconName");
            }
            else
            {
                // A non-guild emblem with no ID falls back to a fixed hero emblem.
                emblemID = "hero|pistoleer_fire";
            }

        }

        // Handles emblems of the form "hero|...".
        if (emblemID.Contains("hero|"))
        {
            // A trailing "_a" marks the ascended form.
            bool isAscended = emblemID.EndsWith("_a");
            const int startExtractID = 5;
            // 5 is the length of "hero|". The ascended form also drops its two-character "_a", so
            // "hero|abc_fire_a" gives the hero key "abc_fire".
            int length = isAscended ? emblemID.Length - (startExtractID + 2) : emblemID.Length - startExtractID;

            // Pulls out the hero key.
            string heroKey = emblemID.Substring(startExtractID, length);
            // Emblems for heroes no longer in heroData resolve to an empty string.
            if (!heroData.ContainsKey(heroKey))
            {
                //protect against deprecated hero emblems
                return string.Empty;
            }

            CSVDataRow heroRow = heroData[heroKey];

            // Chooses the ascended bundle column for ascended emblems.
            string spriteBundleKey = isAscended ? "bundleAscended" : "bundle";

            string spriteBundle = heroRow.GetStringWithDefault(spriteBundleKey);
            // A non-empty bundle name is used directly as the result.
            if (spriteBundle.Length > 0)
            {
                emblemID = spriteBundle;
            }
            else
            { //fake emblem id for basic hero emblems and portraits
                // Otherwise the name is built from the ID: "_a" becomes "_asc", "_light" becomes
                // "_order" and "_dark" becomes "_chaos". For example, "hero|abc_light_a" gives
                // "abc_order_asc".
                if (emblemID.EndsWith("_a"))
                {
                    emblemID = emblemID + "sc";
                }

                // Swaps the light element for order.
                if (emblemID.Contains("_light"))
                {
                    emblemID = emblemID.Replace("_light", "_order");
                }
                if (emblemID.Contains("_dark"))
                {
                    emblemID = emblemID.Replace("_dark", "_chaos");
                }

                // For xpmat keys, this removes the "sc" and the rest of the "_asc" ending just
                // built, so they keep their "_a" ending.
                if (emblemID.StartsWith("hero|xpmat") && emblemID.EndsWith("_asc"))
                {
                    emblemID = emblemID.Substring(0, emblemID.Length - 4); //eg 'hero|xpmat_heavy_a_asc' -> 'hero|xpmat_heavy_a' 
                }

                // Drops the "hero|" prefix.
                emblemID = emblemID.Substring(startExtractID);
            }
        }
        else if (emblemsData.ContainsKey(emblemID))
        {
            // Non-hero IDs found in the emblems table map to its iconName column.
            CSVDataRow emblemRow = emblemsData[emblemID];
            emblemID = emblemRow.GetStringWithDefault("iconName");
        }

        // Returns the resolved name.
        return emblemID;
    }

    //You should use these instead of directly calling EquipmentInstance.getUpgradeCost() - it applies
    //modifications from active perks, etc
    public static int getUpgradeCostForEquipment(int stars, int level, bool isArtifact=false, bool isCrown = false)
    {
        // Cost of going from `level` to level + 1. It is 0 at or above the star maximum, which is
        // always taken from the regular star table, even for crown items.
        int maxLevel = GameDataManager.equipmentMaxLevelForStarsData[stars];
        // Already at the maximum, so there is nothing to pay.
        if (level >= maxLevel)
        {
            // can't upgrade cost because we're already at max level
            return 0;
        }
        else
        {
            // Reads the row of the next level. For example, 3 stars at level 5 reads "3_6", and a
            // crown item reads "crown_3_6".
            string key = stars + "_" + (level+1).ToString();
            // Crown wins over artifact when both flags are set; each flag picks its own cost
            // column.
            string tableKey = "soft_currencyRequired";
            if (isCrown)
            {
                tableKey = "crown_currency_required";
                key = "crown_" + key;
            }
            else if (isArtifact)
                tableKey = "artifact_xp_required";


            // The local player's upgrade-cost perk takes a fraction off, with rounding. For
            // example, 1000 with a perk of 0.1 gives 900.
            return (Mathf.RoundToInt(GameDataManager.equipmentLevelsData[key].GetIntWithDefault(tableKey, 0) *
                                     (1.0f - ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.EquipmentUpgradeCostDecrease))));
        }
    }
    //returns the cost of going from current level to target level. NOTE, does not appropriately
    //reflect decreases in costs that might come from other circumstances such as after a prestige, where
    //you no longer pay to go from those levels. This function is meant as a helper for players to see that
    //we can reach the level they want, and to how high we can upgrade
    public static int getUpgradeCostForEquipment(int stars, int currentLevel, int targetLevel, bool isArtifact = false)
    {
        // Adds up the single-step costs for each level from currentLevel up to, but not including,
        // targetLevel. For example, going from 3 to 5 adds the costs of steps 3→4 and 4→5.
        int cost = 0;
        // The star maximum used for clamping.
        int maxLevel = GameDataManager.equipmentMaxLevelForStarsData[stars];
        // A target above the star maximum is clamped, so it never reads past the table.
        targetLevel = Math.Min(targetLevel, maxLevel);

        // Stops before targetLevel, since each step prices the move to the next level.
        for (int i = currentLevel; i < targetLevel; ++i )
        {
            // This overload has no crown flag, so every step uses the non-crown rows.
            cost += getUpgradeCostForEquipment(stars, i, isArtifact);
        }

        return cost;
    }

    /// <summary>
    /// Unequip price for the item's current level. The key is "stars_level", not the next level,
    /// and crown items add the "crown_" prefix.
    /// </summary>
    public static int getUnequipCostForEquipment(int stars, int level, bool isCrown)
    {
        // Builds the row key from the stars and the current level.
        string key = stars + "_" + level;
        string tableKey = "unequipPrice";
        if (isCrown)
        {
            key = "crown_" + key;
        }

        // The unequipPrice cell is cast directly to int.
        int cost = (int)GameDataManager.equipmentLevelsData[key][tableKey];

        // The perk is a fractional discount on the price.
        float costReduction = ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.UnequipCostReduce); //flat % decrease to gold cost
        // A discount of 100% or more makes it free instead of negative.
        if (costReduction >= 1)
        {
            return 0;
        }
        costReduction = (1 - costReduction);

        // Truncates toward zero. For example, 500 with a 0.25 discount gives 375.
        return (int)(cost * costReduction);
    }

    /// <summary>
    /// Only star ratings 1 to 6 have entries.
    /// </summary>
    public static int getMaxLevelForJewelOfStars(int stars)
    {
        return GameDataManager.jewelMaxLevelForStarsData[stars];
    }

    /// <summary>
    /// Jewel version of the single-step upgrade cost. Crown jewels change only the cost column, not
    /// the row key.
    /// </summary>
    public static int getUpgradeCostForJewel(int stars, int level, bool isCrownJewel)
    {
        // The star maximum that caps the upgrade.
        int maxLevel = GameDataManager.jewelMaxLevelForStarsData[stars];
        if (level >= maxLevel)
        {
            // can't upgrade cost because we're already at max level
            return 0;
        }
        else
        {
            // Picks the cost column; crown jewels use a different one.
            string tableKey = "soft_currencyRequired";
            if (isCrownJewel)
            {
                tableKey = "crown_currency_required";
            }

            // Reads row "stars_level+1", then applies the jewel upgrade-cost perk as a rounded
            // fractional discount.
            return (Mathf.RoundToInt(GameDataManager.jewelLevelsData[stars + "_" + (level + 1).ToString()].GetIntWithDefault(tableKey, 0) *
                                     (1.0f - ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.JewelUpgradeCostDecrease)))); 
        }
    }

    /// <summary>
    /// Sums the single-step jewel costs from currentLevel up to targetLevel, with the target
    /// clamped to the star maximum.
    /// </summary>
    public static int getUpgradeCostForJewel(int stars, int currentLevel, int targetLevel, bool isCrownJewel)
    {
        int cost = 0;
        int maxLevel = GameDataManager.jewelMaxLevelForStarsData[stars];
        // A target above the star maximum is clamped.
        targetLevel = Math.Min(targetLevel, maxLevel);

        for (int i = currentLevel; i < targetLevel; ++i)
        {
            cost += getUpgradeCostForJewel(stars, i, isCrownJewel);
        }

        return cost;
    }

    /// <summary>
    /// Jewel unequip price from row "stars_level", with the same perk discount and free-at-100%
    /// rule as equipment.
    /// </summary>
    public static int getUnequipCostForJewel(int stars, int level)
    {
        // Reads the unequip price for the current level.
        int cost = (int) jewelLevelsData[stars + "_" + level]["unequipPrice"];

        float costReduction = ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.UnequipCostReduce); //flat % decrease to gold cost
        if (costReduction >= 1)
        {
            return 0;
        }
        costReduction = (1 - costReduction);

        return (int)(cost * costReduction);
    }

    //is that TimespanID currently active, as in, it's start time has already happened
    public static bool IsAfterOrAtEarliestTimespanStart(string timespanID)
    {
        // For a fixed-date start that has already passed, the date itself comes back, so the
        // result is true. An unknown ID gives MaxValue, so the result is false.
        DateTime difStartTime = GetNextStartDateForTimespan(timespanID);
        // True when the start time is at or before the current client time.
        return (difStartTime <= ClientTime.CurrentTime());
    }

    /// <summary>
    /// Checks timeToCheck against the most recent start and end, both measured from the current
    /// client time. An unknown ID or an empty start or end gives false.
    /// </summary>
    public static bool IsTimeWithinTimespan(DateTime timeToCheck, string timespanID)
    {
        bool isWithinTimespan = false;
        // Timespans not in the dictionary never contain the time.
        if (GameDataManager.timespanDict.ContainsKey(timespanID))
        {

            RxTimeSpanData dailyData = GameDataManager.timespanDict[timespanID];
            string psDailyStart = dailyData.startTime;
            string psDailyEnd = dailyData.endTime;

            if (!psDailyStart.IsNullOrEmpty() && !psDailyEnd.IsNullOrEmpty())
            {
                // Most recent start and end at or before now.
                DateTime difStartTime = GameDataManager.ParseTimespanString(psDailyStart, false);
                DateTime difEndTime = GameDataManager.ParseTimespanString(psDailyEnd, false);
                // An end earlier than its start means the window runs past the end of the week.
                // For example, Friday 18:00 to Monday 06:00 checked on a Saturday gives last
                // Friday and last Monday, so the end is moved forward a week to the coming Monday.
                if (difEndTime < difStartTime)
                {
                    // Moves the end forward one week.
                    difEndTime = difEndTime.AddDays(7.0);
                }
                // Both edges count as inside.
                if (difStartTime <= timeToCheck && timeToCheck <= difEndTime)
                {
                    isWithinTimespan = true;
                }
            }
        }
        return isWithinTimespan;
    }

    // given a timespan, return the date we next start (we are assuming a weekly timespan for now)
    public static DateTime GetNextStartDateForTimespan(string timespanID)
    {
        DateTime dateStart = DateTime.MaxValue;
        if (GameDataManager.timespanDict.ContainsKey(timespanID))
        {
            RxTimeSpanData dailyData = GameDataManager.timespanDict[timespanID];
            string psDailyStart = dailyData.startTime;
            // Weekly starts are moved to now or later. An unknown ID gives MaxValue.
            dateStart = GameDataManager.ParseTimespanString(psDailyStart, true);
        }
        return dateStart;
    }

    //same as above, but parsed in the past
    public static DateTime GetPrevStartDateForTimespan(string timespanID)
    {
        DateTime dateStart = DateTime.MaxValue;
        if (GameDataManager.timespanDict.ContainsKey(timespanID))
        {
            RxTimeSpanData dailyData = GameDataManager.timespanDict[timespanID];
            string psDailyStart = dailyData.startTime;
            // Weekly starts are moved to now or earlier. An unknown ID gives MaxValue.
            dateStart = GameDataManager.ParseTimespanString(psDailyStart, false);
        }
        return dateStart;
    }

    //take an input of current time and a timespan like TimespanDaily and return:
    //   the date of the daily timespan start/end if the daily start is before the input time
    //   and the daily end/start the date that the next timespan will begin after(input) time is after.
    public static DateTime GetCurrentTimespanStart(DateTime timeToCheck, string timespanID)
    {
        // Returns the start of the window that timeToCheck falls in, meaning the latest start at
        // or before it. The end string is only checked for being non-empty. Otherwise the result
        // is MaxValue.
        if (GameDataManager.timespanDict.ContainsKey(timespanID))
        {
            RxTimeSpanData dailyData = GameDataManager.timespanDict[timespanID];
            string psDailyStart = dailyData.startTime;
            string psDailyEnd = dailyData.endTime;

            // Both start and end must be non-empty.
            if (String.IsNullOrEmpty(psDailyStart) == false && String.IsNullOrEmpty(psDailyEnd) == false)
            {
                // The most recent start at or before now.
                DateTime difStartTime = GameDataManager.ParseTimespanString(psDailyStart, false);
                // The next start at or after now.
                DateTime nextStartTime = GameDataManager.ParseTimespanString(psDailyStart, true);
                // A later start that timeToCheck has already reached is the current one.
                if (nextStartTime <= timeToCheck)
                {
                    difStartTime = nextStartTime;
                }
                // The chosen start must not be after timeToCheck.
                if (difStartTime <= timeToCheck)
                {       //timeToCheck is inbetween start and end times for the current timespan
                    return difStartTime;
                }
            }
        }
        // No start at or before timeToCheck was found.
        return DateTime.MaxValue;
    }

    ///get current timespan end
    public static DateTime GetCurrentTimespanEnd(DateTime timeToCheck, string timespanID)
    {
        // Returns the most recent end only when the most recent start is before timeToCheck and
        // that end is after it; otherwise the result is MaxValue.
        if (GameDataManager.timespanDict.ContainsKey(timespanID))
        {
            RxTimeSpanData dailyData = GameDataManager.timespanDict[timespanID];
            string psDailyStart = dailyData.startTime;
            string psDailyEnd = dailyData.endTime;

            if (String.IsNullOrEmpty(psDailyStart) == false && String.IsNullOrEmpty(psDailyEnd) == false)
            {
                // The most recent start.
                DateTime difStartTime = GameDataManager.ParseTimespanString(psDailyStart, false);
                // The start must be strictly before timeToCheck.
                if (difStartTime < timeToCheck)
                {
                    DateTime difEndTime = GameDataManager.ParseTimespanString(psDailyEnd, false);
                    // The end must be strictly after timeToCheck.
                    if (difEndTime > timeToCheck)
                    {       //timeToCheck is inbetween start and end times for the current timespan
                        return difEndTime;
                    }
                }
            }
        }
        // The window does not contain timeToCheck.
        return DateTime.MaxValue;
    }

    //get next timespan start
    public static DateTime GetNextTimespanStart(DateTime timeToCheck, string timespanID)
    {
        if (GameDataManager.timespanDict.ContainsKey(timespanID))
        {
            RxTimeSpanData dailyData = GameDataManager.timespanDict[timespanID];
            string psDailyStart = dailyData.startTime;
            // The first start strictly after timeToCheck, or MaxValue.
            return GameDataManager.ParseTimespanString(timeToCheck, psDailyStart);
        }
        return DateTime.MaxValue;
    }

    //and that next timespan end, respectively
    public static DateTime GetNextTimespanEnd(DateTime timeToCheck, string timespanID)
    {
        if (GameDataManager.timespanDict.ContainsKey(timespanID))
        {
            RxTimeSpanData dailyData = GameDataManager.timespanDict[timespanID];
            string psDailyEnd = dailyData.endTime;
            // The first end strictly after timeToCheck, or MaxValue.
            return GameDataManager.ParseTimespanString(timeToCheck, psDailyEnd);
        }
        return DateTime.MaxValue;
    }

    /// <summary>
    /// Returns the first occurrence of `timespan` that comes strictly after timeToCheck, or
    /// MaxValue. The candidates are the past and future occurrences measured from the current
    /// client time.
    /// </summary>
    public static DateTime ParseTimespanString(DateTime timeToCheck, string timespan)
    {
        if (!timespan.IsNullOrEmpty())
        {
            // Starts from the past occurrence.
            DateTime lastStart = GameDataManager.ParseTimespanString(timespan, false);
            // When it is before the check time, the future occurrence is tried instead. A fixed
            // date gives the same value both times.
            if (lastStart < timeToCheck)
            {
                lastStart = GameDataManager.ParseTimespanString(timespan, true);
            }
            // Only a candidate strictly later than timeToCheck is returned.
            if (lastStart > timeToCheck)
            {
                return lastStart;
            }
        }
        // An empty string, or no later occurrence, gives MaxValue.
        return DateTime.MaxValue;
    }

    //converts a timespan string such as "Sunday-13-30" or "20180101-13-30" into a datetime
    private static DateTime ParseTimespanString(string timespanStr, bool lookInFuture)
    {
        // Invalid input returns this base value unchanged. A string that does not split into two
        // or three parts also returns it.
        DateTime retVal = TimeTools.javaStartDate;
        // Quotes and spaces are removed before splitting.
        timespanStr = timespanStr.Replace("\"", string.Empty).Replace(" ", string.Empty);
        // Splits into day, hour and optional minute.
        string[] splitTimespanStrs = timespanStr.Split('-');
        int minute = 0;
        // The minute is optional. For example, "Friday-18" means 18:00. A non-numeric part makes
        // int.Parse throw.
        if (splitTimespanStrs.Length == 3)
        {
            minute = int.Parse(splitTimespanStrs[2]);
            if (minute < 0 || minute > 59)
            {
                return retVal;
            }
        }

        // Reads the hour when the string has two or three parts.
        if ((splitTimespanStrs.Length == 2 || splitTimespanStrs.Length == 3))
        {
            int hour = int.Parse(splitTimespanStrs[1]);
            if (hour < 0 || hour > 23)
            {
                return retVal;
            }

            // An 8-character part starting with "2" is read as yyyymmdd.
            if (splitTimespanStrs[0].StartsWith("2") && splitTimespanStrs[0].Length == 8)
            {
                string year = splitTimespanStrs[0].Substring(0, 4);
                string month = splitTimespanStrs[0].Substring(4, 2);
                string day = splitTimespanStrs[0].Substring(6, 2);

                int t_year = int.Parse(year);
                int t_month = int.Parse(month);
                int t_day = int.Parse(day);

                // Rejects out-of-range parts here instead of letting the DateTime constructor
                // throw. A day of 31 in a shorter month still reaches the constructor.
                if (t_year < 2000 || t_year > 3000 ||
                    t_month < 1 || t_month > 12 ||
                    t_day < 1 || t_day > 31)
                {
                    return retVal;
                }

                // A fixed date ignores lookInFuture.
                retVal = new DateTime(t_year, t_month, t_day, hour, minute, 0);
            }
            else
            {
                // A name that is not a day gives Sunday, after logging.
                DayOfWeek dayOfWeek = DayOfWeek.Sunday;
                // Only exact day names such as "Monday" pass this check.
                if (Enum.IsDefined(typeof(DayOfWeek), splitTimespanStrs[0]))
                {
                    dayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), splitTimespanStrs[0], true);
                }
                else
                {
                    RxLog.Error("invalid timespan day of week: " + splitTimespanStrs[0],RxLog.ReportingMethod.LocalAndRemote);
                }

                // Starts from today's date at midnight in client time.
                retVal = ClientTime.CurrentTime().Date;
                DayOfWeek currDayOfWeek = retVal.DayOfWeek;
                // Moves to that weekday in the current Sunday-to-Saturday week. For example, on a
                // Wednesday a "Monday" entry moves back two days.
                retVal = retVal.AddDays((int)dayOfWeek - (int)currDayOfWeek);
                retVal = retVal.AddHours(hour).AddMinutes(minute);
                // A time already past is moved a week ahead when looking forward, and a time still
                // to come is moved a week back when looking back. For example, at Wednesday 10:00,
                // "Monday-09-00" gives next Monday looking forward and this week's Monday looking
                // back.
                if (lookInFuture && retVal < ClientTime.CurrentTime())
                {
                    retVal = retVal.AddDays(7.0);
                }
                else if (!lookInFuture && retVal > ClientTime.CurrentTime())
                {
                    retVal = retVal.AddDays(-7.0);
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Gives a file name and its XML text; LoadMissionXMLs uses it.
    /// </summary>
    public delegate void XMLStringCallback(string filename, string xmlStr);

    // XML helper functions
    public static void CacheXMLFile(string file, string asset)
    {
        // Keys are stored lowercase, and a new text under the same name replaces the old one.
        file = file.ToLower();
        xmlCache[file] = asset;
    }

    /// <summary>
    /// Caches every asset of the bundle under its object name.
    /// </summary>
    public static void CacheXMLBundle(AssetBundle bundle)
    {
        foreach (UnityEngine.Object UnityObject in bundle.LoadAllAssets())
        {
            TextAsset xml = UnityObject as TextAsset;
            // Each asset is expected to be a TextAsset.
            CacheXMLFile(UnityObject.name, xml.text);
        }
    }

    /// <summary>
    /// The name is matched exactly as given, without lowercasing.
    /// </summary>
    public static bool HasXMLFileCached(string xmlFileName)
    {
        return xmlCache.ContainsKey(xmlFileName);
    }

    /// <summary>
    /// Writes this object to `path` as XML using a serializer for T, creating or replacing the
    /// file.
    /// </summary>
    public void SaveXML<T>(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            // The stream is closed when the block ends.
            serializer.Serialize(stream, this);
        }

    }

    /* XML Deserialization */
    public static T LoadXML<T>(string file) where T : class
    {
        // Turns a cached XML file into T. A null name or a name that is not cached is logged, and
        // the result is null.
        if (file == null)
        {
            RxLog.Error("LoadXML failed because the file was null", RxLog.ReportingMethod.LocalAndRemote);
            return null;
        }

        // Lowercased so it matches the keys CacheXMLFile stores.
        file = file.ToLower();

        if (!xmlCache.ContainsKey(file))
        {
            RxLog.Error("LoadXML failed because the file was not found: <" + file + ">", RxLog.ReportingMethod.LocalAndRemote);
            return null;
        }

        string xmlAsset = xmlCache[file];
        T retVal;

        // CharacterXML has its own deserializer instance; every other type uses the generic one.
        if (typeof(T) == typeof(CharacterXML))
        {
            retVal = characterDeserializer.Load<T>(file, xmlAsset);
        }
        else
        {
            retVal = genericXmlDeserializer.Load<T>(file, xmlAsset);
        }

        return retVal;
    }

    /// <summary>
    /// Returns the raw cached text, or null with a log entry when the file is not cached. The name
    /// is lowercased first.
    /// </summary>
    public static string LoadString(string file)
    {
        file = file.ToLower();
        if (!xmlCache.ContainsKey(file))
        {
            Debug.LogError("Attempting to load a data file that wasn't baked into the GameData bundle <" + file + ">.");
            return null;
        }

        return xmlCache[file];
    }

    //load the required mission xml files, notifying a listener when all data has been fetched. If the files
    //are already in the xmlCache, the data is returned syncronously to the caller.
    public static void LoadMissionXMLs(List<string> files, XMLStringCallback callback)
    {
        // Files already cached are handed to callback right away, on the caller's stack. The rest
        // are requested from the server in one request.
        List<string> filesToLoad = new List<string>();
        foreach (string filename in files)
        {
            // Names are looked up without lowercasing.
            if (!xmlCache.ContainsKey(filename))
            {
                filesToLoad.Add(filename);
            }
            else
            {
                // Hands a cached file to the callback at once.
                callback(filename, xmlCache[filename]);
            }
        }

        // Sends a request only when something is missing.
        if (filesToLoad.Count > 0)
        {
            RxMission_MissionXMLsRequest request = new RxMission_MissionXMLsRequest();
            request.missionNames = new List<string>(filesToLoad);
            // The response handler caches the returned files and then goes through the whole
            // original list again.
            CommsManager.Instance.RequestServerResponse(
                request,
                delegate(bool receivedResponse, RxMission_MissionXMLsResponse response)
                {
                    if (receivedResponse)
                    {
                        if (response.success)
                        {
                            // Caches every returned file name and text pair.
                            for (int i = 0; i < response.missionXMLStringPairs.Count; ++i)
                            {
                                CacheXMLFile(response.missionXMLStringPairs[i].key, response.missionXMLStringPairs[i].value);
                            }

                            // Every file in the original list that is cached now is called back,
                            // so files already delivered above are delivered a second time. Files
                            // the server did not return are logged instead.
                            foreach (string filename in files)
                            {
                                if (xmlCache.ContainsKey(filename))
                                {
                                    callback(filename, xmlCache[filename]);
                                }
                                else
                                {
                                    Dictionary<string, string> extraData = new Dictionary<string, string>();
                                    extraData.Add("filename", filename);
                                    RxLog.Warning("Failed to cache xml file for filename", RxLog.ReportingMethod.LocalAndRemote, false, extraData);
                                }
                            }
                        }
                        else
                        {
                            // The server's failure reason is shown to the player.
                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
                        }
                    }
                    else
                    {
                        // No response at all shows a generic connection error.
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_serverfailedrespond"));
                    }
                },
                false,
                10.0f);
        }
    }

    //same as above, but just loads from the cache instead of also requesting from the server
    public static T LoadXMLFromString<T>(string file) where T : class
    {
        // Same as LoadXML, but it always uses the generic deserializer and logs through
        // Debug.LogError.
        file = file.ToLower();
        if (!xmlCache.ContainsKey(file))
        {
            Debug.LogError("Attempting to load a data file that wasn't baked into the GameData bundle <" + file + ">.");
            return null;
        }

        string xmlAsset = xmlCache[file];
        // Deserializes the cached text into T.
        return genericXmlDeserializer.Load<T>(file, xmlAsset);
    }

    // This loads XML from a give path into our XML cache so that we can write XML out to file and deserialize it at
    // runtime (and not require special-case support from the deserializer).
    public void LoadAllXMLInPath(string diskPath)
    {
        // A missing folder is ignored.
        if (!Directory.Exists(diskPath))
        {
            return;
        }

        // files
        string[] filePaths = Directory.GetFiles(diskPath);
        foreach (string filePath in filePaths)
        {
            // Only files ending in .xml are loaded.
            if (!filePath.EndsWith(".xml"))
            {
                continue;
            }

            // Data from disk
            var filename = Path.GetFileName(filePath);
            // Removes the four characters of ".xml". A file in a subfolder is cached by its file
            // name alone, so a later file with the same name replaces an earlier one.
            filename = filename.Substring(0, filename.Length - 4);
            XmlDocument xmlDoc = new XmlDocument();
            // No external resources such as DTDs are fetched while the file is parsed.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filePath);

            using (StringWriter sw = new StringWriter())
            using (XmlWriter xw = XmlWriter.Create(sw))
            {
                // The parsed document is written back to a string, and that text goes into the
                // cache.
                xmlDoc.WriteTo(xw);
                xw.Flush();
                String xmlString = sw.GetStringBuilder().ToString();
                // Stored like bundle XML, so LoadXML can read it.
                CacheXMLFile(filename, xmlString);
            }
        }

        // folders
        string[] dirPaths = Directory.GetDirectories(diskPath);
        // Subfolders are loaded recursively, each one after the files of its parent folder.
        foreach (string dirPath in dirPaths)
        {
            // Loads the subfolder in the same way.
            LoadAllXMLInPath(dirPath);
        }
    }
}
