/*
 * The constructor turns the comma separated list into hero types once. filter then removes in
 * place each hero whose type is not among them.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the heroes of the listed types ("mustBeHeroType|attack,support").
/// </summary>
public class CharacterFilter_MustBeOfHeroType : CharacterFilter
{
    List<Character.HeroType> heroTypes = new List<Character.HeroType>();

    public CharacterFilter_MustBeOfHeroType(string types)
    {
        // With a null or empty list heroTypes stays empty, so filter removes every hero.
        if (!string.IsNullOrEmpty(types))
        {
            foreach (string str in types.Split(','))
            {
                heroTypes.Add(GeneralUtils.convertToEnum<Character.HeroType>(str));
            }
        }
    }

    public override void filter(List<Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {
            if (!heroTypes.Contains(characters[i].heroType))
            {
                // i is not advanced, because the next hero now sits at index i.
                characters.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }
}
