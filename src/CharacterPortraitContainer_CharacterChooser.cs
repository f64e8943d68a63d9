/*
 * Chooser portrait that adds a selection frame, checkmark, disabled overlay and "new" label on top
 * of the base portrait. Awake hides the selection and disabled visuals; busy state disables the
 * portrait and hides the leader-skill icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPortraitContainer_CharacterChooser : CharacterPortraitContainer 
{
	public Image selectedFrame;
	public Image checkmark;
	public Image disabledImage;
	public TextMeshProUGUI newText;

	private bool _enabled = true;

	public override void Awake () 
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
		if (busyImage == null && leaderSkillIndicatorImage == null) return;
		
		busyImage.NullSafeSetActive(busy);
		// The leader-skill icon shows only when not busy and the hero has a leader skill; this
		// reads character, so one must be set.
		leaderSkillIndicatorImage.NullSafeSetActive(!busy && (character.HasLeaderSkill));

		setEnabled(!busy);
	}

	public void setSelected(bool selected)
	{
		if (checkmark != null)
		{
			// Checkmark visibility is what the content cell's IsActiveForSelection reads.
			checkmark.gameObject.NullSafeSetActive(selected);
		}

		selectedFrame.NullSafeSetActive(selected);

		if (character != null)
			newText.NullSafeSetActive(ClientAccountData.LocalPlayer.isHeroUnseen(character.xmlName));
		

	}

	public void setEnabled(bool enabled)
	{
		_enabled = enabled;
		disabledImage.NullSafeSetActive(!_enabled); 
	}

	public override void setCharacter (Character c, int rankModifier = 1)
	{
		base.setCharacter(c, 1);

		if(c != null)
		{
			newText.NullSafeSetActive(ClientAccountData.LocalPlayer.isHeroUnseen(c.xmlName));
		}
	}
}
