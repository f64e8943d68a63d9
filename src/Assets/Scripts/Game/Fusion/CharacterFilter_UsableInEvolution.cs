/// <summary>
/// Which heroes can be used up to evolve a target: heroes of the target's star count, other than
/// xp, skill and rank heroes. No hero feeds itself, and a locked hero is never used up.
/// </summary>
public class CharacterFilter_UsableInEvolution : CharacterFilter
{
    public static bool IsHeroUsableInEvolution(Character target, Character material)
    {
        if (material == target || material.IsLocked)
        {
            return false;
        }
        if (material.isXpHero || material.isSkillHero || material.isRankHero)
        {
            return false;
        }
        return material.stars == target.stars;
    }
}
