/*
 * Keeps only characters whose isAscended equals the ascended attribute read from XML, which
 * defaults to true. parse only marks the filter as parsed, since this filter has no string lists
 * to split.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class CharacterFilter_MissionLaunch_Ascension : CharacterFilter_MissionLaunch
{
    [XmlAttribute("ascended")]
    public bool ascended = true;

    protected override void parse()
    {
        if (!parsed)
        {
            parsed = true;
        }
    }

    public override void filter(List<Character> characters)
    {
        parse();
        int i = 0;
        while (i < characters.Count)
        {
            //has to match most allowed
            if (ascended != characters[i].isAscended)
            {
                // Characters on the other side of the flag are removed; the index is held because
                // RemoveAt shifts the rest down.
                characters.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }
}
