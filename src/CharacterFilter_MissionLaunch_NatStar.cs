/*
 * Limits characters by their natural star count, parsed once into integer lists from the
 * comma-separated allowedStr or, when that is empty, illegalStr. An allowed list keeps only listed
 * counts, an illegal list removes listed counts, and with neither set every character stays.
 */
using System.Collections.Generic;
using System;

public class CharacterFilter_MissionLaunch_NatStar : CharacterFilter_MissionLaunch
{
    List<int> allowedNatStars = new List<int>();
    List<int> illegalNatStars = new List<int>();

    protected override void parse()
    {
        if (!parsed)
        {
            // Set before parsing, so if int.Parse throws, the list keeps whatever was added before
            // the bad entry and parse is not retried.
            parsed = true;

            if (!RxExtensions.IsNullOrEmpty(allowedStr))
            {
                string[] nats = allowedStr.Split(',');

                foreach (string str in nats)
                {
                    // int.Parse accepts surrounding whitespace, so "3, 4" gives 3 and 4. An empty
                    // entry, as from a trailing comma, throws FormatException.
                    allowedNatStars.Add(int.Parse(str));
                }
            }
            else if (!RxExtensions.IsNullOrEmpty(illegalStr))
            {
                string[] nats = illegalStr.Split(',');

                foreach (string str in nats)
                {
                    illegalNatStars.Add(int.Parse(str));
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
            if (allowedNatStars.Count > 0 && !allowedNatStars.Contains(characters[i].naturalStars))
            {
                characters.RemoveAt(i);
            }
            //cannot match illegal
            else if (illegalNatStars.Count > 0 && illegalNatStars.Contains(characters[i].naturalStars))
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
