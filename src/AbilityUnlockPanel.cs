/*
 * Shows a panel announcing a newly unlocked ability for a character. Awake looks up the portrait
 * and text children by name and hides the panel. configure stores the reward dialog, shows the
 * panel and fills it in. Releasing a pointer on the panel hides it and notifies that dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Scripts.Game.Combat;

public class AbilityUnlockPanel : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

	private CharacterPortraitContainer characterPortraitContainer;
	private Text abilityName;
	private Text abilityDesc;

	private RewardDialogController parentWindow;

	void Awake() {
		// These child names must exist under this object, or Find returns null and the lookup
		// throws before the panel can hide itself.
		this.characterPortraitContainer = (CharacterPortraitContainer) this.gameObject.transform.Find("CharacterPortraitContainer").gameObject.GetComponent(typeof(CharacterPortraitContainer));
		this.abilityName = (Text) this.gameObject.transform.Find("NameText").gameObject.GetComponent(typeof(Text));
		this.abilityDesc = (Text) this.gameObject.transform.Find("DescriptionText").gameObject.GetComponent(typeof(Text));
		// The panel starts hidden, so it only receives pointer events after configure has stored
		// parentWindow and shown it.
		this.gameObject.SetActive(false);
	}

	#region IPointerUpHandler implementation

	public void OnPointerDown (PointerEventData eventData)
	{
		
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		this.gameObject.SetActive(false);
		// parentWindow is always set here, because the panel can only be clicked once configure
		// has set the dialog and then made the panel active.
		this.parentWindow.abilityUnlockClosed();
	}

	public void configure(RewardDialogController p, Character c, Ability ability) {
		this.parentWindow = p;
		// The panel is activated before the children are filled in, so Awake's hide has already
		// run on first use and cannot undo this.
		this.gameObject.SetActive(true);
		this.characterPortraitContainer.setCharacter(c);
		this.abilityName.text = ability.name;
		this.abilityDesc.text = ability.GetDescription(true, false, false, null);
	}

	#endregion
}
