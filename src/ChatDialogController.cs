/*
 * Drives the chat screen's three tabbed channels (global, guild, guild war), each with its own
 * scroll view, around a current channel kept in a static field of the base class. Selecting a tab
 * stores the channel and then picks the room, which toggles the input field, the sticky messages
 * and the join-a-guild panel. The channel must be stored first because both the scroll view choice
 * and the no-guild check read it. Typed characters are filtered while editing and the text is sent
 * when editing ends. A chat reconnect swaps in the fresh room for the same channel.
 */
using System;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Barracks;
using Assets.Scripts.Game.Chat;
using Assets.Scripts.Game.Shared;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ChatDialogController : ChatBaseDialogController, ISelectHandler
{
	[RequiredForScreen]
	public ScrollViewContentController _globalChatScrollView;

	[RequiredForScreen]
	public ScrollViewContentController _guildChatScrollView;

	[RequiredForScreen]
	public ScrollViewContentController _guildWarChatScrollView;

	[RequiredForScreen]
	public TMP_InputField inputField;

	[RequiredForScreen]
	public TabButtonGroup _tabButtonGroup;

	private bool _lastFocused;

	public GameObject JoinAGuildParent;

    [RequiredForScreen]
    public ChatStickyMessageController stickyMessageController;

	/// <summary>
	/// Returns null for MasterArenaStream and CoopDungeon, so callers here that call BringToBottom
	/// on it need the current channel to be Global, Guild or GuildWar.
	/// </summary>
	protected override ScrollViewContentController CurrentScrollViewContentController
	{
		get
		{
			ChatManager.ChatChannel currentlySelectedChannel = ChatBaseDialogController._currentlySelectedChannel;
			if (currentlySelectedChannel != ChatManager.ChatChannel.Global)
			{
				if (currentlySelectedChannel != ChatManager.ChatChannel.Guild)
				{
					if (currentlySelectedChannel != ChatManager.ChatChannel.GuildWar)
					{
						return null;
					}
					return _guildWarChatScrollView;
				}
				return _guildChatScrollView;
			}
			return _globalChatScrollView;
		}
	}

	public override void BeginScreen()
	{
		base.BeginScreen();
		// Restores the tab of the channel kept in the static field, so reopening the dialog
		// returns to the last channel shown; GetTabForChannel gives null when no tab matches.
		ChatChannelTabButton tabForChannel = GetTabForChannel(ChatBaseDialogController._currentlySelectedChannel);
		_tabButtonGroup.OnTabButtonClicked(tabForChannel, false);
		inputField.onEndEdit.AddListener(OnEndEditingTextField);
		inputField.onValidateInput += ValidateInput;
    }

	/// <summary>
	/// Scrolls to the newest messages whenever the input field becomes the selected object.
	/// </summary>
	public void OnSelect(BaseEventData eventData)
	{
		if (eventData.selectedObject == inputField.gameObject)
		{
			CurrentScrollViewContentController.BringToBottom();
		}
	}

	/// <summary>
	/// Detects the frame in which focus is gained: _lastFocused latches true so OnInputFieldBegan
	/// runs once per focus rather than every frame, and it clears on blur so the next focus fires
	/// again.
	/// </summary>
	private void Update()
	{
		if (inputField.isFocused)
		{
			if (!_lastFocused)
			{
				_lastFocused = true;
				OnInputFieldBegan();
			}
		}
		else
		{
			_lastFocused = false;
		}
	}

	public void OnChatTabSelected(ITabButton selectedTabButton)
	{
		// Only ChatChannelTabButton carries a channel and a room; any other kind of tab is logged
		// and ignored.
		ChatChannelTabButton chatChannelTabButton = selectedTabButton as ChatChannelTabButton;
		if (chatChannelTabButton != null)
		{
			// Set before SetCurrentlySelectedChatRoom, since IsShowingNoGuild and
			// CurrentScrollViewContentController both read this static field.
			ChatBaseDialogController._currentlySelectedChannel = chatChannelTabButton.chatChannelType;
			SetCurrentlySelectedChatRoom(chatChannelTabButton.ChatRoomForTab);
			CurrentScrollViewContentController.RecreateAllCells(false, false);
			CurrentScrollViewContentController.BringToBottom();
		}
		else
		{
			RxLog.Warning("Chat Dialog has a tab button that is not a ChatChannelTabButton", RxLog.ReportingMethod.LocalAndRemote, true, null);
		}
	}

	private void OnInputFieldBegan()
	{
		CurrentScrollViewContentController.BringToBottom();
	}

	/// <summary>
	/// Runs whenever editing ends. A cancelled edit keeps its text and sends nothing. Otherwise
	/// whitespace-only text is dropped without a message, a missing room or one that cannot send
	/// shows an error dialog, and in every non-cancelled case the field is emptied.
	/// </summary>
	public void OnEndEditingTextField(string enteredText)
	{
		if (!inputField.wasCanceled)
		{
			if (_currentlySelectedChatRoom != null && _currentlySelectedChatRoom.CanSendMessages)
			{
				if (enteredText != null && enteredText.Trim() != string.Empty)
				{
					// True only for a Guild-channel room when the local player has a guild and
					// officer privileges; it is passed as SendMessage's fourth argument.
					bool isDonationMessage = _currentlySelectedChatRoom.Channel == ChatManager.ChatChannel.Guild && ClientAccountData.LocalPlayer.HasGuild && ClientAccountData.LocalPlayer.HasGuildOfficerPriviledges;
					_currentlySelectedChatRoom.SendMessage(enteredText, ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.NorlarioGukey.ToString(), isDonationMessage, false);
				}
			}
			else
			{
				BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("chaterror_unable_to_send"), GameDataManager.getLocalizedString("chaterror_please_try_again"), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
			}
			inputField.text = string.Empty;
		}
		// Deactivates after both cancelled and finished edits, which ends focus so the latch in
		// Update resets.
		inputField.DeactivateInputField();
	}

	protected override void SetCurrentlySelectedChatRoom(IChatRoom room)
	{
		base.SetCurrentlySelectedChatRoom(room);
        stickyMessageController.SetCurrentChatRoom(room);
        // IsTextChatAllowed returns true for every channel, so the input shows exactly when a room
        // exists and the no-guild panel is hidden.
        inputField.gameObject.NullSafeSetActive(!IsShowingNoGuild && room != null && IsTextChatAllowed(room.Channel));
		ConfigureJoinAGuildParent();
	}

	/// <summary>
	/// Reports zero cells while the no-guild panel is showing, so the list behind it stays empty.
	/// </summary>
	public override int NumberOfCellsInTable()
	{
		if (IsShowingNoGuild)
		{
			return 0;
		}
		return base.NumberOfCellsInTable();
	}

	/// <summary>
	/// Returning '\0' makes TMP_InputField drop the typed character. The length check uses the text
	/// before the addition: if the limit were 200 and 200 characters were present, the next one
	/// would be refused. Characters in illegalCharacters are refused at any length.
	/// </summary>
	private char ValidateInput(string text, int charIndex, char addedChar)
	{
		if (text.Length >= ChatMessage.CHAT_MESSAGE_CHARACTER_LIMIT)
		{
			return '\0';
		}
		foreach (char c in ChatBaseDialogController.illegalCharacters)
		{
			if (addedChar == c)
			{
				return '\0';
			}
		}
		return addedChar;
	}

	/// <summary>
	/// After a reconnect the rooms are subscribed anew, so the room for the current channel is
	/// looked up again. If that channel has no room (for example guild chat with no guild
	/// registered), or no room was selected, Global is used.
	/// </summary>
	protected override void OnChatConnected()
	{
		if (_currentlySelectedChatRoom != null)
		{
			IChatRoom newRoom = ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(_currentlySelectedChatRoom.Channel);
			if (newRoom != null)
			{
				SetCurrentlySelectedChatRoom(newRoom);
				return;
			}
			SetCurrentlySelectedChatRoom(ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(ChatManager.ChatChannel.Global));
			return;
		}
		else
		{
			SetCurrentlySelectedChatRoom(ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(ChatManager.ChatChannel.Global));
		}
	}

	/// <summary>
	/// Closes this dialog before pushing the guild search dialog.
	/// </summary>
	public void OnJoinGuildClicked()
	{
		DialogDidCancel();
		ScreenDirector.Director.PushDialogWithKey("GuildSearch", null);
	}

	public void OnChatSettingsClicked()
	{
		ScreenDirector.Director.PushDialogWithKey("ChatSettingsDialog", null);
	}

	/// <summary>
	/// The panel shows only in the no-guild state. Its button, searched for among inactive children
	/// too, is enabled only while no mission instance is visible, and CannotJoinText appears
	/// otherwise.
	/// </summary>
	private void ConfigureJoinAGuildParent()
	{
		bool canJoin = ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance == null;
		JoinAGuildParent.NullSafeSetActive(IsShowingNoGuild);
		JoinAGuildParent.GetComponentInChildren<global::UnityEngine.UI.Button>(true).interactable = canJoin;
		JoinAGuildParent.FindInChildren("CannotJoinText").NullSafeSetActive(!canJoin);
	}

	private bool IsShowingNoGuild
	{
		get
		{
			return ChatBaseDialogController._currentlySelectedChannel == ChatManager.ChatChannel.Guild && !ClientAccountData.LocalPlayer.HasGuild;
		}
	}

	/// <summary>
	/// Returns the first tab whose channel matches, or null if none does.
	/// </summary>
	private ChatChannelTabButton GetTabForChannel(ChatManager.ChatChannel channel)
	{
		ChatChannelTabButton result = null;
		foreach (TabButton tabButton in _tabButtonGroup.tabButtonList)
		{
			ChatChannelTabButton chatChannelTabButton = tabButton as ChatChannelTabButton;
			if (chatChannelTabButton != null && chatChannelTabButton.chatChannelType == channel)
			{
				result = chatChannelTabButton;
				break;
			}
		}
		return result;
	}

	private bool IsTextChatAllowed(ChatManager.ChatChannel channel)
	{
        bool result = true;
		return result;
	}
}
