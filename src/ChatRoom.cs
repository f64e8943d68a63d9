/*
 * Joins a multi-user chat room over XMPP, sends chat messages and special events to it as JSON,
 * and receives its traffic. The constructor registers presence and message filters for the room.
 * These filters pass each stanza through AsyncManager before it reaches OnPresence or OnMessage.
 * __JoinRoom enters the room with limited history, and the server's self-presence reply enables
 * sending. __Close removes the filters, leaves the room and clears the stored messages.
 */
using System;
using System.Collections.Generic;
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using Matrix.Xmpp.Muc;
using Matrix.Xmpp.Muc.User;

public class ChatRoom : AbstractChatRoom
{
	private MucManager _mucManager;

	/// <summary>
	/// Room address used to register and remove both filters and as the destination of every
	/// outgoing stanza.
	/// </summary>
	private Jid _roomJID;

	public string RoomName => _roomJID.ToString();

	public ChatRoom(ChatManager.ChatChannel channel, MucManager mucManager, Jid roomJID)
	{
		Channel = channel;
		_mucManager = mucManager;
		_roomJID = roomJID;
		// BareJidComparer lets stanzas from any occupant's full JID in this room match the filter.
		_mucManager.XmppClient.PresenceFilter.Add(roomJID, new BareJidComparer(), delegate(object sender, PresenceEventArgs e)
		{
			AsyncManager.Instance.DispatchThreadsafeAction(delegate
			{
				OnPresence(e);
			});
		});
		_mucManager.XmppClient.MessageFilter.Add(roomJID, new BareJidComparer(), delegate(object sender, MessageEventArgs e)
		{
			AsyncManager.Instance.DispatchThreadsafeAction(delegate
			{
				OnMessage(e);
			});
		});
	}

	public override void SendMessage(string message, string playerName, string playerGukey, bool isGuildOfficerMessage = false, bool isGuildAnnouncement = false)
	{
		// The body is a JSON payload built from these parameters, with no special event data.
		string stanzaBodyText = ChatMessage.JSONChatMessageForParams(message, playerName, playerGukey, isGuildOfficerMessage, isGuildAnnouncement, null);
		Matrix.Xmpp.Client.Message stanza = new Matrix.Xmpp.Client.Message
		{
			Type = MessageType.groupchat,
			To = _roomJID,
			Body = stanzaBodyText
		};
		_mucManager.XmppClient.Send(stanza);
		// Every send also scores the local player's GuildChat quest objective.
		ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(global::Messages.quest.RxQuest_ObjectiveType.GuildChat, null, null, null);
	}

	public override void SendSpecialEvent(ChatSpecialEvent specialEvent)
	{
		// Special events carry empty message text, with their payload in the event data.
		string stanzaBodyText = ChatMessage.JSONChatMessageForParams(string.Empty, specialEvent.PlayerName, specialEvent.PlayerGukey, false, false, specialEvent.SpecialEventData);
		Matrix.Xmpp.Client.Message stanza = new Matrix.Xmpp.Client.Message
		{
			Type = MessageType.groupchat,
			To = _roomJID,
			Body = stanzaBodyText
		};
		_mucManager.XmppClient.Send(stanza);
	}

	public void __Close()
	{
		// Filters are removed before leaving, so stanzas arriving during exit are no longer
		// handled here.
		_mucManager.XmppClient.PresenceFilter.Remove(_roomJID);
		_mucManager.XmppClient.MessageFilter.Remove(_roomJID);
		_mucManager.ExitRoom(_roomJID, ClientAccountData.LocalPlayer.AccountName);
		Messages.Clear();
	}

	public void __JoinRoom()
	{
		// Requests at most 50 past stanzas, none older than three days before local now.
		History history = new History();
		history.MaxStanzas = 50;
		history.Since = DateTime.Now.AddDays(-3.0);
		_mucManager.EnterRoom(_roomJID, ClientAccountData.LocalPlayer.AccountName, history);
	}

	protected virtual void OnPresence(PresenceEventArgs e)
	{
		// Only an available presence carrying the self-presence status, which is the room's echo
		// of our own join, completes the join.
		if (e.Presence.MucUser.HasStatus(StatusCode.SelfPresence) && e.Presence.Type == PresenceType.available)
		{
			OnJoinRoom();
		}
	}

	protected virtual void OnMessage(MessageEventArgs e)
	{
		if (e.Message.Error == null)
		{
			ChatChannelMessage chatChannelMessage = null;
			try
			{
				chatChannelMessage = new ChatChannelMessage(Channel, e.Message);
			}
			catch (Exception exception)
			{
				RxLog.Warning("Unable to process Xmpp message", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
				{
					{
						"exception",
						exception.Message
					}
				});
				chatChannelMessage = null;
			}
			// Drops messages whose construction threw, messages from ignored senders, and replay
			// shares when the server connection disables replay sharing.
			if (chatChannelMessage != null && !ClientAccountData.LocalPlayer.ChatManager.IsPlayerIgnored(chatChannelMessage.SenderGukey) && (chatChannelMessage.SpecialEventType != ChatSpecialEvent.SpecialEventType.ShareReplay || LoginManager.Instance.LastServerConnectionData.ReplaySharingEnabled))
			{
				AddChatMessage(chatChannelMessage);
			}
		}
		else
		{
			// Error stanzas still appear in the channel, as a message built from the error.
			AddChatMessage(new ChatChannelMessage(Channel, e.Message.Error));
		}
	}

	protected virtual void OnJoinRoom()
	{
		base.CanSendMessages = true;
	}
}
