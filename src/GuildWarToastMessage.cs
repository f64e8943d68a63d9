/// <summary>
/// A toast of the guild war screen: a defence result or banners waiting to be claimed. The toast
/// list shows its icon and message, and a tap on it calls clicked.
/// </summary>
public abstract class GuildWarToastMessage
{
	public enum MessageType
	{
		DefenseMessage,
		ScoringMessage
	}

	protected RxGukey messageID;
	public MessageType type;

	protected GuildWarToastMessage(RxGukey messageID, MessageType type)
	{
		this.messageID = messageID;
		this.type = type;
	}

	/// <summary>
	/// Tells the server the toast has been dealt with.
	/// </summary>
	public abstract void clear();

	/// <summary>
	/// The sprite name of the toast's icon.
	/// </summary>
	public abstract string getIconPath();

	public abstract string getToastMessage();

	public abstract void clicked();
}
