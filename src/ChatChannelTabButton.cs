/*
 * Tab button for one chat channel that hides itself when the channel is guild war chat and there
 * is no guild war or no local player.
 */
using Assets.Scripts.Game.Shared;

public class ChatChannelTabButton : TabButton
{
    public ChatManager.ChatChannel chatChannelType;

    /// <summary>
    /// Looked up from the chat manager on every read, not cached.
    /// </summary>
    public IChatRoom ChatRoomForTab
    {
        get
        {
            return ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(this.chatChannelType);
        }
    }

    private void Start()
    {
        if (chatChannelType == ChatManager.ChatChannel.GuildWar)
        {
            if (ClientAccountData.LocalPlayer == null || ClientAccountData.LocalPlayer.guildWarManager.guildWar == null)
            {
                this.NullSafeSetActive(false);
            }
        }
    }
}
