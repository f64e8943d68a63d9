using UnityEngine;

using Assets.Scripts.Core_Library.UI_Elements;

namespace Assets.Scripts.Game.HeroCrafting
{
	/// <summary>
	/// The hero recipes of the game data (GameDataManager.heroCraftingRecipes), a row a recipe; a row's
	/// craft button opens the recipe's crafting screen. The rows follow the player's roster.
	/// </summary>
	public class HeroCraftingRecipesPanel : MonoBehaviour, IScrollViewContentControllerDataSource
	{
		public ScrollViewContentController scrollView;

		/// <summary>
		/// The roster may have changed while the panel was hidden (a recipe crafted), so the rows are
		/// configured again.
		/// </summary>
		void OnEnable()
		{
			EventManager.addListener<CharacterRosterChangeMessage>(OnCharacterRosterChangeMessage);
			if (scrollView.GetCells() != null)
			{
				scrollView.ReconfigureAllCells();
			}
		}

		void OnDisable()
		{
			EventManager.removeListener<CharacterRosterChangeMessage>(OnCharacterRosterChangeMessage);
		}

		void OnCharacterRosterChangeMessage(CharacterRosterChangeMessage msg)
		{
			scrollView.ReconfigureAllCells();
		}

		public int NumberOfCellsInTable()
		{
			return GameDataManager.heroCraftingRecipes.Count;
		}

		public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
		{
			(cell as HeroCraftingRecipeContentCell).setRecipe(GameDataManager.heroCraftingRecipes[index]);
		}

		public void CellSelected(ScrollViewContentCell cell, int index)
		{
		}
	}
}
