using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Shared;
using Messages.hero;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ScreenDialogController to let user pick emblems for guild or own player.
/// Contains ChooseEmblemContentCells in a ScrollViewContentController view.
/// Guilds can only have guild icons. Players can have an unlocked emblem, or non-guild emblem.
/// </summary>
public class ChooseEmblemDialogController : ScreenDialogController, IScrollViewContentControllerDataSource
{
    public ScrollViewContentController scrollView; //A ScrollViewContentController handling scroll and handoff to InteractScroll
    public Image emblemImage; //Mid screen display image of the selected emblem
    public TabButtonGroup tabGroup; //Set of tabs combiling with _starDict to create the data to fill the selection of unlocked player emblems ordered by hero quality.

    public enum DisplayType { GuildEmblems, PlayerEmblems };

    private ChooseEmblemContentCell _chosenCell; //Local reference to currently selected cell to fill out the selected sprite
    private ChooseEmblemDialogController.DisplayType _emblemDisplayType;
    /// <summary>
    /// Until the async hero sync succeeds, switching tabs does not rebuild cells.
    /// </summary>
    private bool _hasLoadedStarEmblems = false; //The player and hero collection data request is async, so we need to know if we have those values
    private List<string> _guildEmblemIDs = new List<string>(); // name of guild icons collected from game data
    private Dictionary<int, List<string>> _starRatedEmblemIDs = new Dictionary<int, List<string>>();
    private string _chosenEmblemID = string.Empty; //emblem we chose
    private int _selectedStarTab = 1; //selcted tab star rating

    public override void BeginScreen()
    {
        base.BeginScreen();
        // Tab data must parse as an int star rating matching a key of _starRatedEmblemIDs, or the
        // lookups below throw.
        tabGroup.onSelected.AddListener((ITabButton button) =>
        {
            TabButton castButton = button as TabButton;
            changeStarTabChanged(int.Parse(castButton.tabData));
        });
    }

    /// <summary>
    /// Handle switching between star rating tabs and their data.
    /// </summary>
    /// <param name="starRating">Star rating</param>
    private void changeStarTabChanged(int starRating)
    {
        _selectedStarTab = starRating;
        // Drops the reference because cells are rebuilt; ConfigureCellForIndex restores it if the
        // chosen ID reappears.
        _chosenCell = null;//don't try to preserve between datasets
        if (_hasLoadedStarEmblems)
        {
            scrollView.RecreateAllCells(false, false);
            scrollView.ScrollToIndex(0);
        }
    }

    private void setPreviewImage(string emblemID)
    {
        _chosenEmblemID = emblemID;
        switch (_emblemDisplayType)
        {
            case DisplayType.GuildEmblems:
                emblemImage.SafeSetSpriteAsync("guild-icons", GameDataManager.emblemIDToPath(emblemID, true));
                break;
            case DisplayType.PlayerEmblems:
                emblemImage.SafeSetSpriteAsync("atlas-avatars", GameDataManager.emblemIDToPath(emblemID, false));
                break;
        }       
    }
    
    //Begin Interactions with ScrollViewContentController
    public void CellSelected(ScrollViewContentCell cell, int index)
    {
        //Toggle the selection state
        if (_chosenCell.NonNull())
        {
            _chosenCell.SetSelected(false);
        }

        _chosenCell = cell as ChooseEmblemContentCell;
        _chosenCell.SetSelected(true);
        setPreviewImage(_chosenCell.GetEmblemID());
    }

    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
    {
        ChooseEmblemContentCell castCell = cell as ChooseEmblemContentCell;
        string emblemIDString = null;
        switch (_emblemDisplayType)
        {
            case DisplayType.GuildEmblems:
                emblemIDString = _guildEmblemIDs[index];
                castCell.SetEmblemID(emblemIDString, true);
                break;
            case DisplayType.PlayerEmblems:
                emblemIDString = _starRatedEmblemIDs[_selectedStarTab][index];
                castCell.SetEmblemID(emblemIDString, false);
                break;

        }

        //This will keep selection state coherent even when recyling the object
        if (emblemIDString == _chosenEmblemID)
        {
            _chosenCell = castCell;
            _chosenCell.SetSelected(true);
        }
        else
        {
            castCell.SetSelected(false);
        }
    }

