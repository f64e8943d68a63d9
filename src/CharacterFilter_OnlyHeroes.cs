/// <summary>
/// Keeps only characters whose characterType is hero, removing airships, towers and any other type
/// in place; headerText is cleared.
/// </summary>
public class CharacterFilter_OnlyHeroes : CharacterFilter
{
	public CharacterFilter_OnlyHeroes()
	{
		headerText = string.Empty;
	}

    public override void filter(System.Collections.Generic.List< Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {

            Character character = characters [i];
            if (character.characterType != Character.CharacterType.hero) {
                characters.RemoveAt(i);
            } else {
                ++i;
            }
        }
    }
}
