/*
 * Binds a chat screen to one chat room at a time and feeds that room's messages to a scrollable
 * list as its data source. Screen lifecycle calls pick the room: BeginScreen listens for chat
 * connection, ScreenDidAppear selects the room for the shared static channel, and EndScreen drops
 * the room and stops listening. SetCurrentlySelectedChatRoom moves the message handler from the
 * old room to the new one. Each incoming message then appends, reconfigures or rebuilds the list.
 * Tapping a row opens a dialog chosen by the message's special event type, or else the sender's
 * player info.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Combat;
using UnityEngine;

public abstract class ChatBaseDialogController : ScreenDialogController, IScrollViewContentControllerDataSource
{
    /// <summary>
    /// Static, so the last chosen channel is shared by every instance of every subclass and
    /// outlives a single screen; it starts as Global.
    /// </summary>
    protected static ChatManager.ChatChannel _currentlySelectedChannel = ChatManager.ChatChannel.Global;
    /// <summary>
    /// The room whose OnChatMessageReceived event this controller is subscribed to; while it is
    /// null the list shows a single deactivated-chat cell.
    /// </summary>
    protected IChatRoom _currentlySelectedChatRoom;

    protected static char[] illegalCharacters = new[] { '\n', '[', ']', '{', '}', '\r' };
    /// <summary>
    /// The selected room's message count as recorded after the last received message;
    /// OnChatMessageReceived compares against it to tell a single append from any other change.
    /// </summary>
    private int _oldMessagesCount;
    /// <summary>
    /// The list this controller feeds; each subclass supplies it, and every rebuild, append and
    /// reconfigure below goes through it.
    /// </summary>
    protected abstract ScrollViewContentController CurrentScrollViewContentController { get; }

    /// <summary>
    /// Runs when the chat manager reports a connection. It keeps the channel of the room already
    /// shown, or falls back to the static channel, and looks that channel's room up again. The list
    /// is rebuilt only when no room was shown before; if the manager returns no room, nothing
    /// changes.
    /// </summary>
    protected virtual void OnChatConnected()
    {
        var oldRoom = this._currentlySelectedChatRoom;
        var channel = oldRoom != null ? oldRoom.Channel : _currentlySelectedChannel;
        var room = ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(channel);
        if (room != null)
        {
            SetCurrentlySelectedChatRoom(room);
            if (oldRoom == null)
            {
                this.CurrentScrollViewContentController.RecreateAllCells(false, false);
            }
        }
    }

    public override void BeginScreen()
    {
        base.BeginScreen();
        // Subscribed before any room is chosen, so a connection that completes after the screen
        // opens can still select a room through OnChatConnected.
        ClientAccountData.LocalPlayer.ChatManager.OnChatConnected += OnChatConnected;
    }

    /// <summary>
    /// Reselects the room for the static channel on every appearance; with no local player the room
    /// becomes null and the list falls back to the deactivated cell. The list is rebuilt only when
    /// the room reference changed, for example from the Global room to the Guild room, or from null
    /// to a room.
    /// </summary>
    public override void ScreenDidAppear()
    {
        var oldRoom = this._currentlySelectedChatRoom;
        SetCurrentlySelectedChatRoom(ClientAccountData.LocalPlayer != null
                ? ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(_currentlySelectedChannel)
                : null);
        
        if (oldRoom != this._currentlySelectedChatRoom)
        {
            this.CurrentScrollViewContentController.RecreateAllCells(false, false);
        }
    }

    public override void EndScreen()
    {
        base.EndScreen();
        // Passing null unsubscribes the message handler from the current room, so no message
        // reaches this controller after the screen ends.
        SetCurrentlySelectedChatRoom(null);

        // The connection handler is removed only while a local player exists, since the chat
        // manager is reached through it.
        if (ClientAccountData.LocalPlayer != null)
        {
            ClientAccountData.LocalPlayer.ChatManager.OnChatConnected -= OnChatConnected;
        }
    }

    /// <summary>
    /// Keeps the message handler attached to at most one room. Reselecting the same non-null room
    /// returns early, so the handler is never added twice; passing null when already null runs
    /// through and leaves nothing subscribed.
    /// </summary>
    protected virtual void SetCurrentlySelectedChatRoom(IChatRoom room)
    {
        if (this._currentlySelectedChatRoom == room && room != null)
        {
            return;
        }

        // Unsubscribing before the swap stops messages from the previous room from updating the
        // list built for the new one.
        if (this._currentlySelectedChatRoom != null)
        {
            this._currentlySelectedChatRoom.OnChatMessageReceived -= OnChatMessageReceived;
        }

        this._currentlySelectedChatRoom = room;

        if (this._currentlySelectedChatRoom != null)
        {
            this._currentlySelectedChatRoom.OnChatMessageReceived += OnChatMessageReceived;
        }
    }


    /// <summary>
    /// Chooses the cheapest list update. With 10 messages recorded and 11 now, and no asynchronous
    /// load running, one cell is appended; if the list already holds 50 or more cells, all cells
    /// are reconfigured in place instead. Any other change, such as 10 to 12, or a load in
    /// progress, rebuilds the list from scratch.
    /// </summary>
    public void OnChatMessageReceived(ChatChannelMessage message)
    {
        var newMessagesCount = _currentlySelectedChatRoom.Messages.Count;

        // A list still building its cells ignores an append (its build counted the rows before this
        // message), so it is built again instead.
        if (newMessagesCount == this._oldMessagesCount + 1 && this.CurrentScrollViewContentController.CellsAreNotLoadingAsynchronously())
        {
            if (this.CurrentScrollViewContentController.GetCells().Count >= 50)
                this.CurrentScrollViewContentController.ReconfigureAllCells();
            else
                this.CurrentScrollViewContentController.AppendCells(1);
        }
        else
        {
            this.CurrentScrollViewContentController.RecreateAllCells(false, false);
        }

        // Recorded after the update so the next message is compared with the count this one
        // produced.
        this._oldMessagesCount = newMessagesCount;
    }

    #region IScrollViewContentControllerDataSource implementation

    /// <summary>
    /// With no room, reports one row so ConfigureCellForIndex can show the deactivated-chat state
    /// in it.
    /// </summary>
    public virtual int NumberOfCellsInTable()
    {
        if (this._currentlySelectedChatRoom == null)
        {
            return 1;
        }

        return this._currentlySelectedChatRoom.Messages.Count;
    }

    /// <summary>
    /// With no room, the single row gets the deactivated state; otherwise the index maps straight
    /// into the room's message list. Cells that aren't chat message cells are left as they are.
    /// </summary>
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
            var message = _currentlySelectedChatRoom.Messages[index];

            if (messageCell != null)
            {
                messageCell.ConfigureForChatMessage(message);
            }
        }
    }

    /// <summary>
    /// Does nothing when no room is selected. Special event messages open a dialog for their event
    /// type; plain messages, and special events of any type not handled here, open the sender's
    /// player info.
    /// </summary>
    public virtual void CellSelected(ScrollViewContentCell cell, int index)
    {
        if (_currentlySelectedChatRoom != null)
        {
            ChatChannelMessage selectedMessage = this._currentlySelectedChatRoom.Messages[index];

            if (selectedMessage.IsSpecialEventMessage)
            {
                if (selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.EquipmentMax)
                {
                    Equipment equipment = ChatSpecialEvent.EquipmentFromSpecialEventData(selectedMessage.SpecialEventData);
                    if (equipment != null)
                    {
                        // The callback receives the pushed dialog's controller and hands it the
                        // equipment decoded from the event data; no dialog opens when decoding
                        // yields null.
                        ScreenDirector.Director.PushDialogWithKey("ItemInfo", controller =>
                        {
                            var itemInfoController = controller as ChatItemInfoDialog;
                            itemInfoController.equipment = equipment;
                        });
                    }
                }
                else if (selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.Summoning)
                {
                    Character character = ChatSpecialEvent.CharacterFromSpecialEventData(selectedMessage.SpecialEventData);
                    if (character != null)
                    {
                        ScreenDirector.Director.PushDialogWithKey("CharacterSummaryDialog", controller =>
                        {
                            CharacterSummaryDialog summaryController = controller as CharacterSummaryDialog;
                            summaryController.SetCharacter(character);
                        });
                    }
                }
                else if (selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.HeroMax || 
                         selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.Ascension || 
                         selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.LevelUp || 
                         selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.RankUp)
                {
                    // Both branches open the same character summary; when the event data holds the
                    // igk key, the dialog is also asked to update the character from this message.
                    if (selectedMessage.SpecialEventData.ContainsKey("igk"))
                    {
                        Character character = ChatSpecialEvent.CharacterFromSpecialEventData(selectedMessage.SpecialEventData);
                        if (character != null)
                        {
                            ScreenDirector.Director.PushDialogWithKey("CharacterSummaryDialog", controller =>
                            {
                                CharacterSummaryDialog summaryController = controller as CharacterSummaryDialog;
                                summaryController.SetCharacter(character);
                                summaryController.RequestCharacterUpdate(selectedMessage);
                            });
                        }
                    }
                    else
                    {
                        Character character = ChatSpecialEvent.CharacterFromSpecialEventData(selectedMessage.SpecialEventData);
                        if (character != null)
                        {
                            ScreenDirector.Director.PushDialogWithKey("CharacterSummaryDialog", controller =>
                            {
                                CharacterSummaryDialog summaryController = controller as CharacterSummaryDialog;
                                summaryController.SetCharacter(character);
                            });
                        }
                    }
                }
                else if (selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.GuildConquestThreshold || 
                         selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.GuildConquestMaxReached)
                {
                    ScreenDirector.Director.PushDialogWithKey("GuildTempleRewards", null);
                }
                else if (selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.ShareReplay ||
                         selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.ArenaReplay) 
                {
                    // Replays don't open while a mission or a replay is being shown; an error
                    // dialog appears instead.
                    if (MissionInstanceVisualizer.currentInstance != null || ReplayVisualizer.instance != null)
                    {
                        BasicDialogPresenter.PresentDefaultBasicCloseDialog("label_error", "replays_unavailableincombat_message", null);
                    }
                    else
                    {
                        ScreenDirector.Director.PushDialogWithKey("ReplayViewShareDialog", controller =>
                        {
                            var rvsDialog = (ReplayViewShareDialog)controller;

                            if (rvsDialog != null)
                            {
                                rvsDialog.SetReplayID(selectedMessage.SpecialEventData.GetString("rpid"));
                            }
                        });
                    }
                }
                else if (selectedMessage.SpecialEventType == ChatSpecialEvent.SpecialEventType.MultiplayerInvite)
                {
                    // Each check returns early when it fails, so joining is attempted only when
                    // the story unlock, screen and replay checks all pass.
                    if (!CoopRegion.CheckForStoryUnlock(true))
                    {
                        return;
                    }

                    if (!CoopRegion.CheckValidScreen())
                    {
                        return;
                    }
                    
                    if (CoopRegion.CheckForReplay(ClientAccountData.LocalPlayer.worldMap.GetCoopRegions()))
                    {
                        return;
                    }

                    if (selectedMessage.SenderGukey == ClientAccountData.LocalPlayer.RumplayerGukey)
                    {
                        BasicDialogPresenter.PresentDefaultBasicCloseDialog(
                            "coop_dungeon_err_leader_has_left_title", 
                            "coop_dungeon_err_leader_has_left_desc");
                    }
                    else
                    {
                        // Joining runs only inside the currency check's callback, using the invite
                        // sender's key.
                        MissionLaunch2VBossScreenController.CheckCurrency(() => 
                        {
                            CoopRegion.AttemptToJoinCoopGame(selectedMessage.SenderGukey);
                        });
                    }
                }
                else
                {
                    ShowPlayerInfoPopup(selectedMessage.SenderGukey);
                }
            }
            else
            {
                ShowPlayerInfoPopup(selectedMessage.SenderGukey);
            }
        }
    }

    /// <summary>
    /// Pushes the player info dialog and gives it the key of the player whose message was tapped.
    /// </summary>
    private void ShowPlayerInfoPopup(RxGukey playerGukey)
    {
        ScreenDirector.Director.PushDialogWithKey("PlayerInfo", controller =>
        {
            var chatPlayerInfoDialog = controller as ChatPlayerInfoDialog;
            chatPlayerInfoDialog.SetPlayerGukey(playerGukey);
        });
    }

    #endregion
}
