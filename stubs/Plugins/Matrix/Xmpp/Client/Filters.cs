// Stand-in of MatriX XMPP (namespace Matrix.Xmpp.Client): the message and presence filters, callbacks for the stanzas from one address.
using System;
using System.Collections.Generic;

namespace Matrix.Xmpp.Client
{
	/// <summary>Callbacks for incoming stanzas whose sender matches an address, as a comparer judges it (0 is a match).</summary>
	public abstract class StanzaFilter<TArgs> where TArgs : EventArgs
	{
		class Entry
		{
			public Jid jid;
			public IComparer<Jid> comparer;
			public EventHandler<TArgs> callback;
		}

		readonly List<Entry> m_entries = new List<Entry>();

		public void Add(Jid jid, IComparer<Jid> comparer, EventHandler<TArgs> callback)
		{
			if (jid == null) throw new ArgumentNullException("jid");
			if (callback == null) throw new ArgumentNullException("callback");
			lock (m_entries) m_entries.Add(new Entry { jid = jid, comparer = comparer, callback = callback });
		}

		/// <summary>Removes every callback added for <paramref name="jid"/>.</summary>
		public void Remove(Jid jid)
		{
			if (jid == null) return;
			lock (m_entries) m_entries.RemoveAll(e => string.Equals(e.jid.ToString(), jid.ToString(), StringComparison.OrdinalIgnoreCase));
		}

		internal void Dispatch(object sender, Jid from, TArgs args)
		{
			if (from == null) return;
			Entry[] entries;
			lock (m_entries) entries = m_entries.ToArray();
			foreach (Entry e in entries)
			{
				bool match = e.comparer != null ? e.comparer.Compare(e.jid, from) == 0 : e.jid.Equals(from);
				if (match) XmppClient.Guard(() => e.callback(sender, args));
			}
		}
	}

	public sealed class MessageFilter : StanzaFilter<MessageEventArgs>
	{
	}

	public sealed class PresenceFilter : StanzaFilter<PresenceEventArgs>
	{
	}
}
