/*
 * Keeps a capped list of chat messages for one room and passes each incoming message through a
 * chain of filters before storing it and raising the received event. Subclasses supply sending and
 * call AddChatMessage when a message arrives. A filter can rewrite the stored list as well as vote
 * on the new message, and a message is kept only if every filter passes it. Named optional filters
 * keep their own lists, fed by the same incoming messages, so a view can show a differently
 * filtered history without touching Messages. Adding either kind of filter does nothing unless the
 * "chat_filters_enabled" game setting is true or forceThrough is set.
 */
using System.Collections.Generic;

public abstract class AbstractChatRoom : IChatRoom
{
	/// <summary>
	/// Gets the current list and the new message, returns the list to store in its place, and
	/// reports through allowMessage whether the new message may be added.
	/// </summary>
	public delegate List<ChatChannelMessage> ChatMessageContextualFilterDelegate(List<ChatChannelMessage> all, ChatChannelMessage newMsg, out bool allowMessage);

	/// <summary>
	/// Runs once when a filter is added, to rebuild the existing list under that filter's rules.
	/// </summary>
	public delegate List<ChatChannelMessage> ChatMessageContextualFilterInitDelegate(List<ChatChannelMessage> all);

	public class OptionalFilterMessages
	{
		public ChatMessageContextualFilterDelegate filter;
		public List<ChatChannelMessage> messages;
	}

	/// <summary>
	/// Keyed by the name given to AddOptionalFilter.
	/// </summary>
	private Dictionary<string, OptionalFilterMessages> optionalFilterMessages = new Dictionary<string, OptionalFilterMessages>();

	public const int MAXIMUM_CHAT_MESSAGES_STORED = 50;

	protected Dictionary<ChatManager.ChatChannel, ChatRoomSubchannel> Subchannels;

	protected List<ChatMessageContextualFilterDelegate> Filters;

	public event System.Action<ChatChannelMessage> OnChatMessageReceived;

	/// <summary>
	/// Only the main list is rebuilt; the optional filter lists keep messages from newly ignored
	/// senders.
	/// </summary>
	public void OnNewPlayersAddedToIgnoreList()
	{
		List<ChatChannelMessage> newMessageList = new List<ChatChannelMessage>();
		foreach (ChatChannelMessage message in Messages)
		{
			if (!ClientAccountData.LocalPlayer.ChatManager.IsPlayerIgnored(message.SenderGukey))
			{
				newMessageList.Add(message);
			}
		}
		Messages = newMessageList;
	}

	/// <summary>
	/// Returns null when no subchannel is registered for the channel.
	/// </summary>
	public ChatRoomSubchannel GetSubchannelForChannel(ChatManager.ChatChannel channel)
	{
		ChatRoomSubchannel roomSubChannelForChannel = null;
		Subchannels.TryGetValue(channel, out roomSubChannelForChannel);
		return roomSubChannelForChannel;
	}

	public AbstractChatRoom()
	{
		Messages = new List<ChatChannelMessage>();
		Subchannels = new Dictionary<ChatManager.ChatChannel, ChatRoomSubchannel>();
		Filters = new List<ChatMessageContextualFilterDelegate>();
	}

	public abstract void SendSpecialEvent(ChatSpecialEvent specialEvent);

	public abstract void SendMessage(string message, string playerName, string playerGukey, bool isGuildOfficerMessage = false, bool isGuildAnnouncement = false);

	public List<ChatChannelMessage> Messages { get; private set; }

	public bool CanSendMessages { get; protected set; }

	public ChatManager.ChatChannel Channel { get; protected set; }

	protected void FireChatMessageReceivedEvent(ChatChannelMessage message)
	{
		if (OnChatMessageReceived != null)
		{
			OnChatMessageReceived(message);
		}
	}

