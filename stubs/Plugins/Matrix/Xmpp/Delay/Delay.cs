// Stand-in of MatriX XMPP (namespace Matrix.Xmpp.Delay): Delay, the time stamp on a delivered-late stanza (XEP-0203).
using System;
using Matrix.Xml;

namespace Matrix.Xmpp.Delay
{
	public class Delay : XmppXElement
	{
		public Delay() : base("urn:xmpp:delay", "delay")
		{
		}

		internal Delay(Jid from, DateTime stamp) : this()
		{
			SetAttributeValue("from", from.ToString());
			Stamp = stamp;
		}

		/// <summary>When the stanza was first sent, in UTC.</summary>
		public DateTime Stamp
		{
			get
			{
				string s = GetAttribute("stamp");
				return string.IsNullOrEmpty(s) ? DateTime.MinValue : ParseStamp(s);
			}
			set { SetAttributeValue("stamp", FormatStamp(value)); }
		}
	}
}
