/// <summary>
/// Keeps only characters of the airship character type, removing the rest in place; the constructor
/// clears headerText.
/// </summary>
public class CharacterFilter_OnlyAirships : CharacterFilter
{
	public CharacterFilter_OnlyAirships()
	{
		headerText = string.Empty;
	}

    public override void filter(System.Collections.Generic.List< Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {
            if (characters [i].characterType != Character.CharacterType.airship) {
                characters.RemoveAt(i);
            } else {
                ++i;
            }
        }
    }
}
