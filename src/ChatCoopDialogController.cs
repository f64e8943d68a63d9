/*
 * A co-op chat panel with one tab and scroll list per configured channel set, serving as data
 * source for whichever set is selected. Selecting a tab moves the message handler to that set's
 * room and rebuilds every list. Lists read messages through an optional filter that this class
 * installs on the guild room, keeping multiplayer invites and room status messages out of new
 * messages. It also posts entered and exited status events to the co-op dungeon room and sends
 * typed text to the selected room.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ChatCoopDialogController : MonoBehaviour, IScrollViewContentControllerDataSource {
    public float TimeToDisplayMessage = 1f;

    [HideInInspector]
    public int currentlyDisplayingIndex = -1;

    [RequiredForScreen]
    [SerializeField]
    private TabButtonGroup tabButtonGroup;

    /// <summary>
    /// Key under which the filter is registered on the guild room, read back for the filtered list,
    /// and removed in OnDestroy.
    /// </summary>
    const string OPTIONAL_FILTER_KEY = "coop_dungeon_no_invites";

    private ChatChannelMessage _currentMessage;

    [SerializeField]
    protected List<ChatSet> channels = new List<ChatSet>();

    protected ChatSet _currentChatSet;
    
    protected static char[] illegalCharacters = new[] { '\n', '[', ']', '{', '}', '\r' };
    
    /// <summary>
    /// Pairs a channel with its tab and scroll view as set up in the inspector; the room is
    /// resolved from the chat manager on first use.
    /// </summary>
    [Serializable]
    protected class ChatSet
    {
        public string id;
        public ChatManager.ChatChannel channel;
        public TabButton tab;
        public ScrollViewContentController view;

        private IChatRoom room_;
        public IChatRoom room
        {
            get
            {
                // Only a non-null room is cached; a null lookup is retried on the next read, which
                // WaitToEnter relies on while polling.
                return room_ ?? (room_ = ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(channel));
            }
        }
    }

    [RequiredForScreen]
    public TMP_InputField inputField;

    private ChatManager Chat { get => ClientAccountData.LocalPlayer.ChatManager; }

    protected IChatRoom _currentlySelectedChatRoom { get => _currentChatSet.NonNull() ? _currentChatSet.room : null; }

    /// <summary>
    /// Reads the selected room's messages through the filter key, so it needs a selected room.
    /// </summary>
    protected List<ChatChannelMessage> _currentlySelectedChatRoomFilteredMessages
    {
        get
        {
            return _currentlySelectedChatRoom.GetChatMessagesFromOptionalFilter(OPTIONAL_FILTER_KEY);
        }
    }
    
    protected ScrollViewContentController _currentScrollViewController
    {
        get
        {
            var controller = _currentChatSet.NonNull() ? _currentChatSet.view : null;
            return controller;
        }
    }


    /// <summary>
    /// Returns null, and logs both locally and remotely, when no co-op set is configured or its
    /// room can't be found yet.
    /// </summary>
    public IChatRoom GetCoopDungeonChatRoom()
    {
        #region GET THE current COOP ROOM
        ChatSet coopChatSet = this.channels.FirstOrDefault(c => c.channel == ChatManager.ChatChannel.CoopDungeon);
        IChatRoom chatRoom = null;
        if (coopChatSet.NonNull())
        {
            chatRoom = coopChatSet.room;
        }

        if (chatRoom.IsNull())
        {
            RxLog.Error("Cannot find chatroom Coopdungeon", RxLog.ReportingMethod.LocalAndRemote);
            return null;
        }
        #endregion

        return chatRoom;
    }

    public void Awake()
    {
        // Registered before the default tab is clicked, so a selection raised by that click
        // reaches OnActionButtonSelected.
        tabButtonGroup.onSelected.AddListener(OnActionButtonSelected);
        tabButtonGroup.OnTabButtonClicked(tabButtonGroup.defaultTab);
        this.Refresh();

        //init input field events
        inputField.onEndEdit.AddListener(OnEndEditingTextField);
        inputField.onValidateInput += ValidateInput;

        //apply the optional filter i setup on it
        this.InitOptionalFilter();
    }

    /// <summary>
    /// Rebuilds the view of every set, not only the selected one.
    /// </summary>
    public void Refresh()
    {
        foreach (var set in channels)
        {
            set.view.RecreateAllCells(false,true);
        }
    }

    public void InitOptionalFilter()
    {
        // Applied to each new message: invites and room status messages are kept out, and the list
        // is returned unchanged.
        AbstractChatRoom.ChatMessageContextualFilterDelegate do_filter = (List<ChatChannelMessage> list, ChatChannelMessage newMsg, out bool allowMessage) =>
        {
            allowMessage = !(ClientAccountData.LocalPlayer.ChatManager.IsMultiplayerInviteMessage(newMsg) || ClientAccountData.LocalPlayer.ChatManager.IsMultiplayerRoomStatusMessage(newMsg));
            return list;
        };

        // Builds the starting filtered list by dropping invites only, so status messages already
        // in history stay visible.
        AbstractChatRoom.ChatMessageContextualFilterInitDelegate init_filter = l =>
        {
            List<ChatChannelMessage> remove_invites = l.FindAll(e => !ClientAccountData.LocalPlayer.ChatManager.IsMultiplayerInviteMessage(e));

            return remove_invites;
        };

        // The filter is installed only on the guild room.
        IChatRoom guildChatRoom = channels.FirstOrDefault(c => c.channel == ChatManager.ChatChannel.Guild).room;

        if (guildChatRoom.NonNull())
        {
            guildChatRoom.AddOptionalFilter(OPTIONAL_FILTER_KEY, do_filter, init_filter);
        }
    }

    /// <summary>
    /// Unsubscribes from the selected room and removes the guild filter, so the guild room no
    /// longer filters once this panel is gone.
    /// </summary>
    public void OnDestroy()
    {
        if (this._currentlySelectedChatRoom != null)
        {
            this._currentlySelectedChatRoom.OnChatMessageReceived -= OnChatMessageReceived;
        }

        IChatRoom guildChatRoom = channels.FirstOrDefault(c => c.channel == ChatManager.ChatChannel.Guild).room;

        if (guildChatRoom.NonNull())
        {
            guildChatRoom.RemoveOptionalFilter(OPTIONAL_FILTER_KEY);
        }
    }

    /// <summary>
    /// Coroutine that polls once per frame until the co-op room resolves and then until it can
    /// send, and only then posts the local player's entered status.
    /// </summary>
    public IEnumerator WaitToEnter()
    {
        ChatSet cs = channels.FirstOrDefault(c => c.channel == ChatManager.ChatChannel.CoopDungeon);

        IChatRoom cr = cs.room;
        while (cr.IsNull())//put this is here to make sure that CoopDungeon is created in channels
        {
            cr = cs.room;
            yield return null;
        }

        while (!cr.CanSendMessages)//put this is here to make sure that it is actually connected to the chatrooms
        {
            yield return null;
        }

        SendEnteredMessage(ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.RumplayerGukey.ToString());
    }

    /// <summary>
    /// Posts a status event marked as entering; SendExitedMessage posts the same event marked as
    /// leaving.
    /// </summary>
    public void SendEnteredMessage(string name, string key)
    {
        IChatRoom chatRoom = GetCoopDungeonChatRoom();
        ChatSpecialEvent spec = ChatSpecialEvent.FactorySpecialEventForMultiplayerChatroomStatus(name, key, true);

        chatRoom.SendSpecialEvent(spec);
    }

    public void SendExitedMessage(string name, string key)
    {
        IChatRoom chatRoom = GetCoopDungeonChatRoom();
        ChatSpecialEvent spec = ChatSpecialEvent.FactorySpecialEventForMultiplayerChatroomStatus(name, key, false);

        chatRoom.SendSpecialEvent(spec);
    }

    /// <summary>
    /// Selects the tab of the set for this channel by its tab data, and logs locally when no set
    /// matches; SingleOrDefault throws if two sets share the channel.
    /// </summary>
    public void ForceChatRoomToID(ChatManager.ChatChannel channel)
    {
        var selectedChatSet = channels.SingleOrDefault(x => x.channel == channel);

        if (selectedChatSet.NonNull())
        {
            tabButtonGroup.setSelectedByData(selectedChatSet.tab.tabData);
        }
        else
        {
            RxLog.Error("Cannot find channel: " + channel, RxLog.ReportingMethod.LocalOnly);
        }
    }

    /// <summary>
    /// Maps the clicked tab back to its set by reference, then rebinds the message handler and
    /// rebuilds the views.
    /// </summary>
    private void OnActionButtonSelected(ITabButton button)
    {
        var tb = button as TabButton;

        var chatSet = channels.FirstOrDefault(x => x.tab == tb);
        if (!chatSet.NonNull())
        {
            Debug.LogError("Can't find chatSet relating to this tab button, ensure you've configured the ChatSet correctly.");
            return;
        }

        SetCurrentlySelectedChatRoom(chatSet);
        Refresh();
    }

    /// <summary>
    /// Unsubscribes from the old set's room before the swap, so the handler stays bound to at most
    /// one room; the second check reads the room through the new set.
    /// </summary>
    protected virtual void SetCurrentlySelectedChatRoom(ChatSet set)
    {
        if (this._currentlySelectedChatRoom != null)
        {
            this._currentlySelectedChatRoom.OnChatMessageReceived -= OnChatMessageReceived;
        }

        this._currentChatSet = set;

        if (this._currentlySelectedChatRoom != null)
        {
            this._currentlySelectedChatRoom.OnChatMessageReceived += OnChatMessageReceived;
        }
    }

    int _oldMessagesCount;
    public void OnChatMessageReceived(ChatChannelMessage message)
    {
        if (this._currentScrollViewController == null)
        {
            return;
        }

        // Counts the filtered list, not the room's full list, so filtered-out messages don't shift
        // the count.
        int newMessagesCount = _currentlySelectedChatRoomFilteredMessages.Count;

        _currentScrollViewController.RecreateAllCells(false, false);

        if (newMessagesCount == _oldMessagesCount + 1)
        {
        }
        else
        {
            this._currentScrollViewController.RecreateAllCells(false, false);
        }

        _oldMessagesCount = newMessagesCount;
    }

    #region IScrollViewContentControllerDataSource implementation

    /// <summary>
    /// With no room, reports one row so it can show the deactivated-chat state.
    /// </summary>
    public virtual int NumberOfCellsInTable()
    {
        if (this._currentlySelectedChatRoom == null)
        {
            return 1;
        }

        return _currentlySelectedChatRoomFilteredMessages.Count;
    }

    public virtual void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        var messageCell = cell as ChatMessageScrollViewCell;

        if (_currentlySelectedChatRoom == null)
        {
            if (messageCell != null)
            {
                messageCell.ConfigureForDeactivatedChat();
            }
        }
        else
        {
            // When the filtered list is shorter than the cell index, the cell is left
            // unconfigured.
            if (index >= _currentlySelectedChatRoomFilteredMessages.Count)
                return;

            var message = _currentlySelectedChatRoomFilteredMessages[index];

            if (messageCell != null)
            {
                messageCell.ConfigureForChatMessage(message);
            }
        }
    }

    /// <summary>
    /// Selecting a row does nothing in this panel.
    /// </summary>
    public virtual void CellSelected(ScrollViewContentCell cell, int index) { }

    #endregion

    /// <summary>
    /// A canceled edit keeps the typed text. Otherwise text that isn't all whitespace is sent and
    /// the field is cleared; with no room an error dialog appears, even for empty text. The field
    /// is deactivated in every case.
    /// </summary>
    public void OnEndEditingTextField(string enteredText)
    {
        if (!inputField.wasCanceled)
        {
            if (_currentlySelectedChatRoom != null)
            {
                if (enteredText != null && enteredText.Trim() != string.Empty)
                {
                    // Marked as an officer message only on the Guild channel and only when the
                    // local player has a guild with officer privileges.
                    bool isGuildOfficerMessage = (_currentlySelectedChatRoom.Channel == ChatManager.ChatChannel.Guild) && (ClientAccountData.LocalPlayer.HasGuild && ClientAccountData.LocalPlayer.HasGuildOfficerPriviledges);

                    _currentlySelectedChatRoom.SendMessage(enteredText, ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.RumplayerGukey.ToString(), isGuildOfficerMessage);
                }
            }
            else
            {
                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("chaterror_unable_to_send"), GameDataManager.getLocalizedString("chaterror_please_try_again"));
            }

            inputField.text = string.Empty;
        }
        inputField.DeactivateInputField();
    }

    /// <summary>
    /// Returning the null character rejects the typed character. Input is refused once the text has
    /// reached the message character limit, so it never grows past that limit, and any character in
    /// the illegal list is refused at any length.
    /// </summary>
    private char ValidateInput(string text, int charIndex, char addedChar)
    {
        if (text.Length >= ChatMessage.CHAT_MESSAGE_CHARACTER_LIMIT)
        {
            return '\0';
        }

        foreach (char c in illegalCharacters)
        {
            if (addedChar == c)
            {
                return '\0';
            }
        }
        return addedChar;
    }
}
