using System.Collections.Generic;
using System;

/// <summary>
/// Limits characters by hero type, parsed once from a comma-separated list in allowedStr or, when
/// that is empty, illegalStr. Each entry goes through GeneralUtils.convertToEnum. An allowed list
/// keeps only listed types, an illegal list removes listed types, and empty lists remove nothing.
/// </summary>
public class CharacterFilter_MissionLaunch_HeroType : CharacterFilter_MissionLaunch
{


    List<Character.HeroType> allowedHeroType = new List<Character.HeroType>();
    List<Character.HeroType> illegalHeroType = new List<Character.HeroType>();

    protected override void parse()
    {
        if (!parsed)
        {
            // The flag is set first, so parse runs its body at most once per instance, even across
            // many filter calls.
            parsed = true;

            // allowedStr wins whenever it is non-empty; illegalStr is then never parsed.
            if (!RxExtensions.IsNullOrEmpty(allowedStr))
            {
                // Split on commas only, so "a,b" yields two entries and the text is otherwise
                // passed unchanged to the enum conversion.
                string[] types = allowedStr.Split(',');

                foreach (string str in types)
                {
                    Character.HeroType type = GeneralUtils.convertToEnum<Character.HeroType>(str);
                    allowedHeroType.Add(type);
                }
            }
            else if (!RxExtensions.IsNullOrEmpty(illegalStr))
            {
                string[] types = illegalStr.Split(',');

                foreach (string str in types)
                {
                    Character.HeroType type = GeneralUtils.convertToEnum<Character.HeroType>(str);
                    illegalHeroType.Add(type);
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
            if (allowedHeroType.Count > 0 && !allowedHeroType.Contains(characters[i].heroType))
            {
                characters.RemoveAt(i);
            }
            //cannot match illegal
            else if (illegalHeroType.Count > 0 && illegalHeroType.Contains(characters[i].heroType))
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
