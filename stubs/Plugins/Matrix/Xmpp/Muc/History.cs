// Stand-in of MatriX XMPP (namespace Matrix.Xmpp.Muc): History, how much of a room's past a joining occupant asks for (XEP-0045).
using System;
using Matrix.Xml;

namespace Matrix.Xmpp.Muc
{
	public class History : XmppXElement
	{
		public History() : base("http://jabber.org/protocol/muc", "history")
		{
		}

		/// <summary>At most this many past messages; -1 when not limited.</summary>
		public int MaxStanzas
		{
			get { return GetAttributeInt("maxstanzas", -1); }
			set { SetAttributeValue("maxstanzas", value); }
		}

		/// <summary>No message older than this; DateTime.MinValue when not limited.</summary>
		public DateTime Since
		{
			get
			{
				string s = GetAttribute("since");
				return string.IsNullOrEmpty(s) ? DateTime.MinValue : ParseStamp(s);
			}
			set { SetAttributeValue("since", FormatStamp(value)); }
		}
	}
}
