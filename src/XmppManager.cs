using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using UnityEngine;

/// <summary>
/// Holds the chat server connection that ChatManager uses: logging in, joining and leaving rooms,
/// one-to-one messages, and who is online. The connection reports from its own thread; everything
/// here is passed to the main thread through AsyncManager before it touches chat state or calls
/// ChatManager back.
/// </summary>
public class XmppManager : MonoBehaviour
{
	private const string MUC_USER_NAMESPACE = "http://jabber.org/protocol/muc#user";

	/// <summary>
	/// Called on the main thread each time a login completes.
	/// </summary>
	public Action OnChatConnected;

	/// <summary>
	/// Called on the main thread for each one-to-one chat message received.
	/// </summary>
	public Action<Message> OnOneToOneChatMessageReceived;

	private XmppClient _xmppClient;
	private MucManager _mucManager;

	/// <summary>
	/// Users seen in the joined rooms, by the user part of their address (their player gukey),
	/// with the bare addresses of the rooms they are in.
	/// </summary>
	private Dictionary<string, HashSet<string>> _onlineUsers = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// True from a completed login until the connection closes.
	/// </summary>
	public bool IsInitialized { get; private set; }

	private void Awake()
	{
		// Made here, on the main thread, before any connection callback needs it.
		AsyncManager asyncManager = AsyncManager.Instance;
	}

	private void OnDestroy()
	{
		CloseConnection();
	}

	/// <summary>
	/// Logs in as login@server with the given resource; an open connection is closed first.
	/// OnChatConnected follows once the login completes.
	/// </summary>
	public void InitializeConnection(string server, string login, string password, string resource)
	{
		CloseConnection();

		XmppClient client = new XmppClient();
		client.SetUsername = login;
		client.SetXmppDomain = server;
		client.Hostname = server;
		client.Password = password;
		client.SetResource = resource;
		client.OnLogin += OnLogin;
		client.OnClose += OnClose;
		client.OnError += OnError;
		client.OnMessage += OnMessage;
		client.OnPresence += OnPresence;

		_xmppClient = client;
		_mucManager = new MucManager(client);
		client.Open();
	}

	/// <summary>
	/// Leaves every room and closes the connection; nothing from it is reported afterwards.
	/// </summary>
	public void CloseConnection()
	{
		if (_xmppClient != null)
		{
			XmppClient client = _xmppClient;
			_xmppClient = null;
			_mucManager = null;
			client.OnLogin -= OnLogin;
			client.OnError -= OnError;
			client.OnMessage -= OnMessage;
			client.OnPresence -= OnPresence;
			client.OnClose -= OnClose;
			client.Close();
		}
		IsInitialized = false;
		_onlineUsers.Clear();
	}

	/// <summary>
	/// Joins the room at roomJid and returns it; its messages reach the returned room from then on.
	/// </summary>
	public ChatRoom SubscribeToRoom(ChatManager.ChatChannel channel, string roomJid)
	{
		ChatRoom room = new ChatRoom(channel, _mucManager, new Jid(roomJid));
		room.__JoinRoom();
		return room;
	}

	public void UnsubscribeToRoom(ChatRoom room)
	{
		room.__Close();
	}

	public bool IsUserOnline(string userGukey)
	{
		HashSet<string> rooms;
		return _onlineUsers.TryGetValue(userGukey, out rooms) && rooms.Count > 0;
	}

	public void SendMessageToUser(string userJid, string message)
	{
		if (_xmppClient == null)
		{
			RxLog.Warning("XmppManager.SendMessageToUser: no chat connection", RxLog.ReportingMethod.LocalOnly);
			return;
		}

		Message stanza = new Message
		{
			Type = MessageType.chat,
			To = new Jid(userJid),
			Body = message
		};
		_xmppClient.Send(stanza);
	}

	private void OnLogin(object sender, EventArgs e)
	{
		AsyncManager.Instance.DispatchThreadsafeAction(delegate
		{
			if (sender != _xmppClient)
			{
				return;
			}
			IsInitialized = true;
			if (OnChatConnected != null)
			{
				OnChatConnected();
			}
		});
	}

	private void OnClose(object sender, EventArgs e)
	{
		AsyncManager.Instance.DispatchThreadsafeAction(delegate
		{
			if (sender != _xmppClient)
			{
				return;
			}
			IsInitialized = false;
			_onlineUsers.Clear();
		});
	}

	private void OnError(object sender, ExceptionEventArgs e)
	{
		AsyncManager.Instance.DispatchThreadsafeAction(delegate
		{
			RxLog.Warning("Chat connection error", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
			{
				{ "exception", e.Exception.Message }
			});
		});
	}

	/// <summary>
	/// Room messages go to their rooms through the rooms' own filters; only one-to-one chat
	/// messages are passed on here.
	/// </summary>
	private void OnMessage(object sender, MessageEventArgs e)
	{
		if (e.Message.Type != MessageType.chat)
		{
			return;
		}
		AsyncManager.Instance.DispatchThreadsafeAction(delegate
		{
			if (sender == _xmppClient && OnOneToOneChatMessageReceived != null)
			{
				OnOneToOneChatMessageReceived(e.Message);
			}
		});
	}

	/// <summary>
	/// A room's presence for an occupant carries the occupant's real address; an available one
	/// puts the user online in that room and an unavailable one takes them out of it.
	/// </summary>
	private void OnPresence(object sender, PresenceEventArgs e)
	{
		if (e.Presence.MucUser == null || e.Presence.From == null)
		{
			return;
		}
		XElement item = e.Presence.MucUser.Element(XName.Get("item", MUC_USER_NAMESPACE));
		string realJid = item != null ? (string)item.Attribute("jid") : null;
		if (realJid == null)
		{
			return;
		}
		string user = new Jid(realJid).User;
		string room = e.Presence.From.Bare;
		bool available = e.Presence.Type == PresenceType.available;

		AsyncManager.Instance.DispatchThreadsafeAction(delegate
		{
			if (sender != _xmppClient || user == null)
			{
				return;
			}
			HashSet<string> rooms;
			if (!_onlineUsers.TryGetValue(user, out rooms))
			{
				rooms = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				_onlineUsers[user] = rooms;
			}
			if (available)
			{
				rooms.Add(room);
			}
			else
			{
				rooms.Remove(room);
			}
		});
	}
}
