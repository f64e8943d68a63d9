using UnityEngine;
using System.Collections.Generic;
using TMPro;

using Assets.Scripts.Core_Library.Screen_Management;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine.UI;

namespace Assets.Scripts.Game.HeroCrafting
{
	/// <summary>
	/// Recipe row showing the output hero, each required hero's status, and either a craft button
	/// or a missing heroes toggle.
	/// </summary>
	public class HeroCraftingRecipeContentCell : ScrollViewContentCell
	{
		public CharacterPortraitContainer heroContainer;
		private HeroCraftingRecipe _recipe;
		
		public List<CharacterPortraitContainer_HeroCraftingHeroCell> requiredHeroCells = new List<CharacterPortraitContainer_HeroCraftingHeroCell>();
		public List<HeroCraftingRecipeContentCellFlyout> flyoutCells = new List<HeroCraftingRecipeContentCellFlyout>();

		public Toggle missingHeroesButton;
		public Button craftHeroButton;
		public Button undeadCraftHeroButton;

		public TextMeshProUGUI OutputText;
		public GameObject openUpPanel;
		public TextMeshProUGUI openUpHeaderText;
		
		protected override void Awake()
		{
			if(craftHeroButton != null)
			{
				craftHeroButton.onClick.AddListener(()=>
				{
					ScreenDirector.Director.PushScreenWithKey( "HeroCrafting" , (sc)=>
					{
						(sc as HeroCraftingScreenController).SetRecipe(_recipe);
					});
				});
			}
			if(undeadCraftHeroButton != null)
			{
				undeadCraftHeroButton.onClick.AddListener(()=>
				{
					BasicDialogPresenter.PresentDefaultBasicDialog( "herocrafting_error_title", "herocrafting_error_msg", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				});
			}
			if(missingHeroesButton != null)
			{
				missingHeroesButton.onValueChanged.AddListener((value) => {
					// Expanding grows the row from 130 to 650 so the flyouts fit inside the
					// layout.
					GetComponent<LayoutElement>().preferredHeight = (value == true ? 650 : 130);
					openUpPanel.NullSafeSetActive(value);
					foreach(HeroCraftingRecipeContentCellFlyout h in flyoutCells)
					{
						h.NullSafeSetActive(value);
					}
				});
			}
		}
		
		/// <summary>
		/// A null recipe only clears the stored recipe; the visible cells keep their previous
		/// state.
		/// </summary>
		public void setRecipe( HeroCraftingRecipe recipe )
		{
			_recipe = recipe;
			if(recipe == null)
			{
				return;
			}
			
			heroContainer.setCharacter(recipe.outputHero, 1);
			
			openUpHeaderText.text = GameDataManager.getLocalizedString("herocrafting_needed_label", recipe.outputHero.localizedName);
			OutputText.NullSafeSetActive(false);
			missingHeroesButton.NullSafeSetActive(false);
			craftHeroButton.NullSafeSetActive(false);
			undeadCraftHeroButton.NullSafeSetActive(false);
			
			if(OutputText != null)
			{
				OutputText.text = GameDataManager.getLocalizedString("herocrafting_requires");
			}
			
			bool hasAllRecipeHeroes = true;

			int i;
			// Assumes requiredHeroCells has at least as many entries as the recipe has required
			// heroes.
			for(i = 0; i < recipe.requiredHeroData.Count; i++)
			{
				requiredHeroCells[i].NullSafeSetActive(true);
				Character c = recipe.requiredHeroData[i];
				
				if(flyoutCells.Count > i)
				{
					flyoutCells[i].setRecipe(recipe.requiredHeroRecipes[i], c);
				}
				
				bool hasMatchingHero = false;
				bool hasPiecesOfHero = false;
				
				HeroCraftingRecipe recipeHero = recipe.requiredHeroRecipes[i];
				Dictionary<string, bool> foundBaseHeroNames = new Dictionary<string, bool>();
				// Counts the distinct base heroes the nested recipe still needs; each found one
				// lowers it by one.
				int numNeededHeroes = 0;
				//checks nested recipe required heroes to see whether the pieces of a hero are available
				if(recipeHero != null)
				{
					//pre-fill out the dictionary with the values we're looking for
					foreach( Character nestedHero in recipeHero.requiredHeroData)
					{	
						// A base hero listed twice in a nested recipe is only counted once.
						if(!foundBaseHeroNames.ContainsKey(nestedHero.baseXMLName))
						{
							foundBaseHeroNames.Add(nestedHero.baseXMLName, false);
							numNeededHeroes += 1;
						}
					}
				}
				
				// Both active and inactive heroes count towards the recipe.
				var listOfHeroes = new List<Character>(ClientAccountData.LocalPlayer.getAllHeroes());
				listOfHeroes.AddRange(ClientAccountData.LocalPlayer.getAllInactiveHeroes());
				foreach(Character inventoryHero in listOfHeroes)
				{
					//templates take care of this
					if(inventoryHero.meetsOrExceedsTemplate(c))
					{
						hasMatchingHero = true;
						break;
					}
					else
					{
						//is a matching base hero - may have these pieces elsewhere
						if(inventoryHero.baseXMLName == c.baseXMLName)
						{
							// Owning the same base hero at a lower level counts as having pieces.
							hasPiecesOfHero = true;
						}
						//or this hero is in the dictionary and has not already been found and marked
						else if(foundBaseHeroNames.ContainsKey(inventoryHero.baseXMLName) && foundBaseHeroNames[inventoryHero.baseXMLName] == false)
						{
							//if it hasn't been marked, mark this one, and track down the num of heroes needed for the templates
							foundBaseHeroNames[inventoryHero.baseXMLName] = true;
							numNeededHeroes--;
							//if you find all of the different kinds of necessary heroes; you can mark that you have pieces of the heroes
							if(numNeededHeroes <= 0)
							{
								hasPiecesOfHero = true;
							}
						}
					}
				}
				
				if(hasMatchingHero == false)
				{
					hasAllRecipeHeroes = false;
				}
				
				requiredHeroCells[i].init(recipe.requiredHeroData[i],hasMatchingHero, hasPiecesOfHero);
			}
			
			// Hides the slots beyond the recipe's required heroes, continuing from where the loop
			// stopped.
			for( ; i < requiredHeroCells.Count; i++)
			{
				requiredHeroCells[i].NullSafeSetActive(false);
			}
			
			// The craft button appears only when every required hero is matched outright; pieces
			// are not enough.
			if(hasAllRecipeHeroes == true)
			{
				craftHeroButton.NullSafeSetActive(true);
				missingHeroesButton.NullSafeSetActive(false);
			}
			else
			{
				craftHeroButton.NullSafeSetActive(false);
				missingHeroesButton.NullSafeSetActive(true);
			}
		}
	}
}
