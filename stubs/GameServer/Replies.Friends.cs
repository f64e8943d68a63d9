// Stand-in of the game's server.
// The server's answers about friends: the other players it knows (PlayerState.players), the player's
// friends among them, and the invitations between them, which the requests change.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.friends;

namespace GameServer
{
	public sealed partial class Replies
	{
		RxNetMessageBase On(RxFriends_ListFriendsRequest request)
		{
			DateTime today = DateTime.UtcNow.Date;
			return new RxFriends_ListFriendsResponse
			{
				success = true,
				friends = m_player.friends.Select(m_player.Player).Where(p => p != null).ToList(),
				maxNumFriends = m_player.maxNumFriends,
				maxHeroUsage = m_player.maxHeroUsage,
				lastGiftRollover = GiftRollover(),
				lastHeroUsedRollover = today,
				giftsRecipientsForDay = m_player.giftsRecipientsForDay.ToList(),
				heroUsedFriendIDsForDay = new List<string>()
			};
		}

		RxNetMessageBase On(RxFriends_ListInvitationsRequest request)
		{
			return new RxFriends_ListInvitationsResponse
			{
				success = true,
				receivedInvitations = m_player.receivedInvitations.Select(id => new RxFriends_InvitationInfo { friendAccountGukey = new RxGukey(id) }).ToList()
			};
		}

		/// <summary>Players whose name holds the search key (any case) or whose id (a referral code) it is; without a key, every player who is not a friend yet.</summary>
		RxNetMessageBase On(RxFriends_FindAccountsRequest request)
		{
			IEnumerable<RxFriends_FriendInfo> found = string.IsNullOrEmpty(request.searchKey)
				? m_player.players.Where(p => !m_player.friends.Contains(p.accountSummary.playerID))
				: m_player.players.Where(p => p.accountSummary.accountName.IndexOf(request.searchKey, StringComparison.OrdinalIgnoreCase) >= 0 || p.accountSummary.playerID == request.searchKey);
			return new RxFriends_FindAccountsResponse { success = true, accountInfos = found.ToList() };
		}

		/// <summary>The players who are neither friends nor invited either way.</summary>
		RxNetMessageBase On(RxFriends_SuggestFriendsRequest request)
		{
			return new RxFriends_SuggestFriendsResponse
			{
				success = true,
				accountInfos = m_player.players.Select(p => p.accountSummary.playerID)
					.Where(id => !m_player.friends.Contains(id) && !m_player.receivedInvitations.Contains(id) && !m_player.sentInvitations.Contains(id))
					.Select(m_player.Player).ToList()
			};
		}

		RxNetMessageBase On(RxAccount_GetPlayerSummaryRequest request)
		{
			List<RxAccount_PlayerSummary> summaries = new List<RxAccount_PlayerSummary>();
			foreach (string id in request.playerIDs)
			{
				if (id == m_player.playerGukey) summaries.Add(m_player.Summary());
				else if (m_player.Player(id) != null) summaries.Add(m_player.Player(id).accountSummary);
				else
				{
					// One of the arena's players (the game data's players table).
					Dictionary<string, string> row = m_tables.Rows("players").FirstOrDefault(r => IDForKey(r["playerKey"]).ToString() == id);
					if (row != null) summaries.Add(OtherPlayer(row));
				}
			}
			return new RxAccount_GetPlayerSummaryResponse { success = true, failReasonStr = "", summaries = summaries };
		}

		/// <summary>
		/// An invitation to a player who has invited the player makes them friends. It fails for an
		/// unknown player or a friend, and while the player's friend list is full (errorCode "isFull").
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxFriends_CreateInvitationRequest request)
		{
			string id = request.friendAccountGukey.ToString();
			if (m_player.Player(id) == null || m_player.friends.Contains(id))
			{
				yield return new RxFriends_CreateInvitationResponse { success = false, failReasonStr = "error_not_invitable", errorCode = "", errorAccountID = id };
				yield break;
			}
			if (m_player.friends.Count >= m_player.maxNumFriends)
			{
				yield return new RxFriends_CreateInvitationResponse { success = false, failReasonStr = "", errorCode = "isFull", errorAccountID = m_player.playerGukey };
				yield break;
			}
			if (m_player.receivedInvitations.Remove(id))
			{
				m_player.friends.Add(id);
				yield return new RxFriends_FriendAddedMessage();
			}
			else if (!m_player.sentInvitations.Contains(id))
			{
				m_player.sentInvitations.Add(id);
			}
			yield return new RxFriends_CreateInvitationResponse { success = true, failReasonStr = "", errorCode = "", errorAccountID = "" };
		}

		/// <summary>The inviter becomes a friend, unless the player's friend list is full ("isFull").</summary>
		IEnumerable<RxNetMessageBase> On(RxFriends_AcceptInvitationRequest request)
		{
			string id = request.friendAccountGukey.ToString();
			if (!m_player.receivedInvitations.Contains(id))
			{
				yield return new RxFriends_AcceptInvitationResponse { success = false, failReasonStr = "error_no_such_invitation", errorCode = "", errorAccountID = id };
				yield break;
			}
			if (m_player.friends.Count >= m_player.maxNumFriends)
			{
				yield return new RxFriends_AcceptInvitationResponse { success = false, failReasonStr = "", errorCode = "isFull", errorAccountID = m_player.playerGukey };
				yield break;
			}
			m_player.receivedInvitations.Remove(id);
			m_player.friends.Add(id);
			yield return new RxFriends_FriendAddedMessage();
			yield return new RxFriends_AcceptInvitationResponse { success = true, failReasonStr = "", errorCode = "", errorAccountID = "" };
		}

		RxNetMessageBase On(RxFriends_DeclineInvitationRequest request)
		{
			if (!m_player.receivedInvitations.Remove(request.friendAccountGukey.ToString())) return Failed<RxFriends_DeclineInvitationResponse>("error_no_such_invitation");
			return new RxFriends_DeclineInvitationResponse { success = true, failReasonStr = "" };
		}
	}
}
