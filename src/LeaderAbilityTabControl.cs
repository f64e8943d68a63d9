/*
 * Drives up to three tab buttons for a character's abilities: leader, crown (equipment) and crown
 * jewel, plus a name and description panel. SetupLeaderAbilityPanel shows only the tabs the
 * character has and preselects one. Each click handler shows that tab's ability and expands the
 * panel, or collapses it when the same tab is clicked while open. currentAbilityType records the
 * selected tab, and updateButtonSelectionState highlights it unless asked to clear all highlights.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using Assets.Scripts.Game.Shared;
using UnityEngine.Events;

public class LeaderAbilityTabControl: MonoBehaviour {

	/// <summary>
	/// While null, setup hides the label, the buttons and the description.
	/// </summary>
	private Character _currentCharacter;
	/// <summary>
	/// Passed to Ability.GetDescription each time the text is refreshed.
	/// </summary>
	private List<int> _additionalInstanceLevels;
	
	public TextMeshProUGUI leaderAbilityLabelTMP;
	public TabButtonGroup leaderAbilityButtonsContainer;
	public GameObject leaderAbilityDescriptionContainer;
	public TabButton leaderAbilityButton;
	public TabButton crownAbilityButton;
	public TabButton crownJewelAbilityButton;
	public TextMeshProUGUI leaderAbilityNameTMP;
	public TextMeshProUGUI leaderAbilityDescriptionTMP;

	/// <summary>
	/// Only when set does clicking the open tab again close the description.
	/// </summary>
	public bool collapsable;
	/// <summary>
	/// Controls whether the description starts visible after setup and whether the preselected tab
	/// starts highlighted.
	/// </summary>
	public bool defaultOpen;

	private Ability currentAbility;
	private AbilityType currentAbilityType;

	/// <summary>
	/// Wires each assigned button and starts it unhighlighted, then runs setup; without a character
	/// yet, setup hides the panel.
	/// </summary>
	public virtual void Awake() {

		if(leaderAbilityButton != null) {
			leaderAbilityButton.onSelected.AddListener(OnLeaderAbilityButtonClicked);
			leaderAbilityButton.ConfigureVisibleButtonImage(false);
		}

		if(crownAbilityButton != null) {
			crownAbilityButton.onSelected.AddListener(OnCrownAbilityButtonClicked);
			crownAbilityButton.ConfigureVisibleButtonImage(false);
		}

        if(crownJewelAbilityButton != null) {
            crownJewelAbilityButton.onSelected.AddListener(OnCrownJewelAbilityButtonClicked);
            crownJewelAbilityButton.ConfigureVisibleButtonImage(false);
        }

		if(leaderAbilityButtonsContainer != null) {
			leaderAbilityButtonsContainer.disableDefaultState = true;
		}
		
		SetupLeaderAbilityPanel();
	}
	
	/// <summary>
	/// Setup reruns only when the character reference changes, but the extra levels and text always
	/// refresh, so new levels show for the same character. Setup runs first because it may choose a
	/// new currentAbility for the refresh to display.
	/// </summary>
	public void setCharacter(Character c, List<int> additionalLvls = null) {
		if(_currentCharacter != c) {
			_currentCharacter = c;
			SetupLeaderAbilityPanel();
		}
		_additionalInstanceLevels = additionalLvls;
		updateVisibleLeaderAbility(currentAbility);
	}

	/// <summary>
	/// Jewel, crown and leader are checked in that order, and each one present overwrites the
	/// selection, so the last present wins. A character with equipment and leader abilities gets
	/// two tabs with Leader preselected. Returns whether any tab is shown.
	/// </summary>
	private bool SetupLeaderAbilityPanel() {

		if(_currentCharacter == null) {
			
			if(leaderAbilityLabelTMP != null) {
				leaderAbilityLabelTMP.NullSafeSetActive(false);
			}
			
			if(leaderAbilityButtonsContainer != null) {
				leaderAbilityButtonsContainer.NullSafeSetActive(false);
			}
			
			if(leaderAbilityDescriptionContainer != null) {
				leaderAbilityDescriptionContainer.NullSafeSetActive(false);
			}
			
			if(leaderAbilityDescriptionContainer != null) {
				leaderAbilityDescriptionContainer.NullSafeSetActive(defaultOpen);
			}
			return false;
		}
		
		int tabTotal = 0;
		if(_currentCharacter.getJewelAbilities().Count > 0) {
			tabTotal++;
			crownJewelAbilityButton.NullSafeSetActive(true);
			currentAbilityType = AbilityType.CrownJewel;
			currentAbility = _currentCharacter.getJewelAbilities().NullSafeGetFirstValue();
		}
		else crownJewelAbilityButton.NullSafeSetActive(false);

		if(_currentCharacter.getEquipmentAbilities().Count > 0) {
			tabTotal++;
			crownAbilityButton.NullSafeSetActive(true);
			currentAbilityType = AbilityType.Crown;
			currentAbility = _currentCharacter.getEquipmentAbilities().NullSafeGetFirstValue();
		} else crownAbilityButton.NullSafeSetActive(false);
		
		if(_currentCharacter.getLeaderAbility() != null) {
			tabTotal++;
			leaderAbilityButton.NullSafeSetActive(true);
			currentAbilityType = AbilityType.Leader;
			currentAbility = _currentCharacter.getLeaderAbility();
		} else leaderAbilityButton.NullSafeSetActive(false);

		bool result = tabTotal > 0;
		
		if(leaderAbilityLabelTMP != null) {
			leaderAbilityLabelTMP.NullSafeSetActive(result);
		}
		
		if(leaderAbilityButtonsContainer != null) {
			leaderAbilityButtonsContainer.NullSafeSetActive(result);
		}
		
		if(leaderAbilityDescriptionContainer != null) {
			leaderAbilityDescriptionContainer.NullSafeSetActive(defaultOpen && result);
		}
		
		// Highlights the preselected tab only when the panel starts open.
		updateButtonSelectionState(!defaultOpen);
		
		return result;
	}
	
	private void OnLeaderAbilityButtonClicked() {
		
		Ability ability = _currentCharacter.getLeaderAbility();
		updateVisibleLeaderAbility(ability);
		
		// activeInHierarchy means a container hidden by an inactive parent counts as closed.
		bool alreadyOpen = leaderAbilityDescriptionContainer != null ? leaderAbilityDescriptionContainer.activeInHierarchy : false;

        // The local keeps the previous tab, so a second click on an already open leader tab
        // collapses instead of re-expanding.
        AbilityType currentAbility = currentAbilityType;
        currentAbilityType = AbilityType.Leader;

		if(alreadyOpen && currentAbility == AbilityType.Leader) {
			collapse();
		} else {
			expand();
		}
	}

	private void OnCrownAbilityButtonClicked() {
		
		// Only the first equipment ability is shown.
		updateVisibleLeaderAbility(_currentCharacter.getEquipmentAbilities().NullSafeGetFirstValue());
		
		bool alreadyOpen = leaderAbilityDescriptionContainer != null ? leaderAbilityDescriptionContainer.activeInHierarchy : false;

        AbilityType currentAbility = currentAbilityType;
        currentAbilityType = AbilityType.Crown;
		
		if(alreadyOpen && currentAbility == AbilityType.Crown) {
			collapse();
		} else {
			expand();
		}
	}

    private void OnCrownJewelAbilityButtonClicked() {

        updateVisibleLeaderAbility(_currentCharacter.getJewelAbilities().NullSafeGetFirstValue());

        bool alreadyOpen = leaderAbilityDescriptionContainer != null ? leaderAbilityDescriptionContainer.activeInHierarchy : false;

        AbilityType currentAbility = currentAbilityType;
        currentAbilityType = AbilityType.CrownJewel;

        if(alreadyOpen && currentAbility == AbilityType.CrownJewel) {
            collapse();
        } else {
            expand();
        }
    }

	/// <summary>
	/// Stores the ability even when no name label is assigned. A null ability shows the localized
	/// "label_leader_ability_none" and clears the description.
	/// </summary>
	private void updateVisibleLeaderAbility(Ability a) {

		currentAbility = a;

		if(leaderAbilityNameTMP != null) {
			if(a == null) {
				leaderAbilityNameTMP.text = GameDataManager.getLocalizedString("label_leader_ability_none");
				leaderAbilityDescriptionTMP.text = string.Empty;
			} else {
				leaderAbilityNameTMP.text = a.name;
				leaderAbilityDescriptionTMP.text = a.GetDescription(true, false, false, _additionalInstanceLevels);
			}
		}
	}

	/// <summary>
	/// When collapsable is false this does nothing, so the tab stays open and highlighted.
	/// </summary>
	private void collapse() {
		if(collapsable) {
			if(leaderAbilityDescriptionContainer != null) {
				leaderAbilityDescriptionContainer.NullSafeSetActive(false);
			}
			updateButtonSelectionState(true);
		}
	}
	
	private void expand() {
		if(leaderAbilityDescriptionContainer != null) {
			leaderAbilityDescriptionContainer.NullSafeSetActive(true);
		}
		updateButtonSelectionState(false);
	}

	/// <summary>
	/// With deselectAll every button is unhighlighted; otherwise only the button for
	/// currentAbilityType is highlighted.
	/// </summary>
	private void updateButtonSelectionState(bool deselectAll = false) {

		if(leaderAbilityButton != null) {
			leaderAbilityButton
			.ConfigureVisibleButtonImage(
				!deselectAll 
				&& currentAbilityType == AbilityType.Leader
				);
		}

		if(crownAbilityButton != null) {
			crownAbilityButton
			.ConfigureVisibleButtonImage(
				!deselectAll
				&& currentAbilityType == AbilityType.Crown
				);
		}

        if(crownJewelAbilityButton != null) {
            crownJewelAbilityButton
            .ConfigureVisibleButtonImage(
                !deselectAll
                && currentAbilityType == AbilityType.CrownJewel
                );
        }

	}
}