	/// <summary>
	/// Filters run in the order they were added, and each sees the list returned by the one before
	/// it. Example: the first filter passes and the second fails, so shouldAdd ends false and the
	/// message is not stored, but any list changes made by both filters are kept. The optional
	/// lists and the event still see that message.
	/// </summary>
	protected virtual void AddChatMessage(ChatChannelMessage message)
	{
		bool shouldAdd = true;
		bool filterPassed;
		foreach (var item in Filters)
		{
			Messages = item(Messages, message, out filterPassed);
			shouldAdd &= filterPassed;
		}

		// Trims before adding, so the count stays at the limit at most. A rejected message leaves
		// the stored messages untrimmed.
		if (shouldAdd && Messages.Count >= MAXIMUM_CHAT_MESSAGES_STORED) // save room for new chat
		{
			Messages.RemoveAt(0);
		}

		if (shouldAdd)
		{
			Messages.Add(message);
		}

		foreach (string opKey in optionalFilterMessages.Keys)
		{
			shouldAdd = true;
			var value = optionalFilterMessages[opKey];
			// Optional lists have no size cap. A list made without an init action starts as a
			// copy of Messages.
			value.messages = value.filter(value.messages, message, out filterPassed);
			shouldAdd &= filterPassed;

			if (shouldAdd)
			{
				value.messages.Add(message);
			}
		}

		// Fires for every message, including ones the main filters rejected.
		FireChatMessageReceivedEvent(message);
	}

	/// <summary>
	/// Without init, messages already stored are not re-checked against the new filter.
	/// </summary>
	public void AddFilter(ChatMessageContextualFilterDelegate filter, ChatMessageContextualFilterInitDelegate init = null, bool forceThrough = false) 
	{
		if (!forceThrough)
		{
			if (!GameDataManager.gameDefs.GetBoolWithDefault("chat_filters_enabled", false))
			{
				return;
			}
		}
		Filters.Add(filter);

		if (init != null)
		{
			Messages = init(Messages);
		}
	}
	public void AddOptionalFilter(string optionalFilterKey, ChatMessageContextualFilterDelegate optionalFilterAction, ChatMessageContextualFilterInitDelegate optionalFilterInitAction = null, bool forceThrough = false)
	{
		if (!forceThrough)
		{
			if (!GameDataManager.gameDefs.GetBoolWithDefault("chat_filters_enabled", false))
			{
				return;
			}
		}
		// A key that is already present keeps its first filter and list, and the new delegate is
		// dropped.
		if (!optionalFilterMessages.ContainsKey(optionalFilterKey))
		{
			OptionalFilterMessages optionalFilterMessage = new OptionalFilterMessages
			{
				filter = optionalFilterAction,
				messages = new List<ChatChannelMessage>()
			};

			if (optionalFilterInitAction != null)
			{
				optionalFilterMessage.messages = optionalFilterInitAction(Messages);
			}
			else
			{
				optionalFilterMessage.messages = new List<ChatChannelMessage>(Messages);
 
			}
			optionalFilterMessages.Add(optionalFilterKey, optionalFilterMessage);
		}
	}
	public void RemoveOptionalFilter(string optionalFilterKey)
	{
		if (optionalFilterMessages.ContainsKey(optionalFilterKey))
		{
			optionalFilterMessages.Remove(optionalFilterKey);
		}
	}

	/// <summary>
	/// For an unknown key, failOkay true falls back to the main Messages list; false logs an error
	/// and returns null.
	/// </summary>
	public List<ChatChannelMessage> GetChatMessagesFromOptionalFilter(string optionalFilterKey, bool failOkay = true)
	{
		List<ChatChannelMessage> messages = null;
		if (optionalFilterMessages.ContainsKey(optionalFilterKey))
		{
			messages = optionalFilterMessages[optionalFilterKey].messages;
		}
		else if (failOkay)
		{
			messages = Messages;
		}
		else
		{
			RxLog.Error("Optional Filter Message does not exist with key: " + optionalFilterKey, RxLog.ReportingMethod.LocalAndRemote, true, null);
		}

		return messages;
	}
}
