using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// A saved team at a glance: its name and its heroes' portraits. A team with a busy hero shows as
/// busy, each busy hero marked.
/// </summary>
public class TeamPortrait : MonoBehaviour
{
	public TextMeshProUGUI teamNameText;

	[Tooltip("One per team place; places past the team's heroes are emptied.")]
	public List<CharacterPortraitContainer> characterPortraits = new List<CharacterPortraitContainer>();

	[Tooltip("Shown while the team is busy.")]
	public GameObject busyIndicator;

	[HideInInspector]
	public Team team;

	[HideInInspector]
	public bool isBusy;

	/// <summary>
	/// Also clears the busy state, which the chooser sets again where it applies.
	/// </summary>
	public void setTeam(Team t)
	{
		team = t;
		teamNameText.NullSafeSetText(t.getName());

		List<Character> characters = t.getCharacters();
		for (int i = 0; i < characterPortraits.Count; i++)
		{
			characterPortraits[i].setCharacter(i < characters.Count ? characters[i] : null, 1);
		}

		setBusy(false, null);
	}

	/// <summary>
	/// busyCharacterIDs names the heroes to mark as busy.
	/// </summary>
	public void setBusy(bool busy, List<RxGukey> busyCharacterIDs)
	{
		isBusy = busy;
		busyIndicator.NullSafeSetActive(busy);
		foreach (CharacterPortraitContainer portrait in characterPortraits)
		{
			bool characterBusy = busy && busyCharacterIDs != null && portrait.character != null && busyCharacterIDs.Contains(portrait.character.uniqueID);
			portrait.busyImage.NullSafeSetActive(characterBusy);
		}
	}
}
