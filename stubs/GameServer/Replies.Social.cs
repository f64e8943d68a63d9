// The server's answers about the friends' search, gifts, removing friends and referrals: the player's
// state (PlayerState) keeps whether the player can be found, the friends gifted since the last daily reset
// (game_defs' friends_reset_hour and friends_reset_minutes), the referrer, the referrals and the rewards
// claimed for them (the game data's referafriend table).
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.friends;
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
	}
}
