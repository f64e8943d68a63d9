using Matrix;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The ability hud is used to show the description of an ability in battle.
/// As long as the player has called at least one ability, the panel will stay active to provide background
/// for the fps text.  Buttons are active / inactive depending on the needs of the character
/// we're currently building the panel for.  Hitting one of the buttons will show the description
/// for the associated ability at the top of the screen.
/// </summary>
public class MissionAbilityHUD : MonoBehaviour 
{						
	[Tooltip("Buttons for abilities.  The first button in the list always corresponds to the character's basic ability.")]
	public List<MissionAbilityHUDButtonContainer>	abilityButtons = new List<MissionAbilityHUDButtonContainer> ();
	public TextMeshProUGUI 							fpsText;
	
	public static float updateInterval = 0.5f;
	
	/// <summary>
	/// Frame-rate readout averages timeScale over deltaTime each frame and reports the mean every
	/// updateInterval seconds.
	/// </summary>
	private float _timeleft = updateInterval;
	private float _accum;
	private int _frames;

	public GameObject		abilityDescriptionPanel;
	public CanvasGroup		abilityDescriptionPanelGroup;
	public TextMeshProUGUI 	abilityNameText;
	public TextMeshProUGUI 	abilityDescText;
	public TextMeshProUGUI 	characterNameText;
	
	private float alphaUpTime = 0.25f;
	private float alphaDownTime = 0.5f;
	private float totalLifeTime = 7F;
	private float _descriptionPanelTime = -1f;
	private List<Ability>	_abilities = new List<Ability> ();
	private Ability			_currentPanelAbility = null;
	
	void Awake () {
		abilityDescriptionPanel.SetActive(false);
		characterNameText.text = "";
	}

	/// <summary>
	/// Register for events.
	/// </summary>
	void OnEnable()
	{
		EventManager.addListener<SetSelectedAbilityMessage>(this.OnSetSelectedAbilityMessage);
	}
	
	/// <summary>
	/// Deregister for events.
	/// </summary>
	void OnDisable()
	{
		EventManager.removeListener<SetSelectedAbilityMessage>(this.OnSetSelectedAbilityMessage);
	}
	
	private void	OnSetSelectedAbilityMessage (SetSelectedAbilityMessage msg)
	{
		foreach (MissionAbilityHUDButtonContainer button in abilityButtons)
		{
			if (button.gameObject.activeSelf  &&  button.ability == msg.ability)
			{
				this.clickedAbility (button);
				break;
			}
		}
	}
	
	/// <summary>
	/// Must be called every frame by the owner; it does nothing while inactive.
	/// </summary>
	public void tick(){
		if (!gameObject.activeSelf)
			return;

		transform.SetAsLastSibling();
		
		_timeleft -= Time.deltaTime;
		// Dividing timeScale by deltaTime gives 0 when paused, and delta time 0 would give
		// infinity.
		_accum += Time.timeScale/Time.deltaTime;
		++_frames;
		
		// Interval ended - update GUI text and start new interval
		if( _timeleft <= 0.0 )
		{
			float fps = _accum/_frames;
			fpsText.text = "" + (int)fps;
			
			// Under 10 is red, 10 to 29 yellow, 30 and above green.
			if(fps < 10)
				fpsText.color = Color.red;
			else if(fps < 30)
				fpsText.color = Color.yellow;
			else
				fpsText.color = Color.green;

			_timeleft = updateInterval;
			_accum = 0.0f;
			_frames = 0;
		}
		
		// Panel alpha timeline over 7 s: fade in for the first 0.25 s, fully visible, then fade
		// out over the final 0.5 s before hiding.
		if (_descriptionPanelTime > 0F) {
			float timeRemaining = _descriptionPanelTime - Time.time;
			if (timeRemaining < 0F) {
				_descriptionPanelTime = -1F;
				abilityDescriptionPanel.SetActive(false);
				abilityDescriptionPanelGroup.alpha = 0F;
				_currentPanelAbility = null;
			} else if (timeRemaining > totalLifeTime - alphaUpTime) {
				timeRemaining -= (totalLifeTime - alphaUpTime);
				// Example: 6.9 s left gives 0.15 past the fade-in start, so alpha 1 - 0.15/0.25 =
				// 0.4.
				abilityDescriptionPanelGroup.alpha = 1F - (timeRemaining / alphaUpTime);
			} else if (timeRemaining < alphaDownTime) {
				abilityDescriptionPanelGroup.alpha = timeRemaining / alphaDownTime;
			} else {
				abilityDescriptionPanelGroup.alpha = 1F;
			}
		}
	}
	
