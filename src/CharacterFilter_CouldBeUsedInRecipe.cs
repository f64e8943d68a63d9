using Assets.Scripts.Game.HeroCrafting;

/// <summary>
/// Keeps characters whose base XML name matches any entry of the recipe's required heroes. It
/// ignores the template and lock checks, so it is looser than the can-be-used filter. A recipe with
/// no required heroes removes everything.
/// </summary>
public class CharacterFilter_CouldBeUsedInRecipe : CharacterFilter
{
    private HeroCraftingRecipe recipe;

    public CharacterFilter_CouldBeUsedInRecipe(HeroCraftingRecipe recipe)
    {
        this.recipe = recipe;
    }

    public override void filter(System.Collections.Generic.List<Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {

            Character character = characters[i];
            bool foundMatch = false;
            foreach (Character heroData in recipe.requiredHeroData)
            {
                if (heroData.baseXMLName == character.baseXMLName)
                {
                    foundMatch = true;
                }
            }

            if (!foundMatch)
            {
                // The index stays put after a removal because the next item has moved into slot i.
                characters.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }
}
