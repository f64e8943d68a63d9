/*
 * Limits characters by element, using comma-separated lists in allowedStr or illegalStr that are
 * parsed once into enum lists on the first filter call. A non-empty allowed list keeps only listed
 * elements; otherwise a non-empty illegal list removes listed ones; with both empty, everything is
 * kept.
 */
using System.Collections.Generic;
using System;

public class CharacterFilter_MissionLaunch_Factor : CharacterFilter_MissionLaunch
{


    List<Character.Element> allowedFactors = new List<Character.Element>();
    List<Character.Element> illegalFactors = new List<Character.Element>();

    protected override void parse()
    {
        if (!parsed)
        {
            // Set before parsing, so later filter calls reuse the lists even if conversion fails
            // partway.
            parsed = true;

            // allowedStr takes precedence; illegalStr is read only when allowedStr is empty, so
            // both are never active together.
            if (!RxExtensions.IsNullOrEmpty(allowedStr))
            {
                // Entries are not trimmed, so "a, b" passes " b" with its leading space to
                // elementFromString.
                string[] facs = allowedStr.Split(',');

                foreach (string str in facs)
                {
                    Character.Element elem = Character.elementFromString(str);
                    allowedFactors.Add(elem);
                }
            }
            else if (!RxExtensions.IsNullOrEmpty(illegalStr))
            {
                string[] facs = illegalStr.Split(',');

                foreach (string str in facs)
                {
                    Character.Element elem = Character.elementFromString(str);
                    illegalFactors.Add(elem);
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
            if (allowedFactors.Count > 0 && !allowedFactors.Contains(characters[i].element))
            {
                characters.RemoveAt(i);
            }
            //cannot match illegal
            else if (illegalFactors.Count > 0 && illegalFactors.Contains(characters[i].element))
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