	/// <summary>
	/// An ability button has been clicked.  Show what its description is
	/// and make sure every other button is unselected (including the basic
	/// button).
	/// </summary>
	/// <param name="button">Button.</param>
	public void clickedAbility(MissionAbilityHUDButtonContainer button)
	{		
		// Other buttons are cleared only when setSelected reports a change.
		if (button.setSelected (true)) {
			foreach (MissionAbilityHUDButtonContainer otherButton in abilityButtons) {
				if (otherButton != button) {
					otherButton.setSelected (false);
				}
			}
		}

		Ability ability = button.ability;

		if (abilityDescriptionPanel.activeSelf && ability == _currentPanelAbility) {
			// If the panel is already open and the user has clicked on the same button, don't make the panel invisible and
			// re-fade it in.  This creates a really bad user experience if they're merely trying to make sure the panel is open.
			_descriptionPanelTime = Time.time + (totalLifeTime - alphaUpTime);
		} else {
			// If we're closed, or the user has clicked on a new button, start making the panel visible and fade it in.
			_currentPanelAbility = ability;
			abilityDescriptionPanel.SetActive (true);
			_descriptionPanelTime = Time.time + totalLifeTime;
		}

		abilityNameText.text = ability.name;
		abilityDescText.text = ability.GetDescription (true, false);
	}
	
	/// <summary>
	/// Sets the character to build the buttons for and show them
	/// immediately.  When we show the panel we always reset selection
	/// to the first button and clear out anything that's being shown for
	/// ability descriptions (since we change the character)
	/// </summary>
	/// <param name="c">C.</param>
	public void setCharacter (Character c)
	{
		_descriptionPanelTime = -1f;
		abilityDescriptionPanel.SetActive(false);
		abilityDescriptionPanelGroup.alpha = 0F;
		_currentPanelAbility = null;
				
		this.BuildAbilityData (c);
		
		// The ability data is rebuilt before this check, but opponents hide the whole HUD.
		if (Character.IsSameTeam (c.teamType, Team.TeamType.Opponent)) 
		{
			characterNameText.text = "";
			gameObject.SetActive (false);
			return;
		}
		
		characterNameText.text = c.localizedName;
				
		gameObject.SetActive (true);

        // Each button maps to the ability at the same index; extra buttons are hidden and extra
        // abilities get no button.
        for (int i = 0; i < abilityButtons.Count; i++)
        {
            if (i >= _abilities.Count)
            {
                abilityButtons[i].gameObject.SetActive(false);
                continue;
            }

            abilityButtons[i].gameObject.SetActive(true);
            abilityButtons[i].configure(this, c, _abilities[i], i == 0);
		}

        // Assumes at least one button exists; selecting it does not clear the others.
        abilityButtons [0].setSelected (true);
	}
	
	/// <summary>
	/// Orders combat-visible abilities active first, then passives, each group in the character's
	/// list order, so the first entry is the first non-passive ability.
	/// </summary>
	private void	BuildAbilityData (Character character)
	{
		_abilities.Clear ();
		
		// Put the new basic ability in slot 0.
		for (int i = 0; i < character.abilities.Count; i++)
		{
			Ability ability = character.abilities[i];
			if (!ability.isPassive()  &&  ability.showInCombat)
			{
				_abilities.Add (ability);
			}
		}
		
		// Ok - add in the passives after.
		for (int i = 0; i < character.abilities.Count; i++)
		{
			Ability ability = character.abilities[i];
			if (ability.isPassive()  &&  ability.showInCombat)
			{
				_abilities.Add (ability);
			}
		}
	}
}
