/*
 * Portrait for a crafting template that is drawn half grey with no checkmark when the character's
 * uniqueID equals default(RxGukey), and full color with a checkmark otherwise.
 */
using UnityEngine;

using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine.UI;

namespace Assets.Scripts.Game.HeroCrafting
{
	public class CharacterPortraitContainer_HeroCraftingTemplate : CharacterPortraitContainer
	{
		public Image checkmark;
		
		override public void Awake()
		{
			base.Awake();
			// The checkmark starts hidden until CharacterImageLoaded decides whether to show it.
			checkmark.NullSafeSetActive(false);
		}
		
		public override void setCharacter(Character c, int rankModifier = 1)
		{
			base.setCharacter (c, rankModifier);
			if(c == null)
			{
				return;
			}
		}
		
		protected override void CharacterImageLoaded()
		{
			if(character.uniqueID == default(RxGukey))
			{
				characterImage.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
				checkmark.NullSafeSetActive(false);
			}
			else
			{
				characterImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				checkmark.NullSafeSetActive(true);
			}
		}
	}
}
