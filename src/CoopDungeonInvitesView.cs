/*
 * Shows a scrolling list of co-op dungeon rooms that guild members have announced in chat, with
 * one cell per announcing player. A chat listener builds rooms from recent invite and status
 * messages, and it raises a refresh request when a matching message arrives; a ten-second
 * coroutine and OnEnable raise the same request. Update turns pending requests into one Refresh.
 * Refresh merges each listener's rooms into a dictionary keyed by owner, following the listener's
 * join style, and rebuilds the cells. The scroll controller then reads the count and the cell
 * contents back through the data-source methods, and each cell's button runs the join checks.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(ScrollViewContentController))]
public class CoopDungeonInvitesView : MonoBehaviour, IScrollViewContentControllerDataSource 
{
	/// <summary>
	/// An announced room: the announcing player plus a JSON payload that holds the floor and the
	/// message time in ticks under the two keys below.
	/// </summary>
	private class MultiplayerActivityRoom
	{
		
		public const string KEY_FLOOR = "floor";

		
		public const string KEY_TIMESTAMP_TICKS = "timestamp_ticks";

		
		public RxGukey OwnerGK { get; private set; }

		
		public JsonObject Data { get; private set; }

		
		public MultiplayerActivityRoom(RxGukey ownerGK, JsonObject data)
		{
			OwnerGK = ownerGK;
			Data = data;
		}
	}

	/// <summary>
	/// Source of rooms for the view. Subclasses fill _roomList in OnRefresh and return it from
	/// GetRooms; the join style tells Refresh how that list combines with the rooms already shown.
	/// </summary>
	private abstract class ActivityListener
	{
		/// <summary>
		/// NONE keeps the current rooms and AUTHORITATIVE uses this listener's rooms. UNION merges
		/// the two, with this listener winning for each owner, and INTERSECT keeps only this
		/// listener's rooms whose owners are already shown.
		/// </summary>
		public enum JoinStyle
		{
			NONE,
			AUTHORITATIVE,
			UNION,
			INTERSECT
		}

		protected Action _refreshRequestAction;

		protected List<MultiplayerActivityRoom> _roomList = new List<MultiplayerActivityRoom>();

		public JoinStyle _joinStyle { get; protected set; }

		public virtual void Init(Action refreshRequestAction = null)
		{
			_refreshRequestAction = refreshRequestAction;
		}

		public virtual void OnDestroy()
		{
		}

		public abstract List<MultiplayerActivityRoom> GetRooms();

		/// <summary>
		/// The refresh action is optional, so without one this call does nothing.
		/// </summary>
		protected virtual void SendRefreshRequest()
		{
			if (_refreshRequestAction.NonNull())
			{
				_refreshRequestAction();
			}
		}

		public virtual void OnRefresh()
		{
		}
	}

	/// <summary>
	/// Reads rooms from one chat channel's messages through a named filter on the chat room, so
	/// only recent multiplayer invite and status messages are used.
	/// </summary>
	private class ChatActivityListener : ActivityListener
	{
		private ChatManager.ChatChannel _channel;

		private string _filterKey;

		private string _expirationMinutes;

		private IChatRoom __chatRoom;

		/// <summary>
		/// Fetched lazily and cached once found; while the channel has no room, the lookup is
		/// retried on each access.
		/// </summary>
		private IChatRoom _chatRoom
		{
			get
			{
				return __chatRoom ?? (__chatRoom = ClientAccountData.LocalPlayer.ChatManager.GetChatRoomForChatChannel(_channel));
			}
		}

		private ChatManager _chat
		{
			get
			{
				return ClientAccountData.LocalPlayer.ChatManager;
			}
		}

		/// <summary>
		/// With no filter key the room's full message list is used; otherwise the list kept under
		/// the registered filter is used.
		/// </summary>
		private List<ChatChannelMessage> _messages
		{
			get
			{
				if (!_canConnectToChat)
				{
					return new List<ChatChannelMessage>();
				}
				if (_filterKey.IsNullOrEmpty())
				{
					return _chatRoom.Messages;
				}
				return _chatRoom.GetChatMessagesFromOptionalFilter(_filterKey);
			}
		}

		private bool _canConnectToChat
		{
			get
			{
				return _chatRoom.NonNull();
			}
		}

		public ChatActivityListener(ChatManager.ChatChannel channel, string filterKey, string expirationMinutes = "", JoinStyle joinStyle = JoinStyle.UNION)
		{
			_channel = channel;
			_filterKey = filterKey;
			_expirationMinutes = expirationMinutes;
			_joinStyle = joinStyle;
		}

		/// <summary>
		/// Maps an integer from game definitions to a join style, and values outside the enum fall
		/// back to NONE: 2 gives UNION and 7 gives NONE.
		/// </summary>
		public static JoinStyle GetJoinStyleFromString(int index)
		{
			if (Enum.IsDefined(typeof(JoinStyle), index))
			{
				return (JoinStyle)index;
			}
			return JoinStyle.NONE;
		}

		/// <summary>
		/// Registers the filter and the message hook only when the chat room exists. OnDestroy
		/// checks the same condition before removing them, so both calls must see the same room.
		/// </summary>
		public override void Init(Action refreshAction)
		{
			base.Init(refreshAction);
			if (!_canConnectToChat)
			{
				return;
			}
			// The first delegate handles each new message, and the second filters a whole list
			// down to recent invite and room-status messages.
			_chatRoom.AddOptionalFilter(_filterKey, (List<ChatChannelMessage> all, ChatChannelMessage newMsg, out bool allowMessage) => GetCoopDungeonFilteredMessages(all, newMsg, out allowMessage), delegate(List<ChatChannelMessage> all)
			{
				List<ChatChannelMessage> result = new List<ChatChannelMessage>();
				result = all.FindAll((ChatChannelMessage e) => IsMessageRecent(e) && (_chat.IsMultiplayerInviteMessage(e) || _chat.IsMultiplayerRoomStatusMessage(e)));
				return result;
			});
			_chatRoom.OnChatMessageReceived += OnChatMessageReceived;
		}

		public override void OnDestroy()
		{
			if (!_canConnectToChat)
			{
				return;
			}
			_chatRoom.RemoveOptionalFilter(_filterKey);
			_chatRoom.OnChatMessageReceived -= OnChatMessageReceived;
		}

		public override List<MultiplayerActivityRoom> GetRooms()
		{
			return _roomList;
		}

		public bool IsMessageRecent(ChatChannelMessage msg)
		{
			return msg.IsMessageRecent(_expirationMinutes);
		}

		/// <summary>
		/// An invite or status message from any sender only requests a refresh; the rooms are
		/// rebuilt later in OnRefresh.
		/// </summary>
		public void OnChatMessageReceived(ChatChannelMessage m)
		{
			if (_chat.IsMultiplayerInviteMessage(m) || _chat.IsMultiplayerRoomStatusMessage(m))
			{
				SendRefreshRequest();
			}
		}

		/// <summary>
		/// Builds a fresh list on each pass with one room per message, reading the floor from the
		/// event data's "cd" entry or using "?" when it is absent. A sender with several messages
		/// yields several rooms, and the UNION merge keeps the last one for each owner.
		/// </summary>
		public override void OnRefresh()
		{
			List<MultiplayerActivityRoom> list = new List<MultiplayerActivityRoom>();
			foreach (ChatChannelMessage message in _messages)
			{
				JsonObject specialEventData = message.SpecialEventData;
				
				RxGukey senderGukey = message.SenderGukey;
				if (specialEventData.IsNull() || senderGukey.IsNull())
				{
					return;
				}
				JsonObject roomData = new JsonObject();
				roomData.Add("floor", specialEventData.GetStringWithDefault("cd", "?"));
				roomData.Add("timestamp_ticks", message.UTCTimeStamp.Ticks);
				list.Add(new MultiplayerActivityRoom(senderGukey, roomData));
			}
			_roomList = list;
		}

		/// <summary>
		/// Only an invite or status message from another player is handled. The returned list keeps
		/// the recent messages whose sender differs from the new message's sender, and the new
		/// message is allowed only if it is an invite. Any other message yields an empty list and
		/// is not allowed.
		/// </summary>
		private List<ChatChannelMessage> GetCoopDungeonFilteredMessages(List<ChatChannelMessage> all, ChatChannelMessage newMsg, out bool allowMessage)
		{
			List<ChatChannelMessage> list = new List<ChatChannelMessage>();
			allowMessage = false;
			if (newMsg.SenderGukey != ClientAccountData.LocalPlayer.NorlarioGukey && (_chat.IsMultiplayerInviteMessage(newMsg) || _chat.IsMultiplayerRoomStatusMessage(newMsg)))
			{
				list = all.FindAll((ChatChannelMessage e) => IsMessageRecent(e) && e.SenderGukey != newMsg.SenderGukey);
				allowMessage = _chat.IsMultiplayerInviteMessage(newMsg);
			}
			return list;
		}
	}

	
	private ScrollViewContentController __controller;

	
	private ScrollViewContentController _controller
	{
		get
		{
			return __controller ?? (__controller = GetComponent<ScrollViewContentController>());
		}
	}

	/// <summary>
	/// Refresh applies each listener's join style in list order.
	/// </summary>
	private List<ActivityListener> _listeners = new List<ActivityListener>();

	
	/// <summary>
	/// Set from several places and cleared in Update, so requests made within one frame collapse
	/// into one Refresh.
	/// </summary>
	private bool _needsRefresh;

	/// <summary>
	/// Keyed by owner, so each player shows at most one room.
	/// </summary>
	private Dictionary<RxGukey, MultiplayerActivityRoom> _rooms = new Dictionary<RxGukey, MultiplayerActivityRoom>();

	
	private ICollection<MultiplayerActivityRoom> _roomsAsList
	{
		get
		{
			return _rooms.Values;
		}
	}

	
	/// <summary>
	/// Unity runs this as a coroutine, which requests a refresh every ten seconds while the object
	/// stays active.
	/// </summary>
	public IEnumerator Start()
	{
		WaitForSeconds delay = new WaitForSeconds(10f);
		while (true)
		{
			_needsRefresh = true;
			yield return delay;
		}
	}

	public void Awake()
	{
		SetupListeners();
	}

	/// <summary>
	/// The join style comes from game definitions and is index 0, which is NONE, when the entry is
	/// missing. The listener watches the guild channel, and its callback only flags a refresh.
	/// </summary>
	public void SetupListeners()
	{
		ActivityListener.JoinStyle joinStyle = ActivityListener.JoinStyle.UNION;
		joinStyle = ChatActivityListener.GetJoinStyleFromString(GameDataManager.gameDefs.GetIntWithDefault("coop_dungeon_invite_view_listener_join_style_chat", 0));
		ChatActivityListener chatActivityListener = new ChatActivityListener(ChatManager.ChatChannel.Guild, "coop_dungeon_invites_only", "coop_dungeon_invite_expire_minutes", joinStyle);
		_listeners.Add(chatActivityListener);
		chatActivityListener.Init(delegate
		{
			_needsRefresh = true;
		});
	}

	public void Update()
	{
		if (_needsRefresh)
		{
			_needsRefresh = false;
			Refresh();
		}
	}

	/// <summary>
	/// Once set, Refresh returns at once for the rest of this component's life.
	/// </summary>
	private bool undead;

	public void OnEnable()
	{
		_needsRefresh = true;
	}

	private void Refresh()
	{
		if (undead)
		{
			return;
		}
		
		CoopRegion.CoopDungeonData data;
		// Without current co-op dungeon data, the room list is emptied, the cells are rebuilt
		// empty, and refreshing stops for good.
		if (!CoopRegion.TryGetCurrentCoopDungeonData(out data))
		{
			undead = true;
			_rooms.Clear();
			_controller.RecreateAllCells();
			_controller.ReconfigureAllCells();
		}
		else
		{
			// Every listener rebuilds its rooms before any merge, so the merge sees this pass's
			// lists.
			_listeners.ForEach(delegate(ActivityListener l)
			{
				l.OnRefresh();
			});
			Dictionary<RxGukey, MultiplayerActivityRoom> combinedRooms = new Dictionary<RxGukey, MultiplayerActivityRoom>();
			foreach (ActivityListener listener in _listeners)
			{
				switch (listener._joinStyle)
				{
				case ActivityListener.JoinStyle.NONE:
					// Points at the current dictionary instead of copying it, so the assignment at
					// the end leaves _rooms as it was.
					combinedRooms = _rooms;
					break;
				case ActivityListener.JoinStyle.AUTHORITATIVE:
					foreach (MultiplayerActivityRoom room in listener.GetRooms())
					{
						combinedRooms.Add(room.OwnerGK, room);
					}
					break;
				case ActivityListener.JoinStyle.UNION:
					{
						// Example: shown rooms for A on floor 2 and for B, plus listener rooms for
						// A on floor 4 and for C, give A on floor 4, B and C.
						foreach (MultiplayerActivityRoom previousRoom in _roomsAsList)
						{
							combinedRooms.Add(previousRoom.OwnerGK, previousRoom);
						}
						foreach (MultiplayerActivityRoom room in listener.GetRooms())
						{
							if (!combinedRooms.ContainsKey(room.OwnerGK))
							{
								combinedRooms.Add(room.OwnerGK, room);
							}
							else
							{
								combinedRooms[room.OwnerGK] = room;
							}
						}
						break;
					}
				case ActivityListener.JoinStyle.INTERSECT:
					{
						// Checks _rooms, not combinedRooms, so only owners shown before this pass
						// survive.
						foreach (MultiplayerActivityRoom room in listener.GetRooms())
						{
							if (_rooms.ContainsKey(room.OwnerGK))
							{
								combinedRooms.Add(room.OwnerGK, room);
							}
						}
						break;
					}
				}
			}
			_rooms = combinedRooms;
			_controller.RecreateAllCells();
			_controller.ReconfigureAllCells();
		}
	}

	
	/// <summary>
	/// This count and ConfigureCellForIndex both read _rooms.Values, so an index maps to a position
	/// in the dictionary's enumeration order.
	/// </summary>
	public int NumberOfCellsInTable()
	{
		return _roomsAsList.Count;
	}

	
	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		CoopDungeonScrollViewContentCell coopDungeonScrollViewContentCell = cell as CoopDungeonScrollViewContentCell;
		// An index at or past the room count is logged, and the cell is left unchanged.
		if (_rooms.Count <= index)
		{
			Debug.LogError("? content out of range " + index + " " + _roomsAsList.Count);
			return;
		}
		MultiplayerActivityRoom multiplayerActivityRoom = _roomsAsList.ElementAt(index);
		
		RxGukey ownerGK = multiplayerActivityRoom.OwnerGK;
		string floor = multiplayerActivityRoom.Data.GetStringWithDefault("floor", "?");
		// Missing ticks give zero, which is DateTime.MinValue. The age shown is the current client
		// time minus this moment.
		DateTime time = new DateTime(multiplayerActivityRoom.Data.GetLongWithDefault("timestamp_ticks", 0L));
		string stringForPastTime = TimeTools.GetStringForPastTime(ClientTime.CurrentTime() - time);
		// The button stops if the story-unlock or replay check says so and ignores the local
		// player's own room. Otherwise it joins the owner's game from the currency check's
		// callback.
		coopDungeonScrollViewContentCell.Init(ownerGK, floor, stringForPastTime, delegate
		{
			if (!CoopRegion.CheckForStoryUnlock())
			{
				return;
			}
			if (CoopRegion.CheckForReplay(ClientAccountData.LocalPlayer.worldMap.GetCoopRegions()))
			{
				return;
			}
			if (!(ownerGK == ClientAccountData.LocalPlayer.NorlarioGukey))
			{
				MissionLaunch2VBossScreenController.CheckCurrency(delegate
				{
					CoopRegion.AttemptToJoinCoopGame(ownerGK);
				});
			}
		});
	}

	
	public void CellSelected(ScrollViewContentCell cell, int index)
	{
	}
}
