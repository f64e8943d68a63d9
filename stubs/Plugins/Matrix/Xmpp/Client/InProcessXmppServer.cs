// Stand-in of MatriX XMPP: the XMPP server its clients talk to, run in process (sessions, one-to-one messages, multi-user rooms).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Matrix.Xml;
using Matrix.Xmpp.Muc.User;
using UnityEngine;

namespace Matrix.Xmpp.Client
{
	/// <summary>
	/// The server every <see cref="XmppClient"/> of the process logs in to. It keeps the open sessions and the rooms, and hands each
	/// stanza on as an XMPP server does: a groupchat message to every occupant of its room (and into the room's history), a chat
	/// message to the sessions of its address (or to one occupant, through the room), a room presence to the room's occupants.
	/// Stanzas travel as XML text, so each receiver gets its own copy, and they are delivered in order on one delivery thread.
	/// </summary>
	internal static class InProcessXmppServer
	{
		const string MucNs = "http://jabber.org/protocol/muc";
		const int HistoryKept = 100;

		class Occupant
		{
			public string nick;
			public XmppClient client;
		}

		class PastMessage
		{
			public string xml;
			public DateTime stamp;
		}

		class Room
		{
			public Jid jid;
			public readonly List<Occupant> occupants = new List<Occupant>();
			public readonly List<PastMessage> history = new List<PastMessage>();

			public Occupant ByNick(string nick) { return occupants.FirstOrDefault(o => o.nick == nick); }
			public Occupant ByClient(XmppClient c) { return occupants.FirstOrDefault(o => o.client == c); }
		}

		static readonly object s_lock = new object();
		static readonly List<XmppClient> s_sessions = new List<XmppClient>();
		static readonly Dictionary<string, Room> s_rooms = new Dictionary<string, Room>(StringComparer.OrdinalIgnoreCase);
		static readonly BlockingCollection<Action> s_deliveries = new BlockingCollection<Action>();
		static Thread s_deliveryThread;
		static int s_nextResource;

		// ---------------------------------------------------------------------------------------
		// Sessions
		// ---------------------------------------------------------------------------------------

		internal static void Open(XmppClient client)
		{
			lock (s_lock)
			{
				if (client.BoundJid != null) return;
				if (string.IsNullOrEmpty(client.SetUsername) || string.IsNullOrEmpty(client.SetXmppDomain))
				{
					Post(client.RaiseError, new InvalidOperationException("XmppClient.Open: SetUsername and SetXmppDomain must be set"));
					return;
				}
				string resource = string.IsNullOrEmpty(client.SetResource) ? "r" + Interlocked.Increment(ref s_nextResource) : client.SetResource;
				Jid jid = new Jid(client.SetUsername, client.SetXmppDomain, resource);
				// A new login with an address in use ends the older session, as servers resolve the conflict.
				XmppClient older = s_sessions.FirstOrDefault(s => s.BoundJid.Equals(jid));
				if (older != null) CloseLocked(older);
				client.BoundJid = jid;
				s_sessions.Add(client);
				Post(client.RaiseLogin);
			}
		}

		internal static void Close(XmppClient client)
		{
			lock (s_lock)
			{
				if (client.BoundJid == null) return;
				CloseLocked(client);
			}
		}

		static void CloseLocked(XmppClient client)
		{
			foreach (Room room in s_rooms.Values)
			{
				Occupant o = room.ByClient(client);
				if (o != null) Leave(room, o);
			}
			s_sessions.Remove(client);
			client.BoundJid = null;
			Post(client.RaiseClose);
		}

		// ---------------------------------------------------------------------------------------
		// Routing
		// ---------------------------------------------------------------------------------------

		internal static void Route(XmppClient sender, XmppXElement sent)
		{
			lock (s_lock)
			{
				if (sender.BoundJid == null)
				{
					Debug.LogWarning("XmppClient.Send: the client is not logged in; the stanza is dropped: " + sent.Name.LocalName);
					return;
				}
				// The server works on its own copy, stamped with the sender's address.
				XmppXElement stanza = Copy(sent);
				Base.Stanza s = stanza as Base.Stanza;
				if (s == null) return;
				s.From = sender.BoundJid;
				if (stanza is Message) RouteMessage(sender, (Message)stanza);
				else if (stanza is Presence) RoutePresence(sender, (Presence)stanza);
			}
		}

