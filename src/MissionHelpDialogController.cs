/*
 * Fills a mission help dialog from the mission help row keyed by the mission filename. The row's
 * comma-separated hero list drives the recommended hero portraits, and two of its text keys are
 * localized into the description fields. If no row matches the filename, nothing in the dialog is
 * changed.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Shared;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MissionHelpDialogController : ScreenDialogController
{
    [SerializeField] private TextMeshProUGUI missionSpecificsDescription;
    [SerializeField] private TextMeshProUGUI recommendedHeroesDescription;
    [SerializeField] private RecommendedHeroes recommendedHeroes;

    public void Init(string nodeMissionFilename)
    {
        CSVDataRow row;
        if(GameDataManager.missionHelpData.TryGetValue(nodeMissionFilename, out row))
        {
            List<string> heroes = new List<string>();
            string heroString = row.GetStringWithDefault("heroList");
            // Tokens are not trimmed, so any spaces around commas stay in the names. For example,
            // "a,b" gives the two names "a" and "b".
            string[] tokens = heroString.Split(new char[] { ',' });
            for(int i = 0;i < tokens.Length;i++)
            {
                heroes.Add(tokens[i]);
            }
            missionSpecificsDescription.text = GameDataManager.getLocalizedString(row.GetStringWithDefault("missionSpecificsDescription"));
            recommendedHeroesDescription.text = GameDataManager.getLocalizedString(row.GetStringWithDefault("recommendedHeroesDescription"));
            recommendedHeroes.Init(heroes);
        }
        
    }
}
