/// <summary>
/// Keeps only tower-type characters, removing others in place; the constructor sets headerText to
/// "Select towers" for the selection screen.
/// </summary>
public class CharacterFilter_OnlyTowers : CharacterFilter
{
	public CharacterFilter_OnlyTowers()
	{
		headerText = "Select towers";
	}

    public override void filter(System.Collections.Generic.List< Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {

            Character character = characters [i];
            if (character.characterType != Character.CharacterType.tower) {
                characters.RemoveAt(i);
            } else {
                ++i;
             }
        }
    }
}
