/// <summary>
/// Which heroes can feed a target in training (skill ups) and in ranking. No hero feeds itself,
/// and a locked hero is never used up.
/// </summary>
public class CharacterFilter_UsableInTraining : CharacterFilter
{
    /// <summary>
    /// A skill hero, or a hero of the target's archetype, can train it.
    /// </summary>
    public static bool IsHeroUsableInTraining(Character target, Character material)
    {
        if (material == target || material.IsLocked)
        {
            return false;
        }
        return material.isSkillHero || material.archetype == target.archetype;
    }

    /// <summary>
    /// Only a rank hero can rank a target up.
    /// </summary>
    public static bool IsHeroUsableInRanking(Character target, Character material)
    {
        if (material == target || material.IsLocked)
        {
            return false;
        }
        return material.isRankHero;
    }
}
