// Stand-in of MatriX XMPP (namespace Matrix): Jid, an XMPP address user@server/resource, and the comparer of bare addresses.
using System;
using System.Collections.Generic;

namespace Matrix
{
	/// <summary>An XMPP address, "user@server/resource"; user and resource may be absent. User and server compare without case.</summary>
	public class Jid
	{
		public Jid(string jid)
		{
			if (jid == null) throw new ArgumentNullException("jid");
			string rest = jid;
			int slash = rest.IndexOf('/');
			if (slash >= 0)
			{
				Resource = rest.Substring(slash + 1);
				rest = rest.Substring(0, slash);
			}
			int at = rest.IndexOf('@');
			if (at >= 0)
			{
				User = rest.Substring(0, at);
				rest = rest.Substring(at + 1);
			}
			Server = rest;
			if (Server.Length == 0) throw new FormatException("no server in the jid '" + jid + "'");
		}

		public Jid(string user, string server, string resource)
		{
			if (string.IsNullOrEmpty(server)) throw new FormatException("no server in the jid");
			User = string.IsNullOrEmpty(user) ? null : user;
			Server = server;
			Resource = string.IsNullOrEmpty(resource) ? null : resource;
		}

		public string User { get; private set; }
		public string Server { get; private set; }
		public string Resource { get; private set; }

		/// <summary>The address without its resource, "user@server".</summary>
		public string Bare { get { return User != null ? User + "@" + Server : Server; } }

		public static implicit operator Jid(string jid) { return jid == null ? null : new Jid(jid); }

		public override string ToString() { return Resource != null ? Bare + "/" + Resource : Bare; }

		public override bool Equals(object obj)
		{
			Jid other = obj as Jid;
			return other != null && string.Equals(Bare, other.Bare, StringComparison.OrdinalIgnoreCase) && Resource == other.Resource;
		}

		public override int GetHashCode() { return StringComparer.OrdinalIgnoreCase.GetHashCode(Bare) ^ (Resource != null ? Resource.GetHashCode() : 0); }
	}

	/// <summary>Orders addresses by their bare part ("user@server"), without case; 0 when the bare parts match.</summary>
	public class BareJidComparer : IComparer<Jid>
	{
		public int Compare(Jid x, Jid y)
		{
			if (x == null || y == null) return x == null ? (y == null ? 0 : -1) : 1;
			return string.Compare(x.Bare, y.Bare, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>The exception an XmppClient reports through its OnError event.</summary>
	public class ExceptionEventArgs : EventArgs
	{
		public ExceptionEventArgs(Exception ex) { Exception = ex; }

		public Exception Exception { get; private set; }
	}
}
