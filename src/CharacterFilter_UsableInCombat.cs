/*
 * Removes XP, evo, skill and rank heroes from the list in place. The same four flags are excluded
 * as in the equippable filter.
 */
using System;

public class CharacterFilter_UsableInCombat : CharacterFilter
{
    public override void filter(System.Collections.Generic.List<Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {
            Character character = characters[i];
            if (character.isXpHero || character.isEvoHero || character.isSkillHero || character.isRankHero)
            {
                characters.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }
}
