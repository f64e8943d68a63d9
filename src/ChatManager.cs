/*
 * Manages the client's XMPP chat: one XmppManager component on a scene-persistent GameObject, a
 * map from channel to joined room, the local ignore list and a short history of one-to-one
 * messages. Login stores the launch data that supplies the server, credentials and per-channel
 * domains, then hooks the connection events and connects. Once connected, _OnChatConnected joins
 * the global and arena rooms, adds guild and guild war rooms if a guild is registered, and raises
 * OnChatConnected. Logout unsubscribes every room, empties the map, unhooks the events and closes
 * the connection. Room-building methods read _lastGameLaunch, so they need a login first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Game.GuildWar;
using Engine.Network;
using Matrix.Xmpp.Client;
using Messages.ignorelist;
using UnityEngine;

public class ChatManager
{
	/// <summary>
	/// Shared by all instances; each constructor destroys the previous component's GameObject and
	/// replaces it.
	/// </summary>
	private static XmppManager _xmppManager;

	public static readonly int GLOBAL_CHAT_DEFAULT_CHANNEL = 0;

	/// <summary>
	/// default(RxGukey) means no guild; _OnChatConnected joins guild chat only when this differs
	/// from it.
	/// </summary>
	private RxGukey _registeredGuild;

	private GameLaunchData _lastGameLaunch;

	public Action OnChatConnected;

	public Action<ChatMessage> OnOneToOneChatReceived;
    
    /// <summary>
    /// Holds one room per channel; joining a channel again overwrites its entry.
    /// </summary>
    private OrderedDictionary<ChatManager.ChatChannel, IChatRoom> _chatRooms = new OrderedDictionary<ChatManager.ChatChannel, IChatRoom>(new ChatManager.ChatChannelComparator());

	/// <summary>
	/// A stored PlayerPrefs "chatregion" wins over the current locale; setting it writes the value
	/// but does not rejoin any room.
	/// </summary>
	public string SelectedChatRegion
	{
		get
		{
			string region = GameDataManager.GetCurrentLocale();
			if (PlayerPrefs.HasKey("chatregion"))
			{
				region = PlayerPrefs.GetString("chatregion");
			}
			return region;
		}
		set
		{
			PlayerPrefs.SetString("chatregion", value);
		}
	}

	/// <summary>
	/// Stays -1 (GLOBAL_CHAT_CHANNEL_UNSELECTED) until JoinGlobalChat first picks an index, which
	/// then persists for this instance.
	/// </summary>
	public int SelectedGlobalChannelIndex { get; set; }

	private HashSet<RxGukey> IgnoredPlayerGukeys = new HashSet<RxGukey>();

	private List<ChatMessage> LastOneToOneChats = new List<ChatMessage>();

	public static readonly string GLOBAL_CHAT_DEFAULT_REGION = "en_us";

	public static readonly string GLOBAL_CHAT_DOMAIN_KEY = "chatGlobal";

	public static readonly string GUILD_CHAT_DOMAIN_KEY = "chatGuild";

	public static readonly string ALLIANCEWAR_CHAT_DOMAIN_KEY = "chatWars";

	public static readonly string COOPDUNGEON_CHAT_DOMAIN_KEY = "chatTown";

    public static readonly int GLOBAL_CHAT_CHANNEL_UNSELECTED = -1;

	public ChatManager()
	{
		SelectedGlobalChannelIndex = GLOBAL_CHAT_CHANNEL_UNSELECTED;
		if (_xmppManager != null)
		{
			UnityEngine.Object.Destroy(_xmppManager.gameObject);
			_xmppManager = null;
		}
		GameObject gameObject = new GameObject("XmppManager");
		// Keeps the connection object alive across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		_xmppManager = gameObject.AddComponent<XmppManager>();
	}

	public bool IsPlayerOnline(RxGukey playerGukey)
	{
		return this.IsPlayerOnline(playerGukey.ToString());
	}

	public bool IsPlayerOnline(string playerGukey)
	{
		return _xmppManager.IsUserOnline(playerGukey);
	}

	public int AvailableChatChannelsForRegion(string region)
	{
		return this._lastGameLaunch.GetAvailableChatChannelsForRegionValue(region);
	}

	public void PlayerDidLogin(GameLaunchData lastGameLaunch)
	{
		this._lastGameLaunch = lastGameLaunch;
		_xmppManager.OnChatConnected += this._OnChatConnected;
		_xmppManager.OnOneToOneChatMessageReceived += this._OnOneToOneChatMessageReceived;
		this.Connect();
		// The response replaces the whole local set, and rooms refresh only when the list has
		// entries. With no response the local set is left as it is.
		CommsManager.Instance.RequestServerResponse<RxIgnoreList_GetIgnoreListResponse>(new RxIgnoreList_GetIgnoreListRequest(), (bool receivedResponse, RxIgnoreList_GetIgnoreListResponse response) => {
			if (receivedResponse)
			{
				IgnoredPlayerGukeys.Clear();
				foreach (RxGukey item in response.ignoreList)
				{
					IgnoredPlayerGukeys.Add(item);
				}
				if (response.ignoreList.Count > 0)
				{
					RefreshChatsDueToIgnoreListChange();
				}
			}
		}, false, 10f);
	}

	public void PlayerDidLogout()
	{
		this._lastGameLaunch = null;
		foreach (IChatRoom chatRoom in this._chatRooms.Values)
		{
			// The cast needs each stored room to be a ChatRoom, which holds for the rooms the Join
			// methods store from SubscribeToRoom.
			_xmppManager.UnsubscribeToRoom((ChatRoom)chatRoom);
		}
		this._chatRooms.Clear();
		// Unhooking here keeps a later PlayerDidLogin from adding the handlers twice.
		_xmppManager.OnChatConnected -= this._OnChatConnected;
		_xmppManager.OnOneToOneChatMessageReceived -= this._OnOneToOneChatMessageReceived;
		_xmppManager.CloseConnection();
	}

	/// <summary>
	/// Joins only when connected and not yet in the room. Before the connection is up,
	/// _OnChatConnected handles guild war chat if a guild is registered and war data is present.
	/// </summary>
	public void OnGuildWarLoaded()
	{
		if (_xmppManager.IsInitialized && GetChatRoomForChatChannel(ChatChannel.GuildWar) == null)
		{
			JoinGuildWarChat();
		}
	}

	/// <summary>
	/// Registering the same guild again does nothing. Before the connection is up only the gukey is
	/// stored, and _OnChatConnected joins later.
	/// </summary>
	public void RegisterWithGuild(RxGukey guildGukey)
	{
		if (this._registeredGuild != guildGukey)
		{
			this._registeredGuild = guildGukey;
			if (_xmppManager.IsInitialized)
			{
				this.JoinGuildChat();
			}
		}
	}

	public void UnregisterWithGuild()
	{
		// Resetting to default stops _OnChatConnected from rejoining guild chat. Guild war chat is
		// left as well, since it is only joined together with guild chat.
		this._registeredGuild = default(RxGukey);
		if (this._chatRooms.ContainsKey(ChatManager.ChatChannel.Guild))
		{
			_xmppManager.UnsubscribeToRoom((ChatRoom)this._chatRooms[ChatManager.ChatChannel.Guild]);
			this._chatRooms.Remove(ChatManager.ChatChannel.Guild);
		}
		if (this._chatRooms.ContainsKey(ChatManager.ChatChannel.GuildWar))
		{
			_xmppManager.UnsubscribeToRoom((ChatRoom)this._chatRooms[ChatManager.ChatChannel.GuildWar]);
			this._chatRooms.Remove(ChatManager.ChatChannel.GuildWar);
		}
	}

	/// <summary>
	/// Finds the newest last message across rooms, skipping the arena stream and co-op dungeon, and
	/// walks the rooms in map order. Only a strictly later timestamp replaces the pick, so on a tie
	/// the earlier room wins: Global and Guild both at 10:00 yields Global's. A null pick is
	/// replaced by the next room's message.
	/// </summary>
	public ChatChannelMessage MostRecentChatMessage
	{
		get
		{
			ChatChannelMessage chatChannelMessage = null;
			for (LinkedListNode<object> node = _chatRooms.FirstElement; node != null; node = node.Next)
			{
				IChatRoom chatRoom = ((KeyValuePair<ChatManager.ChatChannel, IChatRoom>)node.Value).Value;
                if (chatRoom.Channel == ChatChannel.MasterArenaStream || chatRoom.Channel == ChatChannel.CoopDungeon)
                {
                    continue;
                }
                ChatChannelMessage lastMessage = chatRoom.Messages.SafeGetLastListValue<ChatChannelMessage>();
				if (chatChannelMessage == null)
				{
					chatChannelMessage = lastMessage;
				}
				else if (lastMessage != null && lastMessage.UTCTimeStamp.CompareTo(chatChannelMessage.UTCTimeStamp) > 0)
				{
					chatChannelMessage = lastMessage;
				}
			}
			return chatChannelMessage;
		}
	}

	/// <summary>
	/// Gives the room's last message, or null for the arena stream; unlike MostRecentChatMessage,
	/// co-op dungeon rooms are included.
	/// </summary>
	public ChatChannelMessage MostRecentChatMessageInChatRoom(IChatRoom chatRoom)
	{
		ChatChannelMessage result = null;

        if (chatRoom.Channel != ChatManager.ChatChannel.MasterArenaStream)
        {
            ChatChannelMessage lastMessage = chatRoom.Messages.SafeGetLastListValue<ChatChannelMessage>();
            if (result == null)
            {
                result = lastMessage;
            }
            else if(lastMessage != null && lastMessage.UTCTimeStamp.CompareTo(result.UTCTimeStamp) > 0)
            {
                result = lastMessage;
            }
        }

		return result;
	}

    private void _OnChatConnected()
    {
		JoinGlobalChat();
		JoinMasterArenaStream();
        // Skips guild rooms already in the map, so a reconnect with guild chat still stored does
        // not rejoin guild or guild war chat here.
        if (_registeredGuild != default(RxGukey) && !this._chatRooms.ContainsKey(ChatManager.ChatChannel.Guild))
        {
			JoinGuildChat();
            if (ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.guildWarManager.HasGuildWarData)
            {
                JoinGuildWarChat();
            }
        }
        // Raised after the joins, so listeners find the new rooms already in the map.
        if (OnChatConnected != null)
        {
            OnChatConnected();
        }
	}

	/// <summary>
	/// Room name is "global", then "-region" unless region is the default, then "-N" for channels
	/// above 0. E.g. region "de_de", index 2 gives "global-de_de-2@" plus the domain. The first
	/// pick is random over 0..channelCount inclusive, since Random.Range with ints excludes the upper bound,
	/// and is kept for later rejoins.
	/// </summary>
	private void JoinGlobalChat()
	{
		string text = "global";
		string region = this.SelectedChatRegion;
		if (!region.IsNullOrEmpty() && region != GLOBAL_CHAT_DEFAULT_REGION)
		{
			text += "-";
			text += region;
		}
		int channelCount = this.AvailableChatChannelsForRegion(region);
		if(SelectedGlobalChannelIndex == GLOBAL_CHAT_CHANNEL_UNSELECTED)
		{
			// A channelCount of 0 or less skips the random pick and uses channel 0.
			if(channelCount > GLOBAL_CHAT_DEFAULT_CHANNEL)
			{
				SelectedGlobalChannelIndex = UnityEngine.Random.Range(GLOBAL_CHAT_DEFAULT_CHANNEL, channelCount + 1);
			}
			else
			{
				SelectedGlobalChannelIndex = GLOBAL_CHAT_DEFAULT_CHANNEL;
			}
		}
		// Index 0 adds no suffix: the default region with index 0 gives "global@" followed by the
		// global domain.
		if(SelectedGlobalChannelIndex > GLOBAL_CHAT_DEFAULT_CHANNEL)
		{
			text += "-";
			text += SelectedGlobalChannelIndex.ToString();
		}
		text += "@";
		_chatRooms[ChatManager.ChatChannel.Global] = _xmppManager.SubscribeToRoom(ChatManager.ChatChannel.Global, text + this._lastGameLaunch.GetChatDomainForKey(ChatManager.GLOBAL_CHAT_DOMAIN_KEY));
	}

	private void LeaveGlobalChat()
	{
		LeaveChatChannel(ChatManager.ChatChannel.Global);
	}

	private void JoinGuildChat()
	{
		// The room node is the guild gukey's text at the guild chat domain.
		string nodeJid = this._registeredGuild.ToString() + "@" + this._lastGameLaunch.GetChatDomainForKey(ChatManager.GUILD_CHAT_DOMAIN_KEY);
		ChatRoom chatRoom = _xmppManager.SubscribeToRoom(ChatManager.ChatChannel.Guild, nodeJid);
		this._chatRooms[ChatManager.ChatChannel.Guild] = chatRoom;
		// Each filter gets the current messages and the incoming one, returns the list to keep and
		// sets whether the new one is added. This filter, on a new multiplayer invite, drops older
		// invites from the same sender or from the local player. For example, with invites from A,
		// B and the local player, a new invite from A keeps only B's old one, and the new invite
		// is allowed because A is not the local player.
		chatRoom.AddFilter(delegate (List<ChatChannelMessage> all, ChatChannelMessage newMsg, out bool allowMessage)
		{
			List<ChatChannelMessage> list = new List<ChatChannelMessage>();
			if (IsMultiplayerInviteMessage(newMsg))
			{
				list = all.FindAll((ChatChannelMessage m) => !IsMultiplayerInviteMessage(m) || (m.SenderGukey != newMsg.SenderGukey && m.SenderGukey != ClientAccountData.LocalPlayer.NorlarioGukey));
				allowMessage = (newMsg.SenderGukey != ClientAccountData.LocalPlayer.NorlarioGukey);
			}
			else
			{
				list = all;
				allowMessage = true;
			}
			return list;
		}, null, false);
		// A room-status message clears the same invites as the filter above (those from its sender
		// and from the local player) and is never added itself.
		chatRoom.AddFilter(delegate (List<ChatChannelMessage> all, ChatChannelMessage newMsg, out bool allowMessage)
		{
			List<ChatChannelMessage> list = new List<ChatChannelMessage>();
			if (IsMultiplayerRoomStatusMessage(newMsg))
			{
				list = all.FindAll((ChatChannelMessage m) => !IsMultiplayerInviteMessage(m) || (m.SenderGukey != newMsg.SenderGukey && m.SenderGukey != ClientAccountData.LocalPlayer.NorlarioGukey));
				allowMessage = false;
			}
			else
			{
				list = all;
				allowMessage = true;
			}
			return list;
		}, null, false);
		// Rejects every room-status message; this filter alone passes true as the last argument.
		chatRoom.AddFilter(delegate (List<ChatChannelMessage> all, ChatChannelMessage newMsg, out bool allowMessage)
		{
			allowMessage = !IsMultiplayerRoomStatusMessage(newMsg);
			return all;
		}, null, true);
		// Drops invites that fail IsMessageRecent for the coop_dungeon_invite_expire_minutes
		// setting, and refuses a new invite that already fails it; other messages pass.
		chatRoom.AddFilter(delegate (List<ChatChannelMessage> all, ChatChannelMessage newMsg, out bool allowMessage)
		{
			List<ChatChannelMessage> result = new List<ChatChannelMessage>();
			result = all.FindAll((ChatChannelMessage m) => !IsMultiplayerInviteMessage(m) || m.IsMessageRecent("coop_dungeon_invite_expire_minutes", -1));
			allowMessage = (!IsMultiplayerInviteMessage(newMsg) || newMsg.IsMessageRecent("coop_dungeon_invite_expire_minutes", -1));
			return result;
		}, null, false);
	}

	private void JoinGuildWarChat()
	{
		// Without guild war data no room is joined.
		GuildWarData guildWar = ClientAccountData.LocalPlayer.guildWarManager.guildWar;
		if (guildWar != null)
		{
			// The room node is the war's activity ID at the war chat domain.
			string nodeJid = guildWar.GetActivityID().ToString() + "@" + this._lastGameLaunch.GetChatDomainForKey(ChatManager.ALLIANCEWAR_CHAT_DOMAIN_KEY);
			this._chatRooms[ChatManager.ChatChannel.GuildWar] = _xmppManager.SubscribeToRoom(ChatManager.ChatChannel.GuildWar, nodeJid);
		}
	}

	public void JoinCoopDungeonChat(RxGukey coopDungeonID)
	{
		// Joining again replaces the map entry for CoopDungeon.
		string nodeJid = coopDungeonID + "@" + this._lastGameLaunch.GetChatDomainForKey(ChatManager.COOPDUNGEON_CHAT_DOMAIN_KEY);
		this._chatRooms[ChatManager.ChatChannel.CoopDungeon] = _xmppManager.SubscribeToRoom(ChatManager.ChatChannel.CoopDungeon, nodeJid);
	}

	public void LeaveCoopDungeonChat()
	{
		LeaveChatChannel(ChatManager.ChatChannel.CoopDungeon);
	}

	private void JoinMasterArenaStream()
	{
		// Uses a fixed "arena" node on the global chat domain.
		string nodeJid = "arena@" + this._lastGameLaunch.GetChatDomainForKey(ChatManager.GLOBAL_CHAT_DOMAIN_KEY);
		this._chatRooms[ChatManager.ChatChannel.MasterArenaStream] = _xmppManager.SubscribeToRoom(ChatManager.ChatChannel.MasterArenaStream, nodeJid);
	}

	/// <summary>
	/// Does nothing for a channel that is not in the map.
	/// </summary>
	private void LeaveChatChannel(ChatManager.ChatChannel channel)
	{
		if (this._chatRooms.ContainsKey(channel))
		{
			_xmppManager.UnsubscribeToRoom((ChatRoom)this._chatRooms[channel]);
			this._chatRooms.Remove(channel);
		}
	}

	public bool IsMultiplayerInviteMessage(ChatChannelMessage msg)
	{
		return msg.IsSpecialEventMessage && msg.SpecialEventType == ChatSpecialEvent.SpecialEventType.MultiplayerInvite;
	}

	public bool IsMultiplayerRoomStatusMessage(ChatChannelMessage msg)
	{
		return msg.IsSpecialEventMessage && msg.SpecialEventType == ChatSpecialEvent.SpecialEventType.MultiplayerRoomStatus;
	}

	private void Connect()
	{
		_xmppManager.InitializeConnection(this._lastGameLaunch.ChatServerAddress, this._lastGameLaunch.ChatLogin, this._lastGameLaunch.ChatPassword, this._lastGameLaunch.ChatResource);
	}

	public IChatRoom GetChatRoomForChatChannel(ChatManager.ChatChannel channel)
	{
		IChatRoom result = null;
        this._chatRooms.TryGetValue(channel, out result);
        return result;
	}

	public void SendSpecialEventToMasterArenaStream(ChatSpecialEvent specialEvent)
	{
		IChatRoom arenaStreamRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.MasterArenaStream);
		if (arenaStreamRoom != null && arenaStreamRoom.CanSendMessages)
		{
			arenaStreamRoom.SendSpecialEvent(specialEvent);
		}
	}

	/// <summary>
	/// Reaches the global and guild rooms only; guild war, arena and co-op rooms are not sent to.
	/// </summary>
	public void SendSpecialEventToAllChats(ChatSpecialEvent specialEvent)
	{
		IChatRoom globalRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.Global);
		IChatRoom guildRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild);
		if (globalRoom != null && globalRoom.CanSendMessages)
		{
			globalRoom.SendSpecialEvent(specialEvent);
		}
		if (guildRoom != null && guildRoom.CanSendMessages)
		{
			guildRoom.SendSpecialEvent(specialEvent);
		}
	}

	public void SendSpecialEventToAllGlobalChat(ChatSpecialEvent specialEvent)
	{
		IChatRoom globalRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.Global);
		if (globalRoom != null && globalRoom.CanSendMessages)
		{
			globalRoom.SendSpecialEvent(specialEvent);
		}
	}

	public void SendSpecialEventToGuildChat(ChatSpecialEvent specialEvent)
	{
		IChatRoom guildRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild);
		if (guildRoom != null && guildRoom.CanSendMessages)
		{
			guildRoom.SendSpecialEvent(specialEvent);
		}
	}

	public void SendSpecialEventToGuildWarChat(ChatSpecialEvent specialEvent)
	{
		IChatRoom guildWarRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.GuildWar);
		if (guildWarRoom != null && guildWarRoom.CanSendMessages)
		{
			guildWarRoom.SendSpecialEvent(specialEvent);
		}
	}

	/// <summary>
	/// Never ignores the local player. Only a new entry is sent to the server, and the reply is not
	/// checked. Rooms refresh in every case.
	/// </summary>
	public void BlockUserWithGukey(RxGukey userGukey)
	{
		if (!ClientAccountData.LocalPlayer.NorlarioGukey.Equals(userGukey) && !IgnoredPlayerGukeys.Contains(userGukey))
		{
			IgnoredPlayerGukeys.Add(userGukey);
			CommsManager.Instance.RequestServerResponse<RxIgnoreList_AddIgnoreResponse>(new RxIgnoreList_AddIgnoreRequest
			{
				targetGukey = userGukey
			}, (bool responseReceived, RxIgnoreList_AddIgnoreResponse resp) => { }, false, 10f);
		}
		RefreshChatsDueToIgnoreListChange();
	}

	/// <summary>
	/// Removes the entry locally if present, but always sends the server request and refreshes the
	/// rooms.
	/// </summary>
	public void UnblockUserWithGukey(RxGukey userGukey)
	{
		if (IgnoredPlayerGukeys.Contains(userGukey))
		{
			IgnoredPlayerGukeys.Remove(userGukey);
		}
		CommsManager.Instance.RequestServerResponse<RxIgnoreList_RemoveIgnoreResponse>(new RxIgnoreList_RemoveIgnoreRequest
		{
			targetGukey = userGukey
		}, (bool responseReceived, RxIgnoreList_RemoveIgnoreResponse resp) => { }, false, 10f);
		RefreshChatsDueToIgnoreListChange();
	}

	public bool IsPlayerIgnored(RxGukey playerGukey)
	{
		return IgnoredPlayerGukeys.Contains(playerGukey);
	}

	/// <summary>
	/// Skips when there is no guild room. It passes true as the last SendMessage argument, where
	/// the chat dialog passes false.
	/// </summary>
	public void SendNewAnnouncementToGuildChat(string announcement)
	{
		IChatRoom guildRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild);
		if (guildRoom != null)
		{
			guildRoom.SendMessage(announcement, ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.NorlarioGukey.ToString(), false, true);
		}
	}

	public void RejoinGlobalChatDueToSettingsChange()
	{
		this.LeaveGlobalChat();
		this.JoinGlobalChat();
	}

	public bool IsUserOnline(RxGukey userGukey)
	{
		return _xmppManager.IsUserOnline(userGukey.ToString());
	}

	/// <summary>
	/// Addresses the user as gukey@ChatServerAddress and records the outgoing message; the 50-entry
	/// trim runs only when a message is received.
	/// </summary>
	public void SendMessageToUser(string senderNickname, RxGukey userGukey, string message)
	{
		StringBuilder stringBuilder = new StringBuilder(userGukey.ToString());
		stringBuilder.Append("@");
		stringBuilder.Append(this._lastGameLaunch.ChatServerAddress);
		_xmppManager.SendMessageToUser(stringBuilder.ToString(), message);
		this.LastOneToOneChats.Add(new ChatMessage(senderNickname, userGukey, message));
	}

	private void _OnOneToOneChatMessageReceived(Message obj)
	{
		ChatMessage chatMessage = new ChatMessage(obj);
		this.LastOneToOneChats.Add(chatMessage);
		// Keeps at most 50 entries: the 51st drops the oldest one at index 0.
		if (this.LastOneToOneChats.Count > 50)
		{
			this.LastOneToOneChats.RemoveAt(0);
		}
		if (this.OnOneToOneChatReceived != null)
		{
			this.OnOneToOneChatReceived(chatMessage);
		}
	}

	/// <summary>
	/// Runs on both block and unblock; arena and co-op dungeon rooms are not refreshed.
	/// </summary>
	private void RefreshChatsDueToIgnoreListChange()
	{
		IChatRoom globalRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.Global);
		IChatRoom guildRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.Guild);
		IChatRoom guildWarRoom = this.GetChatRoomForChatChannel(ChatManager.ChatChannel.GuildWar);
		if (globalRoom != null)
		{
			globalRoom.OnNewPlayersAddedToIgnoreList();
		}
		if (guildRoom != null)
		{
			guildRoom.OnNewPlayersAddedToIgnoreList();
		}
		if (guildWarRoom != null)
		{
			guildWarRoom.OnNewPlayersAddedToIgnoreList();
		}
	}

	public enum ChatChannel
	{
		Global,
		Guild,
		GuildWar,
		MasterArenaStream,
		CoopDungeon
	}

	/// <summary>
	/// Compares channels by value and uses the enum's integer as the hash, so Global through
	/// CoopDungeon hash to 0 through 4.
	/// </summary>
	public class ChatChannelComparator : IEqualityComparer<ChatManager.ChatChannel>
	{
		public ChatChannelComparator()
		{
		}

		public bool Equals(ChatManager.ChatChannel x, ChatManager.ChatChannel y)
		{
			return x == y;
		}

		public int GetHashCode(ChatManager.ChatChannel obj)
		{
			return (int)obj;
		}
	}
}
