/*
 * Stores a character chooser's sort style and direction in PlayerPrefs as one JSON object per
 * context string, and turns the stored style into a character or battleship sorter. The
 * constructor loads the stored JSON or builds defaults in memory. Each property setter writes the
 * whole object back and saves at once. Getters read the in-memory object, so values set earlier in
 * the session are seen without reloading.
 */
using Assets.Scripts.Game.Battleships;
using Assets.Scripts.Game.Characters;
using Engine.Network;
using UnityEngine;

public class CharacterChooserOptions
{
    private const CharacterChooserScrollViewController.CharacterChooserSortDirection DEFAULT_SORT_DIRECTION = CharacterChooserScrollViewController.CharacterChooserSortDirection.Ascending;
    private const CharacterChooserScrollViewController.CharacterChooserSortStyle DEFAULT_SORT_STYLE = CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByStars;
    /// <summary>
    /// Keys inside the JSON object, not PlayerPrefs keys; the PlayerPrefs key comes from
    /// GetOptionsKeyForContext.
    /// </summary>
    private const string SORT_DIRECTION_KEY = "sort_dir";
    private const string SORT_STYLE_KEY = "sort_style";

    private string _context;
    private JsonObject _options;

    public CharacterChooserOptions(string context)
    {
        // A context such as "arena" reads the key "arena_characterChooserOptions"; Unity returns
        // an empty string when the key is absent, which the next check treats as no saved options.
        string optionsString = PlayerPrefs.GetString(GetOptionsKeyForContext(context));
        JsonObject options;

        if (optionsString.IsNullOrEmpty())
        {
            // These defaults live only in memory until a setter runs and saves them.
            options = new JsonObject();
            options.PutInt(SORT_STYLE_KEY, (int)CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByStars);
            options.PutInt(SORT_DIRECTION_KEY, (int)CharacterChooserScrollViewController.CharacterChooserSortDirection.Ascending);
        }
        else
        {
            options = new JsonObject(optionsString);
        }

        _context = context;
        _options = options;
    }

    public CharacterChooserScrollViewController.CharacterChooserSortDirection SortDirection
    {
        get
        {
            // The stored int is cast back unchecked, so the result is whatever value was last
            // written.
            var direction = (CharacterChooserScrollViewController.CharacterChooserSortDirection)_options.GetInt(SORT_DIRECTION_KEY);
            return direction;
        }
        set
        {
            // Any value other than 1 or -1 is stored as Ascending; for example, a cast 0 is saved
            // as 1.
            if (value != CharacterChooserScrollViewController.CharacterChooserSortDirection.Ascending && value != CharacterChooserScrollViewController.CharacterChooserSortDirection.Descending)
            {
                value = CharacterChooserScrollViewController.CharacterChooserSortDirection.Ascending;
            }
            int valueInt = (int)value;
            _options.PutInt(SORT_DIRECTION_KEY, valueInt);
            // Every assignment rewrites and flushes PlayerPrefs, even when the value is unchanged.
            _saveOptions();
        }
    }

    public CharacterChooserScrollViewController.CharacterChooserSortStyle SortStyle
    {
        get
        {
            var style = (CharacterChooserScrollViewController.CharacterChooserSortStyle)_options.GetInt(SORT_STYLE_KEY);
            return style;
        }
        set
        {
            // The style is stored without a range check; an unknown value later falls to the
            // default branch in both sorter getters.
            int valueInt = (int)value;
            _options.PutInt(SORT_STYLE_KEY, valueInt);
            _saveOptions();
        }
    }

    public CharacterSorter CharacterSorter
    {
        get
        {
            CharacterSorter sorter = null;
            // A new sorter is built on every read, so it always reflects the current style and
            // direction.
            switch (SortStyle)
            {
                case CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByStars:
                    sorter = new Assets.Scripts.Game.Characters.SortByStars();
                    break;

                case CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByLevel:
                    sorter = new Assets.Scripts.Game.Characters.SortByLevel();
                    break;

                case CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByFactor:
                    sorter = new Assets.Scripts.Game.Characters.SortByFactor();
                    break;

                case CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByHero:
                    sorter = new SortByHero();
                    break;

                default:
                    sorter = new Assets.Scripts.Game.Characters.SortByStars();
                    break;
            }

            // Sorters receive 1 for ascending and -1 for descending, the enum's own values.
            sorter.Direction = (int)SortDirection;
            return sorter;
        }
    }

    public BattleshipSorter BattleshipSorter
    {
        get
        {
            BattleshipSorter sorter = null;
            switch (SortStyle)
            {
                case CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByStars:
                    sorter = new Assets.Scripts.Game.Battleships.SortByStars();
                    break;

                case CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByLevel:
                    sorter = new Assets.Scripts.Game.Battleships.SortByLevel();
                    break;

                case CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByFactor:
                    sorter = new Assets.Scripts.Game.Battleships.SortByFactor();
                    break;

                case CharacterChooserScrollViewController.CharacterChooserSortStyle.SortByHero:
                    // For battleships the hero style maps to the battleship sorter.
                    sorter = new SortByBattleship();
                    break;

                default:
                    sorter = new Assets.Scripts.Game.Battleships.SortByStars();
                    break;
            }

            sorter.Direction = (int)SortDirection;
            return sorter;
        }
    }

    private static string GetOptionsKeyForContext(string context)
    {
        return string.Format("{0}_characterChooserOptions", context);
    }

    private void _saveOptions()
    {
        // The whole options object is serialised, so both keys are always saved together.
        PlayerPrefs.SetString(GetOptionsKeyForContext(_context), _options.ToString());
        PlayerPrefs.Save();
    }
}
