/*
 * Holds the changing state of one mission run: the current stage index, the player and opposing
 * teams for that stage, and the autoplay speed and state. preStageBegin rebuilds the team
 * references and allCharacters from missionInfo for the current stage. It then calls the virtual
 * beginStage at once unless a visualizer is attached, in which case starting the stage is left to
 * a later call. The autoplay speed also sets the battle speed multiplier and, together with global
 * and stage flags, decides whether action cameras may run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BaseMissionData : CoroutineExecutor
{
	public bool visualizerAttached = false;

	public AnimationSequenceGroup animationGroup = null;
	public MissionInfo missionInfo = null;
	public float lastTime = 0f;

	public List<int> lastStageAttackOrder = new List<int>();

	public AutoplaySpeedSettings autoPlaySpeed = AutoplaySpeedSettings.Normal;
	public AutoplayState autoPlayState = AutoplayState.Active;
	/// <summary>
	/// Each setting is used directly as a key into GameDataManager.autoplaySettings, so every value
	/// needs an entry there.
	/// </summary>
	public enum AutoplaySpeedSettings
	{
		Normal = 1,
		Fast = 2,
		Fastest = 3
	}

	public enum AutoplayState
	{
		Off = 0,
		Paused = 1,
		Active = 2,
	}



	public int currentStage
	{
		get { return _currentStage; }
	}

	public int characterTurnsTaken = 0;

	protected int _currentStage = 0;
	public void incCurrentStage() { _currentStage++; }

	protected Team playerTeam = null;
	protected Team opponentTeam = null;

	protected AbilityActivationRestriction.AreaRestriction _currentArea = AbilityActivationRestriction.AreaRestriction.MissionOnly;

	protected bool _combatIsPaused = false;
	protected bool _combatWasPaused = false;


	public BaseMissionData(MissionInfo info)
	{
		missionInfo = info;
	}

	/// <summary>
	/// Multiplies the speed setting's mult by the BATTLE_SPEED_MULTIPLIER config value. For
	/// example, a mult of 2 and a config value of 1.5 give 3.
	/// </summary>
	public float autoPlaySpeedMultiplier
	{
		get
		{
			return GameDataManager.autoplaySettings[autoPlaySpeed].mult * BuildConfig.GetFloatConfigValue("BATTLE_SPEED_MULTIPLIER");
		}
	}


	public enum MissionInstanceState
	{
		// mission is receiving reports from everyone and animating the map
		Active = 0,
		PendingResults = 1,
		Completed = 2,
		PendingEnd = 3,
	}

	public enum SpecialActionType
	{
		None = 0,//No special action to perform
		Revenge = 1,//Revenge effect has activated
		Counterattack = 2,//Counterattack has activated
		DelayedResurrection = 3,//A revive has happened and we're waiting to commit it
		FreeAttack = 4,
		FreeAction = 5,//User chose an action and is selecting a target
		Noop = 10
	}

	/// <summary>
	/// All three checks must pass: the global action-cam toggle, the current stage's
	/// disableActionCams flag and the speed setting's own actionCamAllowed.
	/// </summary>
	public bool actionCamAllowed()
	{
		if (!MissionManager.actionCamEnabled)
		{
			return false;
		}
		if(missionInfo.stages[_currentStage].disableActionCams)
		{
			return false;
		}
		return GameDataManager.autoplaySettings[autoPlaySpeed].actionCamAllowed;
	}

	public bool combatIsPaused
	{
		get
		{
			return _combatIsPaused;
		}
		set
		{
			if (value == true)
			{
				_combatIsPaused = true;
				changeAutoPlayState(AutoplayState.Off);
				EventManager.fire(new AutoplaySettingChangedMessage());
			}
			else
			{
				_combatIsPaused = false;
				changeAutoPlayState(AutoplayState.Off);
				EventManager.fire(new AutoplaySettingChangedMessage());
			}
		}
	}

	public void changeAutoPlayState(AutoplayState newState)
	{
		autoPlayState = newState;
	}

	public void changeAutoPlaySpeed(AutoplaySpeedSettings speed)
	{
		autoPlaySpeed = speed;
	}

	/// <summary>
	/// Cycles Normal to Fast to Fastest and back to Normal, so three calls return to the starting
	/// speed.
	/// </summary>
	public void requestAutoplaySpeedShiftMessage()
	{
		// this is only called from user actions, so the user has clicked; otherwise things would change under foot
		switch (autoPlaySpeed)
		{
			case AutoplaySpeedSettings.Normal:
				autoPlaySpeed = AutoplaySpeedSettings.Fast;
				break;
			case AutoplaySpeedSettings.Fast:
				autoPlaySpeed = AutoplaySpeedSettings.Fastest;
				break;
			case AutoplaySpeedSettings.Fastest:
				autoPlaySpeed = AutoplaySpeedSettings.Normal;
				break;
			default:
				break;
		}
		// and save it
		MissionManager.defaultAutoplaySpeed = autoPlaySpeed;
	}

	public bool isFinalStage()
	{
		// With three stages this is true only while _currentStage is 2.
		return _currentStage == missionInfo.stages.Count - 1;
	}

	public Team getTeam(Team.TeamType type)
	{
		if (Character.IsSameTeam(type, Team.TeamType.Player))
		{
			return playerTeam;
		}
		else
		{
			return opponentTeam;
		}
	}

	public List<Character> getCharactersFromTeam(Team.TeamType type, bool includeDead = false, bool includeAlive = true)
	{
		List<Character> characters;
		if (Character.IsSameTeam(type, Team.TeamType.Player))
		{
			// Copies the team's list so that the removals below leave the team itself unchanged.
			characters = new List<Character>(playerTeam.getCharacters());
		}
		else
		{
			characters = new List<Character>(opponentTeam.getCharacters());
		}
		// i advances only when an entry is kept, because RemoveAt shifts the next entry into slot
		// i. With includeDead and includeAlive both false the result is empty, and with both true
		// it holds every character.
		int i = 0;
		while (i < characters.Count)
		{
			if (characters[i].dead && includeDead == false)
			{
				characters.RemoveAt(i);
			}
			else if (characters[i].dead == false && includeAlive == false)
			{
				characters.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
		return characters;
	}

	public static float rollPercent()
	{
		// Random.Range with int arguments excludes the upper bound, so this yields 0.00 to 0.99 in
		// steps of 0.01 and never 1.0.
		return UnityEngine.Random.Range(0, 100) / 100f;
	}

	public List<Character> allCharacters = new List<Character>();

	public virtual void preStageBegin()
	{
		// allCharacters is rebuilt from scratch each stage, with player characters first and then
		// opponents.
		allCharacters.Clear();
		MissionStage stage = missionInfo.stages[_currentStage];

		// The player team is read from the mission, while the opposing team comes from the current
		// stage.
		playerTeam = missionInfo.primaryTeam;
		opponentTeam = stage.opposingTeam;

		foreach (Character ch in playerTeam.getCharacters())
		{
			allCharacters.Add(ch);
		}

		foreach (Character ch in opponentTeam.getCharacters())
		{
			allCharacters.Add(ch);
		}

		//if the visualAdapter is active, defer loading the character sets until after it's done (the stage begins after it's done).
		if (visualizerAttached == false)
		{
			beginStage();
		}
	}

	public virtual void beginStage()
	{
	}
}
