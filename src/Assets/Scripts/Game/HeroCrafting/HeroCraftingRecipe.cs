/*
 * Builds one crafting recipe from a CSV row: its fusion_id, gold cost, output hero, and up to four
 * required heroes read from the columns hero1 through hero4.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.HeroCrafting
{
	public class HeroCraftingRecipe 
	{
		public string recipeID = string.Empty;
		public Character outputHero = null;
		public int goldCost = 0;
		
		// the purpose is for nested recipes that require heroes that you can craft
		public List<Character> requiredHeroData = new List<Character>();
		public List<HeroCraftingRecipe> requiredHeroRecipes = new List<HeroCraftingRecipe>();
		public HeroCraftingRecipe(CSVDataRow recipeData)
		{
			recipeID = recipeData.GetStringWithDefault("fusion_id" , string.Empty);
			goldCost = recipeData.GetIntWithDefault("cost" , 0);
			
			int numHeroes = 0;
			for(int i = 1; i <= 4; i++)
			{
				string heroStr = recipeData.GetStringWithDefault("hero" + i , string.Empty);
				if(heroStr == string.Empty)
				{
					continue;
				}
				
				Character c = Character.factoryFromHeroString( heroStr );
				requiredHeroData.Add(c);

				// A null placeholder keeps requiredHeroRecipes index-aligned with
				// requiredHeroData; empty hero columns are skipped in both lists, so the two lists
				// always have the same length.
				requiredHeroRecipes.Add(null);
				
				numHeroes++;
			}
			
			outputHero = Character.factoryFromHeroString( recipeData.GetStringWithDefault("output_hero" , string.Empty) );
		}
	}
}
