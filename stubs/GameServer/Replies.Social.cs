// The server's answers about the friends' search, gifts, removing friends and referrals: the player's
// state (PlayerState) keeps whether the player can be found, the friends gifted since the last daily reset
// (game_defs' friends_reset_hour and friends_reset_minutes), the referrer, the referrals and the rewards
// claimed for them (the game data's referafriend table).
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.equipment;
using Messages.friends;
using Messages.hero;
using Messages.item;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The game sends it at login while the friend list has room: other players' searches find the player. No answer.</summary>
		RxNetMessageBase On(RxFriends_EnableFriendSearchRequest request)
		{
			m_player.friendSearchEnabled = true;
			m_player.friendSearchLocale = request.locale;
			return null;
		}

		/// <summary>The game sends it at login when the friend list is full: no search finds the player. No answer.</summary>
		RxNetMessageBase On(RxFriends_DisableFriendSearchRequest request)
		{
			m_player.friendSearchEnabled = false;
			return null;
		}

		/// <summary>
		/// Ends the friendships with the friends named, all or none: a player who is no friend (any more) refuses
		/// the whole request. The game lists its friends again on the friend-deleted message.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxFriends_DeleteFriendshipMultiRequest request)
		{
			List<string> ids = request.friendAccountGukeys.Select(g => g.ToString()).Distinct().ToList();
			if (ids.Count == 0 || ids.Any(id => !m_player.friends.Contains(id)))
			{
				yield return Failed<RxFriends_DeleteFriendshipMultiResponse>("error_not_friend");
				yield break;
			}
			m_player.friends.RemoveAll(ids.Contains);
			yield return new RxFriends_FriendDeletedMessage();
			yield return new RxFriends_DeleteFriendshipMultiResponse { success = true, failReasonStr = "" };
		}

		/// <summary>
		/// The last daily reset of the friends' gifts (game_defs' friends_reset_hour and friends_reset_minutes,
		/// UTC); the friends gifted before it may be gifted again.
		/// </summary>
		DateTime GiftRollover()
		{
			DateTime now = DateTime.UtcNow;
			DateTime reset = now.Date.AddHours(m_tables.Definition("friends_reset_hour", 0)).AddMinutes(m_tables.Definition("friends_reset_minutes", 0));
			if (reset > now) reset = reset.AddDays(-1);
			if (m_player.lastGiftRollover < reset)
			{
				m_player.lastGiftRollover = reset;
				m_player.giftsRecipientsForDay.Clear();
			}
			return m_player.lastGiftRollover;
		}

		/// <summary>A gift to a friend, once a day each (until the next reset), while the launch reply allows gifts.</summary>
		RxNetMessageBase On(RxFriends_SendGiftRequest request)
		{
			string id = request.friendAccountGukey.ToString();
			DateTime rollover = GiftRollover();
			if (!m_player.allowFriendGifting) return Failed<RxFriends_SendGiftResponse>("error_not_available");
			if (!m_player.friends.Contains(id)) return Failed<RxFriends_SendGiftResponse>("error_not_friend");
			if (m_player.giftsRecipientsForDay.Contains(id)) return Failed<RxFriends_SendGiftResponse>("error_already_gifted");
			m_player.giftsRecipientsForDay.Add(id);
			Debug.Log("GameServer: gift to " + m_player.Player(id).accountSummary.accountName);
			return new RxFriends_SendGiftResponse { success = true, failReasonStr = "", lastGiftRollover = rollover, giftsRecipientsForDay = m_player.giftsRecipientsForDay.ToList() };
		}

		/// <summary>A gift to each friend not gifted since the reset; refused when there is none left.</summary>
		RxNetMessageBase On(RxFriends_GiftAllRequest request)
		{
			DateTime rollover = GiftRollover();
			if (!m_player.allowFriendGifting) return Failed<RxFriends_GiftAllResponse>("error_not_available");
			List<string> recipients = m_player.friends.Where(id => !m_player.giftsRecipientsForDay.Contains(id)).ToList();
			if (recipients.Count == 0) return Failed<RxFriends_GiftAllResponse>("error_already_gifted");
			m_player.giftsRecipientsForDay.AddRange(recipients);
			Debug.Log("GameServer: gifts to " + string.Join(", ", recipients.Select(id => m_player.Player(id).accountSummary.accountName)));
			return new RxFriends_GiftAllResponse { success = true, failReasonStr = "", lastGiftRollover = rollover, giftsRecipientsForDay = m_player.giftsRecipientsForDay.ToList() };
		}
	}
}
