/*
 * Drives the combat screen for one MissionInstance: AttachToInstance loads the Combat screen,
 * binds the mission, then pushes it with a loading screen on top whose completion pops itself and
 * calls triggerRuns. While the screen is active, BeginScreen subscribes handlers to EventManager
 * messages, and EndScreen fires ShutdownMissionEvent, clears currentInstance and removes the same
 * handlers. Update calls tick each frame to refresh the ability HUD and billboards, advance the
 * visual script and queue idle fidgets. Combat messages are forwarded to the mission instance,
 * while end-of-battle events run celebrations, the game over window or reward dialogs and finally
 * pop the screen or hand off to the tutorial. The allHUDHidden flag, set by HideHUDEvent, keeps
 * later ability HUD toggles from showing the HUD again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Messages;
using Messages.store;
using Messages.mission;
using Messages.item;
using Messages.reward;
using Engine.Network;
using LitJson;
using UnityEngine.UI;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Core_Library.Screen_Management;
using static Assets.Scripts.Core_Library.Screen_Management.ScreenDirector;
using Assets.Scripts.Game.Tutorial;

public class MissionInstanceVisualizer : BaseMissionVisualizer
{
	/// <summary>
	/// Callback type for AttachToInstance, invoked after the loading screen is configured and just
	/// before both screens are pushed.
	/// </summary>
	public delegate void OnMissionInstanceAttachmentLoadScreenWillBePushed();

	public GameOverWindow gameOverWindow;
	public AutoplayHUD autoplayHUD;
    public Button instantStageButton;

    public Button instantBattleButton;

    /// <summary>
    /// When true, OnClickedCharacterEvent drops every click before it reaches the mission instance.
    /// </summary>
    public bool ignoreCharacterInput;

	MissionInstance _missionInstance;
	/// <summary>
	/// Set in BeginScreen and cleared in EndScreen, so it refers to the combat screen only between
	/// those two calls.
	/// </summary>
	public static MissionInstanceVisualizer currentInstance = null;

	/// <summary>
	/// Handle of the running panel-hide timer, kept so a new ability use can stop it and restart
	/// the full delay.
	/// </summary>
	protected Coroutine _waitThenExpireAbilityUsePanelCoroutine;
	/// <summary>
	/// Time.time when the victory camera started; ShowEndOfMissionScreens waits until
	/// victory_cam_delay has passed since this value, which stays at its default of 0 if the
	/// victory camera never started.
	/// </summary>
	float timeOfVictoryCamBegin;
	/// <summary>
	/// Spawn controller that currently shows the target indicator, kept so the next
	/// SetTargettedCharacterMessage can clear it.
	/// </summary>
	CharacterSpawnController _currentlyTargettedCharacter;
	bool allHUDHidden;


	/// <summary>
	/// Loads the Combat screen, binds the mission to it, then loads the load screen inside the
	/// first callback so the load screen can be given the visualizer's first-stage loading jobs.
	/// When those jobs finish, the load screen pops itself and triggerRuns(3, true) is called on
	/// the visualizer.
	/// </summary>
	static public void AttachToInstance(MissionInstance missionInstance, OnMissionInstanceAttachmentLoadScreenWillBePushed callback, string customLoadingScreenAsset = null, string customLoadingScreenTip = null) 
	{
		ScreenDirector.Director.LoadScreen("Combat", delegate (ScreenController controller) {
            MissionInstanceVisualizer csc = controller as MissionInstanceVisualizer;
            csc.customLoadingScreenAsset = customLoadingScreenAsset;
			csc.setMissionInstance(missionInstance);

			ScreenDirector.Director.LoadScreen("LoadScreen", delegate (ScreenController loadScreenController) {
				TipsAndSplashLoadScreenController loadScreen = loadScreenController as TipsAndSplashLoadScreenController;
				loadScreen.InitWithAssetNamed(customLoadingScreenAsset);
				loadScreen.SetLoadingTipText(customLoadingScreenTip);
				loadScreen.SetTitleText (GameDataManager.getLocalizedString("missionload_loading_mission"));
                loadScreen.AddLoadingJobs(csc.GetLoadingJobsForFirstStage());

				loadScreen.SetOnCompletionCallback( () => {
					ScreenDirector.Director.PopScreen();//completely done loading.  load screen will show we are done
					csc.triggerRuns(3,true);
                    
                });

				if (null != callback)
				{
					callback();
				}

				// The combat screen is pushed before the load screen, leaving the load screen on
				// top; the PopScreen in its completion callback then uncovers combat.
				ScreenDirector.Director.PushScreen(csc);
				ScreenDirector.Director.PushScreen (loadScreen);
			});
        });

	}

	/// <summary>
	/// Hands the mission to the base visualizer and keeps it locally; for quest missions it turns
	/// off the chat HUD and the combat effects button, and allowChatHUD false also stops tick from
	/// turning the chat HUD back on.
	/// </summary>
	public void setMissionInstance(MissionInstance missionInstance)
	{
		setMissionData(missionInstance);
		
		_missionInstance = missionInstance;

		if(_missionInstance.missionInfo.missionType == MissionType.QuestMission )
		{
			this.allowChatHUD = false;
			this.chatHud.NullSafeSetActive(false);
			combatEffectsButton.NullSafeSetActive(false);
		}
	}

	public MissionInstance getMissionInstance()
	{
		return _missionInstance;
	}

	/// <summary>
	/// Switches to combat music, publishes this as currentInstance, wires the instant-win button,
	/// hides the game over window and registers the message handlers; EndScreen must remove each
	/// handler added here.
	/// </summary>
	public override void BeginScreen ()
	{
		base.BeginScreen();

        SoundManager.instance.changeMusicTrack("combatmusic");
        currentInstance = this;

		if(instantStageButton != null)
		{
			instantStageButton.onClick.AddListener(delegate
			{
                // Guards against a click while no mission is bound.
                if(_missionInstance != null)
                {
					_missionInstance.instantWinStage();
                }
			});
		}

        gameOverWindow.hide();
		EventManager.addListener<SelectCharacterMessage>(OnSelectCharacterMessage);

		EventManager.addListener<MissionCompleteEvent>(OnMissionCompleteEvent);
		EventManager.addListener<ShowTargetArrowRequest>(OnShowTargetArrowRequest);
		EventManager.addListener<ShowGameOverScreenMessage>(OnShowGameOverScreenMessage);
		EventManager.addListener<GameOverWindowResult>(OnGameOverScreenResult);
		EventManager.addListener<ClickedCharacterMessage>(OnClickedCharacterEvent);
		EventManager.addListener<CharacterRequestUseAbilityMessage>(OnCharacterRequestUseAbilityMessage);
		EventManager.addListener<AbilityUsedMessage>(OnAbilityUsedMessage);
		EventManager.addListener<HintRequest>(OnHintRequest);
		
		EventManager.addListener<ToggleAbilityHUD>(OnToggleAbilityHUD);
		EventManager.addListener<HideHUDEvent>(OnHideHUDEvent);
		
		EventManager.addListener<SetTargettedCharacterMessage>(OnSetTargettedCharacterMessage);

		EventManager.addListener<PreBattleCompleteMessage>(OnPreBattleCompleteMessage);

		EventManager.addListener<TutorialCountPlayerAttackMessage>(OnTutorialCounterPlayerAttackMessage);
		EventManager.addListener<TutorialCountEnemyAttackMessage>(OnTutorialCountEnemyAttackMessage);
        
		
        

	}

	/// <summary>
	/// ShutdownMissionEvent is fired while the mission is still bound because it reads missionInfo;
	/// only then are the reference and currentInstance dropped and the handlers from BeginScreen
	/// removed.
	/// </summary>
	public override void EndScreen ()
	{
		base.EndScreen();

		EventManager.fire(new ShutdownMissionEvent(_missionInstance.missionInfo));
		
		_missionInstance = null;//NOTE  this shuts down the mission instance
		currentInstance = null;
		
		EventManager.removeListener<SelectCharacterMessage>(OnSelectCharacterMessage);
		
		EventManager.removeListener<MissionCompleteEvent>(OnMissionCompleteEvent);
		EventManager.removeListener<ShowTargetArrowRequest>(OnShowTargetArrowRequest);
		EventManager.removeListener<ShowGameOverScreenMessage>(OnShowGameOverScreenMessage);
		EventManager.removeListener<GameOverWindowResult>(OnGameOverScreenResult);
		EventManager.removeListener<ClickedCharacterMessage>(OnClickedCharacterEvent);
		EventManager.removeListener<CharacterRequestUseAbilityMessage>(OnCharacterRequestUseAbilityMessage);

		EventManager.removeListener<AbilityUsedMessage>(OnAbilityUsedMessage);
		EventManager.removeListener<HintRequest>(OnHintRequest);
		
		EventManager.removeListener<ToggleAbilityHUD>(OnToggleAbilityHUD);
		EventManager.removeListener<HideHUDEvent>(OnHideHUDEvent);

		EventManager.removeListener<SetTargettedCharacterMessage>(OnSetTargettedCharacterMessage);
		EventManager.removeListener<PreBattleCompleteMessage>(OnPreBattleCompleteMessage);
		EventManager.removeListener<TutorialCountPlayerAttackMessage>(OnTutorialCounterPlayerAttackMessage);
		EventManager.removeListener<TutorialCountEnemyAttackMessage>(OnTutorialCountEnemyAttackMessage);

        SoundManager.instance.changeMusicTrack("mainmusic");
    }
	
	/// <summary>
	/// Adds a fidget animation to the character's sequence in the shared group when its spawn
	/// controller reports idle; tick calls this for each living character every frame.
	/// </summary>
	void checkIdle( CharacterSpawnController csc, AnimationSequenceGroup group )
	{
		if(csc.checkIdle())
		{
			playAnimationForCharacter(csc.character, "fidget", group.getOrCreateSequenceForCharacter(csc.character));
		}
	}
	
	/// <summary>
	/// Appends to seq a zero-wait item that starts the animation, then one wait-for-event item per
	/// named animation event that has an FX list, so each event's effects fire when the animation
	/// raises it. Animations with no entry in animationDataByName get only the play item; for
	/// example, an entry with two FX events, one with a null FXList, yields the play item plus one
	/// event item.
	/// </summary>
	public void playAnimationForCharacter(Character c, string animationName, AnimationSequence seq = null)
	{
		AnimationSequenceItem_WaitForTime waitNone = new AnimationSequenceItem_WaitForTime(0.0f);
		seq.addSequenceItem(waitNone);
		waitNone.addEffect(new EffectSequence_PlayAnimation(c.uniqueID, animationName));
		
		if(c.animationDataByName.ContainsKey(animationName))
		{
			CharacterXML.AnimationEntry exData = c.animationDataByName[animationName];
			
			if(exData.AnimationFX != null)
			{
				AnimationSequenceItem_WaitForEvent item;
				foreach(CharacterXML.AnimationEventFXList fxEvent in exData.AnimationFX)
				{
					// Events without an FX list add no item, so nothing waits on them.
					if(fxEvent.FXList == null ) continue;
					
					item = new AnimationSequenceItem_WaitForEvent(fxEvent.Name, c.uniqueID);
					seq.addSequenceItem(item);
					
					//copy the event block into the animation item
					foreach(VFXDataBlock vfx in fxEvent.FXList)
					{
						// The character's ID is passed for both ID arguments of the factory.
						item.addEffect(EffectSequence.factoryFromData(c.uniqueID, c.uniqueID, vfx));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs at the end of battle: plays celebrate on every player character, clears floaty text,
	/// changes the music track to empty and plays the win or lose sound, then, outside the
	/// tutorial_b_01 mission, hides the HUD and starts the victory camera, recording its start
	/// time.
	/// </summary>
	void OnPreBattleCompleteMessage(PreBattleCompleteMessage msg)
	{
		// Play some victory animations for the victorious players
		AnimationSequenceGroup group = new AnimationSequenceGroup();
		foreach (var playerSpawner in _playerSpawners)
		{
			if(playerSpawner.character == null) continue;

			AnimationSequence seq = group.getOrCreateSequenceForCharacter(playerSpawner.character);
			
			playAnimationForCharacter(playerSpawner.character, "celebrate", seq);
		}
		// The group is played only if at least one player spawner had a character.
		if (group.hasSequences())
		{
			visualScriptController.playAnimationGroup(group);
		}

		floatyTextManager.clear(); // Remove any lingering floaty text
		
		SoundManager.instance.changeMusicTrack(string.Empty);
		if (_missionInstance.missionResult == RxMission_MissionResult.Victory)
		{
			SoundManager.instance.PlaySFX("battle_won");
		}
		else
		{
			// And a different sound if we lost.
			SoundManager.instance.PlaySFX("battle_lost");
		}

		// Only hide the HUD when we're not in the tutorial battle
		if (_missionInstance.missionInfo.missionXMLFilename != "tutorial_b_01")
		{	
			EventManager.fire (new HideHUDEvent (true));
		
			ActionCameraManager.instance.activateCamera("victory");
			// ShowEndOfMissionScreens holds the end screens until victory_cam_delay seconds after
			// this time.
			timeOfVictoryCamBegin = Time.time;
		}
	}
	
	/// <summary>
	/// Clears the indicator on the previous target, then sets it on the new one unless the ID is
	/// the default value or the character is dead.
	/// </summary>
	void OnSetTargettedCharacterMessage( SetTargettedCharacterMessage msg )
	{
		//if there was a targetted guy, remove the targetting indicator
		if(_currentlyTargettedCharacter != null) 
		{
			_currentlyTargettedCharacter.controller.setTargetted(false);
		}
		
		//avoid a crash when setting no target
		if(msg.uniqueID == default(RxGukey))
			return;
		
		//register onto the new guy
		_currentlyTargettedCharacter = visualScriptController.getSpawnControllerForCharacter(msg.uniqueID);
		
		// A dead or missing character still replaces the stored target but gets no indicator; the
		// next message still tries to clear it.
		if(_currentlyTargettedCharacter != null && _currentlyTargettedCharacter.character.dead == false)
		{
			_currentlyTargettedCharacter.controller.setTargetted(true);
		}
	}
	
	/// <summary>
	/// Stores the hide flag and toggles the ability HUD and the billboards of living characters;
	/// billboards of dead characters are left untouched, so unhiding does not bring them back.
	/// </summary>
	void OnHideHUDEvent( HideHUDEvent msg )
	{
		allHUDHidden = msg.hide;
		missionAbilityHUD.gameObject.SetActive (!allHUDHidden);
		
		for(int i = 0; i < _billboards.Count; i++ )
		{
			if(_billboards[i].getCharacter().dead == false )
				_billboards[i].NullSafeSetActive (!allHUDHidden);
		}
	}
	
	/// <summary>
	/// Hiding the ability HUD also clears every billboard's arrow and highlight and the model
	/// highlight; a request to show it is ignored while allHUDHidden is set, so a selection cannot
	/// reveal the HUD after a HideHUDEvent.
	/// </summary>
	void OnToggleAbilityHUD( ToggleAbilityHUD msg )
	{
		if(!msg.show)
		{
			for(int i = 0; i < _billboards.Count; i++ )
			{
				_billboards[i].setArrow(CharacterBillboard.ArrowType.None);
				_billboards[i].setHighlight(false);
				_billboards[i].getSpawner().controller.highlight(false);
			}
		}
		if(!allHUDHidden)
			missionAbilityHUD.gameObject.SetActive (msg.show);
	}
	
	/// <summary>
	/// Forwards clicks to the mission unless input is ignored or the waiting shield is up. In quest
	/// missions a click only goes through when a tutorial manager exists and allows that
	/// character's xmlName, so with no tutorial manager every quest-mission click is dropped.
	/// </summary>
	void OnClickedCharacterEvent(ClickedCharacterMessage evt)
	{
		if(!ignoreCharacterInput && !ScreenDirector.Director.IsWaitingShieldActive)
		{
			if(_missionInstance.missionInfo.missionType == MissionType.QuestMission)
			{
				bool tutorialNotControllingInput = false;
				if(TutorialManager.Instance != null)
				{
					Character clickedCharacter = _missionInstance.getCharacterByID(evt.uniqueID);
					if(clickedCharacter != null && TutorialManager.Instance.CanClickCharacter(clickedCharacter.xmlName))
					{
						tutorialNotControllingInput = true;
					}
				}
				if(!tutorialNotControllingInput)
				{
					return;
				}
			}
			_missionInstance.clickedCharacter( evt.uniqueID, false );
		}
	}
	
	/// <summary>
	/// Ticks the ability HUD and the active billboards, boss billboards included, every frame even
	/// before the stage loads; the visual script, idle fidgets and chat HUD visibility wait for
	/// stageLoaded. Idle checks for all living players and opponents go into one group that is
	/// played with a single call.
	/// </summary>
	protected void tick()
	{		
		missionAbilityHUD.tick();
		for(int i = 0; i < _billboards.Count; i++ )
		{
			CharacterBillboard billboard = _billboards[i];
			if(billboard.                gameObject.activeSelf )
				billboard.tick();
		}
		if (bossHUD != null)
		{
			for(int i = 0; i < bossHUD.bossBillboards.Count; i++ )
			{
				CharacterBillboard billboard = bossHUD.bossBillboards[i];
				if(billboard.                gameObject.activeSelf )
					billboard.tick();
			}
		}
		if(stageLoaded == false) return;
		
		visualScriptController.tick(Time.deltaTime);
		
		//idle animations
		AnimationSequenceGroup group = new AnimationSequenceGroup();
		CharacterSpawnController csc;
		for(int i = 0; i < _playerSpawners.Count; ++i)
		{
			csc = _playerSpawners[i];
			if(csc.character == null || csc.character.dead == true ) continue;
			
			checkIdle(csc, group);
		}
		for(int i = 0; i < _opponentSpawners.Count; ++i)
		{
			csc = _opponentSpawners[i];
			if(csc.character == null || csc.character.dead == true ) continue;
			
			checkIdle(csc, group);
		}
		if (group.hasSequences())
		{
			visualScriptController.playAnimationGroup(group);
		}
		
		if(chatHud != null)
		{
			// Recomputed every frame, so chat shows only when this mission allows it and the local
			// player has finished the intro tutorials.
			this.chatHud.gameObject.SetActive(this.allowChatHUD && ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted());
		}
	}
	
	void Update()
	{
		tick();
	}

	void OnHintRequest( HintRequest msg )
	{
		_missionInstance.hintRequest();
	}
	
	/// <summary>
	/// Declining the continue sends the results with false; requesting one starts the continue
	/// purchase.
	/// </summary>
	void OnGameOverScreenResult( GameOverWindowResult msg)
	{
		if (!msg.continueRequested)
		{
			_missionInstance.sendMissionResults(false);
		}
		else if (msg.continueRequested )
		{
			requestContinue();
		}
	}
	
	/// <summary>
	/// Asks the server to buy the mission_continue offer. On success the mission continues and
	/// billboards of characters with hp above 0 are shown again; a failed purchase or a timeout is
	/// only logged and the mission is left as it was.
	/// </summary>
	private void requestContinue()
	{
		RxLog.Log ("request continue purchase", RxLog.ReportingMethod.LocalOnly);
		Messages.store.RxStore_PurchaseOfferRequest msg = new Messages.store.RxStore_PurchaseOfferRequest();
		msg.offerID = "mission_continue";
		msg.transactionType = RxItem_TransactionType.MissionContinue;
		msg.telemetryContext = Messages.telemetry.RxTelemetry_TelemetryPurchaseContext.CUSTOM;
		
		CommsManager.Instance.RequestServerResponse<RxStore_PurchaseOfferResponse>(msg, delegate(bool receivedResponse, RxStore_PurchaseOfferResponse response) {
			if (receivedResponse)
			{
				if (response.success)
				{
					RxLog.Log ("continue purchase response success", RxLog.ReportingMethod.LocalOnly);
					_missionInstance.continueMission();
					// Billboards with no character or at 0 hp stay hidden.
					foreach (CharacterBillboard cb in BaseMissionVisualizer._billboards)
					{
						if (cb.getCharacter() != null && cb.getCharacter().hp > 0)
						{
							cb.gameObject.SetActive(true);
						}
					}
				}
				else 
				{
					RxLog.Log ("continue purchase response fail", RxLog.ReportingMethod.LocalOnly);
				}
			}
			else 
			{
				RxLog.Error("** request continue purchase error: timed out", RxLog.ReportingMethod.LocalOnly);
			}
		});
	}

	/// <summary>
	/// Tells the mission to quit; only test battles also pop the combat screen here.
	/// </summary>
	public void quitMission()
	{
		_missionInstance.quitMission();

		// Need to quit the test battle specifically
		if (_missionInstance.missionInfo.missionType == MissionType.TestBattle)
		{
			DoPopScreen(); 
		}
	}
	
	private void OnCharacterRequestUseAbilityMessage(CharacterRequestUseAbilityMessage msg)
	{
		_missionInstance.requestUseAbility(msg);
	}

	
	
	/// <summary>
	/// Shows the ability-use panel with the attacker's portrait and ability name when the game
	/// definition for that side enables it (off by default) and the abilityNameUIDisabled flag is
	/// unset. Each new use restarts the hide timer, so back-to-back abilities keep the panel up
	/// until one full duration after the last.
	/// </summary>
	private void OnAbilityUsedMessage(AbilityUsedMessage abilityUsedMessage)
	{
		//get at flag for control over this off
		bool canShow = false;
		
		//figure out which one to look up
		Character attacker = abilityUsedMessage.GetAttacker ();
		// Team types not listed keep canShow false, so their abilities never show the panel.
		switch (attacker.teamType)
		{
		case Team.TeamType.Ally:
		case Team.TeamType.Player:
			canShow = GameDataManager.gameDefs.GetBool ("mission_ability_use_panel_player_enabled",false);
			break;
		case Team.TeamType.Opponent:
			canShow = GameDataManager.gameDefs.GetBool ("mission_ability_use_panel_opponent_enabled",false);
			break;
		}
		
		//active all ability use panels
		if (!canShow)
		{
			return;
		}

		if (abilityUsePanel.NonNull() && getFlagValue("abilityNameUIDisabled") == null)
		{
			//setup portrait
			if(abilityUsePanel.characterPortrait.NonNull())
			{
				abilityUsePanel.characterPortrait.setCharacter(abilityUsedMessage.GetAttacker(), 1);
			}
			
			//set ability text
			if(abilityUsePanel.abilityNameText.NonNull())
			{
				abilityUsePanel.abilityNameText.text = abilityUsedMessage.GetAbility().name;
			}
			
			//show
			abilityUsePanel.NullSafeSetActive(true);
			
			//stop if timer already running
			if(_waitThenExpireAbilityUsePanelCoroutine.NonNull())
			{
				StopCoroutine(_waitThenExpireAbilityUsePanelCoroutine);
			}
			
			//run off and do it
			_waitThenExpireAbilityUsePanelCoroutine = StartCoroutine(WaitThenExpireAbilityUsedMessage());
		}
	}

	/// <summary>
	/// Waits mission_ability_use_panel_duration_seconds (default 1.0), clears the portrait and
	/// text, hides the panel, and forgets its own handle so the next use does not stop a finished
	/// coroutine.
	/// </summary>
	private IEnumerator WaitThenExpireAbilityUsedMessage()
	{
		float delaySeconds = GameDataManager.gameDefs.GetFloat ("mission_ability_use_panel_duration_seconds",1.0f);
		yield return new WaitForSeconds(delaySeconds);
		
		//hide ability panel
		if(abilityUsePanel.NonNull())
		{
			if(abilityUsePanel.characterPortrait.NonNull())
			{
				abilityUsePanel.characterPortrait.setCharacter(null, 1);
			}
			
			//set ability text
			if(abilityUsePanel.abilityNameText.NonNull())
			{
				abilityUsePanel.abilityNameText.text = null;
			}
			//hide
			abilityUsePanel.NullSafeSetActive(false);
		}
		
		//clear coroutine
		_waitThenExpireAbilityUsePanelCoroutine = null;
	}
	
	/// <summary>
	/// Arena, both Guild War types and Tournament skip the window and send results with true at
	/// once; PathOfTheAncients shows it only when conquest_gameover_screen_defeat_enabled is set.
	/// Otherwise a continue is offered unless the message marks a quit or the mission disallows
	/// continues.
	/// </summary>
	private void OnShowGameOverScreenMessage(ShowGameOverScreenMessage msg)
	{
		missionAbilityHUD.gameObject.SetActive(false);
		
		bool showScreen = true;
		if (this._missionInstance.missionInfo.missionType == MissionType.Arena || 
			this._missionInstance.missionInfo.missionType == MissionType.GuildWarPvE ||
			this._missionInstance.missionInfo.missionType == MissionType.GuildWarPvP ||
			this._missionInstance.missionInfo.missionType == MissionType.Tournament)
		{
			showScreen = false;
		}

		// This check runs after the list above, so it alone decides showScreen for this type.
		if (this._missionInstance.missionInfo.missionType == MissionType.PathOfTheAncients)
		{
			//check for enabled or not
			showScreen = GameDataManager.gameDefs.GetBool("conquest_gameover_screen_defeat_enabled", false);
		}
		
		//this kills the mission on the server with no rewards
		if(!showScreen)
		{
			_missionInstance.sendMissionResults(true);
			return;
		}

		// disable continues with quit and mission flag
		gameOverWindow.SetAllowContinue(!msg.GetQuit() && _missionInstance.missionInfo.GetAllowContinue());

		gameOverWindow.show(_missionInstance.missionInfo);
	}
	
	/// <summary>
	/// Ignores completion events for any other mission by comparing ticket IDs, then runs the end
	/// screens as a coroutine so they can wait.
	/// </summary>
	private void OnMissionCompleteEvent(MissionCompleteEvent evt)
	{
		if (evt.info.ticketID != _missionInstance.missionInfo.ticketID )
		{
			return;
		}

		StartCoroutine (ShowEndOfMissionScreens (evt));
	}

	/// <summary>
	/// Resets the time scale, polls until the victory camera delay has passed, destroys all
	/// billboards and resets the boss HUD. Test battles pop and stop there; other missions either
	/// push a reward dialog or go straight to DoRemoveScreenActions, unless the tutorial controls
	/// the exit.
	/// </summary>
	IEnumerator ShowEndOfMissionScreens(MissionCompleteEvent evt)
	{
		// WaitForSeconds uses scaled time, so a changed time scale would stretch or stall the
		// waits below.
		Time.timeScale = 1;
		
		// For example, with victory_cam_delay 3 and the camera started at 10.0, a check at 12.1
		// waits again, as does 12.6, and the loop exits at 13.1.
		while (Time.time - timeOfVictoryCamBegin < GameDataManager.gameDefs.GetFloat("victory_cam_delay", 0.0f))
		{
			yield return new WaitForSeconds(0.5f);
		}

		bool isTestBattle = _missionInstance.missionInfo.missionType == MissionType.TestBattle;
		if (isTestBattle)
		{
			DoPopScreen(); 
		}

		foreach (CharacterBillboard billboard in _billboards)
		{
			billboard.setSpawner(null);
			Destroy(billboard.gameObject);
		}
		
		// _billboards is a static list on BaseMissionVisualizer, so clearing it keeps destroyed
		// entries from reaching the next mission's tick and HUD handlers.
		_billboards.Clear ();

		// If we instantly reset this between back-to-back missions something fails since there are no new spawn controllers but we still fire boss HUD events
		if (bossHUD != null)
		{
			bossHUD.Reset();
		}

		// Test battles have already left the screen above.
		if (isTestBattle)
		{
			yield break;
		}

		// Order of decisions: victory shows rewards; a defeat still shows them if any equipment,
		// jewel, hero, currency or updated-hero reward exists, or for Tournament;
		// showVictoryScreenOnMissionSuccess false then vetoes, and Guild War overrides the veto.
		// For example, a lost Arena match with one jewel reward, not vetoed, shows
		// RewardDialogNoXP.
		bool showRewards = (evt.results.result == RxMission_MissionResult.Victory);
		if (!showRewards)
		{
			// defeated in mission, but we still we got a new hero, or item, etc and we should show that 
			RxReward_RewardDefinition rewards = evt.results.rewards;
			int dataRewardCount = rewards.equipmentRewards.Count + rewards.jewelRewards.Count + rewards.heroRewards.Count + rewards.currencyAwarded.Count + rewards.updatedHeroes.Count;
			
			if (dataRewardCount > 0)
			{
				showRewards = true;
			}

			// Tournaments always show the victory screen
			if (this._missionInstance.missionInfo.missionType == MissionType.Tournament)
			{
				showRewards = true;
			}
		}

		// Check if we found a mission screen with victory/defeat info that requires we don't show this screen
		if (!_missionInstance.showVictoryScreenOnMissionSuccess)
		{
			showRewards = false;
		}

		// Guild War always shows the victory screen
		if (this._missionInstance.missionInfo.missionType == MissionType.GuildWarPvE || this._missionInstance.missionInfo.missionType == MissionType.GuildWarPvP)
		{
			showRewards = true;
		}
		
		if(showRewards)
		{
			string key = "RewardDialog";
			if (this._missionInstance.missionInfo.missionType == MissionType.Arena || 
				this._missionInstance.missionInfo.missionType == MissionType.GuildWarPvE ||
				this._missionInstance.missionInfo.missionType == MissionType.GuildWarPvP || 
				this._missionInstance.missionInfo.missionType == MissionType.PathOfTheAncients)
			{
				key = "RewardDialogNoXP";
			}
			else if (this._missionInstance.missionInfo.missionType == MissionType.Tournament)
			{
				key = "TournamentRewardDialog";
			}

			// Enemy info is shown for Tournament, Arena and Guild War PvP, not for Guild War PvE.
			bool showEnemyInfo = false;
			if (this._missionInstance.missionInfo.missionType == MissionType.Tournament || 
				this._missionInstance.missionInfo.missionType == MissionType.Arena ||
				this._missionInstance.missionInfo.missionType == MissionType.GuildWarPvP)
			{
				showEnemyInfo = true;
			}

			ScreenDirector.Director.PushDialogWithKey(key, delegate(ScreenDialogController sdc) {
				RewardDialogController rewardsDialog = sdc as RewardDialogController;
				rewardsDialog.show(_missionInstance.missionInfo, evt.results, showEnemyInfo);

				// Leaving the screen waits for the player to confirm the dialog and is skipped
				// when the tutorial controls the mission exit.
				rewardsDialog.onDialogConfirmed.AddListener( delegate(ScreenDialogController controller) {
					if (!TutorialManager.Instance.TutorialIsControllingMissionExit())
					{
						this.DoRemoveScreenActions();
					}
				});
			});
		}
		else
		{
			if (!TutorialManager.Instance.TutorialIsControllingMissionExit())
			{
				this.DoRemoveScreenActions();
			}
		}
	}

	/// <summary>
	/// Quest missions launch the next tutorial mission key or, with none left, pop the screen after
	/// 0.1 seconds; every other type pops at once. The delay runs as a coroutine on ScreenDirector,
	/// so it keeps running if this screen's object is deactivated.
	/// </summary>
	public void DoRemoveScreenActions()
	{
		// Handle returning to world map from a tutorial mission(s)
		MissionInstance missionInstanceLocal = _missionInstance;
		if(missionInstanceLocal.missionInfo.missionType == MissionType.QuestMission)
		{
			string nextTutorialMission = TutorialManager.Instance.GetTutorialMissionKey();
			if(nextTutorialMission.IsNullOrEmpty())
			{
				ScreenDirector.Director.StartCoroutine(DelayedWorldMapPush());
			}
			else
			{
				TutorialManager.Instance.LaunchTutorialMission(nextTutorialMission);
			}
		}
		else
		{
			DoPopScreen();
		}
	}

	private IEnumerator DelayedWorldMapPush()
	{
		yield return new WaitForSeconds(0.1f);
		DoPopScreen();
	}
	
	/// <summary>
	/// Sets each billboard's arrow from the message, using None when the message has no entry for
	/// that character, and makes a dead character's model visible only while it carries an arrow.
	/// </summary>
	private void OnShowTargetArrowRequest(ShowTargetArrowRequest msg)
	{
		for(int i = 0; i < _billboards.Count; i++ )
		{
			CharacterBillboard billboard = _billboards[i];
			Character c = billboard.getCharacter();
			CharacterSpawnController csc = billboard.getSpawner();
			
			CharacterBillboard.ArrowType at = CharacterBillboard.ArrowType.None;
			
			if(msg.arrowTypeForChar(c) != null)
			{
				at = msg.arrowTypeForChar(c).arrowType;
			}
			
			billboard.setArrow( at );
				if(csc != null)
				{
					if(c.dead && at != CharacterBillboard.ArrowType.None)
					{
						csc.controller.showIfDead(true);
					}
					else
					{
						csc.controller.showIfDead(false);
					}
				}
		}
	}
	
	
	/// <summary>
	/// Highlights the billboard and model whose uniqueID matches c, unhighlights all others, then
	/// points the ability HUD at c.
	/// </summary>
	private void selectCharacter(Character c)
	{

		//hide all highlight markers

		foreach(CharacterBillboard b in _billboards)
		{
			if(b.getCharacter().uniqueID == c.uniqueID)
			{
				b.setHighlight(true);
				b.getSpawner().controller.highlight(true);
			}
			else
			{
				b.setHighlight(false);
				b.getSpawner().controller.highlight(false);
			}
		}


		missionAbilityHUD.setCharacter(c);
	}
	
	/// <summary>
	/// Ignores IDs with no spawn controller, shows the ability HUD, copies cooldowns by position,
	/// then selects the character. Cooldowns beyond the ability count are dropped and abilities
	/// past the message's list keep their values; for example, 3 abilities and 2 cooldowns update
	/// only the first two.
	/// </summary>
	virtual protected void OnSelectCharacterMessage(SelectCharacterMessage msg)
	{
		CharacterSpawnController csc = visualScriptController.getSpawnControllerForCharacter(msg.uniqueID);
		if(csc == null) return;
		
		Character c = csc.character;
		
		OnToggleAbilityHUD(new ToggleAbilityHUD(true));
		
		//copy cooldowns to the new select characters abilities
		for(int i = 0; i < c.abilities.Count; i++)
		{
			if(i < msg.abilityCooldowns.Count)
			{
				c.abilities[i].cooldownRemaining = msg.abilityCooldowns[i];
			}
		}
		
		selectCharacter(c);
	}

	/// <summary>
	/// Attacks are counted for the tutorial only when a tutorial manager exists.
	/// </summary>
	void OnTutorialCounterPlayerAttackMessage(TutorialCountPlayerAttackMessage msg)
	{
		if (TutorialManager.Instance != null)
		{
			TutorialManager.Instance.CountPlayerAttack();
		}
	}

	void OnTutorialCountEnemyAttackMessage(TutorialCountEnemyAttackMessage msg)
	{
		if (TutorialManager.Instance != null)
		{
			TutorialManager.Instance.CountEnemyAttack();
		}
	}
	
	/// <summary>
	/// The back button acts like the autoplay HUD quit button and does nothing while that button is
	/// not interactable.
	/// </summary>
	public override void OnBackButtonClicked()
	{
		if (autoplayHUD.quitButton.interactable)
		{
			autoplayHUD.quitButton.onClick.Invoke();
		}
	}
}
