/*
 * Runs one turn-based battle, from setup through each character's turn to the reported result.
 * activateNextCharacter picks the actor (queued special actions first, else the top initiative
 * once someone reaches TURN_GO_THRESHOLD), lets the AI or a player click choose the action, and
 * fills an AnimationSequenceGroup that QueueAnimationGroup hands to the on-screen visual script or
 * to an autobattle controller. useAbilityOnTarget and evaluateAttack resolve hits, modifiers,
 * reflection, lifesteal, guardian sharing and deaths. Without a visualizer, tick paces turns and
 * enforces timeouts; with one, each group's completion callback starts the next turn. endStage
 * then advances the stage or sends results once, guarded by _missionState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Shared;
using Assets.Scripts.Game.Tutorial;
using Engine.Utility;
using Messages;
using Messages.account;
using Messages.currency;
using Messages.hero;
using Messages.login;
using Messages.mission;
using Messages.quest;
using UnityEngine;

public class MissionInstance : BaseMissionData
{
  /// <summary>
  /// Initiative a character must reach to be picked for a regular turn; deactivateCurrentCharacter
  /// subtracts it after that turn, so any surplus carries over. It is static and not readonly, so
  /// changing it affects every instance at once.
  /// </summary>
  public static float TURN_GO_THRESHOLD = 100;

  /// <summary>
  /// Invoked by sendSimulationResults with the ticket, node, result, duration in milliseconds and
  /// last stage, so simulated combat gets its outcome without a server request.
  /// </summary>
  public delegate void MissionResultCallback(RxMission_MissionResultInfo resultInfo);

  /// <summary>
  /// Lifecycle guard: tick runs turns only while it is Active; quitMission sets PendingEnd,
  /// sendMissionResults sets PendingResults and Shutdown sets Completed. activateNextCharacter,
  /// quitMission and sendMissionResults all return early in the later states.
  /// </summary>
  protected BaseMissionData.MissionInstanceState _missionState;
  /// <summary>
  /// True only after activateNextCharacter has handed a player-team turn to input; clickedCharacter
  /// clears it once a click is accepted, so a second click during the attack is refused.
  /// </summary>
  public bool acceptingUserClicks;
  /// <summary>
  /// Set by instantWinBattle; the next activateNextCharacter call consumes it and returns without
  /// starting a turn, so the loop stops after a forced win.
  /// </summary>
  protected bool instantCompleteRequested;
  /// <summary>
  /// May be null; sendSimulationResults calls it only when set.
  /// </summary>
  private MissionResultCallback _resultCallback;

  /// <summary>
  /// The character whose turn is in progress; deactivateCurrentCharacter and endStage clear it.
  /// Player clicks and AI choices act on its behalf.
  /// </summary>
  protected Character _currentlyActiveCharacter;
  /// <summary>
  /// Reset to the actor's first ability at each turn start; requestUseAbility switches it when the
  /// player picks another.
  /// </summary>
  protected Ability _currentlyActiveAbility;

  /// <summary>
  /// While autoplay is Paused, the player-selected character and ability live here;
  /// clickedCharacter then stores the chosen target as that character's cachedAction instead of
  /// attacking.
  /// </summary>
  protected Character _autoPlayCurrentCharacter;
  protected Ability _autoPlayPausedCurrentAbility;

  /// <summary>
  /// Element, rank and weak-hit modifiers are loaded once in the constructor from effectsData, as
  /// percent values divided by 100, and applied in evaluateAttack.
  /// </summary>
  private float _elementAdvantageCritMod;
  private float _elementAdvantageAimMod;

  private float _elementDisadvantageCritMod;
  private float _elementDisadvantageAimMod;

  private float _rankDamageMod;
  private float _rankAimMod;

  private float _weakHitDamageMod;
  private float _weakHitCritMod;

  public static bool verboseAttackDebug = false;
  public static bool verboseAIDebug = false;

  /// <summary>
  /// Packet pool: GetOrCreatePacket moves packets into _inUsePackets, ReleasePacketToPool returns
  /// them to _availablePackets, and ReleaseAllPacketsToPool reclaims anything still in use at the
  /// start of every activateNextCharacter.
  /// </summary>
  private List<AttackPacket> _inUsePackets = new List<AttackPacket>(50);
  private Queue<AttackPacket> _availablePackets = new Queue<AttackPacket>();

  /// <summary>
  /// Set once a turn's work is done (by deactivateCurrentCharacter without a visualizer, or by
  /// doAIAction when the AI finds no action) and cleared when activateNextCharacter starts a turn;
  /// tick only advances the loop while it is true.
  /// </summary>
  protected bool _nextCharacterAllowed;
  /// <summary>
  /// Target picked by clicking an enemy during autoplay; doAIAction offers it to HeroAIManager for
  /// player characters only, and preStageBegin clears it each stage.
  /// </summary>
  protected Character _autoPlayTargettedCharacter;
  protected Character _hintTargettedCharacter;

  /// <summary>
  /// Pending out-of-turn actions (counterattacks, free attacks, revenge, free actions, delayed
  /// resurrections, no-ops), kept sorted by action type; activateNextCharacter serves the head
  /// before any initiative-based turn.
  /// </summary>
  private List<SpecialActionContainer> _specialActions = new List<SpecialActionContainer>();

  /// <summary>
  /// When true, tick runs several turns per call and results go to _resultCallback rather than to
  /// the server.
  /// </summary>
  protected bool _simulateCombat;

  /// <summary>
  /// Seconds tick waits after a turn ends before starting the next one without a visualizer: one
  /// second in normal play, none in simulation.
  /// </summary>
  protected const float TURN_DELAY_TIME = 1.0f;
  protected const float TURN_DELAY_TIME_SIM = 0.0f;
  /// <summary>
  /// Simulated seconds added to _missionDuration for each counted turn, read from gameDefs with a
  /// default of 1.5.
  /// </summary>
  protected float _sim_time_per_turn;

  /// <summary>
  /// Countdown set by activateNextCharacter and reduced by tick only while _nextCharacterAllowed is
  /// true, so the delay is measured from the end of the previous turn.
  /// </summary>
  protected float nextCharacterTime;

  /// <summary>
  /// Turns run per tick in simulation; the larger count applies while a raid start dialog is
  /// active.
  /// </summary>
  protected const int SIM_TURNS_PER_TICK = 6;
  protected const int LOADING_SCREEN_SIM_TURNS_PER_TICK = 25;

  /// <summary>
  /// Simulated time, not wall-clock time: each counted turn adds _sim_time_per_turn. With the
  /// defaults of 180 and 1.5, the mission timeout trips once more than 120 counted turns have run
  /// (121 turns give 181.5).
  /// </summary>
  protected float _missionDuration = 0;
  protected float _missionTimeOut;
  /// <summary>
  /// _tickTimeOut counts real tick time down and is reset to _maxTickTimeOut whenever a turn is
  /// counted; reaching zero ends the mission with a Timeout result.
  /// </summary>
  protected float _maxTickTimeOut;
  protected float _tickTimeOut;

  /// <summary>
  /// Set true at the start of each activateNextCharacter call and false when a special action is
  /// served; the simulation loop adds turn time and resets the tick timeout only when the previous
  /// activation left it true.
  /// </summary>
  protected bool _shouldLastActionCountTowardsSimulationTime = false;

  /// <summary>
  /// Set by continueMission and reported as isContinued in every results request.
  /// </summary>
  protected bool _didContinue = false;

  /// <summary>
  /// Constant of the armor curve in getArmorDamageMod; the initializer is replaced in the
  /// constructor by the gameDefs value.
  /// </summary>
  private int _armorDilutionFactor = 1000;

  /// <summary>
  /// When false, results requests set disableRewards; the tournament request sets it regardless.
  /// </summary>
  public bool grantRewardsOnMissionSuccess = true;
  public bool showVictoryScreenOnMissionSuccess = true;

  /// <summary>
  /// Starts as Defeat; sendBattleComplete sets Victory, tick's timeouts set Timeout and tick's
  /// exception handlers set Error.
  /// </summary>
  public RxMission_MissionResult missionResult = RxMission_MissionResult.Defeat;


  /// <summary>
  /// Once initFakeVisualizer sets it, animation groups and shutdown go to this controller instead
  /// of the event-driven visual script.
  /// </summary>
  protected VisualScriptController _autobattleVSC;


  /// <summary>
  /// Opposing characters of the current actor that taunt and are neither stunned nor asleep,
  /// rebuilt at every turn start.
  /// </summary>
  protected List<Character> tauntingEnemies = new List<Character>();

  // The # of turns to wait before applying a compounding percent buff to all attacks of all characters.
  private readonly int _pvpEnrageCharacterTurnsStart;
  // How often, in character turns, the percent buff is applied again
  private readonly int _pvpEnrageCharacterTurnsRepeat;

  protected BattleDetailTracker battleDetailTracker;

  /// <summary>
  /// Reads tuning from gameDefs and effectsData once; the values are copied into float fields, so
  /// later data changes don't reach a running instance. Disadvantage and weak-hit values are also
  /// negated, so a weakHitDamageMod of 30 becomes -0.3 and a weak hit keeps 0.7 of its damage.
  /// </summary>
  public MissionInstance(MissionInfo info, bool simulateCombat = false, MissionResultCallback resultCallback = null) : base(info)
  {
    // These debug flags are static, so constructing any instance resets them for every instance.
    verboseAttackDebug = BuildConfig.GetBoolConfigValue("COMBAT_DEBUG");
    verboseAIDebug = BuildConfig.GetBoolConfigValue("AI_DEBUG");
    _simulateCombat = simulateCombat;
    _resultCallback = resultCallback;
    // Defaults apply when gameDefs has no entry: 180 seconds for the mission, 5 for the tick
    // timeout and 1.5 per turn.
    _missionTimeOut = GameDataManager.gameDefs.GetFloat("mission_time_out", 180.0f);
    _maxTickTimeOut = GameDataManager.gameDefs.GetFloat("mission_tick_time_out", 5.0f);
    _sim_time_per_turn = GameDataManager.gameDefs.GetFloat("mission_raid_time_per_turn", 1.5f);
      
    _armorDilutionFactor = GameDataManager.gameDefs.GetInt("armorDilutionFactor");


    _tickTimeOut = _maxTickTimeOut;

    _elementAdvantageCritMod = GameDataManager.effectsData["factorAdvantageCritMod"] / 100.0f;
    _elementAdvantageAimMod = GameDataManager.effectsData["factorAdvantageAimMod"] / 100.0f;

    _elementDisadvantageCritMod = -GameDataManager.effectsData["factorDisadvantageCritMod"] / 100.0f;
    _elementDisadvantageAimMod = -GameDataManager.effectsData["factorDisadvantageAimMod"] / 100.0f;

    _weakHitDamageMod = -GameDataManager.effectsData["weakHitDamageMod"] / 100.0f;
    _weakHitCritMod = -GameDataManager.effectsData["weakHitCritMod"] / 100.0f;

    _rankDamageMod = GameDataManager.effectsData["rankDamageMod"] / 100.0f;
    _rankAimMod = GameDataManager.effectsData["rankAimMod"] / 100.0f;

    // PvP enrage starts after 120 character turns and repeats every 7 unless gameDefs overrides
    // them; see characterTurnTaken.
    _pvpEnrageCharacterTurnsStart = GameDataManager.gameDefs.GetIntWithDefault("pvpEnrageCharacterTurnsStart", 120);
    _pvpEnrageCharacterTurnsRepeat = GameDataManager.gameDefs.GetIntWithDefault("pvpEnrageCharacterTurnsRepeat", 7);

    battleDetailTracker = new BattleDetailTracker();
  }

  /// <summary>
  /// Gives this instance its own VisualScriptController; animation groups queued before this call
  /// still go out through PlayVisualScriptMessage.
  /// </summary>
  public void initFakeVisualizer(bool forceSaveReplay)
  {
    _autobattleVSC = new VisualScriptController(missionInfo, forceSaveReplay);
  }

  /// <summary>
  /// Idempotent: once the state is Completed, further calls do nothing. sendMsg false skips firing
  /// ShutdownMissionEvent.
  /// </summary>
  public void Shutdown(bool sendMsg = true)
  {
    if (_missionState != MissionInstanceState.Completed)
    {
      _missionState = MissionInstanceState.Completed;

      if (_autobattleVSC != null)
      {
        _autobattleVSC.shutdown();
      }

      if (sendMsg)
      {
        EventManager.fire(new ShutdownMissionEvent(missionInfo));
      }
    }
  }

  public bool HasShutDown()
  {
    return _missionState == MissionInstanceState.Completed;
  }

  public void setCustomDebugLevel(int level)
  {
    missionInfo.__SetCustomMissionDebugLevel(level);
  }

  /// <summary>
  /// Reports a timeout remotely with the mission file, progress, stage, reason and the
  /// space-separated xmlNames of both teams; it only logs, and tick ends the mission afterwards.
  /// </summary>
  private void throwTimeout(string reason)
  {
    string heroNames = string.Empty;
    string enemyNames = string.Empty;
    foreach (Character character in getCharactersFromTeam(Team.TeamType.Player, false, true))
    {
      heroNames += character.xmlName + " ";
    }

    foreach (Character character in getCharactersFromTeam(Team.TeamType.Opponent, false, true))
    {
      enemyNames += character.xmlName + " ";
    }

    RxLog.Error(
        "MissionInstance Timeout", RxLog.ReportingMethod.LocalAndRemote,
        new Dictionary<string, string>()
        {
                {"mission", string.Empty + missionInfo.missionXMLFilename},
                {"progress", GetProgress().ToString()},
                {"stage", string.Empty + _currentStage},
                {"type", reason},
                {"heroes", heroNames},
                {"enemies", enemyNames},
                {"duration", string.Empty + _missionDuration}
        });
  }

  /// <summary>
  /// Frame-driven pump of the turn loop, acting only while the state is Active. Without a
  /// visualizer it enforces a tick timeout and a simulated-duration timeout and paces turns through
  /// nextCharacterTime; with a visualizer it starts a turn only when _nextCharacterAllowed has been
  /// set. Any exception from a turn is logged remotely and ends the mission with an Error result.
  /// </summary>
  public void tick(float amt)
  {
    bool playedNextStage = false;
    if (_missionState == MissionInstanceState.Active)
    {
      if (!visualizerAttached)
      {
        // The tick timeout fires after _maxTickTimeOut seconds of ticks in which no turn was
        // counted. Replay recording is turned off before quitting, so the timed-out battle is not
        // kept as a replay.
        if (_tickTimeOut <= 0)
        {
          throwTimeout("tick timeout");
          missionResult = RxMission_MissionResult.Timeout;

          // The instance's own autobattle controller is preferred; the global
          // VisualScriptController instance is the fallback.
          if (_autobattleVSC != null && _autobattleVSC.replayData != null)
          {
            _autobattleVSC.disableReplayRecording();
          }
          else if (VisualScriptController.instance != null && VisualScriptController.instance.replayData != null)
          {
            VisualScriptController.instance.disableReplayRecording();
          }
          quitMission();
          return;
        }

        _tickTimeOut -= amt;
      }


      if (_nextCharacterAllowed)
      {
        if (!visualizerAttached)
        {
          // Compares simulated duration, so this timeout depends on how many turns were counted,
          // not on frames or real time.
          if (_missionDuration > _missionTimeOut)
          {
            throwTimeout("mission timeout");
            missionResult = RxMission_MissionResult.Timeout;

            if (_autobattleVSC != null && _autobattleVSC.replayData != null)
            {
              _autobattleVSC.disableReplayRecording();
            }
            else if (VisualScriptController.instance != null && VisualScriptController.instance.replayData != null)
            {
              VisualScriptController.instance.disableReplayRecording();
            }

            quitMission();
            return;
          }

          nextCharacterTime -= amt;

          if (nextCharacterTime <= 0)
          {
            // Simulation runs up to numTurnsPerTick turns in this one tick, stopping early once a
            // turn leaves _nextCharacterAllowed false, for example when the mission has ended.
            if (_simulateCombat)
            {
              try
              {
                int numTurnsPerTick = SIM_TURNS_PER_TICK;
                if (RaidStartDialogController.RaidStartsActive > 0)
                {
                  numTurnsPerTick = LOADING_SCREEN_SIM_TURNS_PER_TICK;
                }

                for (int i = 0; i < numTurnsPerTick; i++)
                {
                  if (!_nextCharacterAllowed)
                  {
                    break;
                  }

                  // Only a turn that followed a regular activation counts: special actions leave
                  // the flag false, so counterattacks and similar add no simulated time and do not
                  // reset the tick timeout.
                  if (_shouldLastActionCountTowardsSimulationTime)
                  {
                    _missionDuration += _sim_time_per_turn;
                    _tickTimeOut = _maxTickTimeOut;
                  }

                  activateNextCharacter();
                  playedNextStage = true;
                }
              }
              catch (Exception ex)
              {
                RxLog.Error(
                    "MissionInstance exception", RxLog.ReportingMethod.LocalAndRemote,
                    new Dictionary<string, string>()
                    {
                          {"error", ex.ToString()},
                          {"missionXml", missionInfo.missionXMLFilename},
                          {"team", missionInfo.primaryTeam != null ? missionInfo.primaryTeam.ToDebugString() : "n/a"}
                    });
                missionResult = RxMission_MissionResult.Error;
                quitMission();
              }
            }
            else
            {

              try
              {
                // Outside simulation every turn counts towards duration and resets the tick
                // timeout, whatever the flag says.
                _missionDuration += _sim_time_per_turn;
                _tickTimeOut = _maxTickTimeOut;
                activateNextCharacter();
                playedNextStage = true;
              }
              catch (Exception ex)
              {
                RxLog.Error(
                    "MissionInstance exception", RxLog.ReportingMethod.LocalAndRemote,
                    new Dictionary<string, string>()
                    {
                          {"error", ex.ToString()},
                          {"missionXml", missionInfo.missionXMLFilename},
                          {"team", missionInfo.primaryTeam != null ? missionInfo.primaryTeam.ToDebugString() : "n/a"}
                    });
                missionResult = RxMission_MissionResult.Error;
                quitMission();
              }
            }
          }
        }
        else
        {
          // With a visualizer, the next turn starts immediately here when something, such as
          // doAIAction finding no action, has set _nextCharacterAllowed.
          activateNextCharacter();
          playedNextStage = true;
        }
      }
    }

    // Restarts the loop after a pause: activateNextCharacter returns early while combat is paused,
    // so on the first unpaused tick that started no turn, a turn is started here. Saving the
    // paused state afterwards keeps this from firing on later ticks.
    if (!playedNextStage && _combatWasPaused && !_combatIsPaused)
    {
      activateNextCharacter();
    }

    _combatWasPaused = _combatIsPaused;
  }

  /// <summary>
  /// Tells every passive effect of every character not under Amnesia that a turn has begun; the
  /// report methods below follow the same pattern and differ in the hook called and, for
  /// reportAttack, in which characters are told.
  /// </summary>
  public void reportTurnBegin(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord)
  {
    foreach (Character character in allCharacters)
    {
      if (!character.hasEffectOfType(CombatEffect.EffectType.Amnesia))
      {
        foreach (Ability iterAbility in character.passives)
        {
          foreach (AbilityPassiveEffect iterPassiveEffect in iterAbility.passiveEffects)
          {
            iterPassiveEffect.turnBegin(this, seqItem, attackRecord);
          }
        }
      }
    }
  }

  /// <summary>
  /// Calls reactToEffect on every passive effect; characters under Amnesia are skipped, so their
  /// passives do not react.
  /// </summary>
  public void reportEffect(MissionInstance mission, Character attacker, Character target, CombatEffect effect, AnimationSequenceItem seqItem, AttackRecord attackRecord)
  {
    // go through all characters and all passives and tell them about this event so they can react (probably by firing special actions)
    foreach (Character character in allCharacters)
    {
      if (!character.hasEffectOfType(CombatEffect.EffectType.Amnesia))
      {
        foreach (Ability iterAbility in character.passives)
        {
          foreach (AbilityPassiveEffect iterPassiveEffect in iterAbility.passiveEffects)
          {
            iterPassiveEffect.reactToEffect(this, attacker, target, effect, seqItem, attackRecord);
          }
        }
      }
    }
  }

  /// <summary>
  /// Same broadcast as reportEffect, but through reactToEffectPurged for effects being removed.
  /// </summary>
  public void reportEffectPurged(MissionInstance mission, Character attacker, Character target, CombatEffect effect, AnimationSequenceItem seqItem, AttackRecord attackRecord)
  {
    // go through all characters and all passives and tell them about this event so they can react (probably by firing special actions)
    foreach (Character character in allCharacters)
    {
      if (!character.hasEffectOfType(CombatEffect.EffectType.Amnesia))
      {
        foreach (Ability iterAbility in character.passives)
        {
          foreach (AbilityPassiveEffect iterPassiveEffect in iterAbility.passiveEffects)
          {
            iterPassiveEffect.reactToEffectPurged(this, attacker, target, effect, seqItem, attackRecord);
          }
        }
      }
    }
  }

  /// <summary>
  /// Two passes: reactToAttack for the characters getCharactersFromTeam returns for the attacker's
  /// team, then reactToHit for those of the initial target's team. Each hook receives
  /// packet.attacker or packet.initialTarget, not the listening character.
  /// </summary>
  public void reportAttack(AttackPacket packet, AnimationSequenceItem seqItem, Ability.AttackPhase attackPhase, AttackRecord attackRecord)
  {
    // go through all characters and all passives and tell them about this event so they can react (probably by firing special actions)
    var otherCharacters = getCharactersFromTeam(packet.attacker.teamType, true, true);
    foreach (Character character in otherCharacters)
    {
      if (!character.hasEffectOfType(CombatEffect.EffectType.Amnesia))
      {
        foreach (Ability iterAbility in character.passives)
        {
          foreach (AbilityPassiveEffect iterPassiveEffect in iterAbility.passiveEffects)
          {
            iterPassiveEffect.reactToAttack(this, packet.attacker, packet, attackPhase, seqItem, attackRecord);
          }
        }
      }
    }

    // Packets without an ability, or with one that cannot hit enemies, skip the hit pass.
    if (packet.ability != null && packet.ability.canHitEnemies())
    {
      var targetTeamCharacters = getCharactersFromTeam(packet.initialTarget.teamType, true, true);
      foreach (Character character in targetTeamCharacters)
      {
        if (!character.hasEffectOfType(CombatEffect.EffectType.Amnesia))
        {
          foreach (Ability iterAbility in character.passives)
          {
            foreach (AbilityPassiveEffect iterPassiveEffect in iterAbility.passiveEffects)
            {
              iterPassiveEffect.reactToHit(this, packet.initialTarget, packet, attackPhase, seqItem, attackRecord);
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Virtual; every character's passives are told about damage to any target, not only to
  /// themselves.
  /// </summary>
  public virtual void ReportDamageTaken(Character target, AttackPacket packet, AnimationSequenceItem seqItem)
  {
    // go through all characters and all passives and tell them about this event so they can react (probably by firing special actions)
    foreach (Character character in allCharacters)
    {
      if (!character.hasEffectOfType(CombatEffect.EffectType.Amnesia))
      {
        foreach (Ability iterAbility in character.passives)
        {
          foreach (AbilityPassiveEffect iterPassiveEffect in iterAbility.passiveEffects)
          {
            iterPassiveEffect.takeDamage(this, target, packet, seqItem);
          }
        }
      }
    }
  }

  /// <summary>
  /// Prepares the player team once per mission, before the first stage: a sequence per character,
  /// missionBegin, optional HP carry-over, starting cooldowns and guild war perks, then the group
  /// is queued and the first stage entered through preStageBegin.
  /// </summary>
  public void beginMission(Dictionary<RxGukey, float> characterHealthFractions = null)
  {
    // Each player character gets a zero-length wait item so missionBegin has a sequence item to
    // attach visual effects to.
    animationGroup = new AnimationSequenceGroup();
    playerTeam = missionInfo.primaryTeam;

    foreach (Character character in playerTeam.getCharacters())
    {
      AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(character);
      AnimationSequenceItem_WaitForTime initialSeqItem = new AnimationSequenceItem_WaitForTime(0.0f);
      sequence.addSequenceItem(initialSeqItem);

      character.missionBegin(this, _currentArea, getTeam(character.teamType), initialSeqItem);

      // Adjust current character hp if the passed in data has a value for this character
      if (characterHealthFractions.NonNull() && characterHealthFractions.ContainsKey(character.uniqueID))
      {
        // HP is scaled from a fraction of max HP: 0.4 of 2000 sets current HP to 800. Characters
        // without an entry keep the HP missionBegin gave them.
        float healthFractionRemaining = characterHealthFractions[character.uniqueID];
        float maxHealth = character.getStatValue(Character.StatType.HP);
        float currentHealth = healthFractionRemaining * maxHealth;
        character.setCurrentHP(currentHealth);
      }

      // Cooldowns start at initialCooldown here; continueMission resets them to zero instead.
      foreach (Ability ability in character.abilities)
      {
        ability.cooldownRemaining = ability.initialCooldown;
      }
    }
    // applyPerksToTeam returns immediately for anything but guild war missions.
    applyPerksToTeam(playerTeam, missionInfo.playerTeamPerkManager);

    QueueAnimationGroup();

    preStageBegin();
  }

  /// <summary>
  /// Turns guild war perk values into long-lived passive effects (duration 999) on each team
  /// member, added straight to the effects list rather than through addEffect. Damage and defense
  /// each sum the normal and home-node perks, so perks of 10 and 5 give one PassiveAllDamageBuff
  /// carrying 15 rather than two effects.
  /// </summary>
  private void applyPerksToTeam(Team team, PerkManager perkManager)
  {
    if (missionInfo.missionType != MissionType.GuildWarPvE
        && missionInfo.missionType != MissionType.GuildWarPvP)
    {
      return;
    }

    foreach (Character c in team.getCharacters())
    {
      if (perkManager.getPerkData(RxAccount_PerkType.GuildWar_CritBoost) > 0)
      {
        var effect = CombatEffect.factory(
            null, c, CombatEffect.EffectType.PassiveCritBuff, 999, false,
            perkManager.getPerkData(RxAccount_PerkType.GuildWar_CritBoost),
            string.Empty,
            false, 0, string.Empty);
        c.effects.Add(effect);
      }

      if (perkManager.getPerkData(RxAccount_PerkType.GuildWar_SpeedBoost) > 0)
      {
        var effect = CombatEffect.factory(
            null, c, CombatEffect.EffectType.PassiveSpeedBuff, 999, false,
            perkManager.getPerkData(RxAccount_PerkType.GuildWar_SpeedBoost),
            string.Empty,
            false, 0, string.Empty);
        c.effects.Add(effect);
      }

      if (perkManager.getPerkData(RxAccount_PerkType.GuildWar_DamageBoost) > 0 ||
          perkManager.getPerkData(RxAccount_PerkType.GuildWar_HomeNodeDamageBoost) > 0)
      {
        var effect = CombatEffect.factory(
            null, c, CombatEffect.EffectType.PassiveAllDamageBuff, 999, false,
            perkManager.getPerkData(RxAccount_PerkType.GuildWar_DamageBoost) +
            perkManager.getPerkData(RxAccount_PerkType.GuildWar_HomeNodeDamageBoost),
            string.Empty,
            false, 0, string.Empty);
        c.effects.Add(effect);
      }

      if (perkManager.getPerkData(RxAccount_PerkType.GuildWar_DefenseBoost) > 0 ||
          perkManager.getPerkData(RxAccount_PerkType.GuildWar_HomeNodeDefenseBoost) > 0)
      {
        var effect = CombatEffect.factory(
            null, c, CombatEffect.EffectType.PassiveAllDamageReduction, 999, false,
            perkManager.getPerkData(RxAccount_PerkType.GuildWar_DefenseBoost) +
            perkManager.getPerkData(RxAccount_PerkType.GuildWar_HomeNodeDefenseBoost),
            string.Empty,
            false, 0, string.Empty);
        c.effects.Add(effect);
      }
    }
  }

  /// <summary>
  /// Drops the autoplay target so a target picked in one stage does not carry into the next stage's
  /// opponents.
  /// </summary>
  public override void preStageBegin()
  {
    _autoPlayTargettedCharacter = null;
    base.preStageBegin();
  }

  /// <summary>
  /// Sets up and starts one stage. Perks go on opponents first, then the leader flag, then
  /// initiative from speed, then missionBegin for opponents and stageBegin for everyone, and
  /// finally the group is queued and the first turn started.
  /// </summary>
  public override void beginStage()
  {
    if (verboseAttackDebug) RxLog.Log("------------------- Begin Stage " + (_currentStage + 1) + " -----------------");
    animationGroup = new AnimationSequenceGroup();

    AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(null);
    AnimationSequenceItem_WaitForTime initialSeqItem = new AnimationSequenceItem_WaitForTime(0.0f);
    initialSeqItem.addEffect(new EffectSequence_FireEvent(new StageBeginMessage(_currentStage + 1), 0));

    // Apply before mission begin, because some effects such as paralysis can depend on mission begin, such as determining an ordering in another passive. (Riwen - Riposte).
    // But apply it before setting the leader because leader is granted a buff immediately after setting the leader, in MissionEndListener.
    applyPerksToTeam(opponentTeam, missionInfo.opponentTeamPerkManager);
    if (missionInfo.missionType == MissionType.PathOfTheAncients)
    {
      foreach (Character c in opponentTeam.getCharacters())
      {
        // Path of the Ancients opponents take their rank from the local player's current progress
        // rank, which feeds the rank aim and damage modifiers in evaluateAttack.
        c.rank = ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentRank();
      }
    }

    // The first opponent returned becomes leader; with no opponents, no leader is set.
    if (getCharactersFromTeam(Team.TeamType.Opponent, false, true).Count > 0)
    {
      getCharactersFromTeam(Team.TeamType.Opponent, false, true)[0].leader = true;
    }

    // get each character's current speed and set that as the initiative
    foreach (Character character in allCharacters)
    {
      // Initiative restarts every stage from speed, so a character with speed 120 already exceeds
      // TURN_GO_THRESHOLD and acts before any initiative is added.
      character.setStatBaseValue(Character.StatType.Initiative, character.getStatValue(Character.StatType.Speed));
    }

    foreach (Character character in allCharacters)
    {
      sequence = animationGroup.getOrCreateSequenceForCharacter(character);
      AnimationSequenceItem_WaitForTime statSeqItem = new AnimationSequenceItem_WaitForTime(0.0f);
      sequence.addSequenceItem(statSeqItem);
      statSeqItem.elapsedTimeMarker = 0;
      // Only opponents get missionBegin and fresh cooldowns here; the player team had both in
      // beginMission, so they are not repeated each stage.
      if (character.teamType == Team.TeamType.Opponent)
      {
        character.missionBegin(this, _currentArea, getTeam(character.teamType), statSeqItem);

        foreach (Ability ability in character.abilities)
        {
          ability.cooldownRemaining = ability.initialCooldown;
        }
      }

      character.stageBegin(this, _currentStage + 1, _currentArea, statSeqItem);

      // HP and effect displays refresh after stageBegin so changes it made show at stage start.
      statSeqItem.addEffect(new EffectSequence_UpdateHP(character, 0));
      statSeqItem.addEffect(new EffectSequence_UpdateEffects(character, 0));
    }

    QueueAnimationGroup();
    // Starts the turn loop directly; later turns come from tick or from animation completion
    // callbacks.
    activateNextCharacter();

    TutorialManager.Instance.CountStageStarts();
  }

  /// <summary>
  /// Linear search over allCharacters; returns null when no character has the ID.
  /// </summary>
  public Character getCharacterByID(RxGukey uniqueID)
  {
    foreach (Character c in allCharacters)
    {
      if (c.uniqueID == uniqueID)
      {
        return c;
      }
    }

    return null;
  }

  /// <summary>
  /// Handles a tap on a character. It is ignored unless the mission is Active or when the character
  /// is Immutable. Under Active autoplay, tapping a non-player character sets or toggles the
  /// autoplay target. Otherwise the tapped character must survive the stealth, taunt and ability
  /// filters, and then either becomes the paused autoplay choice or is attacked, ending the turn.
  /// COMBAT_TEST_ONLY_DEBUG leaves the completion callback unset, so the next turn does not start
  /// on its own.
  /// </summary>
  public void clickedCharacter(RxGukey uniqueID, bool COMBAT_TEST_ONLY_DEBUG = false)
  {
    if (_missionState != MissionInstanceState.Active)
    {
      return;
    }

    Character c = null;
    // The loop does not stop at a match, so with duplicate IDs the last match is used.
    foreach (Character i in allCharacters)
    {
      if (i.uniqueID == uniqueID)
      {
        c = i;
      }
    }

    if (c == null)
    {
      RxLog.Error("Got clickedCharacter with an unknown uniqueID of " + uniqueID);
      return;
    }

    if (c.hasEffectOfType(CombatEffect.EffectType.Immutable))
    {
      return;
    }

    Ability ability = _currentlyActiveAbility;
    // While paused, the ability chosen for the paused autoplay selection is the one checked and
    // cached.
    if (autoPlayState == AutoplayState.Paused)
    {
      ability = _autoPlayPausedCurrentAbility;
    }

    // A fresh group collects this click's effects; it is queued at the end, and early returns
    // leave it unqueued.
    animationGroup = new AnimationSequenceGroup();
    if (autoPlayState == AutoplayState.Active)
    {
      RxLog.Log("clickedCharacter2");
      if (c.teamType != Team.TeamType.Player) // we're on auto-play, so we use this click as a target-select
      {
        if (c.hasEffectOfType(CombatEffect.EffectType.Stealth))
        {
          return;
        }
        RxLog.Log("clickedCharacter3");
        setAutoplayTarget(c);

        return;
      }

      // Tapping a player character under Active autoplay clears any paused selection through
      // requestSelectCharacter, then continues to the normal click checks.
      requestSelectCharacter(c);
    }

    // Outside paused autoplay, clicks count only while a player turn is waiting for input.
    if (!acceptingUserClicks && autoPlayState != AutoplayState.Paused)
    {
      RxLog.Log("User clicked on character, but we aren't having that right now " + c.xmlName);
      return;
    }

    // filter away re:taunt
    List<Character> filteredTargets = new List<Character>();
    filteredTargets.AddRange(allCharacters);

    // Ignore flags come from the active ability's filters; unless they are set, the stealth and
    // taunt filters run before the ability's own filter.
    bool removeTaunt = false;
    bool removeStealth = false;
    foreach (TargettingFilter tf in _currentlyActiveAbility.targettingFilters)
    {
      if (tf.ignoreTaunt)
      {
        removeTaunt = true;
      }
      if (tf.ignoreStealth)
      {
        removeStealth = true;
      }
    }

    if (!removeStealth)
    {
      TargettingFilter_RemoveStealthedEnemies stealthFilter = new TargettingFilter_RemoveStealthedEnemies();
      filteredTargets = stealthFilter.filterTargets(filteredTargets, this, _currentlyActiveCharacter, false, c);
    }


    if (!removeTaunt)
    {
      TargettingFilter_EnemiesTaunting tauntFilter = new TargettingFilter_EnemiesTaunting();
      filteredTargets = tauntFilter.filterTargets(filteredTargets, this, _currentlyActiveCharacter, false, c);
    }

    filteredTargets = ability.filterTargets(filteredTargets, this);

    // The click is rejected unless the tapped character survives every filter.
    if (!filteredTargets.Contains(c))
    {
      RxLog.Log("Clicked character is not in the valid targets list for the current ability");
      return;
    }

    // Paused autoplay: the chosen target and ability are cached as the selected character's
    // cachedAction, the selection is refreshed and normal time scale restored; no attack happens
    // now.
    if (autoPlayState == AutoplayState.Paused)
    {
      _autoPlayCurrentCharacter.cachedAction = new CharacterActionInfo(c, _autoPlayPausedCurrentAbility);
      requestSelectCharacter(c);
      Time.timeScale = 1.0f;
      return;
    }

    // Cleared before acting, so taps during the attack animation are refused.
    acceptingUserClicks = false;

    if (_currentlyActiveCharacter == null)
    {
      RxLog.Log("No currently active character");
      return;
    }

    // The completion callback starts the next turn once this group's animations finish.
    useAbilityOnTarget(_currentlyActiveAbility, _currentlyActiveCharacter, c);

    if (!COMBAT_TEST_ONLY_DEBUG)
    {
      animationGroup.scriptCompleteDelegate = activateNextCharacter;
    }

    // deactivateCurrentCharacter adds a wait for the attacker's animComplete event before the
    // group is queued.
    deactivateCurrentCharacter();
    QueueAnimationGroup();
  }

  /// <summary>
  /// Performs one use of an ability, recorded in a new AttackRecord: starts the cooldown, hides the
  /// ability HUD, may redirect the hit to a guarding defender, fires AbilityUsedMessage and lets
  /// ability.apply do the work. animationGroup is created when missing, because QueueAnimationGroup
  /// leaves it null.
  /// </summary>
  public void useAbilityOnTarget(Ability ability, Character attacker, Character target)
  {
    AttackRecord record = new AttackRecord(attacker, ability, target);

    if (attacker.teamType == Team.TeamType.Player)
    {
      // Any hint target is cleared whenever a player-team character acts.
      setHintTarget(null);
    }

    if (animationGroup == null)
    {
      animationGroup = new AnimationSequenceGroup();
    }

    ability.cooldownRemaining = ability.cooldown;

    AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(null);
    AnimationSequenceItem_WaitForTime initialSeqItem = new AnimationSequenceItem_WaitForTime(0.0f);
    sequence.addSequenceItem(initialSeqItem);
    initialSeqItem.addEffect(new EffectSequence_FireEvent(new ToggleAbilityHUD(false), 0));

    // Guard redirects apply only to enemy targets: when the target has a Guarded effect whose
    // defender is alive and neither stunned nor asleep, floaty text appears over the original
    // target and the defender becomes the target. The record keeps the target it was built with,
    // and record.originalTarget is set to the defender.
    if (target.teamType != attacker.teamType)
    {
      CombatEffect effect = target.getEffectOfType(CombatEffect.EffectType.Guarded);
      if (effect != null)
      {
        Character defender = ((CombatEffect.CombatEffect_Guarded_Base)effect).defender;
        if (!defender.dead && !defender.hasEffectOfType(CombatEffect.EffectType.Stun) && !defender.hasEffectOfType(CombatEffect.EffectType.Sleep))
        {
          initialSeqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("guarded_floaty_text"), FloatyTextManager.FloatyTextType.Status), 0));
          target = defender;
          record.originalTarget = target;
        }
      }
    }

    if (verboseAttackDebug) RxLog.Log("ability used " + ability.name);
    initialSeqItem.addEffect(new EffectSequence_FireEvent(new AbilityUsedMessage(ability, attacker, target), 0));
    ability.apply(this, attacker, target, record);
  }

  /// <summary>
  /// Runs once an actor is chosen and before it acts: counts the turn, lets each living character
  /// process generalTurnTaken, and applies PvP enrage. In Arena, FriendlyBattle, GuildWarPvP and
  /// Tournament, once the count passes _pvpEnrageCharacterTurnsStart, each turn divisible by
  /// _pvpEnrageCharacterTurnsRepeat gives every living character another AllDamageBuff; with 120
  /// and 7 the stacks land on turns 126, 133, 140. Counterattacks, free attacks and free actions
  /// count as turns too.
  /// </summary>
  protected virtual void characterTurnTaken(AnimationSequenceItem seqItem)
  {
    ++characterTurnsTaken;

    foreach (Character c in allCharacters)
    {
      if (c.dead)
      {
        continue;
      }

      c.generalTurnTaken(this, seqItem);
    }

    if (missionInfo.missionType == MissionType.Arena
      || missionInfo.missionType == MissionType.FriendlyBattle
      || missionInfo.missionType == MissionType.GuildWarPvP
      || missionInfo.missionType == MissionType.Tournament)
    {
      if (characterTurnsTaken > _pvpEnrageCharacterTurnsStart
          && characterTurnsTaken % _pvpEnrageCharacterTurnsRepeat == 0)
      {
        foreach (Character c in allCharacters)
        {
          if (c.dead)
          {
            continue;
          }

          c.addEffect(
              this, c, CombatEffect.factory(
                  c, c, CombatEffect.EffectType.AllDamageBuff, 999, false, 0, "exclusive=false", false, 0, string.Empty), seqItem, null);
        }
      }
    }
  }

  /// <summary>
  /// Ends the active character's turn: queues a wait for its animComplete event, or no wait when
  /// waitForAnimComplete is false, refreshes its effects and settles initiative. Without a
  /// visualizer it then allows the next turn.
  /// </summary>
  private void deactivateCurrentCharacter(bool waitForAnimComplete = true)
  {
    if (_currentlyActiveCharacter != null)
    {
      AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(_currentlyActiveCharacter);
      AnimationSequenceItem seqItem;
      if (waitForAnimComplete)
      {
        seqItem = new AnimationSequenceItem_WaitForEvent("animComplete", _currentlyActiveCharacter.uniqueID);
      }
      else
      {
        seqItem = new AnimationSequenceItem_WaitForTime(0);
      }
      sequence.addSequenceItem(seqItem);

      // A counter, free or revenge marker means this was a bonus attack: the first marker found is
      // expired, and initiative and turnEnds are left alone, so the bonus does not use up the
      // character's regular turn.
      bool resetInitToZero = true;
      foreach (CombatEffect ce in _currentlyActiveCharacter.effects)
      {
        if (ce.type == CombatEffect.EffectType.CounterAttacking || ce.type == CombatEffect.EffectType.FreeAttacking || ce.type == CombatEffect.EffectType.RevengeAttacking)
        {
          ce.duration = 0;
          resetInitToZero = false;
          break;
        }
      }

      _currentlyActiveCharacter.effectsDirty(this, seqItem);

      if (verboseAttackDebug) RxLog.Log("deactivateCurrentCharacter for " + _currentlyActiveCharacter.xmlName + " " + resetInitToZero);
      // A regular turn spends initiative: 130 becomes 30 after subtracting TURN_GO_THRESHOLD, so
      // surplus carries into the next turn.
      if (resetInitToZero)
      {
        float init = _currentlyActiveCharacter.getStatValue(Character.StatType.Initiative);
        // Initiative of at least half of FORCED_TURN_INITIATIVE, as set for free actions, resets
        // to 0 instead, leaving no surplus.
        if (init >= CombatEffect.FORCED_TURN_INITIATIVE / 2) // to accommodate huge init changes
        {
          _currentlyActiveCharacter.setStatBaseValue(Character.StatType.Initiative, 0);
        }
        else
        {
          _currentlyActiveCharacter.setStatBaseValue(Character.StatType.Initiative,
              _currentlyActiveCharacter.getStatValue(Character.StatType.Initiative) - TURN_GO_THRESHOLD);
        }
        if (verboseAttackDebug) RxLog.Log("   now has init of " + _currentlyActiveCharacter.getStatValue(Character.StatType.Initiative));
        _currentlyActiveCharacter.turnEnds(this, seqItem);
      }
      _currentlyActiveCharacter = null;
    }

    // With a visualizer, the next turn is started by the group's completion callback instead of by
    // tick.
    if (!visualizerAttached)
    {
      _nextCharacterAllowed = true;
    }
  }

  /// <summary>
  /// Comparator for List.Sort that puts the next actor first: higher initiative, then higher speed,
  /// then higher speed as returned with the true flag, more stars, higher level, and finally higher
  /// hash code as a consistent tiebreak. Calling CompareTo on p2 with p1 makes every step
  /// descending.
  /// </summary>
  private int sortForAttackOrder(Character p1, Character p2)
  {
    if (p2.getStatValue(Character.StatType.Initiative) != p1.getStatValue(Character.StatType.Initiative))
    {
      return p2.getStatValue(Character.StatType.Initiative).CompareTo(p1.getStatValue(Character.StatType.Initiative));
    }

    if (p2.getStatValue(Character.StatType.Speed) != p1.getStatValue(Character.StatType.Speed))
    {
      return p2.getStatValue(Character.StatType.Speed).CompareTo(p1.getStatValue(Character.StatType.Speed));
    }

    if (p2.getStatValue(Character.StatType.Speed, true) != p1.getStatValue(Character.StatType.Speed, true))
    {
      return p2.getStatValue(Character.StatType.Speed, true).CompareTo(p1.getStatValue(Character.StatType.Speed, true));
    }

    if (p2.stars != p1.stars)
    {
      return p2.stars.CompareTo(p1.stars);
    }

    if (p2.level != p1.level)
    {
      return p2.level.CompareTo(p1.level);
    }

    return p2.GetHashCode().CompareTo(p1.GetHashCode());
  }

  /// <summary>
  /// The turn step, called from tick, from animation completion callbacks, from clickedCharacter
  /// and recursively from itself. It returns early when paused, after a forced win or once the
  /// mission is ending; otherwise it reclaims packets, checks for a won or lost stage, serves a
  /// queued special action or picks the highest-initiative character, runs turn-start logic, and
  /// hands the turn to the AI or the player.
  /// </summary>
  private void activateNextCharacter()
  {
    if (_combatIsPaused)
    {
      return;
    }

    // Packets still in use from the previous turn are returned here and logged as leaks.
    ReleaseAllPacketsToPool();

    if (instantCompleteRequested)
    {
      instantCompleteRequested = false;
      return;
    }

    if (_missionState == MissionInstanceState.PendingResults || _missionState == MissionInstanceState.Completed || _missionState == MissionInstanceState.PendingEnd)
    {
      // quitMission() is likely in the call stack of this method.  It will set _missionState to PendingEnd and send battle cancelled message.
      return;
    }

    // the value gets reset after each character actually gets a turn

    _shouldLastActionCountTowardsSimulationTime = true;

    // Stays false until this turn finishes, so tick does not start another turn meanwhile.
    _nextCharacterAllowed = false;

    // Pacing for tick: one second after this turn ends in normal play, no delay in simulation;
    // with a visualizer the delay is unused.
    if (!visualizerAttached)
    {
      if (_simulateCombat)
      {
        nextCharacterTime = TURN_DELAY_TIME_SIM;
      }
      else
      {
        nextCharacterTime = TURN_DELAY_TIME;
      }
    }
    else
    {
      nextCharacterTime = 0;
    }

    animationGroup = new AnimationSequenceGroup();

    AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(null);
    AnimationSequenceItem_WaitForTime initialSeqItem = new AnimationSequenceItem_WaitForTime(0.0f);
    sequence.addSequenceItem(initialSeqItem);

    bool hasDelayedResurrection = false;

    // A pending delayed resurrection suspends the win and loss checks, so a team whose members are
    // all down but about to revive is not declared beaten first.
    foreach (SpecialActionContainer act in _specialActions)
    {
      if (act.actionType == SpecialActionType.DelayedResurrection)
      {
        hasDelayedResurrection = true;
        break;
      }
    }

    if (!hasDelayedResurrection)
    {
      // The player team's check uses hp above 0, while the enemy check uses the dead flag and
      // counts only heroes (not towers or airships).
      bool playerTeamDead = true;
      foreach (Character character in playerTeam.getCharacters())
      {
        if (character.hp > 0)
        {
          playerTeamDead = false;
        }
      }

      if (playerTeamDead)
      {
        endStage(false);
        return;
      }

      bool enemyTeamDead = true;
      int numBossesRequired = 0;
      int numBossesKilled = 0;
      foreach (Character character in opponentTeam.getCharacters())
      {
        if (!character.dead && character.characterType == Character.CharacterType.hero)
        {
          enemyTeamDead = false;
        }
        if (character.boss)
        {
          numBossesRequired++;
          if (character.dead)
          {
            numBossesKilled++;
          }
        }
      }

      // A stage is won when every hero enemy is dead, or when the stage has bosses and all of
      // them are dead, even with other enemies still alive.
      if (enemyTeamDead || numBossesRequired > 0 && numBossesKilled == numBossesRequired)
      {
        endStage(true);
        return;
      }
    }

    Character nextCharacter = null;

    bool needsAI = false;
    // Special actions take precedence over initiative; the head of the queue, the lowest
    // SpecialActionType value after sorting, is removed and served.
    if (_specialActions.Count > 0)
    {
      _shouldLastActionCountTowardsSimulationTime = false;

      SpecialActionContainer action = _specialActions[0];
      if (verboseAttackDebug) RxLog.Log("got special action " + action.actionType + " for " + action.activator.xmlName, RxLog.ReportingMethod.LocalOnly);
      _specialActions.RemoveAt(0);

      nextCharacter = action.activator;

      // A dead activator still receives its DelayedResurrection. Skipped actions recurse straight
      // into the next activation without counting a turn.
      if ((nextCharacter.dead && action.actionType != SpecialActionType.DelayedResurrection)
          || (action.actionType == SpecialActionType.Noop))
      {
        // The dead don't get to do stuff, or do nothing at all, ignore this action
        activateNextCharacter();
        return;
      }

      AnimationSequence activatorSequence = animationGroup.getOrCreateSequenceForCharacter(nextCharacter);
      AnimationSequenceItem_WaitForTime seqItem = new AnimationSequenceItem_WaitForTime(0.0f);
      activatorSequence.addSequenceItem(seqItem);

      switch (action.actionType)
      {
        case SpecialActionType.Revenge:
        case SpecialActionType.Counterattack:
        case SpecialActionType.FreeAttack:

          CombatEffect missingTurnEffect = null;
          // Bonus attacks obey the same restrictions as regular turns: when actionAllowed refuses,
          // missingTurnEffect names the cause, the bonus is dropped and the next activation
          // starts.
          if (!nextCharacter.actionAllowed(this, seqItem, out missingTurnEffect))
          {
            if (verboseAttackDebug) RxLog.Log("   missing a turn because of " + missingTurnEffect.type);
            QueueAnimationGroup();
            activateNextCharacter();
            return;
          }

          // Each bonus attack adds a one-turn marker effect aimed at action.target;
          // deactivateCurrentCharacter later expires the marker instead of spending initiative.
          if (action.actionType == SpecialActionType.Counterattack)
          {
            nextCharacter.effects.Add(CombatEffect.factory(nextCharacter, action.target, CombatEffect.EffectType.CounterAttacking, 1, false, 0, string.Empty, false, 0, string.Empty));
          }
          else if (action.actionType == SpecialActionType.FreeAttack)
          {
            // Free attacks also carry a data value of 1 and the action's two strings.
            nextCharacter.effects.Add(CombatEffect.factory(nextCharacter, action.target, CombatEffect.EffectType.FreeAttacking, 1, false, 1.0f, action.str1, false, 0, action.str2));
          }
          else if (action.actionType == SpecialActionType.Revenge)
          {
            nextCharacter.effects.Add(CombatEffect.factory(nextCharacter, action.target, CombatEffect.EffectType.RevengeAttacking, 1, false, 0, string.Empty, false, 0, string.Empty));
          }

          // Bonus attacks are always chosen by the AI, even for player heroes, unless combat is
          // paused.
          needsAI = true;
          break;
        case SpecialActionType.FreeAction:

          // A free action becomes a full regular turn: the activator gets FORCED_TURN_INITIATIVE
          // and follows the normal path below, and deactivateCurrentCharacter resets that
          // initiative to 0 afterwards.
          nextCharacter.setStatBaseValue(Character.StatType.Initiative, CombatEffect.FORCED_TURN_INITIATIVE);

          if (action.GetFloatyTextEnabled())
          {
              seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(nextCharacter, GameDataManager.getLocalizedString("freeaction_floaty_text"), FloatyTextManager.FloatyTextType.Status).setOffset(-20), 0));
          }
          break;

        case SpecialActionType.DelayedResurrection:

          // the data1 will actually be the percent of hp to give back, or -1000000 if we're not supposed to change health
          CombatEffect resEffect = CombatEffect.factory(null, nextCharacter, CombatEffect.EffectType.Resurrect, 1, false, 0, string.Empty, false, 0, string.Empty);
          AttackRecord record = new AttackRecord(null, null, nextCharacter);
          nextCharacter.addEffect(this, null, resEffect, seqItem, record);
          resEffect.start(this, seqItem, record);

          if (action.data1 != SpecialActionContainer.INVALID_DATA1)
          {
            // data1 is a fraction of max HP: 0.5 of 3000 heals the revived character by 1500.
            nextCharacter.healDamage(nextCharacter.getStatValue(Character.StatType.HP) * action.data1, seqItem, true);
          }

          QueueAnimationGroup();
          activateNextCharacter();
          return;
      }
    }
    else
    {
      int nextAttackOrder = 0;
      // check for the minimum init going up -> this will be changed if it was changed for LR
      bool charReadyToGo = false;
      foreach (Character character in allCharacters)
      {
        if (character.getStatValue(Character.StatType.Initiative) >= TURN_GO_THRESHOLD)
        {
          charReadyToGo = true;
          break;
        }
      }

      // When nobody is ready, each living character gains 10 initiative as adjusted by checkInit
      // and selection repeats; if checkInit leaves the amount unchanged, a top initiative of 85
      // needs two passes, reaching 105, before anyone acts.
      if (!charReadyToGo)
      {
        float minInitAdd = 10.0f;
        foreach (Character character in allCharacters)
        {
          if (character.dead)
          {
            continue;
          }
          float realInit = minInitAdd;
          realInit = character.checkInit(this, realInit, initialSeqItem);
          character.addInitiative(realInit);
        }

        activateNextCharacter();
        return;
      }

      // Sorting reorders allCharacters in place, and the first entry after sorting acts.
      this.allCharacters.Sort(sortForAttackOrder);
      nextCharacter = this.allCharacters[0];

      // Living characters get attack order 0, 1, 2 and so on in sorted order for display; dead
      // characters keep their previous value.
      for (int r = 0; r < this.allCharacters.Count; r++)
      {
        if (this.allCharacters[r].dead)
        {
          continue;
        }
        this.allCharacters[r].setStatBaseValue(Character.StatType.AttackOrder, nextAttackOrder++);
        initialSeqItem.addEffect(new EffectSequence_UpdateAttackOrder(this.allCharacters[r], 0));
      }
    }

    // characterTurnTaken runs before the actor's own turn start, so enrage and generalTurnTaken
    // already apply to this turn.
    characterTurnTaken(initialSeqItem);

    _currentlyActiveCharacter = nextCharacter;

    // actFromSpecialAction records whether the actor was alive before selfTurnBegin runs.
    bool actFromSpecialAction = !_currentlyActiveCharacter.dead;

    // Set now so that, with a visualizer, the next turn starts when this group finishes; the
    // player-input path below clears it again.
    animationGroup.scriptCompleteDelegate = activateNextCharacter;
    sequence = animationGroup.getOrCreateSequenceForCharacter(_currentlyActiveCharacter);

    AnimationSequenceItem_WaitForTime statSeqItem = new AnimationSequenceItem_WaitForTime(0.0f);
    sequence.addSequenceItem(statSeqItem);

    // selfTurnBegin returning false costs the actor its turn: it is killed if its HP reached zero,
    // its turn ends without waiting for an animation, it returns to idle unless stunned or asleep,
    // and after a half-second wait the next activation starts. With a visualizer that start is
    // left to the completion callback.
    if (!_currentlyActiveCharacter.selfTurnBegin(this, getTeam(_currentlyActiveCharacter.teamType), statSeqItem))
    {
      // the character died during selfTurnBegin, skip this character
      if (actFromSpecialAction && _currentlyActiveCharacter.hp <= 0)
      {
        if (verboseAttackDebug) RxLog.Log("character killed during turnbegin");
        AttackRecord record = new AttackRecord(_currentlyActiveCharacter, null, _currentlyActiveCharacter);
        killCharacter(_currentlyActiveCharacter, null, statSeqItem, record);

      }

      // Captured first because deactivateCurrentCharacter clears _currentlyActiveCharacter.
      Character deactivatedCharacter = this._currentlyActiveCharacter;
      this.deactivateCurrentCharacter(false);
      if (!deactivatedCharacter.hasEffectOfType(CombatEffect.EffectType.Stun) && !deactivatedCharacter.hasEffectOfType(CombatEffect.EffectType.Sleep))
      {
        EffectSequence_PlayAnimation idleAnimEffect = new EffectSequence_PlayAnimation(deactivatedCharacter.uniqueID, "idle");
        statSeqItem.addEffect(idleAnimEffect);
      }
      statSeqItem = new AnimationSequenceItem_WaitForTime(0.5f);
      sequence.addSequenceItem(statSeqItem);
      QueueAnimationGroup();
      if (!visualizerAttached)
      {
        this.activateNextCharacter();
      }
      return;
    }
    else
    {
      // The selection highlight is added only for regular turns, not for counter, free or revenge
      // attacks.
      if (!_currentlyActiveCharacter.hasEffectOfType(CombatEffect.EffectType.CounterAttacking)
        && !_currentlyActiveCharacter.hasEffectOfType(CombatEffect.EffectType.FreeAttack)
        && !_currentlyActiveCharacter.hasEffectOfType(CombatEffect.EffectType.RevengeAttacking)
    )
      {
        statSeqItem.addEffect(new EffectSequence_SelectCharacter(_currentlyActiveCharacter, 0));
      }
    }

    EffectSequence_PlayAnimation idleAnimEffect2 = new EffectSequence_PlayAnimation(_currentlyActiveCharacter.uniqueID, "idle");
    statSeqItem.addEffect(idleAnimEffect2);

    // Player-team actors accept taps for now; this is cleared below if the AI takes the turn.
    if (_currentlyActiveCharacter.teamType == Team.TeamType.Player)
    {
      acceptingUserClicks = true;
    }
    else
    {
      acceptingUserClicks = false;
    }

    // Every turn starts with the first ability selected.
    _currentlyActiveAbility = _currentlyActiveCharacter.abilities[0];


    // Taunters are collected from the actor's opposing team, counting only those able to act; when
    // any exist, taunted floaty text shows over the actor unless floaty_text_taunted_enabled is
    // false.
    tauntingEnemies = new List<Character>();
    Team.TeamType enemyTeamType = MissionInfo.opposingTeam(nextCharacter.teamType);
    List<Character> enemyTeam = getCharactersFromTeam(enemyTeamType, false, true);
    foreach (Character dude in enemyTeam)
    {
      if (dude.hasEffectOfType(CombatEffect.EffectType.Taunt) && !dude.hasEffectOfType(CombatEffect.EffectType.Stun) && !dude.hasEffectOfType(CombatEffect.EffectType.Sleep))
      {
        tauntingEnemies.Add(dude);
      }
    }

    bool isFloatyTextEnabled = GameDataManager.gameDefs.GetBool("floaty_text_taunted_enabled",defaultValue:true);
    if (tauntingEnemies.Count > 0 && isFloatyTextEnabled)
    {
      statSeqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(nextCharacter, GameDataManager.getLocalizedString("taunted_floaty_text"), FloatyTextManager.FloatyTextType.Status), 0));
    }

    // The AI takes the turn for enemies, for any turn under autoplay, for non-hero player
    // characters, and for player characters under Provoke, Confuse or Berserk.
    if (nextCharacter.teamType != Team.TeamType.Player)
    {
      needsAI = true;
    }
    else if (autoPlayState == AutoplayState.Active)
    {
      needsAI = true;
    }
    else if (nextCharacter.characterType != Character.CharacterType.hero)
    {
      needsAI = true;
    }
    else
    {
      foreach (CombatEffect effect in nextCharacter.effects)
      {
        if (effect.type == CombatEffect.EffectType.Provoke || effect.type == CombatEffect.EffectType.Confuse || effect.type == CombatEffect.EffectType.Berserk)
        {
          needsAI = true;
        }
      }
    }

    // While combat is paused nobody acts automatically; the turn falls to the input path and
    // waits.
    if (combatIsPaused)
    {
      needsAI = false;
    }

    // AI turn: arrows are cleared, since showArrows with no character sends an empty request, and
    // doAIAction chooses, acts, ends the turn and queues the group.
    if (needsAI)
    {
      acceptingUserClicks = false;
      showArrows(statSeqItem, null);
      doAIAction();
    }
    else
    {
      // With assist on, hintRequest replaces the default prompt to use the first ability.
      if (ClientAccountData.LocalPlayer.assist)
      {
        hintRequest();
      }
      else
      {
        statSeqItem.addEffect(new EffectSequence_FireEvent(new CharacterRequestUseAbilityMessage(_currentlyActiveCharacter, _currentlyActiveCharacter.abilities[0]), 0));
      }
      if (!_currentlyActiveCharacter.hasEffectOfType(CombatEffect.EffectType.CounterAttacking) && !_currentlyActiveCharacter.hasEffectOfType(CombatEffect.EffectType.FreeAttacking) && !_currentlyActiveCharacter.hasEffectOfType(CombatEffect.EffectType.RevengeAttacking))
      {
        statSeqItem.addEffect(new EffectSequence_FireEvent(new ToggleAbilityHUD(true), 0));
      }
      // No completion callback: the loop waits here until clickedCharacter or an autoplay toggle
      // finishes the turn.
      animationGroup.scriptCompleteDelegate = null;
      QueueAnimationGroup();
    }
  }

  /// <summary>
  /// Debug helper that sets the actor and ability directly, without any turn setup.
  /// </summary>
  public void DEBUG_setCurrentCharacter(Character c, Ability a)
  {
    _currentlyActiveCharacter = c;
    _currentlyActiveAbility = a;
  }

  /// <summary>
  /// Debug win of the current stage. Telemetry and the remote log are sent before the
  /// DebugManager.InstantRegionComplete check, so refused requests are reported too. Opponents are
  /// marked dead without killCharacter, and when a player turn is waiting, the next activation sees
  /// the dead team and ends the stage.
  /// </summary>
  public void instantWinStage()
  {
    TelemetryManager.Instance.TrackEvent("debugwin");
    var telParams = new Dictionary<string, string>();
    telParams["missionName"] = missionInfo.missionName;
    RxLog.Error("debugwin", RxLog.ReportingMethod.LocalAndRemote, false, telParams);

    if (!DebugManager.InstantRegionComplete)
    {
      return;
    }

    foreach (Character c in opponentTeam.getCharacters())
    {
      c.setCurrentHP(-100000);
      c.dead = true;
    }

    if (acceptingUserClicks)
    {
      activateNextCharacter();
    }
  }

  /// <summary>
  /// Debug win of the whole battle. Telemetry is sent only once intro tutorials are done, and
  /// allowOverride skips the DebugManager check. Autoplay is switched off and
  /// instantCompleteRequested stops the next activation; test battles just shut down and others
  /// report victory. Remaining stages count as tutorial wins: with 3 stages and currentStage 1,
  /// CountStageWins runs twice.
  /// </summary>
  public void instantWinBattle(bool allowOverride = false)
  {
    if (ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted())
    {
      TelemetryManager.Instance.TrackEvent("debugwin");
      var telParams = new Dictionary<string, string>();
      telParams["missionName"] = missionInfo.missionName;
      RxLog.Error("debugwin", RxLog.ReportingMethod.LocalAndRemote, false, telParams);
    }

    if (!allowOverride && !DebugManager.InstantRegionComplete)
    {
      return;
    }

    changeAutoPlayState(AutoplayState.Off);
    instantCompleteRequested = true;

    if (missionInfo.missionType != MissionType.TestBattle)
    {
      sendBattleComplete();
    }
    else
    {
      Shutdown();
    }

    //Count each stage as a win if this was a tutorial battle.
    if (TutorialManager.Instance != null)
    {
      for (int i = currentStage; i < missionInfo.stages.Count; i++)
      {
        TutorialManager.Instance.CountStageWins();
      }
    }
  }

  private void setPlayerWon(bool won)
  {
    if (_autobattleVSC != null && _autobattleVSC.replayData != null)
    {
      _autobattleVSC.replayData.playerWon = true;
    }
    else if (VisualScriptController.instance != null && VisualScriptController.instance.replayData != null)
    {
      VisualScriptController.instance.replayData.playerWon = true;
    }
  }

  /// <summary>
  /// Marks victory, lets PreBattleCompleteMessage listeners run, then finalizeBattleComplete
  /// decides where results go.
  /// </summary>
  private void sendBattleComplete()
  {
    missionResult = RxMission_MissionResult.Victory;
    setPlayerWon(true);

    EventManager.fire(new PreBattleCompleteMessage(this));

    if (verboseAttackDebug)
      RxLog.Log("Mission complete!");
    finalizeBattleComplete();
  }

  /// <summary>
  /// Shown when results cannot reach the server. Confirming asks LoginManager to reconnect. An
  /// outdated-version status shows the update dialog; any other status resets the state to Active,
  /// because sendMissionResults ignores calls while PendingResults or Completed, and retries. The
  /// waiting shield is released in both callbacks.
  /// </summary>
  private void DisplayCantSendResultsDialog()
  {
    TutorialManager.Instance.tutorialOverlay.TempHideInputBlocker();
    BasicDialogPresenter.PresentDefaultBasicDialog(
        GameDataManager.getLocalizedString("missionend_cant_send_results"),
        GameDataManager.getLocalizedString("missionend_reattempt_results_query"),
        (dialog) =>
        {
          dialog.CancelOnDialogDividerClick = false;

          dialog.onDialogConfirmed.AddListener(
              (arg0) =>
              {
                TutorialManager.Instance.tutorialOverlay.TempUnHideInputBlocker();
                ScreenDirector.Director.RequestWaitingShield(false);

                LoginManager.Instance.AttemptToReconnectFromEndOfCombat(
                    (statuscode, failMsgStr) =>
                    {
                      if (statuscode == RxLogin_LoginStatus.STATUS_LOGIN_FAILED_VERSION_OUTDATED)
                      {
                        // Login has informed the player that they must update.
                        BasicDialogPresenter.PresentBasicGameUpdatedErrorDialog();
                      }
                      else
                      {
                        _missionState = MissionInstanceState.Active;
                        finalizeBattleComplete();
                      }

                      ScreenDirector.Director.ReleaseWaitingShield();
                    },
                    () =>
                    {
                      // This callback records a manual reconnect and retries without resetting the
                      // state.
                      ClientAccountData.LocalPlayer.MissionManager.DidReconnectManually();
                      finalizeBattleComplete();
                      ScreenDirector.Director.ReleaseWaitingShield();
                    });
              });
        },
        false,
        GameDataManager.getLocalizedString("missionend_reattmpt_results_confirm"));
  }

  /// <summary>
  /// Picks the result route: the reconnect dialog when a visualizer is attached and the mission
  /// manager needs a reconnect, the simulation callback in simulation, otherwise the server.
  /// </summary>
  private void finalizeBattleComplete()
  {
    if (visualizerAttached && ClientAccountData.LocalPlayer.MissionManager.NeedsReconnectToSendMissionResults)
    {
      DisplayCantSendResultsDialog();
    }
    else if (_simulateCombat)
    {
      sendSimulationResults();
    }
    else
    {
      sendMissionResults(true);
    }
  }

  /// <summary>
  /// Shuts down before reporting, so the instance is already Completed when the callback runs.
  /// Duration is in milliseconds: 90.5 simulated seconds become 90500.
  /// </summary>
  public void sendSimulationResults()
  {
    Shutdown();

    RxMission_MissionResultInfo resultInfo = new RxMission_MissionResultInfo();
    resultInfo.ticket = missionInfo.ticketID;
    resultInfo.nodeID = missionInfo.getNodeID();
    resultInfo.result = missionResult;
    resultInfo.duration = (long)(_missionDuration * 1000);
    resultInfo.lastStage = currentStage;

    if (_resultCallback != null)
    {
      _resultCallback(resultInfo);
    }
  }

  /// <summary>
  /// Builds the results request for the mission type and sends it. Calls while PendingResults or
  /// Completed return at once, so the several end paths send only one request. blockForResponse
  /// makes a visualized battle wait for the server reply before completion is shown.
  /// </summary>
  public void sendMissionResults(bool blockForResponse = true)
  {
    if (_missionState == MissionInstanceState.PendingResults || _missionState == MissionInstanceState.Completed)
    {
      return;
    }

    _missionState = MissionInstanceState.PendingResults;
    if (verboseAttackDebug) RxLog.Log("sendMissionResults " + missionResult.ToString());
    float progress = 0;

    RxMission_MissionResultsRequest request = null;

    if (missionInfo.missionType == MissionType.GuildWarPvE || missionInfo.missionType == MissionType.GuildWarPvP)
    {
      List<string> telemetryStrs = new List<string>();

      // Guild war progress is 4 minus the number of opponents counted, plus one per dead opponent,
      // capped at 4 and forced to 4 on victory: 3 opponents with 2 dead give 1 + 2 = 3.
      progress = 4.0f - getCharactersFromTeam(Team.TeamType.Opponent, true, true).Count;
      foreach (Character c in getCharactersFromTeam(Team.TeamType.Opponent, true, true))
      {
        if (c.dead)
        {
          progress += 1;
        }


        telemetryStrs.Add(c.GetTelemetryContextString());
      }

      if (missionResult == RxMission_MissionResult.Victory || progress > 4)
      {
        progress = 4.0f;
      }

      request = new global::Messages.guildwar.RxGuildWar_BattleResultsRequest()
      {
          ticket = missionInfo.ticketID,
          result = missionResult,
          disableRewards = !grantRewardsOnMissionSuccess,
          progress = progress,
          finalStage = currentStage,
          duration = (int)_missionDuration,
          isAutoplayEnabled = autoPlayState == AutoplayState.Active,
          isAttackOrderSet = lastStageAttackOrder != null && lastStageAttackOrder.Count > 0,
          isContinued = _didContinue
      };
    }
    else if (missionInfo.missionType == MissionType.Arena)
    {
      List<string> telemetryStrs = new List<string>();
      List<Character> foeTeam = getCharactersFromTeam(Team.TeamType.Opponent, true, true);
      // Arena progress is the number of dead opponents, forced to 4 on victory. The first
      // telemetry string is the opponent's ID, or "n/a" when it equals a default RxGukey.
      telemetryStrs.Add(missionInfo.opponentGukey != new RxGukey() ? missionInfo.opponentGukey.ToString() : "n/a");
      foreach (Character c in foeTeam)
      {
        if (c.dead)
        {
          progress += 1;
        }
        telemetryStrs.Add(c.GetTelemetryContextString());
      }

      if (missionResult == RxMission_MissionResult.Victory)
      {
        progress = 4.0f;
      }

      request = new RxMission_ArenaBattleResultsRequest()
      {
          ticket = missionInfo.ticketID,
          result = missionResult,
          disableRewards = !grantRewardsOnMissionSuccess,
          progress = progress,
          arenaOppTelemetryStrings = telemetryStrs,
          finalStage = currentStage,
          duration = (int)_missionDuration,
          isAutoplayEnabled = autoPlayState == AutoplayState.Active,
          isAttackOrderSet = lastStageAttackOrder != null && lastStageAttackOrder.Count > 0,
          isContinued = _didContinue
      };
    }
    else if (missionInfo.missionType == MissionType.Tournament)
    {
      List<string> telemetryStrs = new List<string>();
      List<Character> foeTeam = getCharactersFromTeam(Team.TeamType.Opponent, true, true);
      // Same progress and telemetry rules as Arena, but rewards are always disabled for
      // tournaments.
      telemetryStrs.Add(missionInfo.opponentGukey != new RxGukey() ? missionInfo.opponentGukey.ToString() : "n/a");
      foreach (Character c in foeTeam)
      {
        if (c.dead)
        {
          progress += 1;
        }
        telemetryStrs.Add(c.GetTelemetryContextString());
      }

      if (missionResult == RxMission_MissionResult.Victory)
      {
        progress = 4.0f;
      }

      request = new RxMission_TournamentBattleResultsRequest()
      {
          ticket = missionInfo.ticketID,
          result = missionResult,
          disableRewards = true,
          progress = progress,
          tournamentOppTelemetryStrings = telemetryStrs,
          finalStage = currentStage,
          duration = (int)_missionDuration,
          isAutoplayEnabled = autoPlayState == AutoplayState.Active,
          isAttackOrderSet = lastStageAttackOrder != null && lastStageAttackOrder.Count > 0,
          isContinued = _didContinue
      };
    }
    else if (missionInfo.missionType == MissionType.PathOfTheAncients)
    {
      // Path of the Ancients progress is 1 on victory and 0 otherwise; on victory each player
      // hero's HP fraction is also sent, so 600 of 2000 HP reports 0.3.
      progress = missionResult == RxMission_MissionResult.Victory ? 1 : 0;

      var pmrb = new RxMission_PathOfTheAncientsBattleResultsRequest()
      {
          ticket = missionInfo.ticketID,
          result = missionResult,
          disableRewards = !grantRewardsOnMissionSuccess,
          progress = progress,
          finalStage = currentStage,
          duration = (int)_missionDuration,
          isAutoplayEnabled = autoPlayState == AutoplayState.Active,
          isAttackOrderSet = lastStageAttackOrder != null && lastStageAttackOrder.Count > 0,
          isContinued = _didContinue
      };

      if (missionResult == RxMission_MissionResult.Victory)
      {
        foreach (Character c in playerTeam.getCharacters())
        {
          float maxHealth = c.getStatValue(Character.StatType.HP);
          float currentHealth = c.hp;
          float healthFractionRemaining = currentHealth / maxHealth;

          var rd = new RxPathOfTheAncients_HeroBattleResultsData()
          {
              heroID = c.uniqueID,
              healthFractionRemaining = healthFractionRemaining,
          };

          pmrb.heroResults.Add(rd);
        }
      }

      request = pmrb;
    }
    else if (missionInfo.missionType == MissionType.QuestMission)
    {
      // Quest missions always report progress 1, win or lose.
      request = new RxMission_MissionResultsRequest()
      {
          ticket = missionInfo.ticketID,
          result = missionResult,
          disableRewards = !grantRewardsOnMissionSuccess,
          progress = 1,
          finalStage = currentStage,
          duration = (int)_missionDuration,
          isAutoplayEnabled = autoPlayState == AutoplayState.Active,
          isAttackOrderSet = lastStageAttackOrder != null && lastStageAttackOrder.Count > 0,
          isContinued = _didContinue
      };
    }
    else
    {
      // Other missions report 1 on victory and GetProgress() otherwise.
      if (missionResult == RxMission_MissionResult.Victory)
      {
        progress = 1.0f;
      }
      else
      {
        progress = GetProgress();
      }

      request = new RxMission_MissionResultsRequest()
      {
          ticket = missionInfo.ticketID,
          result = missionResult,
          disableRewards = !grantRewardsOnMissionSuccess,
          progress = progress,
          finalStage = currentStage,
          duration = (int)_missionDuration,
          isAutoplayEnabled = autoPlayState == AutoplayState.Active,
          isAttackOrderSet = lastStageAttackOrder != null && lastStageAttackOrder.Count > 0,
          isContinued = _didContinue
      };
    }

    // With a guild, the guild's temple-progression leaderboard is fetched first and the request is
    // sent only from that callback, with the fetched total as the score before results for the
    // threshold chat check. Without a guild, -1 is passed, which turns that check off.
    long guildConquestScoreBeforeResults = -1;
    string leaderboard = string.Empty;
    if(ClientAccountData.LocalPlayer.guildData != null)
    {
      leaderboard = ClientAccountData.FormatLeaderboardID(ClientAccountData.LocalPlayer.guildData.guildID.ToString(), "guild-leaderboard-temple-progression");
      ClientAccountData.LocalPlayer.getLeaderboardDataWithCallbacks(leaderboard
        , (dataSource, loadSucceeded) => { guildConquestScoreBeforeResults = dataSource.total; actuallySendMissionResults(request, guildConquestScoreBeforeResults, blockForResponse);});
    }
    else
    {
      actuallySendMissionResults(request, guildConquestScoreBeforeResults, blockForResponse);
    }

    // Taken together, this runs only when a visualizer is attached and blockForResponse is false:
    // the battle screen is removed and the instance shut down without waiting for the reply.
    if (!visualizerAttached || !blockForResponse)
    {
      if (visualizerAttached)
      {
        MissionInstanceVisualizer.currentInstance.DoRemoveScreenActions();
        Shutdown();
      }
    }
  }

  /// <summary>
  /// Sends the request and handles the reply. A visualized battle without a connection gets the
  /// reconnect dialog instead. Test battles always pop the screen and show a plain dialog; any
  /// other reply is handled only while the state is still PendingResults, so a reply arriving after
  /// Shutdown changes nothing.
  /// </summary>
  private void actuallySendMissionResults(RxMission_MissionResultsRequest request, long guildConquestScoreBeforeResults, bool blockForResponse)
  {
    if (visualizerAttached && !CommsManager.Instance.IsConnected)
    {
      DisplayCantSendResultsDialog();
      return;
    }
    CommsManager.Instance.RequestServerResponse<RxMission_MissionResultsResponse>(request,
        new CommsManagerNetMessageResponse<RxMission_MissionResultsResponse>(
            (bool responseReceived, RxMission_MissionResultsResponse response) =>
            {
              if (missionInfo.missionType == MissionType.TestBattle)
              {
                ScreenDirector.Director.PopScreen();
                BasicDialogPresenter.PresentDefaultBasicDialog("Mission Complete", "Test mission completed");
                return;
              }

              if (_missionState == MissionInstanceState.PendingResults)
              {
                if (responseReceived)
                {
                  // On success, updated heroes are merged into the local account, the guild
                  // threshold check runs on the awarded currency, and rewards are shown through
                  // MissionCompleteEvent with a visualizer or the RewardDialog without one.
                  if (response.success)
                  {
                    if (verboseAttackDebug)
                      RxLog.Log("Mission results response received");
                    // Add in all updated heroes
                    foreach (RxItem_HeroItem updatedHero in response.rewards.updatedHeroes)
                    {
                      ClientAccountData.LocalPlayer.updateCharacter(updatedHero);
                    }

                    CheckForSendGuildConquestThresholdChatEvent(guildConquestScoreBeforeResults, response.rewards.currencyAwarded);

                    if (visualizerAttached)
                    {
                      EventManager.fire(new MissionCompleteEvent(response, missionInfo));
                    }
                    else
                    {
                      ScreenDirector.Director.PushDialogWithKey("RewardDialog",
                          sdc => (sdc as RewardDialogController).show(missionInfo, response, false));
                    }
                  }
                  else if (response.failReasonCode == RxMission_FailReasonCode.BadRegionID)
                  {
                    // A visualized battle pops its screen and shuts down once the expiry notice is
                    // confirmed.
                    BasicDialogPresenter.PresentDefaultBasicDialog("Region Expired", "The region expired!  Exiting mission!",
                        dialogController =>
                        {
                          dialogController.onDialogConfirmed.AddListener(
                              dialog =>
                              {
                                if (visualizerAttached)
                                {
                                  ScreenDirector.Director.PopScreen();
                                  Shutdown();
                                }
                              });
                        });
                  }
                  else if (response.failReasonCode == RxMission_FailReasonCode.TicketProcessing)
                  {
                    RxLog.Log("Mission Results Request got a ticket processing response", RxLog.ReportingMethod.LocalAndRemote);
                  }
                  else if (response.failReasonCode == RxMission_FailReasonCode.MissionDefeatedByAnotherPlayer)
                  {
                    // When another player already beat the mission, the reward dialog opens after
                    // the notice is confirmed.
                    BasicDialogPresenter.PresentDefaultBasicDialog("guildwar_already_defeated_title", "guildwar_already_defeated_message", basicDialog =>
                    {
                      basicDialog.CancelOnDialogDividerClick = false;
                      basicDialog.onDialogConfirmed.AddListener(arg0 =>
                      {
                        ScreenDirector.Director.PushDialogWithKey("RewardDialog",
                            sdc => (sdc as RewardDialogController).show(missionInfo, response, false));
                      });
                    });
                  }
                  else
                  {
                    string errorText = response.failReasonStr;
                    RxLog.Error(errorText, RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { {"reason", response.failReasonStr} });
                    BasicDialogPresenter.PresentBasicConnectionErrorDialog(errorText);
                  }

                  // The NodeDefeat quest objective is scored for a local victory whenever a reply
                  // arrives, including failure replies.
                  if (missionResult == RxMission_MissionResult.Victory)
                  {
                    ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(RxQuest_ObjectiveType.NodeDefeat, missionInfo.getNodeType());
                  }
                }
                else
                {
                  // No reply at all offers a reconnect and resend.
                  DisplayCantSendResultsDialog();
                }
              }
            }), (visualizerAttached && blockForResponse)); // Blocks battle complete from displaying until this message is response or until the CommsManagerCommunicator removed it from the wait for response list.
  }

  /// <summary>
  /// Synchronous form of the before-score lookup in sendMissionResults; returns -1 when the local
  /// player has no guild.
  /// </summary>
  public static long GetCurrentConquestScoreOrNegativeOne()
  {
    long guildConquestScoreBeforeResults = -1;
    string leaderboard = string.Empty;
    if(ClientAccountData.LocalPlayer.guildData != null)
    {
      leaderboard = ClientAccountData.FormatLeaderboardID(
        ClientAccountData.LocalPlayer.guildData.guildID.ToString(),
        "guild-leaderboard-temple-progression");
      var results = ClientAccountData.LocalPlayer.getLeaderboardData(leaderboard);
      guildConquestScoreBeforeResults = results.total;
    }

    return guildConquestScoreBeforeResults;
  }

  /// <summary>
  /// Announces guild conquest thresholds crossed by this result. Awarded conquest_points are
  /// summed; each reward entry whose threshold lies above the old score and at or below the new one
  /// sends a guild chat event with its 1-based position, and crossing the last entry also goes to
  /// global chat. Thresholds 100, 200, 300 with a score of 150 and 200 awarded reach 350, so
  /// entries 2 and 3 fire and 3 also goes global. A before-score of -1 skips everything.
  /// </summary>
  public static void CheckForSendGuildConquestThresholdChatEvent(long guildConquestScoreBeforeResults, List<RxCurrency_Pair> currencyAwarded)
  {        
    if (guildConquestScoreBeforeResults != -1)
    {
      long conquestAwarded = 0;
      foreach (var pair in currencyAwarded)
      {
        if (pair.currencyKey == "conquest_points")
        {
          conquestAwarded += pair.currencyAmount;
        }
      }

      if (conquestAwarded > 0)
      {
        long guildConquestScoreAfterResults = guildConquestScoreBeforeResults + conquestAwarded;

        var table = LeaderboardRewardTable.getTable("temple_contribution");

        // i counts entries from 1 in table order whether or not they fire.
        int i = 1;
        foreach (LeaderboardRewardTableEntry rewardEntry in table.rewardEntries)
        {
          if (rewardEntry.threshold > guildConquestScoreBeforeResults && rewardEntry.threshold <= guildConquestScoreAfterResults)
          {
            if (i == table.rewardEntries.Count)
            {
              ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllGlobalChat(
                ChatSpecialEvent.FactorySpecialEventForGuildConquestMax(ClientAccountData.LocalPlayer.AccountName, 
                ClientAccountData.LocalPlayer.NorlarioGukey.ToString(), ClientAccountData.LocalPlayer.guildData.name));
            }
            ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(
              ChatSpecialEvent.FactorySpecialEventForGuildConquestThreshold(
                ClientAccountData.LocalPlayer.AccountName, 
                ClientAccountData.LocalPlayer.NorlarioGukey.ToString(), 
                i));
          }
          i++;
        }
      }
    }
  }



  /// <summary>
  /// Ends the current stage, won or lost. Special actions, the active character and input are
  /// cleared. A win advances the stage and either finishes the battle or prepares the next stage; a
  /// loss shows the game-over screen, ends a friendly battle locally, or reports results. quit is
  /// passed on to the game-over screen.
  /// </summary>
  protected virtual void endStage(bool completed, bool quit = false)
  {
    // this will remove any entires related to the successor tween
    if (_autobattleVSC == null)
    {
      EventManager.fire(new ClearAnimationGroupCallbacksMessage());
    }

    // A half-second wait closes the group so end-of-stage effects play out; clearing
    // scriptCompleteDelegate stops this group from starting another turn.
    AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(null);
    AnimationSequenceItem lastStatSeq = new AnimationSequenceItem_WaitForTime(0.5f);
    sequence.addSequenceItem(lastStatSeq);

    animationGroup.scriptCompleteDelegate = null;

    if (verboseAttackDebug) RxLog.Log("endStage completed is " + completed);
    acceptingUserClicks = false;
    _currentlyActiveCharacter = null;

    _specialActions.Clear();

    if (completed)
    {
      incCurrentStage();

      // After incCurrentStage, an index equal to the stage count means the last stage was won.
      // Friendly battles show a local result after a delay instead of sending victory.
      if (_currentStage >= missionInfo.stages.Count)
      {
        if (missionInfo.missionType == MissionType.FriendlyBattle)
        {
          setPlayerWon(true);
          CoroutineExecutor.StartCoroutine(DelayedFriendlyBattleEnd(true));
        }
        else
        {
          sendBattleComplete();
        }
      }
      else
      {
        if (verboseAttackDebug) RxLog.Log("moving to next stage at end of turn ");

        // clear player team effects
        if (missionInfo.stages[_currentStage].clearEffects)
        {
          // Stage settings are read from the stage about to start, since _currentStage was already
          // incremented. allow_buffs_through_stages defaults to false and is passed on to
          // clearEffects.
          bool allowBuffsThroughStages = GameDataManager.gameDefs.GetBool("allow_buffs_through_stages", defaultValue:false);
          foreach (Character c in playerTeam.getCharacters())
          {
            c.clearEffects(this, lastStatSeq,allowBuffsThroughStages);

          }
        }

        // stage-to-stage healing
        if (missionInfo.stages[_currentStage].partyHealPerc > 0)
        {
          foreach (Character c in playerTeam.getCharacters())
          {
            // partyHealPerc is a fraction of max HP: 0.25 heals a 4000 HP hero by 1000. No
            // sequence item is passed for this heal.
            c.healDamage(c.getStatValue(Character.StatType.HP) * missionInfo.stages[_currentStage].partyHealPerc, null, true);
          }
        }

        // StageCompleteMessage fires from a separate sequence added as the group's complete
        // sequence.
        AnimationSequence fadeOutSequence = new AnimationSequence();
        AnimationSequenceItem fadeOutSequenceItem = new AnimationSequenceItem_WaitForTime(0.5f);
        fadeOutSequence.addSequenceItem(fadeOutSequenceItem);

        fadeOutSequenceItem.addEffect(new EffectSequence_FireEvent(new StageCompleteMessage(), 0));
        animationGroup.addCompleteSequence(fadeOutSequence);

        // Without a visualizer, preStageBegin is called straight away to carry on into the next
        // stage; with one, it is not called here.
        if (visualizerAttached)
        {
          animationGroup.scriptCompleteDelegate = null;
          QueueAnimationGroup();
        }
        else
        {
          QueueAnimationGroup();
          preStageBegin();
        }
      }
      // One tutorial stage win is counted per won stage, the last one included.
      if (TutorialManager.Instance != null)
      {
        TutorialManager.Instance.CountStageWins();
      }
    }
    else
    {

      // Losses route by mode: friendly battles show their local result, visualized battles the
      // game-over screen, simulation the callback, and anything else sends results to the server.
      if (missionInfo.missionType == MissionType.FriendlyBattle)
      {
        CoroutineExecutor.StartCoroutine(DelayedFriendlyBattleEnd(false));
      }
      else if (visualizerAttached)
      {
        lastStatSeq.addEffect(new EffectSequence_FireEvent(new ShowGameOverScreenMessage(quit), 0));

        QueueAnimationGroup();
      }
      else if (_simulateCombat)
      {
        sendSimulationResults();
      }
      else
      {
        sendMissionResults();
      }
    }
  }

  /// <summary>
  /// Friendly battle ending: after one second a ReplayData is built only to show the ReplayComplete
  /// dialog with the outcome, and confirming or cancelling it pops the battle screen. This path
  /// sends no results request.
  /// </summary>
  IEnumerator DelayedFriendlyBattleEnd(bool victory)
  {
    yield return new WaitForSeconds(1.0f);

    ReplayData fakeData = new ReplayData(missionInfo.ticketID, missionInfo, string.Empty);
    fakeData.playerWon = victory;

    ScreenDirector.Director.PushDialogWithKey("ReplayComplete",
        sdc => {
            (sdc as ReplayCompleteDialogController).show(fakeData);
            sdc.onDialogConfirmed.AddListener(controller =>
            {
                MissionInstanceVisualizer.currentInstance.DoPopScreen();
            });
            sdc.onDialogCancelled.AddListener(controller =>
            {
                MissionInstanceVisualizer.currentInstance.DoPopScreen();
            });
        });
  }

  /// <summary>
  /// Hands the current group to the player, through PlayVisualScriptMessage or the autobattle
  /// controller, and sets animationGroup to null, so each caller must build a new group before
  /// adding effects.
  /// </summary>
  public void QueueAnimationGroup()
  {
    if (_autobattleVSC == null)
    {
      EventManager.fire(new PlayVisualScriptMessage(animationGroup));
    }
    else
    {
      _autobattleVSC.playAnimationGroup(animationGroup);
    }
    animationGroup = null;
  }

  /// <summary>
  /// Lets HeroAIManager choose and perform the active character's action. For player characters the
  /// autoplay target is offered when it is alive and not stealthed, and forceSoloRankAttack is set;
  /// enemies get neither. When the AI returns nothing, the turn ends at once without waiting for an
  /// animation. The group is queued here, so callers need not queue it.
  /// </summary>
  private void doAIAction()
  {
    bool forceSoloRankAttack = false;

    Character extraCharacter = _autoPlayTargettedCharacter;
    if (extraCharacter != null && extraCharacter.hasEffectOfType(CombatEffect.EffectType.Stealth))
    {
      extraCharacter = null; // can't auto-play target to something stealthed
    }

    if (_currentlyActiveCharacter.teamType != Team.TeamType.Player)
    {
      extraCharacter = null;
    }
    else
    {
      forceSoloRankAttack = true;
    }

    if (extraCharacter != null && extraCharacter.dead)
    {
      extraCharacter = null;
    }

    CharacterActionInfo cai = HeroAIManager.ChooseAction(this, animationGroup, _currentlyActiveCharacter, extraCharacter, forceSoloRankAttack);

    if (cai == null)
    {
      _nextCharacterAllowed = true;
    }
    else
    {
      if (verboseAttackDebug || verboseAIDebug)
      {
        RxLog.Log("AI for " + _currentlyActiveCharacter.xmlName + " attacking.  " +
            "Choose ability " + cai.ability.name + " on " + cai.baseTarget.xmlName);
      }

      useAbilityOnTarget(cai.ability, _currentlyActiveCharacter, cai.baseTarget);
    }

    deactivateCurrentCharacter(!(cai == null));

    QueueAnimationGroup();
  }

  /// <summary>
  /// Resolves one hit. For positive power: element and rank aim, a weak-hit roll with possible
  /// block reflection, crit resist, element and rank damage, crit and supercrit, armor, the
  /// target's checkDamage, reflection, lifesteal and guardian sharing, then the damage is applied.
  /// Any effect on the packet is applied next, and finally everyone at zero HP is killed.
  /// </summary>
  public AttackPacket evaluateAttack(Character attacker, Character target, AttackPacket packet, AnimationSequenceItem seqItem, AttackRecord attackRecord)
  {
    // Effect-only packets with no power skip straight to the effect and death checks.
    if (packet.initialPower > 0)
    {
      packet.actualDamageDealt = packet.initialPower;

      // The comparison uses the packet's element, not the attacker's.
      Character.ElementCompare elementResult = Character.compareElement(packet.element, target.element);

      if (elementResult == Character.ElementCompare.Disadvantage)
      {
        packet.addToStatValue(Character.StatType.Aim, -_elementDisadvantageAimMod);
      }
      else if (elementResult == Character.ElementCompare.Advantage)
      {
        packet.addToStatValue(Character.StatType.Aim, _elementAdvantageAimMod);
      }

      // Rank shifts aim linearly: with a rankAimMod of 0.05, rank 5 attacking rank 3 adds 0.1 aim,
      // and a lower-ranked attacker loses aim.
      packet.addToStatValue(Character.StatType.Aim, _rankAimMod * (attacker.rank - target.rank));

      // When dodge plus the packet's weak-hit chance exceeds aim, the difference is the weak-hit
      // chance checked against rollPercent(): dodge 30 against aim 20 makes the hit weak when the
      // roll is below 10.
      float dodgeTestTotal = target.getStatValue(Character.StatType.Dodge) + packet.getStatValue(Character.StatType.WeakHitChance);
      float aimTestTotal = packet.getStatValue(Character.StatType.Aim);

      float dodgeAimDiff = dodgeTestTotal - aimTestTotal;
      if (dodgeAimDiff > 0)
      {
        float dodgeChance = dodgeAimDiff;

        if (dodgeChance > rollPercent())
        {
          packet.isWeak = true;
        }
      }

      // A weak hit can first reflect part of its damage through the dodge and ancientblock
      // equipment sets, each adding its count times bonusData2 percent: two sets at 15 give 0.3,
      // reflecting 30 % of the damage so far.
      if (packet.isWeak)
      {
          float weakHitBlockChanceMod = 0;

          EnhancementBonus bonus;
          int count = target.enhancementBonusOfTypeCount(Messages.equipment.RxEquipment_SetType.dodge, out bonus);
          if (count > 0)
          {
            weakHitBlockChanceMod += count * ((bonus.source as EnhancementBonusSource_EquipmentSet).bonusData2 / 100.0f);
          }
          // Let block bonuses from ancient elven armor stack with brightshield wyrm bonuses.
          count = target.enhancementBonusOfTypeCount(Messages.equipment.RxEquipment_SetType.ancientblock, out bonus);
          if (count > 0)
          {
            weakHitBlockChanceMod += count * ((bonus.source as EnhancementBonusSource_EquipmentSet).bonusData2 / 100.0f);
          }

          if (weakHitBlockChanceMod > 0)
          {
            float reflectionDamage = packet.actualDamageDealt * weakHitBlockChanceMod;
            if (verboseAttackDebug) RxLog.Log("Brightshield reflecting " + reflectionDamage + " dmg  " + packet.actualDamageDealt + " " + weakHitBlockChanceMod);

            if (reflectionDamage > 0)
            {
                seqItem.addEffect(new EffectSequence_FireEvent(new FloatyTextMessage(target, GameDataManager.getLocalizedString("criticalblock_floaty_text"), FloatyTextManager.FloatyTextType.Status), 0));

              // Reflected damage travels in a pooled packet with no element, faction or ability,
              // marked isReflect with Reflect as its source, and goes back to the pool right after
              // use.
              AttackPacket reflectionPacket = GetOrCreatePacket(target, packet.attacker, Character.Element.None, Character.Faction.None, null, "evaluateAttack 1");

              reflectionPacket.actualDamageDealt = reflectionDamage;
              reflectionPacket.isReflect = true;
              reflectionPacket.damageSource = CombatEffect.EffectType.Reflect;

              packet.attacker.checkDamage(this, reflectionPacket, seqItem);
              packet.attacker.takeDamage(this, reflectionPacket, seqItem);
              ReleasePacketToPool(reflectionPacket);
            }
          }

          // Weak hits then lose damage by the negative weak-hit modifier, so -0.3 leaves 70 %, and
          // gain the weak-hit crit modifier.
          packet.actualDamageDealt *= (1 + _weakHitDamageMod);
          packet.addToStatValue(Character.StatType.Crit, _weakHitCritMod);
      }

      // Crit resist counts only against the other team.
      if (target.teamType != attacker.teamType)
      {
        packet.addToStatValue(Character.StatType.Crit, -target.getStatValue(Character.StatType.CritResist));
      }

      if (packet.actualDamageDealt > 0)
      {
        if (verboseAttackDebug) RxLog.Log("base damage is " + packet.actualDamageDealt);

        // On advantage, damage is multiplied by 1 plus the attacker's element advantage mod, plus
        // attacker ElementalAdvantageDamage minus target ElementalDisadvantageDamage, plus
        // rankMod: with 0.3, 0.1 − 0.05 and 0.04, a base of 1000 becomes 1390. Disadvantage uses
        // the mirror stats, and neutral uses rank alone.
        float rankMod = _rankDamageMod * (attacker.rank - target.rank);

        if (elementResult == Character.ElementCompare.Advantage)
        {
          float attackerAC = attacker.getStatValue(Character.StatType.ElementalAdvantageDamage);
          float targetAD = target.getStatValue(Character.StatType.ElementalDisadvantageDamage);
          float totalAdvantageMods = attackerAC - targetAD;

          packet.actualDamageDealt *= 1 + attacker.GetElementAdvantageDamageMod() + totalAdvantageMods + rankMod;
          packet.addToStatValue(Character.StatType.Crit, _elementAdvantageCritMod);

          if (verboseAttackDebug) RxLog.Log("  element result: advantage");
        }
        else if (elementResult == Character.ElementCompare.Disadvantage)
        {
          float attackerDD = attacker.getStatValue(Character.StatType.ElementalDisadvantageDamage);
          float targetAC = target.getStatValue(Character.StatType.ElementalAdvantageDamage);
          float totalDisadvantageMods = attackerDD - targetAC;

          packet.actualDamageDealt *= 1 + attacker.GetElementDisadvantageDamageMod() + totalDisadvantageMods + rankMod;
          packet.addToStatValue(Character.StatType.Crit, -_elementDisadvantageCritMod);
          if (verboseAttackDebug) RxLog.Log("  element result: disadvantage");
        }
        else
        {
          packet.actualDamageDealt *= 1 + rankMod;
        }

        if (verboseAttackDebug) RxLog.Log("   damage is now " + packet.actualDamageDealt);

        // A crit happens when Crit plus CritBonus beats the roll and multiplies damage by Amp. A
        // supercrit, rolled only on a crit, first adds SUPERCRIT_MULT to that multiplier; its
        // chance is SUPERCRIT_CHANCE with the supercrit set plus the packet's SuperCritChance.
        float roll = rollPercent();
        if (verboseAttackDebug) RxLog.Log("   crit check  " + roll + " " + packet.getStatValue(Character.StatType.Crit));
        if (packet.getStatValue(Character.StatType.Crit) + packet.getStatValue(Character.StatType.CritBonus) > roll)
        {
          packet.isCritical = true;
          float critAmpStat = packet.getStatValue(Character.StatType.Amp);
          // gotta check for superCrit
          int supercritcount = attacker.enhancementBonusOfTypeCount(Messages.equipment.RxEquipment_SetType.supercrit);
          float superCritRate = 0;
          if (supercritcount > 0)
          {
            superCritRate = GameDataManager.SUPERCRIT_CHANCE;
          }
          superCritRate += packet.getStatValue(Character.StatType.SuperCritChance);
          if (superCritRate > 0)
          {
            float superCritRoll = rollPercent();
            if (superCritRate > superCritRoll)
            {
              critAmpStat += GameDataManager.SUPERCRIT_MULT;
              packet.isSuperCritical = true;
            }
          }

          packet.actualDamageDealt *= critAmpStat;
          packet.crits++;
          if (verboseAttackDebug) RxLog.Log(" crit! amp is: " + packet.getStatValue(Character.StatType.Amp));
          if (verboseAttackDebug) RxLog.Log("   damage is now " + packet.actualDamageDealt);
        }

        if (verboseAttackDebug) RxLog.Log("   armor penetration is " + packet.getStatValue(Character.StatType.ArmorPenetration));

        // Get damage rate based on armor
        float damageRate = this.getArmorDamageMod(target, packet.getStatValue(Character.StatType.ArmorPenetration));
        packet.actualDamageDealt *= damageRate;


        if (verboseAttackDebug) RxLog.Log("   target armor (before armorPen) is: " + target.getStatValue(Character.StatType.Armor) + " so mult is " + damageRate);

        if (verboseAttackDebug) RxLog.Log("   damage is now " + packet.actualDamageDealt);

        // do this _before_ the overall resist check
        if (verboseAttackDebug) RxLog.Log("damage before resist was " + packet.actualDamageDealt);

        // target.checkDamage runs before reflection, lifesteal and guardian sharing, so they read
        // whatever damage it leaves.
        target.checkDamage(this, packet, seqItem);

        // The attacker takes the damage times the target's Reflection stat, so 0.2 of 800 returns
        // 160. Packets already marked isReflect are excluded.
        if (!packet.isReflect && target.getStatValue(Character.StatType.Reflection) > 0)
        {
          float reflectionDamage = packet.actualDamageDealt * target.getStatValue(Character.StatType.Reflection);
          AttackPacket reflectionPacket = GetOrCreatePacket(target, attacker, Character.Element.None, Character.Faction.None, null, "evaluateAttack 2");

          reflectionPacket.actualDamageDealt = reflectionDamage;
          reflectionPacket.isReflect = true;
          reflectionPacket.damageSource = CombatEffect.EffectType.Reflect;

          attacker.checkDamage(this, reflectionPacket, seqItem);
          attacker.takeDamage(this, reflectionPacket, seqItem);
          ReleasePacketToPool(reflectionPacket);
        }

        // heal for the lifesteal damage!
        if (packet.getStatValue(Character.StatType.Lifesteal) > 0)
        {
          // Lifesteal heals a share of the damage after armor and checkDamage, passed through
          // checkHealing, and heals nothing when the result is not positive.
          float healAmt = packet.actualDamageDealt * packet.getStatValue(Character.StatType.Lifesteal);
          if (healAmt > 0)
          {
            healAmt = attacker.checkHealing(this, healAmt, seqItem);

            if (healAmt > 0)
            {
              attacker.healDamage(healAmt, seqItem, true);
            }
          }
        }


        // Guardian sharing: each character getCharactersFromTeam returns for the target's team
        // absorbs damage times GUARDIAN_DAMAGE_REDUCTION when wearing the guardian set, plus
        // damage times its Guardian stat, truncated to whole numbers. The summed amount comes off
        // the target's damage when any other character has a share, and each such guardian takes
        // its share as a separate packet sourced as DamageOverTime.
        if (packet.actualDamageDealt > 0)
        {
          int guardianDamageReduction = 0;
          Dictionary<Character, int> guardianToDamage = new Dictionary<Character, int>();

          foreach (Character dude in getCharactersFromTeam(target.teamType, false, true))
          {
            int reducedDamage = 0;
            if (dude.enhancementBonusOfTypeCount(Messages.equipment.RxEquipment_SetType.guardian) > 0)
            {
              reducedDamage = (int)(packet.actualDamageDealt * GameDataManager.GUARDIAN_DAMAGE_REDUCTION);
            }

            var guardianStat = dude.getStatValue(Character.StatType.Guardian);
            var guardianAxetrait = (int)(packet.actualDamageDealt * guardianStat);
            var totalDam = reducedDamage + guardianAxetrait;


            if (totalDam > 0)
            {
              guardianDamageReduction += totalDam;
              guardianToDamage.Add(dude, totalDam);
            }
          }

          // The target's own entry is dropped from the characters who take a share.
          guardianToDamage.Remove(target);

          if (guardianToDamage.Count > 0)
          {
            packet.actualDamageDealt -= guardianDamageReduction;
            if (verboseAttackDebug) RxLog.Log("   guardian sets reducing base damage to " + packet.actualDamageDealt + " and applying " + (guardianDamageReduction / guardianToDamage.Count) + " to " + guardianToDamage.Count + " guardian set/stat characters");

            foreach (Character c in guardianToDamage.Keys)
            {
              int bonusDamage = guardianToDamage.GetWithDefault(c);

              if (bonusDamage > 0)
              {
                AttackPacket guardPacket = GetOrCreatePacket(target, c, Character.Element.None, Character.Faction.None, null, "evaluateAttack 3");
                guardPacket.damageSource = CombatEffect.EffectType.DamageOverTime;
                guardPacket.actualDamageDealt = bonusDamage;

                c.checkDamage(this, guardPacket, seqItem);
                c.takeDamage(this, guardPacket, seqItem);
                ReleasePacketToPool(guardPacket);
              }
            }
          }
        }

        if (verboseAttackDebug) RxLog.Log("   damage is now " + packet.actualDamageDealt);
        applyDamage(target, packet, seqItem, attackRecord);
      }
    }

    if (packet.effectType != CombatEffect.EffectType.None)
    {
      applyEffect(attacker, target, packet, seqItem, attackRecord);
    }

    // Deaths are checked across all characters, so anyone brought to zero HP by this hit, its
    // reflections, guardian shares or effect is killed here; each death adds to the packet's kills
    // and is recorded in the attack record when there is one.
    foreach (Character c in allCharacters)
    {
      if (c.hp <= 0 && !c.dead)
      {
        if (verboseAttackDebug) RxLog.Log("killed " + c.xmlName);
        packet.killedTarget = true;
        packet.kills++;
        if (attackRecord != null)
        {
          attackRecord.addKilledToHero(c);
        }
        killCharacter(c, attacker, seqItem, attackRecord);
      }
    }

    return packet;
  }

  /// <summary>
  /// Armor below zero counts as zero, penetration is capped at 1 and removes that fraction of
  /// armor, and the rate is 1 − armor / (armor + _armorDilutionFactor). Armor 1000 with 0.5
  /// penetration and a factor of 1000 leaves 500 armor and a rate of 1 − 500/1500 ≈ 0.67; full
  /// penetration gives 1.
  /// </summary>
  public float getArmorDamageMod(Character target, float armorPenetration)
  {
    float armor = target.getStatValue(Character.StatType.Armor);
    if (armor < 0)
    {
      armor = 0;
    }
    armorPenetration = Math.Min(1.0f, armorPenetration);  // capping at 100% armor penetration
    armor *= (1.0f - armorPenetration);

    // f(x) = k/(x+k) type curve
    float damageRate = 1 - (armor / (armor + _armorDilutionFactor));

    return damageRate;
  }

  /// <summary>
  /// Sets HP to 0 and the dead flag, then lets the victim and then every other character react
  /// through checkCharacterDied. Because a reaction may revive the target, the death animation,
  /// initiative of -1 and removal of its queued special actions happen only if it is still dead;
  /// delayed resurrections stay queued.
  /// </summary>
  public void killCharacter(Character target, Character attacker, AnimationSequenceItem seqItem, AttackRecord attackRecord)
  {
    target.setCurrentHP(0);
    target.dead = true;

    target.checkCharacterDied(this, target, attacker, seqItem, attackRecord); // in case the dieing character needs to do something after it dies

    foreach (Character c in allCharacters)
    {
      if (c == target)
      {
        continue;
      }
      c.checkCharacterDied(this, target, attacker, seqItem, attackRecord);
    }


    if (target.dead)
    {
      seqItem.addEffect(new EffectSequence_KillCharacter(target, GameDataManager.gameDefs.GetFloat("default_death_fade_delay")));
      target.setStatBaseValue(Character.StatType.Initiative, -1.0f);

      // The index advances only when nothing was removed, so the entry that slides into the freed
      // slot is still checked.
      for (int i = 0; i < _specialActions.Count;)
      {
        var specialAction = _specialActions[i];
        if (specialAction.activator.uniqueID == target.uniqueID && specialAction.actionType != SpecialActionType.DelayedResurrection)
        {
          _specialActions.RemoveAt(i);
        }

        else
        {
          ++i;
        }
      }
    }
  }

  /// <summary>
  /// Records crits and damage in the attack record when present, adds a critical screen shake on
  /// crits, then lets the target take the damage. Recorded damage is truncated to an int.
  /// </summary>
  public void applyDamage(Character target, AttackPacket packet, AnimationSequenceItem seqItem, AttackRecord attackRecord)
  {
    if (packet.isCritical || packet.isSuperCritical)
    {
      if (attackRecord != null)
      {
        attackRecord.addCritToHero(target, 1);
      }

      ShakeVFXDataBlock vfxData = new ShakeVFXDataBlock();
      vfxData.size = "critical";
      vfxData.delay = 0;
      vfxData.duration = 0;

      seqItem.addEffect(EffectSequence.factoryFromData(target.uniqueID, target.uniqueID, vfxData));
    }

    if (attackRecord != null)
    {
      attackRecord.addDamageToHero(target, (int)packet.actualDamageDealt);
    }

    target.takeDamage(this, packet, seqItem);
  }

  /// <summary>
  /// Builds the packet's effect and tries to add it. The "reverse" string swaps caster and target,
  /// so the effect lands on the attacker. A refused add returns false, though an instant-duration
  /// effect is still written to the attack record; the effect starts only after addEffect accepts
  /// it.
  /// </summary>
  public bool applyEffect(Character attacker, Character target, AttackPacket packet, AnimationSequenceItem seqItem, AttackRecord attackRecord)
  {
    Character effectTarget = target;
    Character caster = attacker;

    if (packet.effectStr != null && packet.effectStr == "reverse")
    {
      effectTarget = attacker;
      caster = target;
    }

    CombatEffect effect = CombatEffect.factory(caster, effectTarget, packet.effectType, packet.effectDuration, packet.effectForceCrit, packet.effectData, packet.effectStr, packet.effectCaresAboutDisenchant, packet.effectData2, packet.effectStr2);
    effect.dispellable = packet.dispellable;
    if (!effectTarget.addEffect(this, caster, effect, seqItem, attackRecord))
    {
      if (effect.duration == CombatEffect.INSTANT_DURATION)
      {
        RxLog.Log("  effect was instant and is done now");
        if (effect.addToAttackRecord && attackRecord != null)
        {
          attackRecord.addEffectToHero(effectTarget, effect.type, packet.actualProcChance);
        }
      }
      else if (verboseAttackDebug)
      {
        RxLog.Log("  effect was cancelled by an effect on the target");
      }


      return false;
    }

    effect.start(this, seqItem, attackRecord);
    if (effect.addToAttackRecord && attackRecord != null)
    {
      attackRecord.addEffectToHero(effectTarget, effect.type, packet.actualProcChance);
    }

    if (verboseAttackDebug) RxLog.Log("  effect applied!");

    return true;
  }

  /// <summary>
  /// Abandons the mission unless results are pending or it is already ending: autoplay goes off,
  /// the stage ends as a loss with quit set, and the state becomes PendingEnd after endStage
  /// returns, which stops later activations.
  /// </summary>
  public void quitMission()
  {
    if (_missionState == MissionInstanceState.PendingResults || _missionState == MissionInstanceState.Completed || _missionState == MissionInstanceState.PendingEnd)
    {
      return;
    }

    animationGroup = new AnimationSequenceGroup();
    changeAutoPlayState(AutoplayState.Off);
    endStage(false, true);
    _missionState = MissionInstanceState.PendingEnd;
  }

  /// <summary>
  /// Maps an element comparison to a billboard arrow; any other value gives None.
  /// </summary>
  private CharacterBillboard.ArrowType elementCompareToArrowType(Character.ElementCompare compare)
  {
    switch (compare)
    {
      case Character.ElementCompare.Advantage:
        {
          return CharacterBillboard.ArrowType.Advantage;
        }
      case Character.ElementCompare.Neutral:
        {
          return CharacterBillboard.ArrowType.Neutral;
        }
      case Character.ElementCompare.Disadvantage:
        {
          return CharacterBillboard.ArrowType.Disadvantage;
        }
    }
    return CharacterBillboard.ArrowType.None;
  }

  /// <summary>
  /// Builds a target-arrow request and fires it from seq. With no character or ability the request
  /// goes out empty, which clears arrows before AI turns. With a forced target only that arrow
  /// appears, Advantage for allies. Otherwise each valid target of ab gets one: allies Advantage,
  /// dead enemies Neutral, living enemies by element, each with ab's damage estimate.
  /// </summary>
  private void showArrows(AnimationSequenceItem seq, Character c, Ability ab = null, Character forcedTarget = null)
  {
    var arrowRequest = new ShowTargetArrowRequest();

    if (c != null && ab != null)
    {
      List<Character> filteredTargets = new List<Character>();
      filteredTargets.AddRange(allCharacters);

      Character.ElementCompare elementResult;

      CharacterBillboard.ArrowType arrowType;
      if (c != null && ab != null && forcedTarget != null)
      {
        elementResult = Character.compareElement(c.element, forcedTarget.element);

        arrowType = elementCompareToArrowType(elementResult);

        if (c.teamType == forcedTarget.teamType)
        {
          arrowType = CharacterBillboard.ArrowType.Advantage;
        }

        ArrowData data = new ArrowData();
        data.arrowType = arrowType;
        arrowRequest.addArrowData(forcedTarget, data);
      }
      else
      {
        bool removeTaunt = false;
        bool removeStealth = false;
        foreach (TargettingFilter tf in _currentlyActiveAbility.targettingFilters)
        {
          if (tf.ignoreTaunt)
          {
            removeTaunt = true;
          }
          if (tf.ignoreStealth)
          {
            removeStealth = true;
          }
        }

        if (!removeStealth)
        {
          TargettingFilter_RemoveStealthedEnemies stealthFilter = new TargettingFilter_RemoveStealthedEnemies();
          filteredTargets = stealthFilter.filterTargets(filteredTargets, this, c, false, null);
        }

        if (!removeTaunt)
        {
          TargettingFilter_EnemiesTaunting tauntFilter = new TargettingFilter_EnemiesTaunting();
          filteredTargets = tauntFilter.filterTargets(filteredTargets, this, c, false, null);
        }

        filteredTargets = ab.filterTargets(filteredTargets, this);

        foreach (Character t in filteredTargets)
        {
          arrowType = CharacterBillboard.ArrowType.None;

          if (t.teamType == c.teamType)
          {
            arrowType = CharacterBillboard.ArrowType.Advantage;
          }
          else if (t.dead)
          {
            arrowType = CharacterBillboard.ArrowType.Neutral;
          }
          else
          {
            switch (Character.compareElement(c.element, t.element))
            {
              case Character.ElementCompare.Advantage:
                arrowType = CharacterBillboard.ArrowType.Advantage;
                break;
              case Character.ElementCompare.Neutral:
                arrowType = CharacterBillboard.ArrowType.Neutral;
                break;
              case Character.ElementCompare.Disadvantage:
                arrowType = CharacterBillboard.ArrowType.Disadvantage;
                break;
            }
          }

          if (arrowType != CharacterBillboard.ArrowType.None)
          {
            ArrowData data2 = new ArrowData();
            data2.arrowType = arrowType;
            ab.getEstimateData(this, c, t, data2);
            arrowRequest.addArrowData(t, data2);
          }
        }
      }
    }

    seq.addEffect(new EffectSequence_FireEvent(arrowRequest, 0));
  }

  public void hintRequest()
  {
    RxLog.Log("HINTS ARE NOT HOOKED UP YET");
  }

  /// <summary>
  /// Tapping the current autoplay target again clears it; any other target replaces it. The
  /// highlight is updated only while autoplay is Active.
  /// </summary>
  public void setAutoplayTarget(Character c)
  {
    if (_autoPlayTargettedCharacter == c)
    {
      _autoPlayTargettedCharacter = null;
    }
    else
    {
      _autoPlayTargettedCharacter = c;
    }

    if (autoPlayState == AutoplayState.Active)
    {
      setTargettedCharacter(_autoPlayTargettedCharacter);
    }
  }

  /// <summary>
  /// Hint targets are highlighted only with autoplay Off, so they never replace the autoplay
  /// highlight.
  /// </summary>
  public void setHintTarget(Character c)
  {
    _hintTargettedCharacter = c;

    if (autoPlayState == AutoplayState.Off)
    {
      setTargettedCharacter(_hintTargettedCharacter);
    }
  }

  private void setTargettedCharacter(Character c)
  {
    EventManager.fire(new SetTargettedCharacterMessage(c));
  }

  #region ability
  /// <summary>
  /// Does nothing with autoplay Off. When Paused, the tapped character becomes the paused selection
  /// with its first ability, shown with arrows and a selection highlight; when Active, any paused
  /// selection is dropped. animationGroup must already exist, as clickedCharacter creates it first.
  /// </summary>
  private void requestSelectCharacter(Character c)
  {
    if (autoPlayState != AutoplayState.Off)
    {
      // show the target selector arrow for the newly targetted character
      if (autoPlayState == AutoplayState.Paused)
      {
        AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(null);
        AnimationSequenceItem_WaitForTime statSeqItem = new AnimationSequenceItem_WaitForTime(0.0f);
        sequence.addSequenceItem(statSeqItem);

        _autoPlayCurrentCharacter = c;
        _autoPlayPausedCurrentAbility = _autoPlayCurrentCharacter.abilities[0];

        showArrows(statSeqItem, _autoPlayCurrentCharacter, _autoPlayPausedCurrentAbility);

        statSeqItem.addEffect(new EffectSequence_SelectCharacter(_autoPlayCurrentCharacter, 0));
      }
      else
      {
        _autoPlayPausedCurrentAbility = null;
        _autoPlayCurrentCharacter = null;
      }
    }
  }

  /// <summary>
  /// Toggles autoplay. Turning it on during a player turn lets the AI take that turn at once, with
  /// the completion callback set so the loop continues, and doAIAction queues the group. Turning it
  /// off from Active or Paused reselects the active player character. The new state is saved as the
  /// mission manager's DefaultAutoplayState.
  /// </summary>
  public void requestAutoplayToggleMessage()
  {
    animationGroup = new AnimationSequenceGroup();
    if (autoPlayState == AutoplayState.Off)
    {
      autoPlayState = AutoplayState.Active;
      setTargettedCharacter(_autoPlayTargettedCharacter);

      if (_currentlyActiveCharacter != null && _currentlyActiveCharacter.teamType == Team.TeamType.Player)
      {
        animationGroup.scriptCompleteDelegate = activateNextCharacter;
        AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(null);
        AnimationSequenceItem_WaitForTime statSeqItem = new AnimationSequenceItem_WaitForTime(0.0f);
        sequence.addSequenceItem(statSeqItem);

        doAIAction();
      }
    }
    else
    {
      autoPlayState = AutoplayState.Off;

      if (_currentlyActiveCharacter != null && _currentlyActiveCharacter.teamType == Team.TeamType.Player)
      {
        AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(null);
        AnimationSequenceItem_WaitForTime statSeqItem = new AnimationSequenceItem_WaitForTime(0.0f);
        sequence.addSequenceItem(statSeqItem);

        statSeqItem.addEffect(new EffectSequence_SelectCharacter(_currentlyActiveCharacter, 0));
      }

      QueueAnimationGroup();
    }

    ClientAccountData.LocalPlayer.MissionManager.DefaultAutoplayState = autoPlayState;
  }

  /// <summary>
  /// Switches the ability, by index ID, for the paused autoplay selection or else the active
  /// character, and shows its targets; nothing is used until a target is tapped.
  /// </summary>
  public void requestUseAbility(CharacterRequestUseAbilityMessage msg)
  {
    animationGroup = new AnimationSequenceGroup();
    AnimationSequence sequence = animationGroup.getOrCreateSequenceForCharacter(null);

    AnimationSequenceItem_WaitForTime seqItem = new AnimationSequenceItem_WaitForTime(0.0f);
    sequence.addSequenceItem(seqItem);
    if (autoPlayState == AutoplayState.Paused)
    {
      _autoPlayPausedCurrentAbility = _autoPlayCurrentCharacter.getAbilityByIndexID(msg.abilityIndexID);
      showArrows(seqItem, _autoPlayCurrentCharacter, _autoPlayPausedCurrentAbility);
    }
    else if (_currentlyActiveCharacter != null)
    {
      _currentlyActiveAbility = _currentlyActiveCharacter.getAbilityByIndexID(msg.abilityIndexID);
      showArrows(seqItem, _currentlyActiveCharacter, _currentlyActiveAbility);
    }

    QueueAnimationGroup();
  }

  /// <summary>
  /// Revives the whole player team and resumes the loop: each character respawns with resurrect, HP
  /// and effect updates queued, cooldowns reset to zero, and _didContinue makes every results
  /// request report isContinued.
  /// </summary>
  public void continueMission()
  {
    List<Character> characters = missionInfo.primaryTeam.getCharacters();

    animationGroup = new AnimationSequenceGroup();

    AnimationSequence initialSequence = animationGroup.getOrCreateSequenceForCharacter(null);
    AnimationSequenceItem_WaitForTime initialSequenceItem = new AnimationSequenceItem_WaitForTime(0.0f);
    initialSequence.addSequenceItem(initialSequenceItem);

    _didContinue = true;
    for (int i = 0; i < characters.Count; ++i)
    {
      Character character = characters[i];

      character.respawn(this, initialSequenceItem);
      initialSequenceItem.addEffect(new EffectSequence_ResurrectCharacter(character, 0));
      initialSequenceItem.addEffect(new EffectSequence_UpdateHP(character, 0));
      initialSequenceItem.addEffect(new EffectSequence_UpdateEffects(character, 0));

      foreach (Ability ability in character.abilities)
      {
        ability.cooldownRemaining = 0;
      }
    }

    QueueAnimationGroup();

    activateNextCharacter();
  }

  /// <summary>
  /// Each finished stage counts for 1/stageCount, plus the share of the current stage's hero
  /// enemies counted. With 3 stages, stage index 1, and 2 of 4 counted, the result is 1/3 + 2/12 =
  /// 0.5.
  /// </summary>
  public float GetProgress()
  {
    // A stage index equal to the stage count means every stage is done.
    if (currentStage == missionInfo.stages.Count)
    {
      return 1.0f;
    }

    int enemiesDead = 0;
    int enemiesTotal = 0;

    foreach (Character character in opponentTeam.getCharacters())
    {
      // Only hero-type opponents count.
      if (character.characterType == Character.CharacterType.hero)
      {
        if (character.hp > 0)
        {
          enemiesDead++;
        }
        enemiesTotal++;
      }
    }

    // # of stages + % of stage left
    return currentStage / (float)(missionInfo.stages.Count) + ((enemiesTotal - enemiesDead) / (enemiesTotal * (float)missionInfo.stages.Count));
  }
  #endregion

  /// <summary>
  /// Reuses a pooled packet re-initialised by init when one is available, otherwise allocates a new
  /// one. The packet is tracked as in use until released, and debugString labels it in leak logs;
  /// anything not released is reclaimed and logged at the next activateNextCharacter.
  /// </summary>
  public AttackPacket GetOrCreatePacket(Character creator, Character initialTarget, Character.Element element, Character.Faction faction, Ability ability, string debugString)
  {
    AttackPacket packet = null;

    if (_availablePackets.Count > 0)
    {
      packet = _availablePackets.Dequeue();
      packet.init(creator, initialTarget, element, faction, ability);
    }
    else
    {
      packet = new AttackPacket(creator, initialTarget, element, faction, ability);
    }
    packet.packetsource = debugString;
    _inUsePackets.Add(packet);

    return packet;
  }

  /// <summary>
  /// Null is ignored.
  /// </summary>
  public void ReleasePacketToPool(AttackPacket packet)
  {
    if (packet == null)
    {
      return;
    }

    _inUsePackets.Remove(packet);
    _availablePackets.Enqueue(packet);
  }

  /// <summary>
  /// Reclaims every packet still marked in use, logging each as leaked with its source label.
  /// </summary>
  public void ReleaseAllPacketsToPool()
  {
    while (_inUsePackets.Count > 0)
    {
      Debug.Log("leaked packet: " + _inUsePackets[0].packetsource + " " + _inUsePackets[0].ToString());
      _availablePackets.Enqueue(_inUsePackets[0]);
      _inUsePackets.RemoveAt(0);
    }
  }

  /// <summary>
  /// Returns the first queued type for the character, which after sorting is its lowest-valued
  /// type, or None.
  /// </summary>
  public SpecialActionType specialActionForCharacter(Character c)
  {
    foreach (var action in _specialActions)
    {
      if (action.activator.uniqueID == c.uniqueID)
      {
        return action.actionType;
      }
    }

    return SpecialActionType.None;
  }

  public bool characterHasSpecialActionType(Character c, SpecialActionType specificType)
  {
    foreach (var action in _specialActions)
    {
      if (action.activator.uniqueID == c.uniqueID && action.actionType == specificType)
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Adds an out-of-turn action unless the same activator already has one of that type queued, in
  /// which case the new one is dropped with its data. The queue is re-sorted by type after each
  /// add; List.Sort is not stable, so actions of equal type may not keep insertion order.
  /// </summary>
  public void queueSpecialAction(Character activator, SpecialActionType actionType,
      Character target = null, float data1 = SpecialActionContainer.INVALID_DATA1, string str1 = "",
      bool floatyTextEnabled = true,
      float data2 = SpecialActionContainer.INVALID_DATA1, string str2 = "")
  {
    // Verify duplicate actions are not allowed.
    foreach (var action in _specialActions)
    {
      if (action.actionType == actionType && action.activator == activator)
      {
        return;
      }
    }

    _specialActions.Add(new SpecialActionContainer(activator, actionType, target, data1, str1, floatyTextEnabled, data2, str2));
    _specialActions.Sort(sortForSpecialActions);

    if (verboseAttackDebug)
    {
      RxLog.Log("special action queue is now:");
      foreach (var action in _specialActions)
      {
        RxLog.Log(action.actionType + " " + action.activator.xmlName);
      }
    }
  }

  /// <summary>
  /// Orders by the enum's underlying value only, so which type is served first follows the
  /// declaration order of SpecialActionType.
  /// </summary>
  private int sortForSpecialActions(SpecialActionContainer p1, SpecialActionContainer p2)
  {
    return p1.actionType.CompareTo(p2.actionType);
  }

  /// <summary>
  /// One pending out-of-turn action: who acts, an optional target, and two numbers and two strings
  /// whose use depends on the type.
  /// </summary>
  public class SpecialActionContainer
  {
    public Character activator = null;
    public Character target = null;

    /// <summary>
    /// Sentinel for "no value"; activateNextCharacter skips the resurrection heal when data1 equals
    /// it.
    /// </summary>
    public const float INVALID_DATA1 = -1000000;
    public float data1 = INVALID_DATA1;
    public float data2 = INVALID_DATA1;
    public string str1 = string.Empty;
    public string str2 = string.Empty;
    /// <summary>
    /// Read through GetFloatyTextEnabled; activateNextCharacter checks it before showing
    /// free-action floaty text.
    /// </summary>
    private bool _floatyTextEnabled = true;

    public SpecialActionType actionType;

    public SpecialActionContainer(Character activator, SpecialActionType actionType, Character target = null,
        float data1 = INVALID_DATA1, string str1 = "",
        bool floatyTextEnabled = true, float data2 = INVALID_DATA1, string str2 = "")
    {
      this.actionType = actionType;
      this.activator = activator;
      this.target = target;
      this.data1 = data1;
      this.str1 = str1;
      _floatyTextEnabled = floatyTextEnabled;
      this.data2 = data2;
      this.str2 = str2;
    }

    public bool GetFloatyTextEnabled()
    {
      return _floatyTextEnabled;
    }
  }
}
