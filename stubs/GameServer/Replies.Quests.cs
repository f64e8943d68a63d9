// Stand-in of the game's server.
// Quests and the tutorial: the quest status the client mirrors (QuestManager), the objectives the server
// scores (those of every quest type but "client", which the game scores itself and reports done), the
// rewards a completed quest gives when claimed, the account experience they bring, and the tutorials the
// game reports. Quest definitions are the game's quest table.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.progression;
using Messages.quest;
using Messages.reward;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Replies
	{
		RxNetMessageBase On(RxQuest_QuestInstancesRequest request)
		{
			return new RxQuest_QuestInstancesResponse { success = true, status = QuestStatus(false) };
		}

		/// <summary>
		/// Client quests the game has scored done: they count as rewarded (the game shows them so at once),
		/// their rewards are given, and what waited on them moves on.
		/// </summary>
		IEnumerable<RxNetMessageBase> On(RxQuest_ClientSideQuestCompletedRequest request)
		{
			List<RxNetMessageBase> updates = new List<RxNetMessageBase>();
			foreach (string questKey in request.questKeys)
			{
				// The game may have started a client quest itself, once its prerequisites were rewarded.
				Dictionary<string, string> row = m_tables.Row("quest", questKey);
				if (row == null || row["questType"] != "client" || m_player.quests.rewardedInstances.Contains(questKey))
				{
					yield return Failed<RxQuest_ClientSideQuestCompletedResponse>("error_no_such_quest");
					yield break;
				}
				m_player.quests.activeInstances.RemoveAll(q => q.questKey == questKey);
				m_player.quests.rewardedInstances.Add(questKey);
				GrantQuestRewards(row, updates);
				ScoreQuests(RxQuest_ObjectiveType.CompleteQuest, questKey);
			}
			QuestsDone();
			foreach (RxNetMessageBase update in updates) yield return update;
			yield return new RxQuest_ClientSideQuestCompletedResponse { success = true, status = QuestStatus(false) };
		}

		/// <summary>Claims a completed quest: its rewards and account experience are given, and what waited on it moves on.</summary>
		IEnumerable<RxNetMessageBase> On(RxQuest_CompletedQuestRewardsRequest request)
		{
			Dictionary<string, string> row = m_tables.Row("quest", request.questKey);
			if (row == null || !m_player.quests.completedInstances.Contains(request.questKey))
			{
				yield return Failed<RxQuest_CompletedQuestRewardsResponse>("error_quest_not_completed");
				yield break;
			}
			m_player.quests.completedInstances.Remove(request.questKey);
			m_player.quests.rewardedInstances.Add(request.questKey);
			List<RxNetMessageBase> updates = new List<RxNetMessageBase>();
			RxReward_RewardDefinition rewards = GrantQuestRewards(row, updates);
			ScoreQuests(RxQuest_ObjectiveType.CompleteQuest, request.questKey);
			QuestsDone();
			foreach (RxNetMessageBase update in updates) yield return update;
			yield return new RxQuest_CompletedQuestRewardsResponse { success = true, questKey = request.questKey, rewards = rewards, status = QuestStatus(false) };
		}

		RxNetMessageBase On(RxProgression_TutorialStartedMessage report)
		{
			m_player.startedTutorials.Add(report.tutorialName);
			return null;
		}

		/// <summary>A finished tutorial scores the server's quests that wait for it; the game is told if any moved.</summary>
		RxNetMessageBase On(RxProgression_TutorialFinishedMessage report)
		{
			m_player.finishedTutorials.Add(report.tutorialName);
			if (!ScoreQuests(RxQuest_ObjectiveType.TutorialComplete, report.tutorialName)) return null;
			QuestsDone();
			return QuestStatus(false);
		}

		/// <summary>
		/// The quest status as the client reads it; <paramref name="atLogin"/> marks the status sent at login.
		/// A quest is announced newly active once, in the first status that may announce it: the login data
		/// announces none, the status sent when the game is ready does.
		/// </summary>
		RxQuest_QuestInstanceStatusMessage QuestStatus(bool atLogin, bool announce = true)
		{
			RxQuest_QuestInstanceStatusMessage quests = m_player.quests;
			RxQuest_QuestInstanceStatusMessage status = new RxQuest_QuestInstanceStatusMessage
			{
				introTutorialStatus = new RxQuest_IntroTutorialStatus
				{
					isStatusAtLogin = atLogin,
					introTutorialCompleted = quests.introTutorialStatus.introTutorialCompleted,
					introTutorialAborted = quests.introTutorialStatus.introTutorialAborted,
					tutorialFlowID = quests.introTutorialStatus.tutorialFlowID
				},
				dailyQuestCounts = new RxQuest_DailyQuestCounts
				{
					dailyQuestsCount = quests.dailyQuestCounts.dailyQuestsCount,
					dailyQuestsCompletedCount = quests.dailyQuestCounts.dailyQuestsCompletedCount,
					allCompleted = quests.dailyQuestCounts.allCompleted
				},
				completedInstances = new List<string>(quests.completedInstances),
				rewardedInstances = new List<string>(quests.rewardedInstances),
				activeInstances = quests.activeInstances.Select(q => new RxQuest_QuestInstance { questKey = q.questKey, questStatus = q.questStatus, newlyActive = announce && q.newlyActive, hasSeenStory = q.hasSeenStory }).ToList()
			};
			if (announce)
			{
				foreach (RxQuest_QuestInstance quest in quests.activeInstances) quest.newlyActive = false;
			}
			return status;
		}

		RxQuest_QuestInstance ActiveQuest(string questKey)
		{
			return m_player.quests.activeInstances.FirstOrDefault(q => q.questKey == questKey);
		}

		/// <summary>
		/// Counts one toward every active quest the server scores whose objective this is and whose argument
		/// names <paramref name="argument"/> (or is empty, "all" or "true", as the client reads it); a quest
		/// that reaches its quantity is completed. True if any quest moved.
		/// </summary>
		internal bool ScoreQuests(RxQuest_ObjectiveType objective, string argument)
		{
			bool moved = false;
			foreach (RxQuest_QuestInstance quest in m_player.quests.activeInstances.ToList())
			{
				Dictionary<string, string> row = m_tables.Row("quest", quest.questKey);
				if (row == null || row["questType"] == "client" || row["questObjective"] != objective.ToString()) continue;
				string questArgument = row["questArgument"].ToLower();
				if (questArgument != "" && questArgument != "all" && questArgument != "true" && !row["questArgument"].Split(',').Contains(argument)) continue;
				int count;
				int.TryParse(quest.questStatus, out count);
				count++;
				quest.questStatus = count.ToString();
				if (count >= GameTables.Number(row, "questQuantity"))
				{
					m_player.quests.activeInstances.Remove(quest);
					m_player.quests.completedInstances.Add(quest.questKey);
				}
				moved = true;
			}
			return moved;
		}

		/// <summary>
		/// After quests were done: a quest whose prerequisites are all rewarded turns active, and once every
		/// intro tutorial quest is rewarded the intro tutorial is complete.
		/// </summary>
		void QuestsDone()
		{
			RxQuest_QuestInstanceStatusMessage quests = m_player.quests;
			long level = AccountLevel(m_player.account.accountXp);
			foreach (Dictionary<string, string> row in m_tables.Rows("quest"))
			{
				string questKey = row["questKey"];
				string prereqs = row["prereqQuestComplete"].Replace(" ", "");
				if (prereqs == "" || ActiveQuest(questKey) != null || quests.completedInstances.Contains(questKey) || quests.rewardedInstances.Contains(questKey)) continue;
				if (!QuestFlag(row, "isLive") || level < GameTables.Number(row, "prereqAccountLevel")) continue;
				if (prereqs.Split(',').All(quests.rewardedInstances.Contains))
				{
					quests.activeInstances.Add(new RxQuest_QuestInstance { questKey = questKey, questStatus = "0", newlyActive = true });
				}
			}
			List<string> intro = m_tables.Rows("quest").Where(r => QuestFlag(r, "isIntroTutorial")).Select(r => r["questKey"]).ToList();
			if (!quests.introTutorialStatus.introTutorialCompleted && intro.Count > 0 && intro.All(quests.rewardedInstances.Contains))
			{
				quests.introTutorialStatus.introTutorialCompleted = true;
				Debug.Log("GameServer: " + m_player.account.accountName + " completed the intro tutorial");
			}
		}

		/// <summary>A yes-or-no column of the quest table, as the client reads it: "1", "yes" or "true".</summary>
		static bool QuestFlag(Dictionary<string, string> row, string column)
		{
			string cell = row[column].ToLower();
			return cell == "1" || cell == "yes" || cell == "true";
		}

		/// <summary>Gives a quest row's reward items (currencies) and account experience; the updates the client needs go to <paramref name="updates"/>.</summary>
		RxReward_RewardDefinition GrantQuestRewards(Dictionary<string, string> row, List<RxNetMessageBase> updates)
		{
			RxReward_RewardDefinition rewards = DataBinder.Fill(new RxReward_RewardDefinition());
			for (int i = 1; i <= 3; i++)
			{
				string currency;
				long amount = GameTables.Number(row, "rewardAmt" + i);
				if (!row.TryGetValue("rewardItem" + i, out currency) || currency == "" || amount == 0) continue;
				m_player.AlterCurrency(currency, amount);
				rewards.currencyAwarded.Add(new RxCurrency_Pair { currencyKey = currency, currencyAmount = amount });
			}
			rewards.accountXPReward = GameTables.Number(row, "accountXpReward");
			GrantAccountXp(rewards.accountXPReward, updates);
			updates.Add(new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() });
			return rewards;
		}

		/// <summary>
		/// Adds account experience. Each level it reaches gives that level's reward (player_account
		/// levelUpReward) and bonuses (perks: the client gets the perks) and tells the client (a level-up
		/// message); the client then gets the new experience.
		/// </summary>
		void GrantAccountXp(long xp, List<RxNetMessageBase> updates)
		{
			if (xp == 0) return;
			long before = AccountLevel(m_player.account.accountXp);
			m_player.account.accountXp += (int)xp;
			long after = AccountLevel(m_player.account.accountXp);
			for (long level = before + 1; level <= after; level++)
			{
				RxAccount_AccountLevelUpMessage levelUp = DataBinder.Fill(new RxAccount_AccountLevelUpMessage { newLevel = (int)level });
				string[] reward = m_tables.Row("player_account", level.ToString())["levelUpReward"].Split(' ');
				if (reward.Length == 2)
				{
					m_player.AlterCurrency(reward[1], long.Parse(reward[0]));
					levelUp.addedItems.currencyKey = reward[1];
					levelUp.addedItems.quantity = int.Parse(reward[0]);
				}
				if (GrantLevelPerks("player_account", level, "account level ")) updates.Add(new RxAccount_PerksMessage { perks = m_player.perks });
				updates.Add(levelUp);
				Debug.Log("GameServer: " + m_player.account.accountName + " reached account level " + level);
			}
			updates.Add(new RxAccount_AccountUpdateMessage { accountName = m_player.account.accountName, accountXp = m_player.account.accountXp, accountVIPXp = m_player.account.accountVIPXp });
		}

		/// <summary>The account bonuses a level's perks name (player_account perks: "bonus value, ..."), by the perk each raises.</summary>
		static readonly Dictionary<string, RxAccount_PerkType> s_accountBonusPerks = new Dictionary<string, RxAccount_PerkType>
		{
			{ "account_bonus_max_energy", RxAccount_PerkType.MaxEnergy },
			{ "vip_bonus_energy", RxAccount_PerkType.MaxEnergy }
		};

		/// <summary>
		/// Gives the player a level's bonuses (the perks of its row in player_account or vip_levels), each a mod
		/// of its perk whose source names the level; true if any.
		/// </summary>
		bool GrantLevelPerks(string table, long level, string source)
		{
			bool granted = false;
			foreach (string bonus in m_tables.Row(table, level.ToString())["perks"].Split(','))
			{
				string[] parts = bonus.Trim().Split(' ');
				RxAccount_PerkType perkType;
				if (parts.Length != 2 || !s_accountBonusPerks.TryGetValue(parts[0], out perkType)) continue;
				RxAccount_Perk perk = m_player.perks.FirstOrDefault(p => p.perkType == perkType);
				if (perk == null)
				{
					perk = new RxAccount_Perk { perkType = perkType, mods = new List<RxAccount_PerkMod>() };
					m_player.perks.Add(perk);
				}
				perk.mods.Add(new RxAccount_PerkMod { data = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), source = source + level });
				granted = true;
			}
			return granted;
		}

		/// <summary>The account level of an amount of experience: the highest level whose xpRequired it reaches (player_account).</summary>
		long AccountLevel(long xp)
		{
			long level = 1;
			foreach (Dictionary<string, string> row in m_tables.Rows("player_account"))
			{
				if (xp >= GameTables.Number(row, "xpRequired")) level = Math.Max(level, GameTables.Number(row, "accountLevel"));
			}
			return level;
		}
	}
}
