using UnityEngine;

namespace Assets.Scripts.Game.Barracks
{
	/// <summary>
	/// Base for barracks tabs; subclasses must override CanDisplayHero or their tab is never
	/// enabled.
	/// </summary>
	public class PanelBase : MonoBehaviour
	{	
		protected Character _currentCharacter = null;

		public virtual void setCharacter(Character c)
		{
			// store reference to current character and update display
			_currentCharacter = c;
		}

		public virtual bool CanDisplayHero(Character hero)
		{
			// overridden by sub classes to return true if hero is able to be displayed
			return false;
		}


		public virtual void ParentScreenDidPresentDialog()
		{
			
		}

		public virtual void ParentScreenDidHideDialog()
		{
			
		}
	}
}
