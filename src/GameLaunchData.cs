/*
 * Parses a game-launch JSON response into settings the client reads later. The constructor first
 * reads the "clientvars" sub-object for links, feature flags and build-scoped version values,
 * whatever the outcome. It then checks "success". On success it fills the player identity, game
 * server endpoint, regions and chat connection data; on failure it records the error code and logs
 * a warning. Most values have private setters, and the lookup methods at the end read the maps the
 * constructor built, returning null or 0 for unknown keys.
 */
using System;
using System.Collections.Generic;
using Engine.Network;

public class GameLaunchData
{
    private string _playerAccessToken;
    private int _serverConnectionPort;
    private string _serverConnectionAddress;
    private string _chatConnectionAddress;
    private string _chatConnectionLogin;
    private string _chatConnectionPassword;
    private string _chatConnectionResource;
    private string _geoipAddr;
    private string _countryCode;
    private string _playerGukey;
    private string _currentRegion;
    private string _playerEmail;
    /// <summary>
    /// Holds region keys in the order regions.Keys yields them, for GetAvailableRegions;
    /// _availableRegions below maps the same keys to their values.
    /// </summary>
    private List<string> _availableRegionsList = new List<string>();
    private Dictionary<string, string> _availableRegions = new Dictionary<string, string>();

    /// <summary>
    /// Keyed by locale strings from GameDataManager, with an entry only for locales whose
    /// chatChannelCount key exists in clientvars.
    /// </summary>
    private Dictionary<string, int> _chatChannelsPerRegion = new Dictionary<string, int>();
    /// <summary>
    /// Filled only on success, with four entries keyed by the ChatManager domain constants; it
    /// stays empty after a failed launch.
    /// </summary>
    private Dictionary<string, string> _chatDomains = new Dictionary<string, string>();

    /// <summary>
    /// Seconds from the response's time_left field, 0 when absent; unlike the properties, callers
    /// can write this public field.
    /// </summary>
    public int BanSecondsRemaining;

