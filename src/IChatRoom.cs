using System.Collections.Generic;

/// <summary>
/// A chat room as the chat screens see it: its channel, the messages kept so far, sending, and the
/// named optional filters that keep their own message lists.
/// </summary>
public interface IChatRoom
{
	event System.Action<ChatChannelMessage> OnChatMessageReceived;

	ChatManager.ChatChannel Channel { get; }

	/// <summary>
	/// False until the room has been joined.
	/// </summary>
	bool CanSendMessages { get; }

	List<ChatChannelMessage> Messages { get; }

	void SendMessage(string message, string playerName, string playerGukey, bool isGuildOfficerMessage = false, bool isGuildAnnouncement = false);

	void SendSpecialEvent(ChatSpecialEvent specialEvent);

	void OnNewPlayersAddedToIgnoreList();

	void AddOptionalFilter(string optionalFilterKey, AbstractChatRoom.ChatMessageContextualFilterDelegate optionalFilterAction, AbstractChatRoom.ChatMessageContextualFilterInitDelegate optionalFilterInitAction = null, bool forceThrough = false);

	void RemoveOptionalFilter(string optionalFilterKey);

	List<ChatChannelMessage> GetChatMessagesFromOptionalFilter(string optionalFilterKey, bool failOkay = true);
}
