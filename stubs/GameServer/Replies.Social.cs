// Stand-in of the game's server.
// The server's answers about the friends' search, gifts, removing friends and referrals: the player's
// state (PlayerState) keeps whether the player can be found, the friends gifted since the last daily reset
// (game_defs' friends_reset_hour and friends_reset_minutes), the referrer, the referrals and the rewards
// claimed for them (the game data's referafriend table).
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.equipment;
using Messages.friends;
using Messages.hero;
using Messages.item;
using Messages.multiplayer;
using Messages.reward;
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

		/// <summary>
		/// Heroes by their ids as their owners have them now (a card's representative hero, a hero shown in chat):
		/// the other players' shared heroes and the player's own; refused when none is known.
		/// </summary>
		RxNetMessageBase On(RxFriends_GetPlatformHeroesRequest request)
		{
			List<RxItem_PlatformHeroItem> found = new List<RxItem_PlatformHeroItem>();
			foreach (string id in request.heroGukeys)
			{
				RxFriends_FriendInfo owner = m_player.players.FirstOrDefault(p => p.platformHero.uniqueID.ToString() == id);
				RxItem_HeroItem own = m_player.heroes.FirstOrDefault(h => h.uniqueID.ToString() == id);
				if (owner != null) found.Add(owner.platformHero);
				else if (own != null) found.Add(PlatformHero(own));
			}
			if (found.Count == 0) return Failed<RxFriends_GetPlatformHeroesResponse>("error_no_such_hero");
			return new RxFriends_GetPlatformHeroesResponse { success = true, failReasonStr = "", platformHeroes = found };
		}

		/// <summary>Who referred the player and the players the player referred (player.json).</summary>
		RxNetMessageBase On(RxFriendsReferral_ListReferralsRequest request)
		{
			return new RxFriendsReferral_ListReferralsResponse { success = true, failReasonStr = "", referredBy = m_player.referredBy ?? "", referredFriends = m_player.referrals.ToList() };
		}

		/// <summary>
		/// The player names the player who referred them by their referral code (the referrer's player id): an
		/// unknown code is refused, as is a second referrer and a player past game_defs' refer_a_friend_maxLevel.
		/// </summary>
		RxNetMessageBase On(RxFriendsReferral_SetReferredByRequest request)
		{
			if (!string.IsNullOrEmpty(m_player.referredBy)) return Failed<RxFriendsReferral_SetReferredByResponse>("alreadyReferred");
			if (AccountLevel(m_player.account.accountXp) >= (long)m_tables.Definition("refer_a_friend_maxLevel", 20)) return Failed<RxFriendsReferral_SetReferredByResponse>("reachedMaxLevel");
			if (request.referralCode == null || m_player.Player(request.referralCode) == null) return Failed<RxFriendsReferral_SetReferredByResponse>("couldntfind");
			m_player.referredBy = request.referralCode;
			Debug.Log("GameServer: " + m_player.account.accountName + " was referred by " + m_player.Player(request.referralCode).accountSummary.accountName);
			return new RxFriendsReferral_SetReferredByResponse { success = true, failReasonStr = "", referredByGukey = request.referralCode };
		}

		/// <summary>The referral e-mails: the server logs and keeps the addresses (comma-separated), refusing one that is no address.</summary>
		RxNetMessageBase On(RxFriendsReferral_SendEmailsRequest request)
		{
			List<string> emails = (request.emails ?? "").Split(',').Select(e => e.Trim()).Where(e => e.Length > 0).ToList();
			if (emails.Count == 0 || emails.Any(e => e.IndexOf('@') <= 0)) return Failed<RxFriendsReferral_SendEmailsResponse>("_invalid");
			m_player.referralEmails.AddRange(emails);
			Debug.Log("GameServer: referral e-mails (" + request.locale + ") to " + string.Join(", ", emails));
			return new RxFriendsReferral_SendEmailsResponse { success = true, failReasonStr = "" };
		}

		/// <summary>
		/// Each referral reward of the game data (referafriend) with the referrals that count toward it (all the
		/// player's referrals) and the times it was claimed, in the table's order.
		/// </summary>
		List<RxFriendsReferral_RewardStatus> ReferralRewardStatus()
		{
			return m_tables.Rows("referafriend").Select(row =>
			{
				RxFriendsReferral_RewardStatus claimed = m_player.referralRewardsClaimed.FirstOrDefault(c => c.rewardId == row["rewardID"]);
				return new RxFriendsReferral_RewardStatus { rewardId = row["rewardID"], completeCount = m_player.referrals.Count, claimedCount = claimed == null ? 0 : claimed.claimedCount };
			}).ToList();
		}

		/// <summary>
		/// A referral reward's items, once the player has referred its friendCount players: once, or up to
		/// maxRepeatable times for a repeatable reward (each claim using friendCount referrals up).
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxFriendsReferral_ClaimRewardsRequest request)
		{
			Dictionary<string, string> row = m_tables.Rows("referafriend").FirstOrDefault(r => r["rewardID"] == request.rewardID);
			if (row == null)
			{
				yield return Failed<RxFriendsReferral_ClaimRewardsResponse>("error_no_such_reward");
				yield break;
			}
			RxFriendsReferral_RewardStatus status = ReferralRewardStatus().First(r => r.rewardId == request.rewardID);
			long friendCount = GameTables.Number(row, "friendCount");
			string cell;
			bool repeatable = row.TryGetValue("repeatable", out cell) && (cell.ToLower() == "true" || cell == "1");
			bool claimable = repeatable
				? status.claimedCount < GameTables.Number(row, "maxRepeatable") && status.completeCount - status.claimedCount * friendCount >= friendCount
				: status.claimedCount == 0 && status.completeCount >= friendCount;
			if (!claimable)
			{
				RxFriendsReferral_ClaimRewardsResponse refused = Failed<RxFriendsReferral_ClaimRewardsResponse>("error_cannot_claim");
				refused.rewardStatus = ReferralRewardStatus();
				yield return refused;
				yield break;
			}
			RxFriendsReferral_RewardStatus claimed = m_player.referralRewardsClaimed.FirstOrDefault(c => c.rewardId == request.rewardID);
			if (claimed == null) m_player.referralRewardsClaimed.Add(claimed = new RxFriendsReferral_RewardStatus { rewardId = request.rewardID });
			claimed.claimedCount++;
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			foreach (string item in row["rewardItems"].Split(',').Select(i => i.Trim()).Where(i => i.Length > 0))
			{
				string[] parts = item.Split(' ');
				long amount = parts.Length == 2 ? long.Parse(parts[0]) : 1;
				string currency = parts[parts.Length - 1];
				m_player.AlterCurrency(currency, amount);
				rewards.currencyAwarded.Add(new RxCurrency_Pair { currencyKey = currency, currencyAmount = amount });
			}
			yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			yield return new RxFriendsReferral_ClaimRewardsResponse { success = true, failReasonStr = "", rewardStatus = ReferralRewardStatus(), rewards = rewards };
		}

		/// <summary>The open co-op rooms the player could join: the sessions the player's guildmates lead, by their leaders.</summary>
		RxNetMessageBase On(RxMultiplayer_RoomStatusRequest request)
		{
			Messages.guild.RxGuild guild = m_player.Guild();
			return new RxMultiplayer_RoomStatusResponse { openRooms = m_player.openCoopSessions.Where(s => guild != null && guild.members.Any(m => m.playerID == s.leaderGukey.ToString())).Select(s => s.leaderGukey).ToList() };
		}

		/// <summary>
		/// The player joins the co-op session a guildmate leads (announced in the guild chat) with a team still
		/// empty, which the player's report fills; refused while the player is in a session, when the leader has
		/// none open (any more) or is no guildmate, and when the session is full (two players).
		/// </summary>
		RxNetMessageBase On(RxMultiplayer_JoinMultiplayerWithLeaderRequest request)
		{
			if (m_player.coopSession != null) return Failed<RxMultiplayer_MultiplayerSessionReadyResponse>("multiplayer_err_already_in_session");
			RxMultiplayer_State session = m_player.openCoopSessions.FirstOrDefault(s => s.leaderGukey == request.leaderGukey);
			Messages.guild.RxGuild guild = m_player.Guild();
			if (session == null || guild == null || !guild.members.Any(m => m.playerID == request.leaderGukey.ToString())) return Failed<RxMultiplayer_MultiplayerSessionReadyResponse>("coop_dungeon_err_leader_has_left_desc");
			if (session.teams.Count >= 2) return Failed<RxMultiplayer_MultiplayerSessionReadyResponse>("coop_dungeon_err_session_full");
			session.teams.Add(DataBinder.Fill(new RxMultiplayer_Team { ownerGukey = m_player.Gukey }));
			m_player.coopSession = session;
			return new RxMultiplayer_MultiplayerSessionReadyResponse { success = true, failReasonStr = "", state = session };
		}
	}
}