		static void RouteMessage(XmppClient sender, Message m)
		{
			Jid to = m.To;
			if (to == null) return;
			Room room;
			s_rooms.TryGetValue(to.Bare, out room);
			if (m.Type == MessageType.groupchat)
			{
				Occupant from = room != null && to.Resource == null ? room.ByClient(sender) : null;
				if (from == null)
				{
					Bounce(sender, m, "modify", "not-acceptable", "Only occupants are allowed to send messages to the conference");
					return;
				}
				m.From = new Jid(room.jid.User, room.jid.Server, from.nick);
				m.To = room.jid;
				room.history.Add(new PastMessage { xml = Xml(m), stamp = DateTime.UtcNow });
				if (room.history.Count > HistoryKept) room.history.RemoveAt(0);
				foreach (Occupant o in room.occupants)
				{
					m.To = o.client.BoundJid;
					Deliver(o.client, m);
				}
				return;
			}
			if (room != null && to.Resource != null)
			{
				// A private message to an occupant goes through the room, from the sender's nick.
				Occupant from = room.ByClient(sender);
				Occupant target = room.ByNick(to.Resource);
				if (from == null || target == null)
				{
					Bounce(sender, m, "cancel", "item-not-found", "No such occupant");
					return;
				}
				m.From = new Jid(room.jid.User, room.jid.Server, from.nick);
				m.To = target.client.BoundJid;
				Deliver(target.client, m);
				return;
			}
			List<XmppClient> targets = s_sessions.Where(c => to.Resource == null
				? string.Equals(c.BoundJid.Bare, to.Bare, StringComparison.OrdinalIgnoreCase)
				: c.BoundJid.Equals(to)).ToList();
			if (targets.Count == 0)
			{
				Bounce(sender, m, "cancel", "service-unavailable", "The recipient is not online");
				return;
			}
			foreach (XmppClient c in targets) Deliver(c, m);
		}

		static void RoutePresence(XmppClient sender, Presence p)
		{
			Jid to = p.To;
			if (to == null || to.Resource == null || to.User == null) return;
			bool joining = p.Element(XName.Get("x", MucNs)) != null;
			Room room;
			s_rooms.TryGetValue(to.Bare, out room);
			if (p.Type == PresenceType.unavailable)
			{
				Occupant o = room != null ? room.ByClient(sender) : null;
				if (o != null) Leave(room, o);
				return;
			}
			if (p.Type != PresenceType.available || (room == null && !joining)) return;
			bool created = false;
			if (room == null)
			{
				room = new Room { jid = new Jid(to.User, to.Server, null) };
				s_rooms[room.jid.Bare] = room;
				created = true;
			}
			Occupant same = room.ByClient(sender);
			Occupant holder = room.ByNick(to.Resource);
			if (holder != null && holder != same)
			{
				Presence error = new Presence { From = to, To = sender.BoundJid, Type = PresenceType.error };
				error.Add(new Base.Error("cancel", "conflict", "That nickname is in use in the room"));
				Deliver(sender, error);
				return;
			}
			if (same != null && same.nick != to.Resource) Leave(room, same);
			else if (same != null)
			{
				// Already in, by that nick: the room repeats the occupant's presence to everyone.
				foreach (Occupant o in room.occupants) Deliver(o.client, OccupantPresence(room, same, o, PresenceType.available, false));
				return;
			}
			Occupant joiner = new Occupant { nick = to.Resource, client = sender };
			foreach (Occupant o in room.occupants) Deliver(sender, OccupantPresence(room, o, joiner, PresenceType.available, false));
			room.occupants.Add(joiner);
			foreach (Occupant o in room.occupants) Deliver(o.client, OccupantPresence(room, joiner, o, PresenceType.available, created));
			SendHistory(room, joiner, p.Element(XName.Get("x", MucNs)));
		}

		static void Leave(Room room, Occupant leaver)
		{
			foreach (Occupant o in room.occupants) Deliver(o.client, OccupantPresence(room, leaver, o, PresenceType.unavailable, false));
			room.occupants.Remove(leaver);
		}

