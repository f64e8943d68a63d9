using System.Collections.Generic;
using System;

/// <summary>
/// Limits characters by archetype string, parsed once from the comma-separated allowedStr or, when
/// that is empty, illegalStr. Matching is exact string equality via List.Contains, so case and any
/// spaces left by the split must match. With both lists empty, no character is removed.
/// </summary>
public class CharacterFilter_MissionLaunch_HeroArchetype : CharacterFilter_MissionLaunch
{
    List<string> allowedHeroArchetype = new List<string>();
    List<string> illegalHeroArchetype = new List<string>();

    protected override void parse()
    {
        if (!parsed)
        {
            parsed = true;

            // Only one list is ever filled: a non-empty allowedStr makes illegalStr be ignored.
            if (!RxExtensions.IsNullOrEmpty(allowedStr))
            {
                string[] archs = allowedStr.Split(',');

                foreach (string str in archs)
                {
                    // Entries are stored exactly as split, including any surrounding spaces or
                    // empty entries from doubled or trailing commas.
                    allowedHeroArchetype.Add(str);
                }
            }
            else if (!RxExtensions.IsNullOrEmpty(illegalStr))
            {
                string[] archs = illegalStr.Split(',');

                foreach (string str in archs)
                {
                    illegalHeroArchetype.Add(str);
                }
            }
        }
    }

    public override void filter(List<Character> characters)
    {
        parse();
        int i = 0;
        while (i < characters.Count)
        {
            //has to match most allowed
            if (allowedHeroArchetype.Count > 0 && !allowedHeroArchetype.Contains(characters[i].archetype))
            {
                characters.RemoveAt(i);
            }
            //cannot match illegal
            else if (illegalHeroArchetype.Count > 0 && illegalHeroArchetype.Contains(characters[i].archetype))
            {
                characters.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

}
