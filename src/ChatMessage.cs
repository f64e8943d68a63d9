/*
 * Models one chat line built from an XMPP message, an XMPP error or locally typed text, and builds
 * the compact JSON body that outgoing messages use. A body starting with "{" is read as JSON using
 * the short keys below, and special-event payloads are turned into display text by
 * ChatSpecialEvent. Other bodies are read as plain text, with the sender taken from the address.
 * User text goes through SanitizeMessageString on every path. A JSON message whose special-event
 * data, event type or sender gukey cannot be read makes the constructor throw, so no object is
 * created for it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Matrix.Xmpp.Base;
using System.Text.RegularExpressions;
using DG.Tweening;
using Matrix.Xmpp.Delay;
using Engine.Network;

public class ChatMessage
{
    /// <summary>
    /// Applied before the other sanitizing steps. Being a static field rather than a const, it can
    /// be reassigned at runtime.
    /// </summary>
    public static int CHAT_MESSAGE_CHARACTER_LIMIT = 255;

    /// <summary>
    /// These keys are written by JSONChatMessageForParams and read by ProcessMessageAsJSON, so both
    /// sides must use the same strings.
    /// </summary>
    public const string CHATJSON_MESSAGE = "m"; // String
    public const string CHATJSON_PLAYERGUKEY = "pgk"; // String
    public const string CHATJSON_PLAYERNAME = "pn"; // String
    public const string CHATJSON_IS_SPECIAL = "isc"; // Bool
    public const string CHATJSON_SPECIAL_EVENT_DATA = "sed"; // JSON
    public const string CHATJSON_SPECIAL_EVENT_TYPE = "set"; // String
    public const string CHATJSON_IS_GUILD_OFFICER_MESSAGE = "gom"; // Bool
    public const string CHATJSON_IS_GUILD_ANNOUNCEMENT = "iga"; // Bool

    public const string CHATJSON_BASE_XML_NAME = "bxn";
    public const string CHATJSON_HERO_NAME_LOC = "hnl";
    public const string CHATJSON_STARS = "s";
    public const string CHATJSON_IS_ASCENDED = "ia";
    public const string CHATJSON_RANK = "ra";

    public const string CHATJSON_JEWEL_SLOT = "jwt";
    public const string CHATJSON_JEWEL_LEVEL = "jwl";
    public const string CHATJSON_JEWEL_STAT = "jst";
    public const string CHATJSON_JEWEL_STARS = "jtr";
    public const string CHATJSON_JEWEL_ABILITY_KEY = "jak";

    public const string CHATJSON_EQUIPMENT_JEWELS = "jws";

    public const string CHATJSON_EQUIPMENT_KEY = "eqk";
    public const string CHATJSON_EQUIPMENT_SET = "est";
    public const string CHATJSON_EQUIPMENT_STAT = "ett";
    public const string CHATJSON_EQUIPMENT_STARS = "etr";
    public const string CHATJSON_EQUIPMENT_LEVEL = "eql";
    public const string CHATJSON_EQUIPMENT_RARITY = "eqr";
    public const string CHATJSON_EQUIPMENT_SLOT = "esl";
    public const string CHATJSON_EQUIPMENT_ARTIFACT_KEY = "eak";
    public const string CHATJSON_EQUIPMENT_ABILITY_KEY = "eab";

    public const string CHATJSON_GUILD_CONQUEST_STAGE = "gcs";

    public const string CHATJSON_GUILDWAR_LOCATION = "gwl";
    public const string CHATJSON_GUILDWAR_BOOST_TYPE = "gwbt";
    public const string CHATJSON_GUILDWAR_PREV_GUILD_NAME = "gwpgn";
    public const string CHATJSON_GUILDWAR_NEW_GUILD_NAME = "gwngn";

    public const string CHATJSON_ITEMGUKEY = "igk";
    public const string CHATJSON_QUEST_KEY = "qk";
    public const string CHATJSON_TOURNAMENT_KEY = "tk";

    public const string CHATJSON_GUILD_NAME = "gn";

    public const string CHATJSON_REPLAY_GUKEY = "rpid";
    public const string CHATJSON_OPPONENT_PLAYERNAME = "rpon";
    public const string CHATJSON_SUCCESS = "sccs";

    public const string CHATJSON_COOP_DIFFICULTY = "cd";

    public const string CHATJSON_COOP_CHATROOM_STATUS = "ccs";
    public const string CHATJSON_COOP_ROOM_STATUS = "crs";
    public const string CHATJSON_COOP_FLOOR_WIN = "cfw";

    public const string CHATJSON_LOCALIZATION_KEY = "lk";

    protected DateTime _timestamp;
    protected RxGukey _senderGukey;
    protected string _senderNickname;
    protected string _messageText;
    protected bool _isErrorMessage;
    protected bool _isHistoricalMessage;

    /// <summary>
    /// Non-null only for a successfully parsed special-event message; IsSpecialEventMessage reads
    /// this rather than a separate flag.
    /// </summary>
    protected JsonObject _specialEventData;
    public ChatSpecialEvent.SpecialEventType SpecialEventType {get; private set;}

    public ChatMessage(Message message)
    {
        // Receive time; a delayed history message replaces it with the delay stamp.
        _timestamp = DateTime.UtcNow;

        // Only the first character decides the route, so a body like "{oops" is still sent to the
        // JSON parser.
        if ( message.Body.StartsWith("{") )
            ProcessMessageAsJSON(message);
        else
            ProcessMessageAsPlainText(message);
    }

    public ChatMessage(Error messageError)
    {
        _timestamp = DateTime.UtcNow;
        // Errors show the localized system name and leave the sender gukey at its default.
        _senderNickname = GameDataManager.getLocalizedString("chat_system_username");
        _messageText = messageError.Text;
        _isErrorMessage = true;
    }

    public ChatMessage(string senderNickname, RxGukey senderGukey, string message)
    {
        _timestamp = DateTime.UtcNow;
        _senderNickname = senderNickname;
        _senderGukey = senderGukey;
        _messageText = SanitizeMessageString(message);
    }

    public static string JSONChatMessageForParams(string message, string playerName, string playerGukey, bool isGuildOfficerMessage = false, bool isGuildAnnouncement = false, JsonObject specialEventData = null)
    {
        // The presence of event data alone makes a message special. The "m" key is then omitted
        // and any message text is ignored, because receivers build the text from the event data.
        bool isSpecialEvent = specialEventData != null;
        JsonObject chatMessageJson = new JsonObject();

        if (!isSpecialEvent)
        {
            chatMessageJson.PutString(ChatMessage.CHATJSON_MESSAGE, SanitizeMessageString(message));
        }

        chatMessageJson.PutString(ChatMessage.CHATJSON_PLAYERGUKEY, playerGukey);
        chatMessageJson.PutString(ChatMessage.CHATJSON_PLAYERNAME, playerName);

        if (isSpecialEvent)
        {
            chatMessageJson.PutBool(ChatMessage.CHATJSON_IS_SPECIAL, true);
            chatMessageJson.PutJsonObject(ChatMessage.CHATJSON_SPECIAL_EVENT_DATA, specialEventData);
        }

        // Flags are written only when true, so readers must treat a missing key as false.
        if ( isGuildOfficerMessage )
            chatMessageJson.PutBool(ChatMessage.CHATJSON_IS_GUILD_OFFICER_MESSAGE, true);

        if ( isGuildAnnouncement )
            chatMessageJson.PutBool(ChatMessage.CHATJSON_IS_GUILD_ANNOUNCEMENT, true);

        return chatMessageJson.ToString();
    }

    private static string SanitizeMessageString(string message)
    {
        // For example, a 300-character message is cut to 255 first, so removals and masking can
        // leave it shorter. Text "a{b}" becomes "ab".
        message = message.Substring(0, Math.Min(CHAT_MESSAGE_CHARACTER_LIMIT, message.Length));
        // With braces removed, sanitized text can never begin with "{", which the Message
        // constructor uses to choose JSON parsing.
        message = message.Replace("{", string.Empty);
        message = message.Replace("}", string.Empty);
        message = message.Replace("[", string.Empty);
        message = message.Replace("]", string.Empty);


        // Replace swaps every occurrence of a match value at once, so repeated words are all
        // masked on the first hit and later duplicate matches change nothing. The aggressive
        // filter then runs on the already masked text.
        MatchCollection collection = GameDataManager.badWordFilter.Matches(message);
        for (int i = 0; i < collection.Count; i++)
        {
            message = message.Replace(collection[i].Value, "@#$!");
        }

        collection = GameDataManager.aggressiveBadWordFilter.Matches(message);
        for (int i = 0; i < collection.Count; i++)
        {
            message = message.Replace(collection[i].Value, "****");
        }

        // HTML is stripped last, after masking.
        message = StripHtml(message);

        return message;
    }

    public static string StripHtml(string inputHTML)
    {
        // The second alternative removes any tag. The first also removes the whitespace between a
        // tag and a following "<". For example, "<b> <i>hi</i>" becomes "hi".
        string strippedHTML = Regex.Replace(inputHTML, @"<[^>]+>\s+(?=<)|<[^>]+>", string.Empty);
        return strippedHTML;
    }

    /// <summary>
    /// Hook for subclasses. The base version does nothing, and it runs only at the end of JSON
    /// processing, after every field is set.
    /// </summary>
    virtual protected void ProcessJsonFromMessage(JsonObject json)
    {

    }

    private void ProcessMessageAsJSON(Message message)
    {
        JsonObject chatJson;

        try
        {
            chatJson = new JsonObject(message.Body);
        }
        catch (Exception e)
        {
            RxLog.Warning("Error parsing json in chat message", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>{ {"messageBody", message.Body}, {"exceptionMessage", e.Message} } );
            chatJson = null;
        }

        // A delay element marks the message as replayed history.
        Delay delayElement = message.Delay;
        bool isSpecialEvent;
        // A missing flag means the message is not special.
        isSpecialEvent = chatJson.ContainsKey(CHATJSON_IS_SPECIAL) && chatJson.GetBool(CHATJSON_IS_SPECIAL);

        // The nickname is set before event text is built, because the formatter receives it.
        _senderNickname = chatJson.GetString(CHATJSON_PLAYERNAME);
        if ( _senderNickname != null )
            _senderNickname = StripHtml(_senderNickname);
        if ( delayElement != null )
        {
            _isHistoricalMessage = true;
            _timestamp = delayElement.Stamp.ToUniversalTime();
        }

        if (isSpecialEvent)
        {
            try
            {
                // The event data is copied into a new JsonObject. On failure the rethrow aborts
                // construction, so the message is dropped.
                _specialEventData = new JsonObject(chatJson.GetJsonObject(CHATJSON_SPECIAL_EVENT_DATA));
            }
            catch (Exception e)
            {
                RxLog.Warning("Error parsing specialEventData in chat message: " + chatJson, RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>{ {"exception", e.Message} } );
                _specialEventData = null;
                isSpecialEvent = false;

                // We purposefully throw the exception here to prevent the message from going through.
                throw new Exception("Unable to parse special event data from chat message.");
            }
        }

        if (isSpecialEvent)
        {
            try
            {
                // Enum.Parse is case-sensitive and throws on an unknown name, such as an event
                // type this client's enum lacks. The catch below turns that into a thrown
                // exception.
                ChatSpecialEvent.SpecialEventType eventType = (ChatSpecialEvent.SpecialEventType) Enum.Parse(typeof(ChatSpecialEvent.SpecialEventType), _specialEventData.GetString(CHATJSON_SPECIAL_EVENT_TYPE));

                _messageText = ChatSpecialEvent.FormattedTextForSpecialEventOfType(eventType, _senderNickname, _specialEventData);
                SpecialEventType = eventType;
            }
            catch (Exception e)
            {
                RxLog.Warning("Error parsing specialEventData in chat message: " + chatJson, RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>{ {"exception", e.Message} } );
                _specialEventData = null;
                _messageText = null;

                // We purposefully throw the exception here to prevent the message from going through.
                throw new Exception("Unable to determine special event type");
            }
        }
        else
        {
            _messageText = SanitizeMessageString(chatJson.GetString(CHATJSON_MESSAGE));
        }
        // The gukey is parsed last, so a bad sender gukey drops the message even when its text was
        // already built.
        string senderGukeyString = chatJson.GetString(CHATJSON_PLAYERGUKEY);
        RxGukey senderGukey;
        try
        {
            senderGukey = new RxGukey(senderGukeyString);
        }
        catch (Exception e)
        {
            RxLog.Warning("Error parsing gukey from chat message", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string> { {"gukeyString", senderGukeyString}, {"exceptionMessage", e.Message} } );
            senderGukey = default(RxGukey);

            // We purposefully throw the exception here to prevent the message from going through.
            throw new Exception("Unable to determine player gukey from chat message.");
        }
        _senderGukey = senderGukey;
        // Called only after the gukey succeeds, so subclasses see a fully populated message.
        ProcessJsonFromMessage(chatJson);
    }

    private void ProcessMessageAsPlainText(Message message)
    {
        Delay delayElement = message.Delay;

        // For plain text, the user part of the sender address serves as the nickname and is also
        // tried as a gukey. A failure here is only logged locally; the default gukey is kept and
        // the message is still created.
        _senderNickname = message.From.User;
        try
        {
            _senderGukey = new RxGukey(_senderNickname);
        }
        catch (Exception)
        {
            RxLog.Warning("Unable to parse senderGukey from senderNickname", RxLog.ReportingMethod.LocalOnly, true);
            _senderGukey =  default(RxGukey);
        }

        _messageText = SanitizeMessageString(message.Body);
        if ( delayElement != null )
        {
            _isHistoricalMessage = true;
            _timestamp = delayElement.Stamp;
        }
    }

    public string SenderNickname
    {
        get
        {
            return _senderNickname;
        }
    }

    public RxGukey SenderGukey
    {
        get
        {
            return _senderGukey;
        }
    }

    public string MessageText
    {
        get
        {
            return _messageText;
        }
    }

    public DateTime UTCTimeStamp
    {
        get
        {
            return _timestamp;
        }
    }

    public bool IsHistoricalMessage
    {
        get
        {
            return _isHistoricalMessage;
        }
    }

    public bool IsSpecialEventMessage
    {
        get { return _specialEventData != null; }
    }

    /// <summary>
    /// Reads the expiry in minutes from game data by key. A negative value, such as the default -1,
    /// means the message never expires. For example, with 30, a 45-minute-old message returns false
    /// and a 10-minute-old one returns true.
    /// </summary>
    public bool IsMessageRecent(string expirationMinutesGD, int expirationMinutesDefault = -1)
    {
        int expirationMinutes = GameDataManager.gameDefs.GetIntWithDefault(expirationMinutesGD, expirationMinutesDefault);
        if ( expirationMinutes < 0)
            return true;
        return (ClientTime.CurrentTime() - UTCTimeStamp).TotalMinutes < expirationMinutes;
    }
}
