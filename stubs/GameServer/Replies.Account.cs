// Stand-in of the game's server.
// The account from the profile: the player's name, emblem, registered e-mail and the recovery of the
// account by that e-mail (a code the server makes and, as if mailed, logs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Engine.Network;
using Messages.account;
using Messages.hero;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The recovery codes made and not yet used, by the e-mail they were sent to.</summary>
		static readonly Dictionary<string, string> s_recoveryCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		static readonly System.Random s_codes = new System.Random();

		/// <summary>
		/// Renames the account, refusing a name the game would not send (ClientAccountData.isPlayerNameValid:
		/// 1 to 24 ASCII characters, no quotes) or one another player holds, and paying the rename offer's price.
		/// A refusal carries the current name, which the game takes from any reply (ClientAccountData.RequestToUpdatePlayerName).
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxAccount_UpdateAccountNameRequest request)
		{
			string name = request.newAccountName ?? "";
			if (name.Length == 0 || name.Length > 24 || name.Any(c => c > 127) || name.Contains("'") || name.Contains("\""))
			{
				yield return NameRefused("error_invalid_name");
				yield break;
			}
			if (m_player.players.Any(p => string.Equals(p.accountSummary.accountName, name, StringComparison.OrdinalIgnoreCase)))
			{
				yield return NameRefused("nameUnavailable");
				yield break;
			}
			Messages.store.RxStore_OfferItem offer = m_player.offers.FirstOrDefault(o => o.offerID == "account_change_name");
			if (offer != null)
			{
				if (!m_player.CanAfford(offer.price.currencyPairs))
				{
					yield return NameRefused("error_not_enough_currency");
					yield break;
				}
				m_player.Pay(offer.price.currencyPairs);
				yield return new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() };
			}
			m_player.account.accountName = name;
			Debug.Log("GameServer: the player is now named " + name);
			yield return new RxAccount_UpdateAccountNameResponse { success = true, accountName = name };
		}

		/// <summary>A rename refused for the reason, carrying the name the player keeps.</summary>
		RxAccount_UpdateAccountNameResponse NameRefused(string reason)
		{
			RxAccount_UpdateAccountNameResponse refused = Failed<RxAccount_UpdateAccountNameResponse>(reason);
			refused.accountName = m_player.account.accountName;
			return refused;
		}

		/// <summary>The emblems the player may show: the default player emblems and one for each hero in the collection (emblems: "hero|key").</summary>
		List<string> PlayerEmblems()
		{
			return m_tables.Rows("emblems").Where(r => r["type"] == "player" && QuestFlag(r, "default")).Select(r => r["emblemID"])
				.Concat(m_player.heroes.SelectMany(h => h.isAscended ? new[] { h.heroKey, m_tables.Row("heroes", h.heroKey)["ascendedXmlName"] } : new[] { h.heroKey }).Distinct().Select(k => "hero|" + k)).ToList();
		}

		RxNetMessageBase On(RxAccount_GetEmblemCollectionRequest request)
		{
			return new RxAccount_GetEmblemCollectionResponse { emblemCollectionString = Collection(PlayerEmblems()) };
		}

		RxNetMessageBase On(RxAccount_SetAccountImageRequest request)
		{
			if (!PlayerEmblems().Contains(request.emblemID ?? "")) return Failed<RxAccount_SetAccountImageResponse>("error_no_such_emblem");
			m_player.account.accountEmblemID = request.emblemID;
			return new RxAccount_SetAccountImageResponse { success = true, emblemID = request.emblemID };
		}

		static bool ValidEmail(string email)
		{
			return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[A-Za-z]{2,}$");
		}

		/// <summary>Registers the e-mail the account can be recovered with; the game shows it from the next launch.</summary>
		RxNetMessageBase On(RxAccount_RegisterEmailRequest request)
		{
			if (!ValidEmail(request.email)) return new RxAccount_RegisterEmailResponse { success = false, failReasonStr = "error_invalid_email", email = request.email, errorCode = "kInvalidEmail" };
			m_player.registeredEmail = request.email;
			Debug.Log("GameServer: the player registered the e-mail " + request.email);
			return new RxAccount_RegisterEmailResponse { success = true, email = request.email };
		}

		/// <summary>For the player's registered e-mail, makes a recovery code and mails it (logs it); another address is refused.</summary>
		RxNetMessageBase On(RxAccount_RecoverAccountCodeRequest request)
		{
			if (m_player.registeredEmail == null || !string.Equals(request.email, m_player.registeredEmail, StringComparison.OrdinalIgnoreCase))
			{
				return new RxAccount_RecoverAccountCodeRequestResponse { success = false, failReasonStr = "error_no_such_email", email = request.email, errorCode = "kEmailNotFound" };
			}
			string code;
			lock (s_codes) code = s_codes.Next(100000, 1000000).ToString();
			lock (s_recoveryCodes) s_recoveryCodes[request.email] = code;
			Debug.Log("GameServer: recovery code " + code + " mailed to " + request.email);
			return new RxAccount_RecoverAccountCodeRequestResponse { success = true, email = request.email };
		}

		/// <summary>With the code mailed to the e-mail, answers the account registered to it; a wrong code is refused.</summary>
		RxNetMessageBase On(RxAccount_RecoverAccountRequest request)
		{
			string code;
			bool known;
			lock (s_recoveryCodes) known = request.email != null && s_recoveryCodes.TryGetValue(request.email, out code) && code == (request.code ?? "").Trim();
			if (!known) return Failed<RxAccount_RecoverAccountResponse>("error_invalid_code");
			lock (s_recoveryCodes) s_recoveryCodes.Remove(request.email);
			Debug.Log("GameServer: the account of " + request.email + " recovered");
			return new RxAccount_RecoverAccountResponse { success = true, email = m_player.registeredEmail };
		}

		/// <summary>
		/// Adds VIP experience (an offer's VIP points). Each VIP level it reaches (vip_levels xpRequired) gives
		/// that level's reward (levelUpReward) and bonuses (perks) and tells the client (a VIP level-up message
		/// with the reward); the client then gets the account's new VIP experience.
		/// </summary>
		void GrantVIPXp(long xp, List<RxNetMessageBase> updates)
		{
			if (xp <= 0) return;
			long before = VIPLevel(m_player.account.accountVIPXp);
			m_player.account.accountVIPXp += (int)xp;
			long after = VIPLevel(m_player.account.accountVIPXp);
			for (long level = before + 1; level <= after; level++)
			{
				RxAccount_AccountVIPLevelUpMessage levelUp = DataBinder.Fill(new RxAccount_AccountVIPLevelUpMessage { newVIPLevel = (int)level });
				string[] reward = m_tables.Row("vip_levels", level.ToString())["levelUpReward"].Split(' ');
				if (reward.Length == 2)
				{
					m_player.AlterCurrency(reward[1], long.Parse(reward[0]));
					levelUp.rewards.currencyAwarded.Add(new Messages.currency.RxCurrency_Pair { currencyKey = reward[1], currencyAmount = long.Parse(reward[0]) });
				}
				if (GrantLevelPerks("vip_levels", level, "vip level ")) updates.Add(new RxAccount_PerksMessage { perks = m_player.perks });
				updates.Add(levelUp);
				Debug.Log("GameServer: " + m_player.account.accountName + " reached VIP level " + level);
			}
			updates.Add(new RxAccount_AccountUpdateMessage { accountName = m_player.account.accountName, accountXp = m_player.account.accountXp, accountVIPXp = m_player.account.accountVIPXp });
		}

		/// <summary>The VIP level of an amount of VIP experience: the highest whose xpRequired it reaches (vip_levels), 0 below the first.</summary>
		long VIPLevel(long xp)
		{
			long level = 0;
			foreach (Dictionary<string, string> row in m_tables.Rows("vip_levels"))
			{
				if (xp >= GameTables.Number(row, "xpRequired")) level = Math.Max(level, GameTables.Number(row, "vipLevel"));
			}
			return level;
		}

		/// <summary>The recovery code last mailed to an e-mail, as the player reads it from the mail; null if none.</summary>
		public static string MailedRecoveryCode(string email)
		{
			string code;
			lock (s_recoveryCodes) return s_recoveryCodes.TryGetValue(email, out code) ? code : null;
		}
	}
}
