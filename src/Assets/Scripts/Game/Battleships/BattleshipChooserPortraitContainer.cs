/*
 * Chooser portrait that adds a selection frame, checkmark, disabled overlay and busy state on top
 * of BattleshipPortraitContainer. Awake hides the frame, checkmark and disabled image, so every
 * portrait starts unselected and enabled until the chooser configures it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Battleships
{
	public class BattleshipChooserPortraitContainer : BattleshipPortraitContainer
	{
		public Image selectedFrame;
		public Image checkmark;
		public Image disabledImage;
		public TextMeshProUGUI newText;

		private bool _enabled = true;

		public override void Awake()
		{
			base.Awake();

			selectedFrame.NullSafeSetActive(false);

			if (checkmark != null)
			{
				checkmark.gameObject.SetActive(false);
			}
			if (disabledImage != null)
			{
				disabledImage.gameObject.SetActive(false);
			}
		}

		public void showLeaderSkillIcon(bool show)
		{
			leaderSkillIndicatorImage.NullSafeSetActive(show);
		}

		public void setBusy(bool busy)
		{
			// Returns early only when both images are missing; the null-safe calls below cover the
			// missing one.
			if (busyImage == null && leaderSkillIndicatorImage == null)
			{
				return;
			}

			// Busy shows the busy image, hides the leader-skill icon and disables the portrait, so
			// setBusy(true) also shows the disabled image. It reads the stored ship, so
			// setBattleship must run first.
			busyImage.NullSafeSetActive(busy);
			leaderSkillIndicatorImage.NullSafeSetActive(!busy && _battleship.HasLeaderSkill);
			setEnabled(!busy);
		}

		/// <summary>
		/// The checkmark's active state is what the content cell reads back as its selection state.
		/// </summary>
		public void setSelected(bool selected)
		{
			if (checkmark != null)
			{
				checkmark.gameObject.NullSafeSetActive(selected);
			}
			selectedFrame.NullSafeSetActive(selected);
		}

       
        public void setEnabled(bool enabled)
		{
			_enabled = enabled;

			disabledImage.NullSafeSetActive(!_enabled);
		}
	}
}
