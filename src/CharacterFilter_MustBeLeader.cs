/*
 * Removes, in place, every character whose leader flag is false, leaving only leaders.
 */
using UnityEngine;

public class CharacterFilter_MustBeLeader : CharacterFilter
{
    public override void filter(System.Collections.Generic.List< Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {
            if (!characters [i].leader) {
                characters.RemoveAt(i);
            } else {
                ++i;
            }
        }
    }
}
