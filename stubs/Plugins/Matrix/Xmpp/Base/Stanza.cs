// Stand-in of MatriX XMPP (namespace Matrix.Xmpp.Base): Stanza, Message and Error, the parts of a stanza shared by every stream.
using System;
using Matrix.Xml;

namespace Matrix.Xmpp.Base
{
	/// <summary>A stanza: an element with "to" and "from" addresses.</summary>
	public abstract class Stanza : XmppXElement
	{
		protected Stanza(string ns, string tagName) : base(ns, tagName)
		{
		}

		public Jid To
		{
			get { return GetAttributeJid("to"); }
			set { SetAttributeOrRemove("to", value != null ? value.ToString() : null); }
		}

		public Jid From
		{
			get { return GetAttributeJid("from"); }
			set { SetAttributeOrRemove("from", value != null ? value.ToString() : null); }
		}
	}

	/// <summary>A message stanza: its type, body, the delay of a message replayed from history, and the error of a bounced one.</summary>
	public abstract class Message : Stanza
	{
		protected Message(string ns) : base(ns, "message")
		{
		}

		public MessageType Type
		{
			get
			{
				MessageType t;
				return Enum.TryParse(GetAttribute("type"), out t) ? t : MessageType.normal;
			}
			set { SetAttributeOrRemove("type", value == MessageType.normal ? null : value.ToString()); }
		}

		public string Body
		{
			get { return GetTag("body"); }
			set { SetTag("body", value); }
		}

		/// <summary>The delay a server adds to a message it replays from a room's history; null on live messages.</summary>
		public global::Matrix.Xmpp.Delay.Delay Delay
		{
			get { return GetChild<global::Matrix.Xmpp.Delay.Delay>(); }
			set { SetChild(value); }
		}

		/// <summary>The error of a message the server bounced (type error); null otherwise.</summary>
		public Error Error
		{
			get { return Type == MessageType.error ? GetChild<Error>() : null; }
			set { SetChild(value); }
		}
	}

	/// <summary>A stanza error: its type (cancel, modify, auth, wait), its condition and an optional text.</summary>
	public class Error : XmppXElement
	{
		const string StanzasNs = "urn:ietf:params:xml:ns:xmpp-stanzas";

		public Error() : base("jabber:client", "error")
		{
		}

		internal Error(string type, string condition, string text) : this()
		{
			SetAttributeValue("type", type);
			Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get(condition, StanzasNs)));
			if (text != null) Add(new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("text", StanzasNs), text));
		}

		/// <summary>The error's text, or null.</summary>
		public string Text
		{
			get
			{
				System.Xml.Linq.XElement e = Element(System.Xml.Linq.XName.Get("text", StanzasNs));
				return e != null ? e.Value : null;
			}
		}
	}
}
