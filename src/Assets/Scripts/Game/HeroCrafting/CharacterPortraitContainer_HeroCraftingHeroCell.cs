/*
 * Portrait cell for a hero that a recipe requires. An owned match hides the overlay and green dot
 * and shows heroReady, owned pieces show the overlay with the green dot, and having neither shows
 * the overlay alone.
 */
using UnityEngine;

using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine.UI;

namespace Assets.Scripts.Game.HeroCrafting
{
	public class CharacterPortraitContainer_HeroCraftingHeroCell : CharacterPortraitContainer_Clickable
	{
		public Image overlay;
		public Image greenDot;
		public Image heroReady;
		
		public void init( Character template , bool hasMatchingHero, bool hasPiecesOfHero )
		{	
			base.setCharacter(template, 1); //passing a 1 because hero crafting requires a max rank
			
			if(hasMatchingHero == true)
			{
				overlay.NullSafeSetActive(false);
				greenDot.NullSafeSetActive(false);
			}
			else if(hasPiecesOfHero == true)
			{
				overlay.NullSafeSetActive(true);
				greenDot.NullSafeSetActive(true);
			}
			else
			{
				overlay.NullSafeSetActive(true);
				greenDot.NullSafeSetActive(false);
			}
			heroReady.NullSafeSetActive(hasMatchingHero);
		}
	}
}
