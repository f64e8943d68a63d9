using TMPro;
using UnityEngine;

/// <summary>
/// Pins the room's latest guild announcement above the chat, kept up to date as messages arrive.
/// A room without one, or no room, hides it.
/// </summary>
public class ChatStickyMessageController : MonoBehaviour
{
	[Tooltip("Shown while there is an announcement to pin.")]
	public GameObject stickyMessageObject;

	public TextMeshProUGUI messageText;

	private IChatRoom _room;

	public void SetCurrentChatRoom(IChatRoom room)
	{
		if (_room != null)
		{
			_room.OnChatMessageReceived -= OnChatMessageReceived;
		}
		_room = room;
		if (_room != null)
		{
			_room.OnChatMessageReceived += OnChatMessageReceived;
		}
		Refresh();
	}

	private void OnDestroy()
	{
		if (_room != null)
		{
			_room.OnChatMessageReceived -= OnChatMessageReceived;
		}
	}

	private void OnChatMessageReceived(ChatChannelMessage message)
	{
		if (message.IsGuildAnnouncement)
		{
			Refresh();
		}
	}

	private void Refresh()
	{
		ChatChannelMessage announcement = null;
		if (_room != null)
		{
			for (int i = _room.Messages.Count - 1; i >= 0; i--)
			{
				if (_room.Messages[i].IsGuildAnnouncement)
				{
					announcement = _room.Messages[i];
					break;
				}
			}
		}

		stickyMessageObject.NullSafeSetActive(announcement != null);
		if (announcement != null && messageText != null)
		{
			messageText.text = announcement.FormattedChatMessageNotHistorical;
		}
	}
}
