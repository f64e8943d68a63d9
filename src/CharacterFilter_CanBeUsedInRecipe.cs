/*
 * Narrows a character list in place to those that can fill a slot in the given crafting recipe:
 * same base XML name as a required entry, meeting or exceeding that entry as a template, and not
 * locked.
 */
using Assets.Scripts.Game.HeroCrafting;
using System.Collections.Generic;




public class CharacterFilter_CanBeUsedInRecipe : CharacterFilter
{
    private HeroCraftingRecipe recipe;

    public CharacterFilter_CanBeUsedInRecipe(HeroCraftingRecipe recipe)
    {
        this.recipe = recipe;
    }

    public bool CanBeUsed(Character character)
    {
        // Stays false when requiredHeroData is empty, so such a recipe removes every character.
        // The loop does not stop at the first match; any single match makes the result true.
        bool canBeUsed = false;
        foreach (Character heroData in recipe.requiredHeroData)
        {
            if (heroData.baseXMLName == character.baseXMLName &&
                character.meetsOrExceedsTemplate(heroData) &&
                !character.IsLocked)
            {
                canBeUsed = true;
            }
        }

        return canBeUsed;
    }

    public override void filter(System.Collections.Generic.List<Character> characters)
    {
        int i = 0;
        while (i < characters.Count)
        {
            if (!CanBeUsed(characters[i]))
            {
                // RemoveAt shifts later items down, so the index only advances when an item is
                // kept.
                characters.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }
}