    public int NumberOfCellsInTable()
    {
        switch (_emblemDisplayType)
        {
            case DisplayType.GuildEmblems:
                return _guildEmblemIDs.Count;
            case DisplayType.PlayerEmblems:
                // Throws if _selectedStarTab has no list, so setFilter with PlayerEmblems must run
                // first.
                return _starRatedEmblemIDs[_selectedStarTab].Count;
        }

        return 0;
    }

    //End Interactions with ScrollViewContentController

    public void setDefault(string emblemID)
    {
        setPreviewImage(emblemID);
    }

    /// <summary>
    /// Filters for guild icons or player icons (based on star rating and unlocked state)
    /// </summary>
    /// <param name="emblemsDisplayType"></param>
    public void setFilter(ChooseEmblemDialogController.DisplayType emblemsDisplayType = DisplayType.GuildEmblems)
    {
        _emblemDisplayType = emblemsDisplayType;
        switch (_emblemDisplayType)
        {
            case DisplayType.GuildEmblems:
                MakeGuildEmblems();
                break;
            case DisplayType.PlayerEmblems:
                MakePlayerEmblems();
                break;
        }
    }

    /// <summary>
    /// Makes enough GuildEmblem cells for  dataset of guild icons
    /// </summary>
    private void MakeGuildEmblems()
    {
        tabGroup.NullSafeSetActive(false);

        string typeString = null;
        foreach (CSVDataRow emblemInfo in GameDataManager.emblemsData.Values)
        {
            // Rows with no type count as guild emblems.
            typeString = emblemInfo.GetStringWithDefault("type", "guild");
            if (typeString == "guild")
            {
                _guildEmblemIDs.Add(emblemInfo.GetStringWithDefault("emblemID", string.Empty));
            }
        }

        scrollView.RecreateAllCells(false, false);
    }

    /// <summary>
    ///  Makes enough CharacterEmblem cells for dataset of loacally unlockd star rated characters
    /// </summary>
    private void MakePlayerEmblems()
    {
        tabGroup.NullSafeSetActive(true);

        _starRatedEmblemIDs.Clear();
        // Creates one bucket per tab, keyed 1..tab count, so star ratings beyond the tab count
        // would throw in the loop below.
        for (int i = 0; i < tabGroup.tabButtonList.Length; i++)
        {
            _starRatedEmblemIDs[i + 1] = new List<string>();
        }

        string typeString = null;
        foreach (CSVDataRow emblemInfo in GameDataManager.emblemsData.Values)
        {
            typeString = emblemInfo.GetStringWithDefault("type", "guild");
            if (typeString == "player" && emblemInfo.GetBoolWithDefault("default", false))
            {
                //Player has default. There is no heroType required for default emblems
                _starRatedEmblemIDs[1].Add(emblemInfo.GetStringWithDefault("emblemID", string.Empty));
            }
        }

        ClientAccountData.LocalPlayer.SyncHeroCollectionInfo(heroSuccess =>
        {
            if (heroSuccess)
            {
                CSVRowByKey heroData = GameDataManager.heroData;
                string collectionString = ClientAccountData.LocalPlayer.getHeroCollection();
                int natStar = 0;

                //remove brackets
                if (!string.IsNullOrEmpty(collectionString))
                {
                    // Strips the first and last character, for example "[a,b_a]" becomes "a,b_a".
                    collectionString = collectionString.Substring(1, collectionString.Length - 2);
                    string[] characterSplit = collectionString.Split(',');
                    for (int i = 0; i < characterSplit.Length; ++i)
                    {
                        string characterString = characterSplit[i];
                        if (characterString.EndsWith("_a"))
                        {
                            // The "_a" suffix is removed only for the heroData lookup; the stored
                            // emblem ID keeps the original string, for example "hero|b_a".
                            characterString = characterString.Substring(0, characterString.Length - 2);
                        }
                        // Indexes heroData directly, so a collection entry missing from hero data
                        // fails here.
                        natStar = heroData[characterString].GetIntWithDefault("natStars", 0);
                        if (natStar > 0)
                        {
                            _starRatedEmblemIDs[natStar].Add("hero|" + characterSplit[i]);
                        }
                    }
                }

                _hasLoadedStarEmblems = true;
                scrollView.RecreateAllCells(false, false);//RecreateAllCells will clear out any remaining cells lasting between collection loads.
            }
        });
    }

    public string GetChosenEmblemID()
    {
        return _chosenEmblemID;
    }
}
