/*
 * Client-side cache and request hub for the friend list, received invitations, daily gifting and
 * the daily use of friends' representative heroes. The constructor stores the server-supplied
 * lists and rollover times, turns friend search on or off depending on whether the friend cap is
 * reached, and requests the invitation list. SubscribeToServerMessages must be called before
 * pushed friend and invitation changes are handled; each friend change triggers a full relist that
 * rebuilds both the friend list and the hero map. Daily limits are judged locally: once a rollover
 * time is a full day old, that day's gift or hero-use list no longer counts. Most failures and
 * timeouts are shown as dialogs rather than passed to callbacks.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages;
using Messages.account;
using Messages.friends;
using System;
using System.Collections.Generic;
namespace Assets.Scripts.Logic
{
	public class FriendsManager
	{
		public delegate void RequesSetRepresentativeCallback(bool success);

		public delegate void RequestCreateInvitationFailureCallback();

		public delegate void RequestCreateInvitationSuccessCallback();

		public delegate void RequestCreateInvitationTimeoutCallback();

		public delegate void RequestListFriendsCallback();

		/// <summary>
		/// Pairs a friend's representative hero with that friend's player ID. This lets a hero
		/// lookup lead back to the friend's summary and to the daily used list, which is keyed by
		/// player ID.
		/// </summary>
		private class RepresentativeHeroInfo
		{
			private Character _hero;

			private string _playerID;

			public RepresentativeHeroInfo(Character hero, string playerID)
			{
				_hero = hero;
				_playerID = playerID;
			}

			public Character GetHero()
			{
				return _hero;
			}

			public string GetPlayerID()
			{
				return _playerID;
			}
		}

		/// <summary>
		/// Fired without a payload after the friend list or the gift state changes; listeners
		/// re-read the state through the getters.
		/// </summary>
		public class FriendsUpdated : EventManagerEvent
		{
		}

		/// <summary>
		/// Fired when an invitation arrives or is deleted. On deletion the event fires, but nothing
		/// is removed from _receivedInvitations.
		/// </summary>
		public class InvitationsUpdated : EventManagerEvent
		{
		}

		/// <summary>
		/// GetFriendshipStatus returns only Friend, Received or None, because it checks only
		/// friends and received invitations.
		/// </summary>
		public enum FriendshipStatus
		{
			None,
			Friend,
			Sent,
			Received
		}

		public delegate void RequestListInvitationsCallback();

		/// <summary>
		/// Set while a friend-list request is in flight and cleared in its response handler, which
		/// runs on both success and timeout.
		/// </summary>
		private bool _requestingFriends;

		private List<RxFriends_FriendInfo> _friends = new List<RxFriends_FriendInfo>();

		/// <summary>
		/// Default value; the constructor replaces it, and likewise _maxHeroesUsage.
		/// </summary>
		private int _maxNumFriends = 50;

		private int _maxHeroesUsage = 15;

		private List<RxFriends_InvitationInfo> _receivedInvitations = new List<RxFriends_InvitationInfo>();

		/// <summary>
		/// Start of the current gift day as reported by the server. Once a full day has passed
		/// since this time, _giftsRecipientsForDay is ignored.
		/// </summary>
		private DateTime _lastGiftRollover;

		private List<string> _giftsRecipientsForDay = new List<string>();

		/// <summary>
		/// Start of the current hero-use day; once a full day has passed since it,
		/// _heroUsedFriendIDsForDay is ignored.
		/// </summary>
		private DateTime _lastHeroUsedRollover;

		/// <summary>
		/// Stays at its default value until OnLocalPlayerSummaryChanged or a successful
		/// RequestSetRepresentative sets it; the chooser dialog treats the default as no
		/// representative.
		/// </summary>
		private RxGukey _localRepresentativeHeroGukey;

		/// <summary>
		/// Keyed by hero uniqueID in insertion order and rebuilt from scratch on each successful
		/// friend list. Friends whose platform hero does not convert to a Character are left out.
		/// </summary>
		private OrderedDictionary<RxGukey, RepresentativeHeroInfo> _friendsRepresentativeHeroesByID = new OrderedDictionary<RxGukey, RepresentativeHeroInfo>();

		private List<string> _heroUsedFriendIDsForDay = new List<string>();

		/// <summary>
		/// The lists are assigned by reference, so the caller's lists become this manager's live
		/// state. Friend search is enabled with the current locale only while the friend count is
		/// below the cap: 49 of 50 enables it, and 50 of 50 disables it.
		/// </summary>
		public FriendsManager(List<RxFriends_FriendInfo> friends, int maxNumFriends, int maxHeroesUsage, DateTime lastGiftRollover, List<string> giftsRecipientsForDay, DateTime lastHeroUsedRollover, List<string> heroUsedFriendIDsForDay)
		{
			_lastGiftRollover = lastGiftRollover;
			_giftsRecipientsForDay = giftsRecipientsForDay;
			_lastHeroUsedRollover = lastHeroUsedRollover;
			_heroUsedFriendIDsForDay = heroUsedFriendIDsForDay;
			_friends = friends;
			_maxNumFriends = maxNumFriends;
			_maxHeroesUsage = maxHeroesUsage;
			if (_friends.Count < maxNumFriends)
			{
				RxFriends_EnableFriendSearchRequest message = new RxFriends_EnableFriendSearchRequest
				{
					locale = GameDataManager.GetCurrentLocale()
				};
				CommsManager.Instance.SendServerMessage(message);
			}
			else
			{
				CommsManager.Instance.SendServerMessage(new RxFriends_DisableFriendSearchRequest());
			}
			// Fetches the initial invitations without a callback; an error still shows a dialog.
			RequestListInvitations(null);
		}

		public void SubscribeToServerMessages()
		{
			CommsManager.Instance.AddServerMessageListener<RxFriends_FriendAddedMessage>(OnFriendAdded);
			CommsManager.Instance.AddServerMessageListener<RxFriends_FriendDeletedMessage>(OnFriendDeleted);
			CommsManager.Instance.AddServerMessageListener<RxFriends_InvitationDeletedMessage>(OnInvitationDeleted);
			CommsManager.Instance.AddServerMessageListener<RxFriends_InvitationRequestMessage>(OnInvitationRequested);
		}

		/// <summary>
		/// Removes the same four handlers that SubscribeToServerMessages adds.
		/// </summary>
		public void UnsubscribeToServerMessages()
		{
			CommsManager.Instance.RemoveServerMessageListener<RxFriends_InvitationRequestMessage>(OnInvitationRequested);
			CommsManager.Instance.RemoveServerMessageListener<RxFriends_InvitationDeletedMessage>(OnInvitationDeleted);
			CommsManager.Instance.RemoveServerMessageListener<RxFriends_FriendDeletedMessage>(OnFriendDeleted);
			CommsManager.Instance.RemoveServerMessageListener<RxFriends_FriendAddedMessage>(OnFriendAdded);
		}

		/// <summary>
		/// The message contents are not used; any add or delete triggers a full relist.
		/// FriendsUpdated fires only if that relist succeeds. If a relist is already in flight, the
		/// new request is dropped, so no event fires for this message.
		/// </summary>
		private void OnFriendAdded(RxFriends_FriendAddedMessage message)
		{
			RxLog.Log("friend added", RxLog.ReportingMethod.LocalOnly, true, null);
			RequestListFriends(delegate
			{
				EventManager.fire(new FriendsUpdated());
			});
		}

		private void OnFriendDeleted(RxFriends_FriendDeletedMessage message)
		{
			RxLog.Log("friend deleted", RxLog.ReportingMethod.LocalOnly, true, null);
			RequestListFriends(delegate
			{
				EventManager.fire(new FriendsUpdated());
			});
		}

		private void OnInvitationDeleted(RxFriends_InvitationDeletedMessage message)
		{
			RxLog.Log("invitation deleted", RxLog.ReportingMethod.LocalOnly, true, null);
			EventManager.fire(new InvitationsUpdated());
		}

		private void OnInvitationRequested(RxFriends_InvitationRequestMessage message)
		{
			RxLog.Log("invitation requested", RxLog.ReportingMethod.LocalOnly, true, null);
			// Appends without checking for duplicates; the next successful RequestListInvitations
			// replaces the whole list.
			_receivedInvitations.Add(message.receivedInvitation);
			EventManager.fire(new InvitationsUpdated());
		}

		public FriendshipStatus GetFriendshipStatus(RxGukey playerGukey)
		{
			// Friends are matched by comparing the gukey's string form with the playerID field,
			// while invitations compare RxGukey values directly.
			foreach (RxFriends_FriendInfo friend in _friends)
			{
				if (playerGukey.ToString() == friend.accountSummary.playerID)
				{
					return FriendshipStatus.Friend;
				}
			}
			foreach (RxFriends_InvitationInfo receivedInvitation in _receivedInvitations)
			{
				if (playerGukey == receivedInvitation.friendAccountGukey)
				{
					return FriendshipStatus.Received;
				}
			}
			return FriendshipStatus.None;
		}

		public void RequestListFriends(RequestListFriendsCallback callback)
		{
			// A call made while another request is pending returns immediately, and its callback
			// is never invoked.
			if (!_requestingFriends)
			{
				_requestingFriends = true;
				RxFriends_ListFriendsRequest request = new RxFriends_ListFriendsRequest();
				CommsManager.Instance.RequestServerResponse(request, delegate(bool success, RxFriends_ListFriendsResponse response)
				{
					_requestingFriends = false;
					if (success)
					{
						if (response.success)
						{
							RxLog.Log("list friends success", RxLog.ReportingMethod.LocalOnly, true, null);
							// Both collections are cleared before refilling, so removed friends
							// and their heroes disappear. The daily rollover state below is then
							// replaced from the same response.
							_friends.Clear();
							_friendsRepresentativeHeroesByID.Clear();
							foreach (RxFriends_FriendInfo friend in response.friends)
							{
								_friends.Add(friend);
								GlobalDataCache.addPlayerSummary(friend.accountSummary);
								Character character = GlobalDataCache.characterFromPlatformItem(friend.platformHero, false);
								if (character != null)
								{
									character.teamType = Team.TeamType.Ally;
									RepresentativeHeroInfo heroInfo = new RepresentativeHeroInfo(character, friend.accountSummary.playerID);
									_friendsRepresentativeHeroesByID.Add(character.uniqueID, heroInfo);
								}
							}
							_lastGiftRollover = response.lastGiftRollover;
							_giftsRecipientsForDay = response.giftsRecipientsForDay;
							_lastHeroUsedRollover = response.lastHeroUsedRollover;
							_heroUsedFriendIDsForDay = response.heroUsedFriendIDsForDay;
							// The callback runs only on full success. On server failure or
							// timeout, a dialog is shown instead and the callback is never called.
							if (callback.NonNull())
							{
								callback();
							}
						}
						else
						{
							RxLog.Log("list friends failure", RxLog.ReportingMethod.LocalOnly, true, null);
							BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_list_failure_title", "panel_friends_list_failure_message");
						}
					}
					else
					{
						RxLog.Log("list friends timeout", RxLog.ReportingMethod.LocalOnly, true, null);
						BasicDialogPresenter.PresentBasicConnectionErrorDialog();
					}
				});
			}
		}

		/// <summary>
		/// Returns the live list, which RequestListFriends clears and refills, so a caller holding
		/// it sees those changes.
		/// </summary>
		public List<RxFriends_FriendInfo> GetFriends()
		{
			return _friends;
		}

		public int GetNumFriends()
		{
			return _friends.Count;
		}

		public int GetMaxNumFriends()
		{
			return _maxNumFriends;
		}

		public int GetHeroesUsed()
		{
			// Example: with the rollover at 10:00 yesterday and the time now 10:30 today, 1.02
			// days have passed, so the count reads 0 without waiting for the server.
			if ((ClientTime.CurrentTime() - _lastHeroUsedRollover).TotalDays >= 1.0)
			{
				return 0;
			}
			return _heroUsedFriendIDsForDay.Count;
		}

		public int GetMaxHeroUsage()
		{
			return _maxHeroesUsage;
		}

		/// <summary>
		/// True when gifting is enabled and at least one friend can still be gifted today; with no
		/// friends it returns false.
		/// </summary>
		public bool CanSendGifts()
		{
			if (!LoginManager.Instance.lastGameLaunch.AllowFriendGifting)
			{
				return false;
			}
			foreach (RxFriends_FriendInfo friend in _friends)
			{
				if (CanGift(friend.accountSummary.playerID))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checked by string against the day's recipient list, so the argument must use the same
		/// form as accountSummary.playerID, which is what CanSendGifts passes.
		/// </summary>
		public bool CanGift(string playerGukey)
		{
			if (!LoginManager.Instance.lastGameLaunch.AllowFriendGifting)
			{
				return false;
			}
			if ((ClientTime.CurrentTime() - _lastGiftRollover).TotalDays >= 1.0)
			{
				return true;
			}
			return !_giftsRecipientsForDay.Contains(playerGukey);
		}

		/// <summary>
		/// Does nothing when gifting is disabled. On success, the server's rollover time and
		/// recipient list replace the local ones so CanGift reflects the new gift.
		/// </summary>
		public void SendGift(string playerID)
		{
			if (LoginManager.Instance.lastGameLaunch.AllowFriendGifting)
			{
				RxFriends_SendGiftRequest request = new RxFriends_SendGiftRequest
				{
					friendAccountGukey = new RxGukey(playerID)
				};
				CommsManager.Instance.RequestServerResponse(request, delegate(bool success, RxFriends_SendGiftResponse response)
				{
					if (success)
					{
						if (response.success)
						{
							RxLog.Log("gift success", RxLog.ReportingMethod.LocalOnly, true, null);
							_lastGiftRollover = response.lastGiftRollover;
							_giftsRecipientsForDay = response.giftsRecipientsForDay;
							EventManager.fire(new FriendsUpdated());
							BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_gift_success_title", "panel_friends_gift_success_message");
						}
						else
						{
							RxLog.Log("gift failure", RxLog.ReportingMethod.LocalOnly, true, null);
							BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_gift_failure_title", "panel_friends_gift_failure_message");
						}
					}
					else
					{
						RxLog.Log("gift timeout", RxLog.ReportingMethod.LocalOnly, true, null);
						BasicDialogPresenter.PresentBasicConnectionErrorDialog();
					}
				});
			}
		}

		/// <summary>
		/// Same flow as SendGift without a target; the local gift state again comes only from the
		/// server response.
		/// </summary>
		public void SendGiftAll()
		{
			if (LoginManager.Instance.lastGameLaunch.AllowFriendGifting)
			{
				RxFriends_GiftAllRequest request = new RxFriends_GiftAllRequest();
				CommsManager.Instance.RequestServerResponse(request, delegate(bool success, RxFriends_GiftAllResponse response)
				{
					if (success)
					{
						if (response.success)
						{
							RxLog.Log("gift success", RxLog.ReportingMethod.LocalOnly, true, null);
							_lastGiftRollover = response.lastGiftRollover;
							_giftsRecipientsForDay = response.giftsRecipientsForDay;
							EventManager.fire(new FriendsUpdated());
							BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_gift_success_title", "panel_friends_gift_success_message");
						}
						else
						{
							RxLog.Log("gift failure", RxLog.ReportingMethod.LocalOnly, true, null);
							BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_gift_failure_title", "panel_friends_gift_failure_message");
						}
					}
					else
					{
						RxLog.Log("gift timeout", RxLog.ReportingMethod.LocalOnly, true, null);
						BasicDialogPresenter.PresentBasicConnectionErrorDialog();
					}
				});
			}
		}

		public void RequestListInvitations(RequestListInvitationsCallback callback)
		{
			RxFriends_ListInvitationsRequest request = new RxFriends_ListInvitationsRequest();
			CommsManager.Instance.RequestServerResponse(request, delegate(bool success, RxFriends_ListInvitationsResponse response)
			{
				if (success)
				{
					if (response.success)
					{
						RxLog.Log("list invitations success", RxLog.ReportingMethod.LocalOnly, true, null);
						// Replaces the list wholesale, including any entries OnInvitationRequested
						// appended in the meantime.
						_receivedInvitations.Clear();
						foreach (RxFriends_InvitationInfo receivedInvitation in response.receivedInvitations)
						{
							_receivedInvitations.Add(receivedInvitation);
						}
						if (callback.NonNull())
						{
							callback();
						}
					}
					else
					{
						RxLog.Log("list invitations failure", RxLog.ReportingMethod.LocalOnly, true, null);
						BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_invitations_find_failure_title", "panel_friends_invitations_find_failure_message");
					}
				}
				else
				{
					RxLog.Log("list invitations timeout", RxLog.ReportingMethod.LocalOnly, true, null);
					BasicDialogPresenter.PresentBasicConnectionErrorDialog();
				}
			}, false);
		}

		/// <summary>
		/// Each optional callback, when given, replaces the default dialog for its outcome:
		/// success, server failure or timeout.
		/// </summary>
		public void RequestCreateInvitation(RxAccount_PlayerSummary friend, RequestCreateInvitationSuccessCallback successCallback = null, RequestCreateInvitationFailureCallback failureCallback = null, RequestCreateInvitationTimeoutCallback timeoutCallback = null)
		{
			RxFriends_CreateInvitationRequest request = new RxFriends_CreateInvitationRequest();
			request.friendAccountGukey = new RxGukey(friend.playerID);
			CommsManager.Instance.RequestServerResponse(request, delegate(bool success, RxFriends_CreateInvitationResponse response)
			{
				if (success)
				{
					if (response.success)
					{
						RxLog.Log("invite friend success", RxLog.ReportingMethod.LocalOnly, true, null);
						if (successCallback.NonNull())
						{
							successCallback();
						}
						else
						{
							string message = GameDataManager.getLocalizedString("panel_friends_invite_success_message", friend.accountName);
							BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_invite_success_title", message);
						}
					}
					else
					{
						RxLog.Log("invite friend failure", RxLog.ReportingMethod.LocalOnly, true, null);
						if (failureCallback.NonNull())
						{
							failureCallback();
						}
						else
						{
							string errorMessage = null;
							// For isFull, errorAccountID tells whose friend list is full: the
							// invitee's or the local player's. Any other ID is logged remotely and
							// leaves errorMessage null, and the failure dialog is still shown.
							if (response.errorCode == "isFull")
							{
								if (response.errorAccountID == friend.playerID)
								{
									errorMessage = GameDataManager.getLocalizedString("panel_friends_invite_failure_friend_full_message", friend.accountName);
								}
								else if (response.errorAccountID == ClientAccountData.LocalPlayer.RumplayerGukey.ToString())
								{
									errorMessage = GameDataManager.getLocalizedString("panel_friends_invite_failure_full_message", friend.accountName);
								}
								else
								{
									Dictionary<string, string> data = new Dictionary<string, string>();
									data["accountID"] = response.errorAccountID;
									data["friendAccountID"] = friend.playerID;
									RxLog.Error("invalid player id is neither local nor friend account id", RxLog.ReportingMethod.LocalAndRemote, data);
								}
							}
							else
							{
								errorMessage = GameDataManager.getLocalizedString("panel_friends_invite_failure_message", friend.accountName);
							}
							BasicDialogPresenter.PresentDefaultBasicDialog("panel_friends_invite_failure_title", errorMessage);
						}
					}
				}
				else
				{
					RxLog.Log("invite friend timeout", RxLog.ReportingMethod.LocalOnly, true, null);
					if (timeoutCallback.NonNull())
					{
						timeoutCallback();
					}
					else
					{
						BasicDialogPresenter.PresentBasicConnectionErrorDialog();
					}
				}
			});
		}

		public List<RxFriends_InvitationInfo> GetReceivedInvitations()
		{
			return _receivedInvitations;
		}

		public int GetNumReceivedInvitations()
		{
			return _receivedInvitations.Count;
		}

		public void RequestSetRepresentative(Character hero, RequesSetRepresentativeCallback callback)
		{
			RxAccount_SetRepresentativeHeroRequest request = new RxAccount_SetRepresentativeHeroRequest();
			request.heroID = hero.uniqueID.ToString();
			// The callback runs on success and failure with the server's result flag, so it gets
			// false when the server rejected the change; on timeout it is not called at all.
			CommsManager.Instance.RequestServerResponse(request, delegate(bool success, RxAccount_SetRepresentativeHeroResponse response)
			{
				if (success)
				{
					if (response.success)
					{
						RxLog.Log("set rep success", RxLog.ReportingMethod.LocalOnly, true, null);
						// The local key changes only on server success, so
						// GetLocalRepresentativeHeroGukey never returns a rejected choice.
						_localRepresentativeHeroGukey = hero.uniqueID;
					}
					else
					{
						RxLog.Log("set rep failure", RxLog.ReportingMethod.LocalOnly, true, null);
					}
					if (callback.NonNull())
					{
						callback(response.success);
					}
				}
				else
				{
					RxLog.Log("set rep timeout", RxLog.ReportingMethod.LocalOnly, true, null);
					BasicDialogPresenter.PresentBasicConnectionErrorDialog();
				}
			});
		}

		public void OnLocalPlayerSummaryChanged()
		{
			RxAccount_PlayerSummary playerData = GlobalDataCache.getPlayerData(ClientAccountData.LocalPlayer.RumplayerGukey.ToString());
			// Only a 32-character ID is converted to a gukey; an ID of any other length resets the
			// key to its default value.
			if (playerData.representativeHeroID.Length == 32)
			{
				_localRepresentativeHeroGukey = new RxGukey(playerData.representativeHeroID);
			}
			else
			{
				_localRepresentativeHeroGukey = default(RxGukey);
			}
		}

		public RxGukey GetLocalRepresentativeHeroGukey()
		{
			return _localRepresentativeHeroGukey;
		}

		public ICollection<Character> GetFriendsUseableRepresentativeHeroes()
		{
			// After a full day since the hero rollover, every friend hero is usable. Otherwise,
			// heroes of friends in today's used list are filtered out; the _maxHeroesUsage cap is
			// not applied here.
			if ((ClientTime.CurrentTime() - _lastHeroUsedRollover).TotalDays >= 1.0)
			{
				return GetFriendsRepresentativeHeroes();
			}
			List<Character> list = new List<Character>();
			foreach (RepresentativeHeroInfo value in _friendsRepresentativeHeroesByID.Values)
			{
				if (!_heroUsedFriendIDsForDay.Contains(value.GetPlayerID()))
				{
					list.Add(value.GetHero());
				}
			}
			return list;
		}

		public ICollection<Character> GetFriendsRepresentativeHeroes()
		{
			List<Character> list = new List<Character>();
			foreach (RepresentativeHeroInfo value in _friendsRepresentativeHeroesByID.Values)
			{
				list.Add(value.GetHero());
			}
			return list;
		}

		/// <summary>
		/// Returns the IDs of heroes to treat as already used. Within the current day, all friend
		/// heroes are returned once the used count reaches the cap; otherwise only heroes of
		/// friends already used. For example, with a cap of 15, 15 used lists every hero, while 3
		/// used lists only those three friends' heroes. After rollover the list is empty.
		/// </summary>
		public List<RxGukey> GetFriendsUsedRepresentativeHeroes()
		{
			List<RxGukey> list = new List<RxGukey>();
			if ((ClientTime.CurrentTime() - _lastHeroUsedRollover).TotalDays < 1.0)
			{
				foreach (RepresentativeHeroInfo value in _friendsRepresentativeHeroesByID.Values)
				{
					if (_heroUsedFriendIDsForDay.Count >= _maxHeroesUsage || _heroUsedFriendIDsForDay.Contains(value.GetPlayerID()))
					{
						list.Add(value.GetHero().uniqueID);
					}
				}
			}
			return list;
		}

		public Character GetFriendHeroForHeroID(RxGukey heroID)
		{
			// Returns null for an unknown ID, including heroes of friends whose platform hero did
			// not convert.
			if (_friendsRepresentativeHeroesByID.ContainsKey(heroID))
			{
				return _friendsRepresentativeHeroesByID[heroID].GetHero();
			}
			return null;
		}

		/// <summary>
		/// Maps a hero to its owner through the stored player ID and a linear scan of _friends;
		/// returns null if either lookup fails.
		/// </summary>
		public RxAccount_PlayerSummary GetFriendSummaryForHeroID(RxGukey heroID)
		{
			if (_friendsRepresentativeHeroesByID.ContainsKey(heroID))
			{
				string playerID = _friendsRepresentativeHeroesByID[heroID].GetPlayerID();
				if (playerID != null)
				{
					for (int i = 0; i < _friends.Count; i++)
					{
						if (_friends[i].accountSummary.playerID == playerID)
						{
							return _friends[i].accountSummary;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Friend heroes are allowed only for StoryBattle and StoryBattleOrRaid missions.
		/// </summary>
		public static bool CanUseFriendHeroes(MissionType missionType)
		{
			if (missionType != MissionType.StoryBattle && missionType != MissionType.StoryBattleOrRaid)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds today's reset time from the configured hour and minutes on the client date and
		/// moves it to tomorrow if that time has passed. Example: with hour 4, minute 0 and the
		/// time now 09:15, today's 04:00 has passed, so tomorrow 04:00 is returned. At exactly the
		/// reset time, today's value is kept because the comparison is strict.
		/// </summary>
		public DateTime GetNextReset()
		{
			DateTime nextReset = ClientTime.CurrentTime().Date;
			nextReset = nextReset.AddHours(GameDataManager.gameDefs.GetInt("friends_reset_hour"));
			nextReset = nextReset.AddMinutes(GameDataManager.gameDefs.GetInt("friends_reset_minutes"));
			if (nextReset < ClientTime.CurrentTime())
			{
				nextReset = nextReset.AddDays(1.0);
			}
			return nextReset;
		}
	}
}
