/*
 * Base for the barracks tab panels: it stores the ship it is given and refuses every ship unless
 * overridden, which leaves its tab disabled; the dialog hooks do nothing.
 */
using Assets.Scripts.Game.Shared;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;

namespace Assets.Scripts.Game.Battleships
{
	public class PanelBase : MonoBehaviour
	{
		protected Battleship _currentBattleship;

		public virtual void SetBattleship(Battleship bs)
		{
			_currentBattleship = bs;
		}

		public virtual bool CanDisplayBattleship(Battleship bs)
		{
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
