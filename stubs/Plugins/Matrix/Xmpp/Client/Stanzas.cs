// Stand-in of MatriX XMPP (namespace Matrix.Xmpp.Client): Message and Presence of the client stream, and the event data that carries them.
using System;
using Matrix.Xml;

namespace Matrix.Xmpp.Client
{
	public class Message : Base.Message
	{
		public Message() : base("jabber:client")
		{
		}
	}

	public class Presence : Base.Stanza
	{
		public Presence() : base("jabber:client", "presence")
		{
		}

		public PresenceType Type
		{
			get
			{
				PresenceType t;
				return Enum.TryParse(GetAttribute("type"), out t) ? t : PresenceType.available;
			}
			set { SetAttributeOrRemove("type", value == PresenceType.available ? null : value.ToString()); }
		}

		/// <summary>The room data (muc#user) of a presence a room sends; null on other presences.</summary>
		public Muc.User.X MucUser
		{
			get { return GetChild<Muc.User.X>(); }
			set { SetChild(value); }
		}
	}

	public class MessageEventArgs : EventArgs
	{
		public MessageEventArgs(Message message) { Message = message; }

		public Message Message { get; private set; }
	}

	public class PresenceEventArgs : EventArgs
	{
		public PresenceEventArgs(Presence presence) { Presence = presence; }

		public Presence Presence { get; private set; }
	}
}
