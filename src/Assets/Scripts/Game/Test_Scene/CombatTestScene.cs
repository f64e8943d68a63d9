/*
 * Sets up a combat sandbox scene. Awake points asset bundle variants at the current locale,
 * subscribes to spawn, click, ability and HUD messages, and starts loading game data. Spawners
 * register from Start's scene search or from messages, and are split into world points, player
 * spawners and enemy spawners. Update waits until each side has more than three spawners and the
 * data has loaded, then calls begin once. begin builds the characters, billboards and a
 * MissionInstance. After that, the click, ability and animation-button handlers drive the mission
 * using the focused hero and the focused enemy.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Scripts.Game.Test_Scene{

    public class CombatTestScene : MonoBehaviour
    {

        /// <summary>
        /// Holds the last instance whose Awake ran.
        /// </summary>
        public static CombatTestScene instance;

        /// <summary>
        /// Stays null until begin creates it. Update checks whether it is null to decide if begin
        /// still has to run, so a value assigned beforehand keeps begin from ever running.
        /// </summary>
        public VisualScriptController visualScriptController;
        public GameObject billboardPrefab;
        public MissionAbilityHUD missionAbilityHUD;
        public GameObject playerButtonPanel;
        public GameObject enemyButtonPanel;


        /// <summary>
        /// Set true at the end of begin and never reset here. It is static, so it is shared by
        /// every instance.
        /// </summary>
        [HideInInspector]
        static public bool TestSceneBegan { get; private set; }

        /// <summary>
        /// When true, begin multiplies each spawned character's HP by 100 and fills current HP to
        /// match, e.g. 500 HP becomes 50000.
        /// </summary>
        public bool useHighHealth = true;

        //the speed to increment, or '1'
        private int autoplaySpeed = 1;

        //the mission
        private MissionInstance missionInstance;

        //the enemy focus
        private int _currentFocusedEnemyIndex = 0;

        /// <summary>
        /// Filled by registerSpawner. begin sorts it by placementOrder and strips nameless entries,
        /// and the focus indices point into it.
        /// </summary>
        private List<CharacterSpawnController> playerSpawners = new List<CharacterSpawnController>();
        /// <summary>
        /// Holds every non-player spawner except towers. Index 0 is the default target for
        /// player-team animation buttons.
        /// </summary>
        private List<CharacterSpawnController> enemySpawners = new List<CharacterSpawnController>();
        /// <summary>
        /// Holds one world point per type, because a second registration of the same type is
        /// rejected.
        /// </summary>
        private Dictionary<WorldPointSpawnController.WorldPointType, WorldPointSpawnController> _worldPoints = new Dictionary<WorldPointSpawnController.WorldPointType, WorldPointSpawnController>();
        /// <summary>
        /// Static, so billboards from every instance share one list. Update, OnHideHUDEvent and
        /// OnFloatyTextMessage all walk it.
        /// </summary>
        private static List<CharacterBillboard> _billboards = new List<CharacterBillboard>();
        /// <summary>
        /// Set by the LoadAllGameData callback, and begin waits for it.
        /// </summary>
        private bool dataLoaded = false;

        /// <summary>
        /// Index into playerSpawners of the hero that clicks, ability requests and player buttons
        /// act for.
        /// </summary>
        private int focusHeroSpawnerIndex = 0;

        private bool allHUDHidden;

        
        /// <summary>
        /// Passed to the mission along with the focused hero. It starts as the hero's first ability
        /// and changes on ability requests.
        /// </summary>
        private Ability selectedAbility = null;

        private void Awake()
        {

            instance = this;

            //setup the variants every time you login
            string[] activeVariants = (string[])AssetBundleManager.DEFAULT_ACTIVE_VARIANTS.Clone();
            // The defaults are cloned so the shared array is not changed. The current locale is
            // appended only if it is missing, e.g. two defaults plus a new locale give three
            // variants.
            if (!activeVariants.Contains(GameDataManager.GetCurrentLocale()))
            {
                System.Array.Resize(ref activeVariants, activeVariants.Length + 1);
                activeVariants[activeVariants.Length - 1] = GameDataManager.GetCurrentLocale();
            }

            AssetBundleManager.ActiveVariants = activeVariants;


            Debug.Log("awake test scene ");

        
            
            // These handlers are registered right away. The visual-script and floaty-text handlers
            // wait for begin because they need the controller and billboards it creates.
            EventManager.addListener<RegisterSpawnControllerMessage>(OnRegisterCharacterSpawnControllerMessage);
            EventManager.addListener<ClickedCharacterMessage>(OnClickedCharacterEvent);
            EventManager.addListener<CharacterRequestUseAbilityMessage>(OnCharacterRequestUseAbilityMessage);
            EventManager.addListener<HideHUDEvent>(OnHideHUDEvent);

            //only care about characters spawned
            EventManager.addListener<StageLoadCharacterSpawnedMessage>(OnStageLoadCharacterSpawnedMessage);



            //load gamedata for sure
            GameDataManager.Instance.LoadAllResourcesData(() => { });

            // Only this callback gates begin. The resource load above is started with an empty
            // callback and nothing waits for it.
            GameDataManager.Instance.LoadAllGameData(() => {

                dataLoaded = true;
            });


            AnimTestButton[] animButtons = FindObjectsOfType<AnimTestButton>();
            foreach (AnimTestButton b in animButtons)
            {
                // A per-iteration copy gives each listener its own button.
                AnimTestButton closureBuster = b;
                b.gameObject.GetComponent<Button>().onClick.AddListener(() => clickedAnimButton(closureBuster));
            }

        }

        private void OnHideHUDEvent(HideHUDEvent msg)
        {

            // Billboards of dead characters are skipped both when hiding and when showing, so
            // un-hiding does not bring them back.
            allHUDHidden = msg.hide;

            missionAbilityHUD.gameObject.SetActive(!allHUDHidden);
            playerButtonPanel.gameObject.SetActive(!allHUDHidden);
            enemyButtonPanel.gameObject.SetActive(!allHUDHidden);

            for (int i = 0; i < _billboards.Count; ++i)
            {
                if (!_billboards[i].getCharacter().dead)
                {
                    _billboards[i].NullSafeSetActive(!allHUDHidden);
                }
            }
        }

        public MissionInstance getMissionInstance()
        {
            return this.missionInstance;
        }

        public void incrementFocusHero()
        {
            // Wraps to 0 after the last spawner, e.g. with 4 spawners index 3 goes to 0. It needs
            // at least one player spawner and a mission that begin has already created.
            if (focusHeroSpawnerIndex >= playerSpawners.Count - 1)
            {
                focusHeroSpawnerIndex = 0;
            }
            else
            {
                focusHeroSpawnerIndex++;
            }

            //resolve ability
            missionInstance.acceptingUserClicks = true;
            // Refocusing picks the hero's first ability and clears all its cooldowns, so every
            // ability is usable at once.
            selectedAbility = playerSpawners[focusHeroSpawnerIndex].character.abilities[0];
            foreach (Ability a in playerSpawners[focusHeroSpawnerIndex].character.abilities)
            {
                a.cooldownRemaining = 0;
            }

            //set ability hud for character
            missionAbilityHUD.setCharacter(playerSpawners[focusHeroSpawnerIndex].character);
            missionInstance.DEBUG_setCurrentCharacter(playerSpawners[focusHeroSpawnerIndex].character, selectedAbility);

        }

        public void incrementFocusEnemy()
        {
            // Uses the same wrap as the hero focus. The index is read only by clickedAnimButton,
            // for opponent-team buttons.
            if (_currentFocusedEnemyIndex >= enemySpawners.Count - 1)
            {
                _currentFocusedEnemyIndex = 0;
            }
            else
            {
                _currentFocusedEnemyIndex++;
            }

        }

        public Vector3 getWorldPoint(WorldPointSpawnController.WorldPointType point)
        {

            //error
            if (!_worldPoints.ContainsKey(point))
            {
                // A missing point yields Vector3.zero, which a caller cannot tell apart from a
                // real point at the origin.
                RxLog.Warning("getWorldPoint failed to get coord for point " + point, RxLog.ReportingMethod.LocalAndRemote);
                return Vector3.zero;
            }

            RxLog.Log("returning getWorldPoint " + _worldPoints[point].rootPos);
            return _worldPoints[point].rootPos;
        }

        void Start()
        {
            // Catches spawners already in the scene. Later ones arrive through
            // RegisterSpawnControllerMessage, and registerSpawner ignores repeats of character
            // spawners.
            SpawnController[] spawners = FindObjectsOfType<SpawnController>();
            foreach (SpawnController cs in spawners)
            {
                registerSpawner(cs);
            }
        }
        private void OnPlayVisualScriptMessage(PlayVisualScriptMessage msg)
        {
            // Registered only in begin, after visualScriptController exists.
            visualScriptController.playAnimationGroup(msg.group);
        }


        private void OnRegisterCharacterSpawnControllerMessage(RegisterSpawnControllerMessage msg)
        {
            registerSpawner(msg.spawner);
           
        }

        private void OnStageLoadCharacterSpawnedMessage(StageLoadCharacterSpawnedMessage msg)
        {
            // Only characters with a non-empty parent name get attached.
            if (msg.spawner.character.attachParent != string.Empty)
            {
                StartCoroutine(offsetAttach(msg.spawner, msg.spawner.character.attachParent, msg.spawner.character.attachParentLocator));
            }
        }

        private IEnumerator offsetAttach(CharacterSpawnController childSpawner, string targetParentName, AbilityHitData.Locator targetParentLocator)
        {
            // Searches enemy spawners only. The first one whose character's xmlName matches and
            // whose locator exists becomes the parent, and the child is placed at the locator's
            // origin. If none match, the child stays where it is.
            foreach (CharacterSpawnController prs in enemySpawners)
            {
                if (prs.character.xmlName == targetParentName)
                {
                    GameObject parentLocator = prs.getLocator(targetParentLocator, true);
                    if (parentLocator != null)
                    {
                        childSpawner.transform.SetParent(parentLocator.transform);
                        childSpawner.transform.localPosition = Vector3.zero;
                        break;

                    }
                }
            }
            // The parenting has already happened in the coroutine's first step, so this wait only
            // delays the coroutine's end.
            yield return new WaitForSeconds(0.2f);
        }

        public void registerSpawner(SpawnController spawnController)
        {

            if (spawnController is WorldPointSpawnController)
            {
                WorldPointSpawnController sc = spawnController as WorldPointSpawnController;
                // A duplicate world point type is logged as an error and the first registration is
                // kept.
                if (_worldPoints.ContainsKey(sc.worldPointType))
                {
                    RxLog.Error("failed to registerSpawner for a world point because we already have one for point type " + sc.worldPointType);
                }
                else
                {
                    _worldPoints.Add(sc.worldPointType, sc);
                }
                return;
            }

            CharacterSpawnController spawner = spawnController as CharacterSpawnController;

            // Skips spawners already seen, since one can arrive both from Start's search and from
            // a message.
            if (playerSpawners.Contains(spawner) || enemySpawners.Contains(spawner))
                return;

            // Any team other than Player counts as an enemy.
            if (spawner.team == Team.TeamType.Player)
            {
                // Player airships and opponent towers are never tracked, so they take no part in
                // focus, billboards or the mission.
                if (spawner.chartype != Character.CharacterType.airship)
                {
                    playerSpawners.Add(spawner);

                }
            }
            else
            {
                if (spawner.chartype != Character.CharacterType.tower)
                {
                    enemySpawners.Add(spawner);
                }

            }
        }

        private void OnClickedCharacterEvent(ClickedCharacterMessage evt)
        {
            // The acting character is always the focused hero, not the one named in the event.
            // Only evt.uniqueID is passed on, as the click target.
            Character clickedCharacter = playerSpawners[focusHeroSpawnerIndex].character;

            missionInstance.acceptingUserClicks = true;
            missionInstance.DEBUG_setCurrentCharacter(clickedCharacter, selectedAbility);
            // Cooldowns are cleared before the click is handled and again after, so whatever the
            // click triggers leaves the hero's abilities ready.
            foreach (Ability a in clickedCharacter.abilities)
            {
                a.cooldownRemaining = 0;
            }

            missionInstance.clickedCharacter(evt.uniqueID);
            foreach (Ability a in clickedCharacter.abilities)
            {
                a.cooldownRemaining = 0;
            }
        }

        private void OnCharacterRequestUseAbilityMessage(CharacterRequestUseAbilityMessage msg)
        {
            // The ability is looked up on the focused hero by the message's index ID and made
            // current before the request reaches the mission.
            selectedAbility = playerSpawners[focusHeroSpawnerIndex].character.getAbilityByIndexID(msg.abilityIndexID);
            RxLog.Log("OnCharacterRequestUseAbilityMessage " + selectedAbility.name);
            missionInstance.DEBUG_setCurrentCharacter(playerSpawners[focusHeroSpawnerIndex].character, selectedAbility);

            missionInstance.requestUseAbility(msg);
        }

        void Update()
        {

            // Runs every frame, both before and after begin.
            missionAbilityHUD.tick();

            foreach (CharacterBillboard cb in _billboards)
            {
                // Hidden billboards are not ticked.
                if (cb.gameObject.activeSelf)
                {
                    cb.tick();
                }
            }

            // begin runs at most once: it creates visualScriptController, and from then on this
            // branch ticks the controller instead. It needs at least four spawners per side and
            // loaded game data.
            if (visualScriptController != null)
            {
                visualScriptController.tick(Time.deltaTime);

            }
            else if (playerSpawners.Count > 3 && enemySpawners.Count > 3 && dataLoaded)
            {
                begin();
            }

        }

        private void begin()
        {


            //begin
            visualScriptController = new VisualScriptController(null);

            // Added here rather than in Awake because both handlers rely on the controller and
            // billboards set up below.
            EventManager.addListener<PlayVisualScriptMessage>(OnPlayVisualScriptMessage);
            EventManager.addListener<FloatyTextMessage>(OnFloatyTextMessage);

            
            //re-sort the spawners based on placement order
            playerSpawners.Sort(delegate (CharacterSpawnController p1, CharacterSpawnController p2) {
                return p1.placementOrder.CompareTo(p2.placementOrder);
            });
            enemySpawners.Sort(delegate (CharacterSpawnController p1, CharacterSpawnController p2) {
                return p1.placementOrder.CompareTo(p2.placementOrder);
            });
            

            //setup mission info
            List<Character> playerTeamCharacters = new List<Character>();
            CharacterSpawnController spawner;
            

            //we'll let the visual processor know these were spawned
            for (int i = 0; i < playerSpawners.Count;)
            {
                spawner = playerSpawners[i];
                if (spawner.characterName == string.Empty)
                {
                    playerSpawners.RemoveAt(i);
                    continue;
                }
                ++i;
                // If the factory returns null, the spawner is still kept and added to the visual
                // controller below, but it gets no billboard, no ID and no place on the team.
                spawner.character = Character.factoryBaseCharacterWithLevel(spawner.characterName, spawner.stars, spawner.level, spawner.ascended, spawner.rank);
                if(spawner.character != null)
                {
                    // uniqueID is the key that click and floaty-text messages use to find this
                    // character.
                    spawner.character.uniqueID = RxGukey.NewRandom();
                    playerTeamCharacters.Add(spawner.character);
                    makeBillboardForCharacter(spawner);

                    if (useHighHealth)
                    {
                        // The HP base becomes 100 times the current HP value, then current HP is
                        // set to the value read back, so characters start at full health.
                        spawner.character.setStatBaseValue(Character.StatType.HP, spawner.character.getStatValue(Character.StatType.HP) * 100);
                        spawner.character.setStatBaseValue(Character.StatType.CurrentHP, spawner.character.getStatValue(Character.StatType.HP));
                    }


                    // Precaching runs as a coroutine, and the mission does not wait for it before
                    // starting.
                    StartCoroutine(visualScriptController.precacheVFXForCharacter(spawner.character, 4));
                }

                //character used for non-battles where we just want to display the model
                visualScriptController.spawners.Add(spawner);
            }

            // The player team list holds only the characters that were created successfully.
            MissionInfo missionInfo = new MissionInfo(playerTeamCharacters, "combat_test", MissionType.TestBattle);
            missionInfo.missionDescription = "Combat Test mission";

            // Enemies take two passes. This one removes nameless spawners and creates characters;
            // the next adds them to the first stage's opposing team, boosts their HP and makes
            // their billboards.
            for (int i = 0; i < enemySpawners.Count;)
            {
                spawner = enemySpawners[i];
                if (spawner.characterName == string.Empty)
                {
                    enemySpawners.RemoveAt(i);
                    continue;
                }
                ++i;
                spawner.character = Character.factoryBaseCharacterWithLevel(spawner.characterName, spawner.stars, spawner.level, spawner.ascended, spawner.rank);

                if (spawner.character != null)
                {
                    spawner.character.uniqueID = RxGukey.NewRandom();
                }
                //character used for non-battles where we just want to display the model
                visualScriptController.spawners.Add(spawner);
            }

            for (int i = 0; i < enemySpawners.Count; ++i)
            {
                spawner = enemySpawners[i];
                if (spawner.character != null)
                {
                    missionInfo.stages[0].opposingTeam.addCharacter(spawner.character);

                    if (useHighHealth)
                    {
                        spawner.character.setStatBaseValue(Character.StatType.HP, spawner.character.getStatValue(Character.StatType.HP) * 100);
                        // Enemies use setCurrentHP here, while players set the CurrentHP stat base
                        // directly.
                        spawner.character.setCurrentHP(spawner.character.getStatValue(Character.StatType.HP));
                    }
                    makeBillboardForCharacter(spawner);
                    StartCoroutine(visualScriptController.precacheVFXForCharacter(spawner.character, 4));
                }
            }

            // Assumes the first player spawner has a character with at least one ability.
            missionAbilityHUD.setCharacter(playerSpawners[focusHeroSpawnerIndex].character);
            selectedAbility = playerSpawners[focusHeroSpawnerIndex].character.abilities[0];

            // The mission is built only after both teams are filled into missionInfo.
            missionInstance = new MissionInstance(missionInfo, false, null);

            missionInstance.visualizerAttached = true;
            // With autoplay off and clicks accepted, turns come only from the handlers above.
            missionInstance.autoPlayState = BaseMissionData.AutoplayState.Off;
            missionInstance.acceptingUserClicks = true;

            missionInstance.beginMission(null);
            missionInstance.DEBUG_setCurrentCharacter(playerSpawners[focusHeroSpawnerIndex].character, selectedAbility);
            // After beginMission, cooldowns are cleared for every hero so all abilities start
            // ready.
            for(int i = 0; i < playerSpawners.Count; ++i)
            {
                if(playerSpawners[i].character != null)
                {
                    foreach(Ability a in playerSpawners[i].character.abilities)
                    {
                        a.cooldownRemaining = 0;
                    }                    
                }
            }

            EventManager.fire(new StageTransitionCompleteMessage());



            // Each character gets a wait item at elapsed time 0, and stageBegin receives that
            // item. A sequence for a null character is created first.
            AnimationSequenceGroup group = new AnimationSequenceGroup();

            AnimationSequence sequence = group.getOrCreateSequenceForCharacter(null);

            for (int i = 0; i < playerSpawners.Count; ++i)
            {
                if (playerSpawners[i].character != null)
                {
                    sequence = group.getOrCreateSequenceForCharacter(playerSpawners[i].character);
                    AnimationSequenceItem_WaitForTime sequenceItem = new AnimationSequenceItem_WaitForTime(0);
                    sequence.addSequenceItem(sequenceItem);
                    sequenceItem.elapsedTimeMarker = 0;
                    playerSpawners[i].character.stageBegin(missionInstance, 1, AbilityActivationRestriction.AreaRestriction.MissionOnly, sequenceItem);
                }
            }

           
            for (int i = 0; i < enemySpawners.Count; ++i)
            {
                if (enemySpawners[i].character != null)
                {
                    sequence = group.getOrCreateSequenceForCharacter(enemySpawners[i].character);
                    AnimationSequenceItem_WaitForTime sequenceItem = new AnimationSequenceItem_WaitForTime(0);
                    sequence.addSequenceItem(sequenceItem);
                    sequenceItem.elapsedTimeMarker = 0; 
                    enemySpawners[i].character.stageBegin(missionInstance, 1, AbilityActivationRestriction.AreaRestriction.MissionOnly, sequenceItem);
                }
            }
                             

            //set that it began
            TestSceneBegan = true;
        }

        private void OnFloatyTextMessage(FloatyTextMessage msg)
        {

            foreach (CharacterBillboard cb in _billboards)
            {
                // The text goes to the first billboard whose character matches the message's
                // uniqueID. If none match, the message is dropped.
                if (cb.getCharacter() != null && cb.getCharacter().uniqueID == msg.uniqueID)
                {
                    FloatyTextPrefab textPrefab = FloatyTextManager.instance.factory(msg.floatyTextType, msg.text, -1, cb);
                    cb.attachFloatyText(textPrefab);
                    return;
                }
            }

            //couldn't find the character

        }

        private void makeBillboardForCharacter(CharacterSpawnController spawner)
        {
            CharacterBillboard billboard = null;
            GameObject gameObj = GameObject.Instantiate(billboardPrefab);
            RectTransform billboardContainer = gameObj.GetComponent<RectTransform>();
            // Passing false for worldPositionStays keeps the prefab's local layout under this
            // object.
            billboardContainer.SetParent(this.gameObject.transform, false);
            billboard = gameObj.GetComponent<CharacterBillboard>();
            // The billboard is added to the list before setSpawner and activation, so Update ticks
            // it from then on.
            _billboards.Add(billboard);
            billboard.setSpawner(spawner);
            billboard.gameObject.SetActive(true);
        }

        private void setSpeed(int speed)
        {
            autoplaySpeed = speed;
            // Time.timeScale is global, so a speed of 2 runs the whole game twice as fast and 0
            // would pause it.
            Time.timeScale = autoplaySpeed;
        }



        private void clickedAnimButton(AnimTestButton b)
        {
            // Player buttons act as the focused hero against the first enemy. Opponent-team
            // buttons swap roles, acting as the focused enemy against the focused hero.
            Character playerTeamCharacter = playerSpawners[focusHeroSpawnerIndex].character;
            Character clickedCharacter = enemySpawners[0].character;

            if (b.team == Team.TeamType.Opponent)
            {
                playerTeamCharacter = enemySpawners[_currentFocusedEnemyIndex].character;
                clickedCharacter = playerSpawners[focusHeroSpawnerIndex].character;
            }

            // Its an ability.
            if (b.anim.Contains("ability"))
            {
                // The character after the first seven is read as a one-digit ability number, e.g.
                // ability2 gives 2 and uses abilities[1]. This reading holds when the name starts
                // with ability.
                int abilityID = int.Parse(b.anim.Substring(7, 1));
                Ability use = playerTeamCharacter.abilities[abilityID - 1];
                missionInstance.useAbilityOnTarget(use, playerTeamCharacter, clickedCharacter);

                // The mission's animation group is queued right after the ability is applied.
                missionInstance.QueueAnimationGroup();
            }
            else if(b.anim.Contains("damage10"))
            {
                // Takes 10 percent of max HP off current HP, e.g. 800 of 1000 becomes 700. Nothing
                // here keeps it above zero.
                float hp = playerTeamCharacter.getStatValue(Character.StatType.CurrentHP) - playerTeamCharacter.getStatValue(Character.StatType.HP) * .1f;
                
                playerTeamCharacter.setCurrentHP(hp);
            }
            else
            {
                // Its a standard animation

                // Construct a simple animation group that plays an animation on the main character.
                AnimationSequenceGroup group = new AnimationSequenceGroup();
                AnimationSequence sequence = group.getOrCreateSequenceForCharacter(playerTeamCharacter);
                AnimationSequenceItem_WaitForTime sequenceItem = new AnimationSequenceItem_WaitForTime(0);
                sequence.addSequenceItem(sequenceItem);
                sequenceItem.elapsedTimeMarker = 0;
                EffectSequence_PlayAnimation animation = new EffectSequence_PlayAnimation(playerTeamCharacter.uniqueID, b.anim, 0);
                sequenceItem.addEffect(animation);

                visualScriptController.playAnimationGroup(group);
            }

            
        }


    }
}
