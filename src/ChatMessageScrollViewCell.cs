using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;

/// <summary>
/// One line of a chat room's list: a message, formatted for its kind, or the notice that chat is
/// switched off when there is no room.
/// </summary>
public class ChatMessageScrollViewCell : ScrollViewContentCell
{
	public TextMeshProUGUI messageText;

	public void ConfigureForChatMessage(ChatChannelMessage message)
	{
		messageText.text = message.FormattedChatMessage;
	}

	public void ConfigureForDeactivatedChat()
	{
		messageText.text = GameDataManager.getLocalizedString("chat_deactivated");
	}
}
