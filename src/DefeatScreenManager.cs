using System.Collections.Generic;
using Assets.Scripts.Game.Quest;

/// <summary>
/// Keeps the defeat tips the player may be shown: a tip with a prerequisite quest joins the list
/// once that quest is completed. The game over window takes a random one after a lost battle.
/// </summary>
public class DefeatScreenManager
{
	private static DefeatScreenManager _instance;

	private List<CSVDataRow> _availableTips = new List<CSVDataRow>();

	public static DefeatScreenManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DefeatScreenManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Rebuilds the list from the tips data and the local player's quests.
	/// </summary>
	public void SetupList()
	{
		_availableTips.Clear();
		foreach (KeyValuePair<string, CSVRowList> tipsForQuest in GameDataManager.defeatTipData)
		{
			if (IsPrerequisiteMet(tipsForQuest.Key))
			{
				_availableTips.AddRange(tipsForQuest.Value);
			}
		}
	}

	/// <summary>
	/// The list is rebuilt whenever quest rewards are claimed. Safe to call more than once: the
	/// listener is only ever added once.
	/// </summary>
	public void SubscribeToEventMessages()
	{
		EventManager.removeListener<QuestRewardsClaimedEvent>(OnQuestRewardsClaimed);
		EventManager.addListener<QuestRewardsClaimedEvent>(OnQuestRewardsClaimed);
	}

	/// <summary>
	/// Null when no tip is available.
	/// </summary>
	public CSVDataRow GetRandomTip()
	{
		if (_availableTips.Count == 0)
		{
			return null;
		}
		return _availableTips[UnityEngine.Random.Range(0, _availableTips.Count)];
	}

	private void OnQuestRewardsClaimed(QuestRewardsClaimedEvent evt)
	{
		SetupList();
	}

	private static bool IsPrerequisiteMet(string questKey)
	{
		if (questKey.IsNullOrEmpty())
		{
			return true;
		}
		QuestInstanceState state = ClientAccountData.LocalPlayer.questManager.GetStateForQuest(questKey);
		return state == QuestInstanceState.Completed || state == QuestInstanceState.ClientSideCompleted || state == QuestInstanceState.Rewarded;
	}
}