    public GameLaunchData(JsonObject data)
    {
        JsonObject clientVars = data.GetJsonObject("clientvars");

        SupportURL = "https://support.game-studio.example";
        // The default is assigned first so that a missing supportUrl keeps it; the other links
        // default to null instead.
        SupportURL = clientVars.GetString("supportUrl", SupportURL);
        ForumURL = clientVars.GetString("forumUrl", null);
        RedditURL = clientVars.GetString("redditUrl", null);
        TwitchURL = clientVars.GetString("twitchUrl", null);
        TwitterURL = clientVars.GetString("twitterUrl", null);
        FacebookURL = clientVars.GetString("facebookUrl", null);
        YoutubeURL = clientVars.GetString("youtubeUrl", null);
        AccountRegistryEnabled = clientVars.GetBool("accountRegistryEnabled", false);
        GuildWarBoostsEnabled = clientVars.GetBool("GuildWarBoostsEnabled", false);

        BraredexTrackerURL = clientVars.GetString("braredexTrackerURL", AdSDKManager.BRAREDEX_TEST_TRACKER_URL);

        AWFreeArtifactsEnabled = clientVars.GetBool("awfreeartifactsenabled", false);
        // A comma-separated list, so "a,b,c" becomes ["a","b","c"]; when absent the property stays
        // null rather than becoming an empty array.
        string artifactsAllowedString = clientVars.GetString("awfreeartifactsallowed", null);
        if (artifactsAllowedString != null)
        {
            AWFreeArtifactsAllowed = artifactsAllowedString.Split(new Char[] { ',' });
        }

        // Defaults to true, so a response with no success field is treated as a successful launch.
        Success = data.GetBool("success", true);

        CDNUrl = data.GetString("assetPath", string.Empty);

        BanSecondsRemaining = data.GetInt("time_left", 0);
        MinimumFullDownloadingRequestLevel = clientVars.GetInt("MinimumFullDownloadingRequestLevel", 61);

        string bundleGenDate = VelmeTix.GetBuildNumber();

        // Keys are scoped to the current build number: for build "123" the lookup is
        // "123:manifestVersion", and the build number itself is the fallback version.
        string manifestVersionKey = bundleGenDate + ":manifestVersion";
        ManifestVersionString = clientVars.GetString(manifestVersionKey, bundleGenDate);

        string resetVersionKey = bundleGenDate + ":cacheResetVersion";
        // 0 when no reset version is configured for this build.
        CacheResetVersion = clientVars.GetInt(resetVersionKey, 0);

        // Locales without a matching key get no entry and read as 0 through
        // GetAvailableChatChannelsForRegionValue.
        foreach (string locale in GameDataManager.GetAvailableLocales())
        {
            string chatChannelsKey = "chatChannelCount:" + locale;
            if (clientVars.ContainsKey(chatChannelsKey))
            {
                _chatChannelsPerRegion[locale] = clientVars.GetInt(chatChannelsKey);
            }
        }

        string keyLoginFailureMessage = "loginFailureMessage:" + GameDataManager.GetCurrentLocale();
        // Reads only the current locale's message, such as "loginFailureMessage:en", and turns
        // each literal backslash-n pair into a real newline; empty string when absent.
        LoginFailureMessage = clientVars.GetString(keyLoginFailureMessage, String.Empty).Replace("\\n", "\n");

        androidAppId = clientVars.GetString("googlePlayAppStoreId", null);

        // -1 marks that no size was provided.
        CDNContentSizeMB = clientVars.GetInt("cdnContentSizeMB", -1);

        // no reason to parse anything if this fails, just return with the error info
        if (Success)
        {
            _playerGukey = data.GetString("playerGukey");
            _playerAccessToken = data.GetString("playerAccessToken");
            _playerEmail = data.GetString("registeredEmail", null);
            long registrationMillis = data.GetLong("playerDateCreated", 0);
            // A missing creation time passes 0 to the converter.
            RegistrationDate = TimeTools.JavaMillisecondsToDateTime(registrationMillis);
            
            // Endpoint precedence is a debug-forced IP, then the FORCE_SERVER_IP build setting,
            // then the localhost development flag, and only otherwise the host and port from the
            // response; each override uses port 9001.
            if (DebugManager.Instance.ForcedIPAddress != null)
            {
                _serverConnectionAddress = DebugManager.Instance.ForcedIPAddress.ToString();
                
                _serverConnectionPort = 9001;
            }
            else if (BuildConfig.GetStrConfigValue("FORCE_SERVER_IP") != null)
            {
                _serverConnectionAddress = BuildConfig.GetStrConfigValue("FORCE_SERVER_IP");
                _serverConnectionPort = 9001;
            }
            else if (BuildConfig.GetBoolConfigValue("LOCALHOST_SERVER_DEVELOPMENT"))
            {
                _serverConnectionAddress = "localhost";

                _serverConnectionPort = 9001;
            }
            else
            {
                _serverConnectionAddress = data.GetString("gameServerHost");
                _serverConnectionPort = data.GetInt("gameServerPort");
            }

            _geoipAddr = data.GetString("geoipAddr", "n/a");
            _countryCode = data.GetString("country", "n/a");
            JsonObject regions = data.GetJsonObject("availableRegions");
            // Each region key goes into both the list, which keeps order, and the dictionary,
            // which serves lookups; a missing value falls back to "n/a".
            foreach (string key in regions.Keys)
            {
                _availableRegions.Add(key, regions.GetString(key, "n/a"));
                _availableRegionsList.Add(key);
            }
            _currentRegion = data.GetString("currentRegion", "n/a");

            _chatConnectionAddress = data.GetString("chatHost");
            _chatConnectionLogin = data.GetString("chatUsername");
            _chatConnectionPassword = data.GetString("chatPassword");
            _chatConnectionResource = data.GetString("chatResource");
            _chatDomains.Add(ChatManager.GLOBAL_CHAT_DOMAIN_KEY, data.GetString(ChatManager.GLOBAL_CHAT_DOMAIN_KEY));
            _chatDomains.Add(ChatManager.GUILD_CHAT_DOMAIN_KEY, data.GetString(ChatManager.GUILD_CHAT_DOMAIN_KEY));
            // The alliance-war domain falls back to the global chat domain when the response omits
            // its own key.
            _chatDomains.Add(ChatManager.ALLIANCEWAR_CHAT_DOMAIN_KEY, data.GetString(ChatManager.ALLIANCEWAR_CHAT_DOMAIN_KEY, data.GetString(ChatManager.GLOBAL_CHAT_DOMAIN_KEY)));
            _chatDomains.Add(ChatManager.COOPDUNGEON_CHAT_DOMAIN_KEY, data.GetString(ChatManager.COOPDUNGEON_CHAT_DOMAIN_KEY));
            LoadScreensAsync = clientVars.GetBool("loadScreensAsync", false);
            ReplayUploadURL = clientVars.GetString("replayUploadURL", String.Empty);
            ReplayDownloadURL = clientVars.GetString("replayDownloadURL", String.Empty);
            ReplaySharingEnabled = clientVars.GetBool("replaySharingEnabled", true);
            IsDirectGuildChatEnabled = clientVars.GetBool("directGuildChatEnabled", false);
            // Guild war replay sharing depends on general replay sharing: if replaySharingEnabled
            // is false, this is false whatever guildWarReplaySharingEnabled says.
            GuildWarReplaySharingEnabled = ReplaySharingEnabled && clientVars.GetBool("guildWarReplaySharingEnabled", true);
            CrownsEnabled = clientVars.GetBool("crownsEnabled", false);
            VerbosePurchaseLoggingEnabled = clientVars.GetBool("verboseIAPLogging", false);
            GIFResolution = clientVars.GetInt("GIFResolution", 480);
            AllowFriendGifting = clientVars.GetBool("allowFriendGifting", false);
            BattleshipsEnabled = clientVars.GetBool("airshipsFeatureEnabled", false);
            DisableRebuildVouchersOnClaim = clientVars.GetBool("disableRebuildVouchersOnClaim", false);
        }
        else
        {
            // On this path the success-only fields keep their defaults (null, 0, false), so
            // callers must check Success before using them.
            ErrorCode = data.GetString("errorCode", "n/a");
            string debugText = data.GetString("debugText", "n/a");

            Dictionary<string, string> extra = new Dictionary<string, string>();
            extra.Add("debugText", debugText);
            extra.Add("errorCode", ErrorCode);
            // Sends the error code and debug text as extra fields, both locally and remotely.
            RxLog.Warning("GameLaunch failure: " + ErrorCode, RxLog.ReportingMethod.LocalAndRemote, false, extra);
        }
    }

