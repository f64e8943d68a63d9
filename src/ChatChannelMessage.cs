/*
 * A chat message tied to the channel it arrived on, which reads guild flags from its JSON and
 * turns itself into a localized display string. GetFormattedChatMessage picks one format in
 * priority order: error, special event text as is, historical, the guild formats, then the
 * default. The two public formatted properties differ only in whether the historical format is
 * allowed. Reading the announcement flag also writes the message text into the local player's
 * guild data.
 */
using Engine.Network;
using Matrix.Xmpp.Client;
using System.Text;

public class ChatChannelMessage : ChatMessage
{
    private bool _isGuildAnnouncement;
    private bool _isGuildOfficerMessage;
    private ChatManager.ChatChannel _channel;

    public ChatChannelMessage(ChatManager.ChatChannel channel, Message message) : base(message)
    {
        this._channel = channel;
    }

    public ChatChannelMessage(ChatManager.ChatChannel channel, Matrix.Xmpp.Base.Error messageError) : base(messageError)
    {
        this._channel = channel;
    }

    public bool IsGuildOfficerMessage { get { return this._isGuildOfficerMessage; } }
    public bool IsGuildAnnouncement { get { return this._isGuildAnnouncement; } }

    /// <summary>
    /// Exposes the base's special event data; when it is non-null, the formatter prints the bare
    /// message text with no name or format.
    /// </summary>
    public JsonObject SpecialEventData { get { return this._specialEventData; } }

    public string FormattedChatMessage
    {
        get
        {
            return GetFormattedChatMessage(true);
        }
    }

    /// <summary>
    /// Formats historical messages as if they were live, so a historical guild member message gets
    /// the guild member format.
    /// </summary>
    public string FormattedChatMessageNotHistorical
    {
        get
        {
            return GetFormattedChatMessage(false);
        }
    }

    /// <summary>
    /// The first matching case wins. A guild announcement never takes the historical format, even
    /// when historical formatting is allowed, so on the Guild channel it always gets the
    /// announcement prefix and format. Officer and member formats apply only on the Guild channel;
    /// elsewhere a message with the officer flag still gets the default format.
    /// </summary>
    private string GetFormattedChatMessage(bool allowHistorical)
    {
        StringBuilder outputMessageStringBuilder = new StringBuilder();

        if (this._isErrorMessage == true)
        {
            outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_error_username", this.SenderNickname));
            outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_error_message", this.MessageText));
        }
        else if (this._specialEventData != null)
        {
            outputMessageStringBuilder.Append(this.MessageText);
        }
        else if (this.IsHistoricalMessage == true && !this.IsGuildAnnouncement && allowHistorical)
        {
            outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_historical_playername", this.SenderNickname));
            outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_historical_message", this.MessageText));
        }
        else if (this._channel == ChatManager.ChatChannel.Guild)
        {
            if (this.IsGuildAnnouncement == true)
            {
                outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_guildannouncement_prefix"));
                outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_guildannouncement", this.MessageText));
            }
            else if (this.IsGuildOfficerMessage == true)
            {
                outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_guildofficer_playername", this.SenderNickname));
                outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_guildofficer_message", this.MessageText));
            }
            else
            {
                outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_guildmember_playername", this.SenderNickname));
                outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_guildmember_message", this.MessageText));
            }
        }
        else
        {
            outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_playername", this.SenderNickname));
            outputMessageStringBuilder.Append(GameDataManager.getLocalizedString("chatformat_message", this.MessageText));
        }

        return outputMessageStringBuilder.ToString();
    }

    protected override void ProcessJsonFromMessage(JsonObject json)
    {
        // Each flag is true only when its key is present and holds true; a missing key leaves it
        // false.
        this._isGuildOfficerMessage = json.ContainsKey(CHATJSON_IS_GUILD_OFFICER_MESSAGE) && json.GetBool(CHATJSON_IS_GUILD_OFFICER_MESSAGE);
        this._isGuildAnnouncement = json.ContainsKey(CHATJSON_IS_GUILD_ANNOUNCEMENT) && json.GetBool(CHATJSON_IS_GUILD_ANNOUNCEMENT);

        // Every announcement processed here overwrites the local player's stored guild
        // announcement with this message's text.
        if (this._isGuildAnnouncement)
        {
            // Update guild announcement
            ClientAccountData.LocalPlayer.guildData.announcement = this._messageText;
        }
    }
}
