using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.Core_Library.Screen_Management;
using Messages.inventory;

namespace Assets.Scripts.Game.HeroCrafting
{
	/// <summary>
	/// Screen for one recipe, pushed from a recipe row: the output hero, one slot per required
	/// hero, and a chooser of the player's heroes that can fill them. Once every slot holds a hero
	/// that meets its template, crafting sends the chosen heroes, which the server consumes for the
	/// output hero.
	/// </summary>
	public class HeroCraftingScreenController : ScreenController
	{
		[RequiredForScreen]
		public CharacterChooserScrollViewController characterChooser;

		[RequiredForScreen]
		public CharacterPortraitContainer outputHeroContainer;

		public List<CharacterPortraitContainer_HeroCraftingHeroCell> requiredHeroCells = new List<CharacterPortraitContainer_HeroCraftingHeroCell>();

		[RequiredForScreen]
		public Button craftButton;

		public TextMeshProUGUI goldCostText;

		private HeroCraftingRecipe _recipe;

		/// <summary>
		/// One entry per required hero of the recipe, in the recipe's order; null while the slot is
		/// empty.
		/// </summary>
		private List<Character> _chosenHeroes = new List<Character>();

		public override void BeginScreen()
		{
			base.BeginScreen();
			craftButton.onClick.AddListener(OnCraftClicked);
		}

		public override void EndScreen()
		{
			craftButton.onClick.RemoveListener(OnCraftClicked);
			base.EndScreen();
		}

		/// <summary>
		/// Shows the recipe with every slot empty. The chooser offers only unlocked heroes that meet
		/// one of the recipe's templates, and at most one hero per slot can be picked.
		/// </summary>
		public void SetRecipe(HeroCraftingRecipe recipe)
		{
			_recipe = recipe;
			_chosenHeroes = new List<Character>();
			for (int i = 0; i < recipe.requiredHeroData.Count; i++)
			{
				_chosenHeroes.Add(null);
			}

			outputHeroContainer.setCharacter(recipe.outputHero, 1);
			goldCostText.NullSafeSetText(recipe.goldCost.ToString());

			characterChooser.Init(recipe.requiredHeroData.Count, ScreenKey, OnHeroSelected,
				() =>
				{
					return ClientAccountData.LocalPlayer.getAllHeroes();
				},
				null, new List<CharacterFilter>() { new CharacterFilter_CanBeUsedInRecipe(recipe) });
			characterChooser.SetMinSelectedCharacters(0);

			RefreshSlots();
		}

		/// <summary>
		/// A picked hero goes into the first empty slot whose template it meets; a hero that fits no
		/// empty slot is deselected again. Deselecting empties the hero's slot.
		/// </summary>
		private void OnHeroSelected(Character c, bool selected)
		{
			if (selected)
			{
				int slot = -1;
				for (int i = 0; i < _chosenHeroes.Count; i++)
				{
					Character template = _recipe.requiredHeroData[i];
					if (_chosenHeroes[i] == null && template.baseXMLName == c.baseXMLName && c.meetsOrExceedsTemplate(template))
					{
						slot = i;
						break;
					}
				}

				if (slot < 0)
				{
					characterChooser.DeselectCharacter(c);
				}
				else
				{
					_chosenHeroes[slot] = c;
				}
			}
			else
			{
				int slot = _chosenHeroes.IndexOf(c);
				if (slot >= 0)
				{
					_chosenHeroes[slot] = null;
				}
			}

			RefreshSlots();
		}

		/// <summary>
		/// A filled slot shows its template as matched. The craft button is shown only when every
		/// slot is filled.
		/// </summary>
		private void RefreshSlots()
		{
			bool allChosen = true;
			int i;
			for (i = 0; i < _chosenHeroes.Count && i < requiredHeroCells.Count; i++)
			{
				requiredHeroCells[i].NullSafeSetActive(true);
				requiredHeroCells[i].init(_recipe.requiredHeroData[i], _chosenHeroes[i] != null, false);
			}
			for ( ; i < requiredHeroCells.Count; i++)
			{
				requiredHeroCells[i].NullSafeSetActive(false);
			}

			foreach (Character c in _chosenHeroes)
			{
				if (c == null)
				{
					allChosen = false;
				}
			}
			craftButton.NullSafeSetActive(allChosen);
		}

		/// <summary>
		/// Sends the recipe with the chosen heroes in slot order. On success the screen closes; the
		/// roster changes arrive from the server. A refusal shows the server's reason.
		/// </summary>
		private void OnCraftClicked()
		{
			List<RxGukey> heroIDs = new List<RxGukey>();
			foreach (Character c in _chosenHeroes)
			{
				if (c == null)
				{
					return;
				}
				heroIDs.Add(c.uniqueID);
			}

			RxInventory_CraftHeroRequest request = new RxInventory_CraftHeroRequest();
			request.recipeID = _recipe.recipeID;
			request.heroIDs = heroIDs;

			CommsManager.Instance.RequestServerResponse<RxInventory_CraftHeroResponse>(request, (bool receivedResponse, RxInventory_CraftHeroResponse response) =>
			{
				if (receivedResponse)
				{
					if (response.success)
					{
						ScreenDirector.Director.PopScreen();
					}
					else
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("herocrafting_error_title", GameDataManager.getLocalizedString(response.failReasonStr));
					}
				}
				else
				{
					BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
				}
			});
		}
	}
}
