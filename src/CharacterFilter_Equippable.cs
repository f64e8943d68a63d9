/// <summary>
/// Removes, in place, characters flagged as XP, evo, skill or rank heroes, keeping all others; the
/// index only advances past kept items.
/// </summary>
public class CharacterFilter_Equippable : CharacterFilter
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
                ++i;
            }
        }
    }
}