		/// <summary>The presence of <paramref name="about"/> as the room sends it to <paramref name="receiver"/>.</summary>
		static Presence OccupantPresence(Room room, Occupant about, Occupant receiver, PresenceType type, bool created)
		{
			Presence p = new Presence
			{
				From = new Jid(room.jid.User, room.jid.Server, about.nick),
				To = receiver.client.BoundJid,
				Type = type
			};
			X x = new X();
			x.SetItem("none", type == PresenceType.unavailable ? "none" : "participant", about.client.BoundJid);
			if (about == receiver)
			{
				x.AddStatus(StatusCode.SelfPresence);
				if (created) x.AddStatus(StatusCode.RoomCreated);
			}
			p.MucUser = x;
			return p;
		}

		/// <summary>Replays the room's past messages that the join asked for, each with a delay stamp of when it was sent.</summary>
		static void SendHistory(Room room, Occupant joiner, XElement mucX)
		{
			XElement h = mucX != null ? mucX.Element(XName.Get("history", MucNs)) : null;
			Muc.History asked = h != null ? XmppXElement.CopyInto(new Muc.History(), h) : null;
			IEnumerable<PastMessage> past = room.history;
			if (asked != null)
			{
				DateTime since = asked.Since;
				if (since > DateTime.MinValue) past = past.Where(pm => pm.stamp >= since);
				int max = asked.MaxStanzas;
				if (max >= 0)
				{
					List<PastMessage> list = past.ToList();
					past = list.Skip(Math.Max(0, list.Count - max));
				}
			}
			foreach (PastMessage pm in past.ToList())
			{
				Message m = (Message)Parse(pm.xml);
				m.To = joiner.client.BoundJid;
				m.Delay = new Delay.Delay(room.jid, pm.stamp);
				Deliver(joiner.client, m);
			}
		}

		/// <summary>Sends a message back to its sender as an error, with the original body.</summary>
		static void Bounce(XmppClient sender, Message m, string type, string condition, string text)
		{
			Message error = (Message)Copy(m);
			error.From = m.To;
			error.To = sender.BoundJid;
			error.Type = MessageType.error;
			error.Add(new Base.Error(type, condition, text));
			Deliver(sender, error);
		}

		// ---------------------------------------------------------------------------------------
		// Delivery
		// ---------------------------------------------------------------------------------------

		/// <summary>Queues a copy of <paramref name="stanza"/> for <paramref name="client"/>, dropped if its session has closed by then.</summary>
		static void Deliver(XmppClient client, XmppXElement stanza)
		{
			string xml = Xml(stanza);
			Jid session = client.BoundJid;
			Post(() =>
			{
				if (client.BoundJid == null || !client.BoundJid.Equals(session)) return;
				client.Receive(Parse(xml));
			});
		}

		static void Post<T>(Action<T> a, T arg) { Post(() => a(arg)); }

		static void Post(Action a)
		{
			if (s_deliveryThread == null)
			{
				s_deliveryThread = new Thread(DeliveryLoop) { IsBackground = true, Name = "XMPP delivery" };
				s_deliveryThread.Start();
			}
			s_deliveries.Add(a);
		}

		static void DeliveryLoop()
		{
			foreach (Action a in s_deliveries.GetConsumingEnumerable()) XmppClient.Guard(a);
		}

		// ---------------------------------------------------------------------------------------
		// XML
		// ---------------------------------------------------------------------------------------

		static string Xml(XElement e) { return e.ToString(SaveOptions.DisableFormatting); }

		static XmppXElement Copy(XmppXElement e) { return Parse(Xml(e)); }

		/// <summary>Reads a stanza from its text as the typed element for its name.</summary>
		static XmppXElement Parse(string xml)
		{
			XElement e = XElement.Parse(xml);
			XmppXElement typed;
			if (e.Name == XName.Get("message", "jabber:client")) typed = new Message();
			else if (e.Name == XName.Get("presence", "jabber:client")) typed = new Presence();
			else typed = new XmppXElement(e.Name.NamespaceName, e.Name.LocalName);
			return XmppXElement.CopyInto(typed, e);
		}
	}
}
