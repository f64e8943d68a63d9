/// <summary>
/// Removes characters that cannot be a fusion target. XP, skill and rank heroes never qualify, and
/// evo heroes qualify only at max level. Heroes maxed in level, stars, skills and rank are
/// excluded, and bronze heroes are excluded once level, stars and skills are maxed, whatever their
/// rank.
/// </summary>
public class CharacterFilter_UsableAsFusionTarget : CharacterFilter
{
    public override void filter(System.Collections.Generic.List<Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {
            Character character = characters[i];
            if (!CharacterFilter_UsableAsFusionTarget.IsHeroUsableAsFusionTarget(character))
            {
                characters.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }
    public static bool IsHeroUsableAsFusionTarget(Character character)
    {
        if (character.isXpHero || character.isSkillHero || character.isRankHero)
        {
            return false;
        }
        if (character.isEvoHero && !character.isMaxLevel())
        {
            return false;
        }
        if (character.isMaxLevel() && character.isMaxStar() && character.isMaxSkilled() && character.isMaxRank())
        {
            return false;
        }
        if (character.isMaxLevel() && character.isMaxStar() && character.isMaxSkilled() && character.isBronzeHero)
        {
            return false;
        }
        return true;
    }
}
