/*
 * Counts the local player's completed quests for a CountControl display, optionally limited by
 * quest type and subtype. Start turns the comma-separated type filter into a set before calling
 * Configure, so GetCount can use it. Without a type filter, the quest manager's total for the
 * Completed state is used; with one, only live quests of the allowed types that are inside their
 * active or claimable timespan are counted.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Assets.Scripts.Game;
using Assets.Scripts.Game.Quest;

public class QuestsCompletedCountControl : CountControl
{
    HashSet<string> allowedQuestTypes;

    [TooltipAttribute("The quest type that you want to filter this by.  Comma separated lists should work as OR Logic.")]
    public string questTypeNameFilter = string.Empty;
    public string questSubTypeNameFilter = string.Empty;

    private void Start()
    {
        allowedQuestTypes = new HashSet<string>();
        // Entries are not trimmed, so "main, side" yields " side" with its space; a filter without
        // commas, even an empty one, becomes a single entry.
        if (questTypeNameFilter.Contains(","))
        {
            var splits = questTypeNameFilter.Split(',');
            foreach (var s in splits)
            {
                allowedQuestTypes.Add(s);
            }
        }
        else
        {
            allowedQuestTypes.Add(questTypeNameFilter);
        }

        Configure();
    }

    public override int GetCount()
    {
        int count = 0;

        // An empty type filter skips the subtype filter and the live and timespan checks as well.
        if (questTypeNameFilter.IsNullOrEmpty())
        {
            count = ClientAccountData.LocalPlayer.questManager.GetQuestCountForState(QuestInstanceState.Completed);
        }
        else
        {
            var typeCount = 0;
            var completedQuests = ClientAccountData.LocalPlayer.questManager.GetQuestsWithStateCached(QuestInstanceState.Completed);
            for (int i = 0; i < completedQuests.Count; i++)
            {
                var q = completedQuests[i];
                if (allowedQuestTypes.Contains(q.questInfo.questType))
                {
                    if (q.questInfo.isLive)
                    {
                        if (!questSubTypeNameFilter.IsNullOrEmpty())
                        {
                            if (!q.questInfo.questSubType.Equals(questSubTypeNameFilter))
                            {
                                continue;
                            }
                        }
                        // A quest past its active window still counts while the current time is
                        // within its claimable timespan.
                        if (q.questInfo.IsActiveForTimespan() || GameDataManager.IsTimeWithinTimespan(ClientTime.CurrentTime(), q.questInfo.claimableTimespan))
                        {
                            typeCount++;
                        }
                    }
                }
            }

            count = typeCount;
        }

        return count;
    }
}
