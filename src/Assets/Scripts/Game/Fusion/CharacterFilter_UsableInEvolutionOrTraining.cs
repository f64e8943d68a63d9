/// <summary>
/// For a target that can still both evolve and train: the first material chosen decides which, so
/// any hero usable in either can be picked.
/// </summary>
public class CharacterFilter_UsableInEvolutionOrTraining : CharacterFilter
{
    public static bool IsHeroUsableInEvolutionOrTraining(Character target, Character material)
    {
        return CharacterFilter_UsableInEvolution.IsHeroUsableInEvolution(target, material)
            || CharacterFilter_UsableInTraining.IsHeroUsableInTraining(target, material);
    }
}
