// Stand-in of MatriX XMPP (namespace Matrix.Xmpp): the types of message and presence stanzas.
namespace Matrix.Xmpp
{
	public enum MessageType
	{
		normal,
		error,
		chat,
		groupchat,
		headline
	}

	/// <summary>A presence with no type attribute is available.</summary>
	public enum PresenceType
	{
		available,
		unavailable,
		subscribe,
		subscribed,
		unsubscribe,
		unsubscribed,
		probe,
		error
	}
}
