using System.Collections.Generic;
using System;

/// <summary>
/// Limits characters to, or excludes, specific heroes by xmlName, using comma-separated names
/// parsed once from allowedStr or, when that is empty, illegalStr. Names must match exactly, case
/// and spacing included. An allowed list keeps only named heroes, an illegal list drops named
/// heroes, and empty lists keep all.
/// </summary>
public class CharacterFilter_MissionLaunch_SpecificHeroByXMLName : CharacterFilter_MissionLaunch
{
    List<string> allowedHero = new List<string>();
    List<string> illegalHero = new List<string>();

    protected override void parse()
    {
        if (!parsed)
        {
            parsed = true;

            // A non-empty allowedStr means illegalStr is never read, even if it is also set.
            if (!RxExtensions.IsNullOrEmpty(allowedStr))
            {
                string[] hero = allowedStr.Split(',');

                foreach (string str in hero)
                {
                    // Names are stored as split, so a space after a comma becomes part of the next
                    // name and it will not match.
                    allowedHero.Add(str);
                }
            }
            else if (!RxExtensions.IsNullOrEmpty(illegalStr))
            {
                string[] hero = illegalStr.Split(',');

                foreach (string str in hero)
                {
                    illegalHero.Add(str);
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
            if (allowedHero.Count > 0 && !allowedHero.Contains(characters[i].xmlName))
            {
                characters.RemoveAt(i);
            }
            //cannot match illegal
            else if (illegalHero.Count > 0 && illegalHero.Contains(characters[i].xmlName))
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
