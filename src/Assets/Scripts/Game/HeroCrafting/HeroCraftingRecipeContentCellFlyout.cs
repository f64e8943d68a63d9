using System.Collections.Generic;
using Assets.Scripts.Game.HeroCrafting;
using UnityEngine;

/// <summary>
/// Opens under a recipe row for one of the heroes the recipe needs: that hero and, when it can be
/// crafted itself, the heroes its own recipe needs.
/// </summary>
public class HeroCraftingRecipeContentCellFlyout : MonoBehaviour
{
	public CharacterPortraitContainer heroContainer;

	[Tooltip("The heroes of the needed hero's own recipe; places beyond them are hidden.")]
	public List<CharacterPortraitContainer> requiredHeroContainers = new List<CharacterPortraitContainer>();

	/// <summary>
	/// recipe is null for a hero that cannot be crafted.
	/// </summary>
	public void setRecipe(HeroCraftingRecipe recipe, Character requiredHero)
	{
		heroContainer.setCharacter(requiredHero, 1);

		int count = recipe != null ? recipe.requiredHeroData.Count : 0;
		for (int i = 0; i < requiredHeroContainers.Count; i++)
		{
			requiredHeroContainers[i].NullSafeSetActive(i < count);
			if (i < count)
			{
				requiredHeroContainers[i].setCharacter(recipe.requiredHeroData[i], 1);
			}
		}
	}
}