    #region public properties

    /// <summary>
    /// Null after a failed launch, like the other values backed by success-only fields below.
    /// </summary>
    public string RumplayerGukey { get { return _playerGukey; } }

    public string PlayerAccessToken { get { return _playerAccessToken; } }

    public int GameServerPort { get { return _serverConnectionPort; } }

    public string GameServerAddress { get { return _serverConnectionAddress; } }

    public string ChatServerAddress { get { return _chatConnectionAddress; } }

    public string ChatLogin { get { return _chatConnectionLogin; } }

    public string ChatPassword { get { return _chatConnectionPassword; } }

    public string ChatResource { get { return _chatConnectionResource; } }

    public string GeoipAddr { get { return _geoipAddr; } }

    public string CountryCode { get { return _countryCode; } }

    public string CurrentRegion { get { return _currentRegion; } }

    public string RegisteredEmail { get { return _playerEmail; } }

    /// <summary>
    /// Holds the default DateTime after a failed launch, since it is set only on success.
    /// </summary>
    public DateTime RegistrationDate { get; private set; }

    public string SupportURL { get; private set; }

    public string ForumURL { get; private set; }

    public string RedditURL { get; private set; }

    public string YoutubeURL { get; private set; }

    public string FacebookURL { get; private set; }

    public string TwitterURL { get; private set; }

    public string TwitchURL { get; private set; }

    public bool Success { get; private set; }

    public string ErrorCode { get; private set; }

    public string CDNUrl { get; private set; }

    public int CDNContentSizeMB { get; private set; }

    public string ManifestVersionString { get; private set; }

    public int CacheResetVersion { get; private set; }

    public int MinimumFullDownloadingRequestLevel { get; private set; }
    
    public bool AccountRegistryEnabled { get; private set; }

    public string[] AWFreeArtifactsAllowed { get; private set; }

    public bool AWFreeArtifactsEnabled { get; private set; }

    public string LoginFailureMessage { get; private set; }

    public bool GuildWarReplaySharingEnabled { get; private set; }

    public bool ReplaySharingEnabled { get; private set; }

    public string ReplayUploadURL { get; private set; }

    public string ReplayDownloadURL { get; private set; }

    public int GIFResolution { get; private set; }

    public bool LoadScreensAsync { get; private set; }

    public bool GuildWarBoostsEnabled { get; private set; }

    public string BraredexTrackerURL { get; private set; }

    public bool IsDirectGuildChatEnabled { get; private set; }

    public bool CrownsEnabled { get; private set; }

    public bool VerbosePurchaseLoggingEnabled { get; private set; }

    public bool AllowFriendGifting { get; private set; }

    public bool BattleshipsEnabled { get; private set; }

    public bool DisableRebuildVouchersOnClaim { get; private set; }

    public string androidAppId { get; private set; }

    #endregion

    /// <summary>
    /// Returns null and logs a warning for an unknown key. After a failed launch the map is empty,
    /// so every key takes this path.
    /// </summary>
    public string GetChatDomainForKey(string key)
    {
        string result;
        if (!_chatDomains.TryGetValue(key, out result))
        {
            result = null;
            RxLog.Warning("No Chat Domain Found for Key: " + key, RxLog.ReportingMethod.LocalAndRemote, true, null);
        }
        return result;
    }

    /// <summary>
    /// Returns the internal list itself, so changes made by the caller alter this object's region
    /// list.
    /// </summary>
    public List<string> GetAvailableRegions()
    {
        return _availableRegionsList;
    }
    /// <summary>
    /// Returns null for an unknown region; a null regionID makes ContainsKey throw
    /// ArgumentNullException.
    /// </summary>
    public string GetAvailableRegionValue(string regionID)
    {
        if (_availableRegions.ContainsKey(regionID))
        {
            return _availableRegions[regionID];
        }
        return null;
    }

    /// <summary>
    /// Looks the ID up in the locale-keyed channel counts and returns 0 when no count was
    /// configured.
    /// </summary>
    public int GetAvailableChatChannelsForRegionValue(string regionID)
    {
        if (_chatChannelsPerRegion.ContainsKey(regionID))
        {
            return _chatChannelsPerRegion[regionID];
        }
        return 0;
    }
}
