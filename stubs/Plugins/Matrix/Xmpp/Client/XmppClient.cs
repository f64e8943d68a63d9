// Stand-in of MatriX XMPP (namespace Matrix.Xmpp.Client): XmppClient, a client session with the in-process XMPP server.
using System;
using Matrix.Xml;
using UnityEngine;

namespace Matrix.Xmpp.Client
{
	/// <summary>
	/// A client session. Open logs in to the in-process server (<see cref="InProcessXmppServer"/>; no socket: Hostname and Port
	/// are kept but not used, and any password is taken), Send hands it stanzas, and it raises its events, as a socket client would,
	/// on the server's delivery thread, in the order the server sent them: the filters' callbacks first, then OnMessage or OnPresence.
	/// </summary>
	public class XmppClient
	{
		public string SetUsername { get; set; }
		public string SetXmppDomain { get; set; }
		/// <summary>The resource to bind; when empty the server gives one.</summary>
		public string SetResource { get; set; }
		public string Password { get; set; }
		public string Hostname { get; set; }
		public int Port { get; set; } = 5222;

		public MessageFilter MessageFilter { get; } = new MessageFilter();
		public PresenceFilter PresenceFilter { get; } = new PresenceFilter();

		/// <summary>Raised once the session is logged in and can send.</summary>
		public event EventHandler OnLogin;
		/// <summary>Raised when the session has closed (by Close, or by another login with the same address).</summary>
		public event EventHandler OnClose;
		public event EventHandler<ExceptionEventArgs> OnError;
		public event EventHandler<MessageEventArgs> OnMessage;
		public event EventHandler<PresenceEventArgs> OnPresence;

		/// <summary>The address the session is bound to while it is open; null otherwise.</summary>
		internal Jid BoundJid;

		/// <summary>Logs in; OnLogin follows (or OnError). Does nothing while already open.</summary>
		public void Open()
		{
			InProcessXmppServer.Open(this);
		}

		/// <summary>Leaves the rooms and closes the session; OnClose follows.</summary>
		public void Close()
		{
			InProcessXmppServer.Close(this);
		}

		/// <summary>Sends a stanza to the server; the server stamps it with this session's address.</summary>
		public void Send(XmppXElement e)
		{
			if (e == null) throw new ArgumentNullException("e");
			InProcessXmppServer.Route(this, e);
		}

		internal void RaiseLogin() { EventHandler h = OnLogin; if (h != null) Guard(() => h(this, EventArgs.Empty)); }
		internal void RaiseClose() { EventHandler h = OnClose; if (h != null) Guard(() => h(this, EventArgs.Empty)); }
		internal void RaiseError(Exception ex) { EventHandler<ExceptionEventArgs> h = OnError; if (h != null) Guard(() => h(this, new ExceptionEventArgs(ex))); }

		internal void Receive(XmppXElement stanza)
		{
			Message m = stanza as Message;
			if (m != null)
			{
				MessageEventArgs args = new MessageEventArgs(m);
				MessageFilter.Dispatch(this, m.From, args);
				EventHandler<MessageEventArgs> h = OnMessage;
				if (h != null) Guard(() => h(this, args));
				return;
			}
			Presence p = stanza as Presence;
			if (p != null)
			{
				PresenceEventArgs args = new PresenceEventArgs(p);
				PresenceFilter.Dispatch(this, p.From, args);
				EventHandler<PresenceEventArgs> h = OnPresence;
				if (h != null) Guard(() => h(this, args));
			}
		}

		/// <summary>Runs an event handler; what it throws is logged, so that delivery goes on.</summary>
		internal static void Guard(Action a)
		{
			try
			{
				a();
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}
	}

	/// <summary>Multi-user chat (XEP-0045) for a client: entering and leaving rooms.</summary>
	public class MucManager
	{
		public MucManager(XmppClient xmppClient)
		{
			if (xmppClient == null) throw new ArgumentNullException("xmppClient");
			XmppClient = xmppClient;
		}

		public XmppClient XmppClient { get; private set; }

		/// <summary>Enters <paramref name="room"/> as <paramref name="nickname"/>, asking for the part of its past that <paramref name="history"/> names.</summary>
		public void EnterRoom(Jid room, string nickname, Muc.History history)
		{
			Presence p = new Presence { To = new Jid(room.User, room.Server, nickname) };
			XmppXElement x = new XmppXElement("http://jabber.org/protocol/muc", "x");
			if (history != null) x.Add(history);
			p.Add(x);
			XmppClient.Send(p);
		}

		public void ExitRoom(Jid room, string nickname)
		{
			XmppClient.Send(new Presence { To = new Jid(room.User, room.Server, nickname), Type = PresenceType.unavailable });
		}
	}
}
