// Stand-in of MatriX XMPP (namespace Matrix.Xmpp.Muc.User): X, the room data on an occupant's presence, and its status codes (XEP-0045).
using System.Linq;
using System.Xml.Linq;
using Matrix.Xml;

namespace Matrix.Xmpp.Muc.User
{
	public enum StatusCode
	{
		/// <summary>The presence is the receiver's own, as the room reflects it.</summary>
		SelfPresence = 110,
		/// <summary>The room was made by this join.</summary>
		RoomCreated = 201
	}

	/// <summary>The muc#user extension of a presence a room sends: the occupant's item and the status codes.</summary>
	public class X : XmppXElement
	{
		const string Ns = "http://jabber.org/protocol/muc#user";

		public X() : base(Ns, "x")
		{
		}

		public bool HasStatus(StatusCode code)
		{
			string c = ((int)code).ToString();
			return Elements(XName.Get("status", Ns)).Any(e => (string)e.Attribute("code") == c);
		}

		internal void AddStatus(StatusCode code)
		{
			Add(new XElement(XName.Get("status", Ns), new XAttribute("code", (int)code)));
		}

		internal void SetItem(string affiliation, string role, Jid realJid)
		{
			XElement item = new XElement(XName.Get("item", Ns), new XAttribute("affiliation", affiliation), new XAttribute("role", role));
			if (realJid != null) item.Add(new XAttribute("jid", realJid.ToString()));
			Add(item);
		}
	}
}
