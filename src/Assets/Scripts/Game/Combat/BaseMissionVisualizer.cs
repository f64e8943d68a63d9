/*
 * A Unity screen controller that shows a multi-stage combat mission. It loads each stage's arena
 * prefab from asset bundles, collects the spawn points that register through events, places
 * characters onto those spawners, attaches billboards and floaty text, and switches between the
 * stage cameras. Loading runs as a chain of LoadingJob coroutines: StageInitializationJob,
 * StageLoadJob, StageCharacterLoadJob and StageKickOffJob, with the one-time MissionInitialization
 * added for the first stage. When a stage completes, the stage-scoped state is cleared and the
 * next stage loads behind a fade. BeginScreen and EndScreen add and remove the message listeners
 * and create and tear down the per-screen objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AssetBundles;
using DG.Tweening;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game;
using Assets.Scripts.Game.WorldMapScreen;
using Assets.Scripts.Game.GuildWar;
using Assets.Scripts.Game.Tournament;

namespace Assets.Scripts.Game.Combat
{
	/// <summary>
	/// Subclasses use the virtual stage handlers and their own type, which StageKickOffJob tests to
	/// choose autoplay. setMissionData must be called before BeginScreen, because BeginScreen reads
	/// _missionData.missionInfo.
	/// </summary>
	public abstract class BaseMissionVisualizer : ScreenController
	{
		protected BaseMissionData _missionData = null;
		protected CombatEnvironment _currentCombatEnvironment = null;
		/// <summary>
		/// Child cameras of the current arena tagged MainCamera. They are refilled by StageLoadJob
		/// and cycled by nextCamera.
		/// </summary>
		protected List <Camera> stageCameras = new List<Camera>();
		/// <summary>
		/// Instance of the "actionCameraManager" asset. It is set by an asynchronous bundle
		/// callback in MissionInitialization and destroyed in EndScreen along with its bundle.
		/// </summary>
		protected                    GameObject               actionCamManager = null;
		// Spawn locations
		protected Dictionary <WorldPointSpawnController.WorldPointType, WorldPointSpawnController> _worldPoints    = new Dictionary <WorldPointSpawnController.WorldPointType, WorldPointSpawnController>();
		/// <summary>
		/// Filled through registerSpawner and sorted by placementOrder in StageCharacterLoadJob. A
		/// character's index in its team list picks its spawner.
		/// </summary>
		protected List <CharacterSpawnController>                                                  _playerSpawners   = new List <CharacterSpawnController>();
		protected List <CharacterSpawnController>                                                  _opponentSpawners = new List <CharacterSpawnController>();

		/// <summary>
		/// Opponent spawners for tower characters. Each tower takes the next entry in registration
		/// order.
		/// </summary>
		protected List <CharacterSpawnController> _opponentTowerSpawners = new List <CharacterSpawnController>();
		/// <summary>
		/// Holds airship spawners of both teams. The team is matched only when a character is
		/// assigned.
		/// </summary>
		protected List <CharacterSpawnController> _airshipSpawners       = new List <CharacterSpawnController>();

		/// <summary>
		/// Static, so it is shared by every visualizer instance and outlives the screen until
		/// EndScreen clears it. Entries are pooled: inactive billboards are reused before new ones
		/// are made.
		/// </summary>
		protected static List <CharacterBillboard> _billboards     = new List <CharacterBillboard>();
		protected static List <AirshipPanel>       _airshipPanels  = new List <AirshipPanel>();
		/// <summary>
		/// String key/value store. setFlag inserts or overwrites, and getFlagValue returns null for
		/// a missing key.
		/// </summary>
		protected        Dictionary <string, string>              _flags  = new Dictionary <string, string>();
		/// <summary>
		/// When true, chat is hidden while a boss billboard is shown and on quest missions after
		/// the stage transition.
		/// </summary>
		protected        bool                      hideChatOnBossHUD     = true;
		/// <summary>
		/// Distance passed to every run in triggerRuns. With the initial move, its negative, -5, is
		/// passed as the third doRun argument.
		/// </summary>
		protected static float                     runDistance           = 5;
		/// <summary>
		/// When true, each stage places copies made by Character.clone rather than the mission's
		/// own Character objects.
		/// </summary>
		protected        bool                      cloneCharacters       = true;
		/// <summary>
		/// The characters placed in the current stage, in placement order. After the stage
		/// transition, OnStageTransitionCompleteMessage gives each of them a billboard.
		/// </summary>
		protected        List <Character>          allCharactersCloned   = new List <Character>();

		protected BaseMissionVisualizer ()
		{
			
		}
		protected FloatyTextManager floatyTextManager;
		public StageHUD stageHUD;
		public MissionAbilityHUD missionAbilityHUD = null;
		public GameObject billboardPrefab;
		public GameObject playerBillboardPrefab;
		public BossHUD bossHUD;
		public VisualScriptController visualScriptController;
		public AbilityUsePanel abilityUsePanel;
		protected Camera mainCam = null;
		public GameObject chatHud;
		protected bool allowChatHUD;
		public Button combatEffectsButton;

		/// <summary>
		/// Set to true at the end of StageKickOffJob and reset to false in OnStageCompleteMessage.
		/// </summary>
		protected   bool stageLoaded = false;
		protected   string customLoadingScreenAsset = null;

		/// <summary>
		/// Loads the shared "LoadScreen", gives it the first-stage jobs, and pushes the visualizer
		/// with the loader above it. When the jobs finish, the loader is popped and the player team
		/// runs in using the initial move.
		/// </summary>
		public static void AttachToInstance (BaseMissionVisualizer baseVis, MissionInfo missionInfo, string customLoadingScreenAsset = null, string customLoadingScreenTip = null)
		{
			ScreenDirector.Director.LoadScreen("LoadScreen", delegate(ScreenController loadScreenController) {
				TipsAndSplashLoadScreenController lsc = loadScreenController as TipsAndSplashLoadScreenController;
				lsc.InitWithAssetNamed(customLoadingScreenAsset);
				lsc.SetLoadingTipText(customLoadingScreenTip);
				lsc.SetTitleText(GameDataManager.getLocalizedString("missionload_loading_mission"));
				lsc.AddLoadingJobs(baseVis.GetLoadingJobsForFirstStage());
				lsc.SetOnCompletionCallback(delegate() {
					ScreenDirector.Director.PopScreen();	// Pop the Loading Screen
					// Duration factor 3 together with the initial move, the same call
					// LoadNextStage makes after later stages load.
					baseVis.triggerRuns(3f, true);
				});
				ScreenDirector.Director.PushScreen(baseVis);		// Push the Combat Screen here after its done loading
				ScreenDirector.Director.PushScreen(lsc);
			});
		}

		public override bool RequiresCanvasOverlay
		{
			get
			{
				return true;
			}
		}

		public void setMissionData(BaseMissionData data)
		{
			_missionData = data;
		}
		
		/// <summary>
		/// Keeps the device awake for the mission, hides the ability HUD and panel, and subscribes
		/// to the combat messages. Every listener added here is removed in EndScreen.
		/// </summary>
		public override void BeginScreen()
		{
			base.BeginScreen ();
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			mainCam = Camera.main;
			missionAbilityHUD.gameObject.SetActive(false);
			abilityUsePanel.NullSafeSetActive(false);
			if(combatEffectsButton != null)
			{
				combatEffectsButton.onClick.AddListener(()=>{
					ScreenDirector.Director.PushDialogWithKey("CombatEffects", null);
				});
			}
			allowChatHUD = true;
				
			EventManager.addListener<StageBeginMessage>(OnStageBeginMessage);
			EventManager.addListener<StageCompleteMessage>(OnStageCompleteMessage);
			EventManager.addListener<FloatyTextMessage>(OnFloatyTextMessage);
			EventManager.addListener<StageLoadCharacterSpawnedMessage>(OnStageLoadCharacterSpawnedMessage);
			EventManager.addListener<StageTransitionCompleteMessage>(OnStageTransitionCompleteMessage);
			EventManager.addListener<RegisterSpawnControllerMessage>(OnRegisterCharacterSpawnControllerMessage);
			EventManager.addListener<PlayVisualScriptMessage>(OnPlayVisualScriptMessage);
			EventManager.addListener<ClearAnimationGroupCallbacksMessage>(OnClearAnimationGroupCallbacksMessage);

			// Built from _missionData, so mission data must already be set. The loading jobs that
			// run later use this controller for VFX caching and spawner lookups.
			visualScriptController = new VisualScriptController(_missionData.missionInfo, true);
	
			// Preloads a second loading-screen instance and keeps it inactive. DoPopScreen reuses
			// it to show progress while the other screens' board objects reload. If this callback
			// has not run yet, DoPopScreen falls back to a plain pop.
			ScreenDirector.Director.LoadScreen("LoadScreen", (endOfScreenLoadController)=>
			{
				this.endOfScreenLoadController = endOfScreenLoadController;
				this.endOfScreenLoadController.NullSafeSetActive(false);
			});

		}
		/// <summary>
		/// Undoes BeginScreen and MissionInitialization: it restores the system sleep setting,
		/// destroys the instantiated managers, unloads their bundles, clears the static billboard
		/// and airship lists and removes every listener.
		/// </summary>
		public override void EndScreen ()
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			
			_missionData = null;
			
			if(actionCamManager != null)
			{
				Destroy(actionCamManager);
				AssetBundleManager.UnloadAssetBundle("actioncameras");
			}
			
			if(floatyTextManager != null)
			{
				Destroy(floatyTextManager.gameObject);
				AssetBundleManager.UnloadAssetBundle("floatytext");
			}
			
			_billboards.Clear ();
			_airshipPanels.Clear();
			if (bossHUD != null)
			{
				bossHUD.Reset();
			}
			EventManager.removeListener<StageBeginMessage>(OnStageBeginMessage);
			EventManager.removeListener<StageCompleteMessage>(OnStageCompleteMessage);
			EventManager.removeListener<FloatyTextMessage>(OnFloatyTextMessage);
			EventManager.removeListener<StageLoadCharacterSpawnedMessage>(OnStageLoadCharacterSpawnedMessage);
			EventManager.removeListener<StageTransitionCompleteMessage>(OnStageTransitionCompleteMessage);
			EventManager.removeListener<RegisterSpawnControllerMessage>(OnRegisterCharacterSpawnControllerMessage);
			EventManager.removeListener<PlayVisualScriptMessage>(OnPlayVisualScriptMessage);
			EventManager.removeListener<ClearAnimationGroupCallbacksMessage>(OnClearAnimationGroupCallbacksMessage);

			// mainCam is the camera cached in BeginScreen. StageInitializationJob turned it off
			// while the arena cameras were in use.
			mainCam.gameObject.SetActive (true);
			if (_currentCombatEnvironment != null)
			{
				Destroy(_currentCombatEnvironment.gameObject);
				_currentCombatEnvironment = null;
			}

			// Called last, after the combat environment is destroyed.
			visualScriptController.shutdown();
                       
		}

		/// <summary>
		/// The stage job list is [init, environment, characters, kickoff]. Inserting at index 2
		/// gives [init, environment, MissionInitialization, characters, kickoff], so the
		/// mission-wide preload runs after the first arena is instantiated and before any character
		/// is placed.
		/// </summary>
		public List<LoadingJob> GetLoadingJobsForFirstStage() 
		{		
			List<LoadingJob> jobs = GetLoadingJobsToLoadNextStage();
			jobs.Insert(2, new LoadingJob(GameDataManager.getLocalizedString("missionload_loading_chars"), MissionInitialization));
			
			return jobs;
		}
			
		/// <summary>
		/// Later-stage load: fades out, runs the four stage jobs in order without
		/// MissionInitialization, starts the player run-in, then fades back in. Each wait lasts
		/// ScreenDirector.fadeTime.
		/// </summary>
		IEnumerator LoadNextStage()
		{
			ScreenDirector.Director.RequestFade(true);
			yield return new WaitForSeconds(ScreenDirector.fadeTime);
			
			List<LoadingJob> jobs = GetLoadingJobsToLoadNextStage();
			
			foreach(LoadingJob job in jobs) {
				yield return job.ExecuteJob();
			}
			
			triggerRuns(3f, true);

			ScreenDirector.Director.RequestFade(false);
			yield return new WaitForSeconds(ScreenDirector.fadeTime);
		}

		protected ScreenController endOfScreenLoadController;
		/// <summary>
		/// Leaves combat. When the preloaded loader exists, it replaces this screen and runs jobs
		/// that rebuild the board objects MissionInitialization destroyed, then pops itself.
		/// Otherwise this screen is just popped.
		/// </summary>
		public void DoPopScreen()
		{
			if(endOfScreenLoadController != null)
			{
				this.endOfScreenLoadController.NullSafeSetActive(true);
				List<LoadingJob> jobs = new List<LoadingJob>();
                jobs.Add(new LoadingJob(EndScreenStage1));
				jobs.Add(new LoadingJob(EndScreenStage2));
				TipsAndSplashLoadScreenController lsc = endOfScreenLoadController as TipsAndSplashLoadScreenController;
				lsc.Init();
				lsc.SetLoadingTipText(null);
				lsc.SetTitleText(GameDataManager.getLocalizedString("missionload_loading_mission"));
				lsc.AddLoadingJobs(jobs);
				lsc.SetOnCompletionCallback(delegate() {
					ScreenDirector.Director.PopScreen();
				});
				ScreenDirector.Director.ReplaceCurrentScreen(endOfScreenLoadController);
			}
			else
			{
				ScreenDirector.Director.PopScreen();
			}
		}

		private IEnumerator EndScreenStage1(LoadingJob job) {
            yield return null;
        }

		/// <summary>
		/// Reloads each static board object that reports it needs a load. The guild screens load
		/// only when the local player has guild data or guild-war data. Each of the four steps adds
		/// 0.25, so the job ends at 1.0 whether or not anything was loaded.
		/// </summary>
		private IEnumerator EndScreenStage2(LoadingJob job) {
			if(WorldMapScreenController.NeedsBoardObjectLoad)
			{
				yield return WorldMapScreenController.LoadBoard(null);
			}
			job.progress += 0.25f;

			if(OutpostScreenController.NeedsOutpostObjectLoad)
			{
				yield return OutpostScreenController.LoadOutpost(null);
			}
			job.progress += 0.25f;
			
			if(ClientAccountData.LocalPlayer.guildData.NonNull() && GuildMainScreenController.NeedsGuildMainObjectLoad)
			{
				yield return GuildMainScreenController.LoadGuildMain();
			}
			job.progress += 0.25f;

			// The guild-war board is loaded, the war is loaded, and then the board is deactivated,
			// so it stays hidden until that screen is opened.
			if(ClientAccountData.LocalPlayer.guildWarManager.HasGuildWarData && GuildWarScreenController.NeedsBoardObjectLoad)
			{
				yield return GuildWarScreenController.LoadBoard(null);
				GuildWarScreenController.LoadWar();
				GuildWarScreenController.DeactivateBoard();
			}
			job.progress += 0.25f;
			yield return null;
		}

		/// <summary>
		/// Finds the first billboard whose character matches msg.uniqueID and attaches a new floaty
		/// text to it. With no matching billboard, the message is dropped.
		/// </summary>
		private void OnFloatyTextMessage(FloatyTextMessage msg)
		{
			foreach(CharacterBillboard billboard in _billboards) {
				if (billboard.getCharacter() != null && billboard.getCharacter().uniqueID == msg.uniqueID)
				{
					FloatyTextPrefab text = FloatyTextManager.instance.factory(msg.floatyTextType, msg.text, -1, billboard);
					billboard.attachFloatyText(text);
					break;
				}
								
			}

		}

		/// <summary>
		/// Returns Vector3.zero when the point type was never registered, and logs a warning
		/// locally and remotely.
		/// </summary>
		public Vector3 getWorldPoint(WorldPointSpawnController.WorldPointType point) {
			if (_worldPoints.ContainsKey(point) == false) {
				RxLog.Warning("getWorldPoint failed to get coord for point " + point, RxLog.ReportingMethod.LocalAndRemote);
				return Vector3.zero;
			} else {
				return _worldPoints[point].rootPos;
			}
		}
		
		/// <summary>
		/// Ends a stage: it restores normal time scale, hides and despawns every billboard's
		/// character and clears all stage-scoped spawn data. The next stage then loads only if one
		/// remains.
		/// </summary>
		protected virtual void OnStageCompleteMessage(StageCompleteMessage msg)
		{
			Time.timeScale = 1f;
			missionAbilityHUD.gameObject.SetActive(false);
			
			// Runs before the spawner lists are cleared below, because triggerRuns iterates
			// _playerSpawners. The next-stage checks rely on currentStage already indexing the
			// following stage, since StageLoadJob loads stages[currentStage].
			if (_missionData.currentStage < _missionData.missionInfo.stages.Count) {
				triggerRuns(1f, false);
			}
			
			foreach (CharacterBillboard bill in _billboards)
			{
				bill.getSpawner().controller.highlight(false);
				bill.gameObject.SetActive(false);
				bill.getSpawner().controller.despawn();
			}
			floatyTextManager.clear();

			// We need to clean up this so when retrying from the same BaseMissionVis we arent using old data
			_worldPoints.Clear();
			_billboards.Clear();
			_playerSpawners.Clear();
			_airshipSpawners.Clear();
			_opponentSpawners.Clear();
			_opponentTowerSpawners.Clear();

			if (bossHUD != null) 
			{
				bossHUD.Reset();
			}
		
				
			// Cleared here and set again by StageKickOffJob once the next stage has finished
			// loading.
			stageLoaded = false;
			if (_missionData.currentStage < _missionData.missionInfo.stages.Count)
			{
				StartCoroutine(LoadNextStage());
			}
		}
		
		/// <summary>
		/// Updates the stage HUD and clears any highlight or target marker left on the controllers
		/// of the billboarded characters.
		/// </summary>
		protected void OnStageBeginMessage(StageBeginMessage msg)
		{
			stageHUD.setStage(msg.stage);
			
			foreach (CharacterBillboard bill in _billboards)
			{
				bill.getSpawner().controller.highlight(false);
				bill.getSpawner().controller.setTargetted(false);
			}
		}

		protected string getFlagValue(string key) {
			if (_flags.ContainsKey (key)) {
				return _flags [key];
			} else {
				return null;
			}
		}

		public void setFlag(string key, string value) {
			if (_flags.ContainsKey (key)) {
				_flags [key] = value;
			} else {
				_flags.Add (key, value);
			}
		}

		/// <summary>
		/// A fresh list is built on every call, so GetLoadingJobsForFirstStage can insert into it
		/// without affecting later stages.
		/// </summary>
		protected List<LoadingJob> GetLoadingJobsToLoadNextStage() 
		{
			return new List<LoadingJob>() {
				new LoadingJob(GameDataManager.getLocalizedString("missionload_initializing_combat"), StageInitializationJob),
				new LoadingJob(GameDataManager.getLocalizedString("missionload_loading_env"), StageLoadJob),
				new LoadingJob(GameDataManager.getLocalizedString("missionload_loading_chars"), StageCharacterLoadJob),
				new LoadingJob(GameDataManager.getLocalizedString("missionload_finalizing_load"), StageKickOffJob)
			};
		}

		/// <summary>
		/// One-time mission preload. It destroys the static board objects of the non-combat screens
		/// and frees unused assets, then requests the action camera and floaty text managers. Those
		/// manager fields are filled only when their bundle callbacks succeed. Next it warms the
		/// arena and opponent bundles for every stage and starts pooling common VFX.
		/// </summary>
		protected IEnumerator MissionInitialization(LoadingJob job)
		{		
			WorldMapScreenController.DestroyStaticWorldMapBoardObject();
			OutpostScreenController.DestroyStaticOutpostBoardObject();
			GuildMainScreenController.DestroyStaticGuildMainBoardObject();
			GuildWarScreenController.DestroyStaticGuildWarBoardObject();
			Resources.UnloadUnusedAssets();
		
			AssetBundleManager.RequestAssetFromBundle("actioncameras", "actionCameraManager", delegate(bool success, float secondsSinceRequest, UnityEngine.Object asset, string error) {
				if(success) {
					actionCamManager = Instantiate(asset as GameObject);
					if(actionCamManager != null)
					{
						actionCamManager.transform.position = Vector3.zero;
					}
				}
			}, true);
			AssetBundleManager.RequestAssetFromBundle("floatytext", "FloatyTextManager", delegate(bool success, float secondsSinceRequest, UnityEngine.Object asset, string error) {
				if(success) {
					floatyTextManager = Instantiate(asset as GameObject).GetComponent<FloatyTextManager>();  
					if(floatyTextManager.NonNull())
					{
						floatyTextManager.transform.position = Vector3.zero;
					}
				}
			}, true);
				
			// These sets make each arena bundle and each character BundleParent load at most once,
			// even when several stages or characters share them.
			HashSet<string> stagesBundlesLoadedSoFar = new HashSet<string>();
			HashSet<string> characterBundlesLoadedSoFar = new HashSet<string>();
			bool firstStageLoaded = false;
			foreach(MissionStage stage in _missionData.missionInfo.stages) 
			{	
				if(!stagesBundlesLoadedSoFar.Contains(stage.arenaName))
				{
					AssetBundleLoadAssetOperation loadStageOperation = AssetBundleManager.LoadAssetAsync(stage.arenaName, stage.arenaName, typeof(GameObject));
					yield return loadStageOperation;	
					stagesBundlesLoadedSoFar.Add(stage.arenaName);				
					// The first distinct arena stays loaded. Every other distinct arena is
					// unloaded right after loading. For stages with arenas A, A, B, only A stays
					// loaded, and B is unloaded after its load.
					if (!firstStageLoaded)
					{
						firstStageLoaded = true;
					}
					else
					{
						AssetBundleManager.UnloadAssetBundle(stage.arenaName);
					}
				}
	
				// Progress grows by 0.1 for each stage, repeats included, and by 0.05 for each
				// distinct opponent bundle. For example, three stages with four distinct bundles
				// add 0.3 + 0.2 = 0.5.
				job.progress += 0.1f;

				foreach(Character stageCharacter in stage.opposingTeam.getCharacters()) 
				{
					if(!characterBundlesLoadedSoFar.Contains(stageCharacter.BundleParent))
					{
						// Polls IsDone every frame instead of yielding the operation itself,
						// unlike the arena load above.
						AssetBundleLoadAssetOperation loadOperation = AssetBundleManager.LoadAssetAsync(stageCharacter.BundleParent, stageCharacter.bundle, typeof(GameObject));
						while (!loadOperation.IsDone ())
						{
							yield return null;
						}

						// Only preload enough vfx for the opponents, we're loading the buff vfxes elsewhere
						yield return visualScriptController.precacheVFXForCharacter(stageCharacter, 0);
						
						// Keep the bundles of characters on the current opposing team loaded.
						bool stayLoaded = false;
						// Bundles shared with a character on the opponent team currently in
						// _missionData stay loaded. All other opponent bundles are unloaded once
						// their VFX are precached.
						foreach(Character chara in _missionData.getCharactersFromTeam(Team.TeamType.Opponent, false, true))
						{
							if (chara.BundleParent == stageCharacter.BundleParent)
							{
								stayLoaded = true;
							}
						}
						if (!stayLoaded)
						{
							AssetBundleManager.UnloadAssetBundle(stageCharacter.BundleParent);
						}

						job.progress += 0.05f;
						characterBundlesLoadedSoFar.Add(stageCharacter.BundleParent);
					}
				}	
			}					
			bool isLowQualityDevice = VelmeTix.IsLowQualityDevice();
			/* Preload some default vfx assets and other commonly used buff and debuff assets */
			if (!isLowQualityDevice)
			{
				// Pooling coroutines are started on CoroutineExecutor and not awaited, so this job
				// can finish while they are still running. The hit VFX pools 10, respawn and
				// heal-over-time pool 4, and each base effect pools 2.
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(VisualScriptController.defaultHitVFX.name, 10));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(VisualScriptController.defaultRespawnVFX.name, 4));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(VisualScriptController.defaultHealOverTimeVFX.name, 4));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_GENERIC_BUFF), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_BOMB), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_BUBBLE_SHIELD), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_CONFUSE), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_MARKED), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_ATTACK), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_PROVOKE), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_QUICK_HEAL), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_SHIELD), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_SLEEP), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_SMALL_EXPLOSION), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_TAUNT), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_SHIELD_DEBUFF), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.getBaseVFXPathForName(CombatEffect.BASE_VFX_STUN), 2));
				CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.SHARED_VFX_VERT_LINES, 2));	
			}
			// This projectile pool of 10 is requested even on low-quality devices, which skip all
			// the pools above.
			CoroutineExecutor.StartCoroutine(visualScriptController.CacheAndPoolVFX(CombatEffect.SHARED_PROJECTILE01, 10));		
		}	

		/// <summary>
		/// Hides the screen's main camera, clears the player, opponent and airship spawner lists,
		/// and destroys the previous arena if there is one.
		/// </summary>
		private IEnumerator StageInitializationJob(LoadingJob job)
		{
			mainCam.gameObject.SetActive (false);
			_playerSpawners.Clear ();
			_opponentSpawners.Clear ();
			_airshipSpawners.Clear();
			if (_currentCombatEnvironment != null)
			{
				Destroy(_currentCombatEnvironment.gameObject);
				string nextStageArenaName = null;
				// Stays null when currentStage is past the last stage.
				if(_missionData.missionInfo.stages.Count > _missionData.currentStage)
				{
					nextStageArenaName = _missionData.missionInfo.stages[_missionData.currentStage].arenaName;
				}
			
				// An environment exists only after a previous stage has loaded, so currentStage-1
				// is expected to be a valid index here. The previous arena bundle is unloaded only
				// when the next arena differs. Going from arena A to A keeps it loaded, and going
				// from A to B unloads A.
				string prevStageArenaName = _missionData.missionInfo.stages[(_missionData.currentStage-1)].arenaName;
				if(nextStageArenaName.NonNull() && !prevStageArenaName.Equals(nextStageArenaName))
				{
					AssetBundleManager.UnloadAssetBundle(prevStageArenaName);
				}
				_currentCombatEnvironment = null;
			}
		
		
			yield return null;		// Wait for at least a frame so the GameObject destruction can occur
		}
		/// <summary>
		/// Loads the arena for stages[currentStage], using the arena name as both bundle name and
		/// asset name. If the prefab is not found, it falls back to the "defaultStageName" arena
		/// from the game definitions.
		/// </summary>
		private IEnumerator StageLoadJob(LoadingJob job)
		{
			AssetBundleLoadAssetOperation loadStageOperation = AssetBundleManager.LoadAssetAsync(_missionData.missionInfo.stages[_missionData.currentStage].arenaName, _missionData.missionInfo.stages[_missionData.currentStage].arenaName, typeof(GameObject));
			yield return loadStageOperation;
		

			job.progress += 0.5f;
			GameObject stagePrefab = loadStageOperation.GetAsset<GameObject>();
			if (stagePrefab == null)
			{
				loadStageOperation = AssetBundleManager.LoadAssetAsync(GameDataManager.gameDefs.GetString("defaultStageName"),  GameDataManager.gameDefs.GetString("defaultStageName"), typeof(GameObject));
				yield return loadStageOperation;
				stagePrefab = loadStageOperation.GetAsset<GameObject>();
			}

			GameObject currentStageObject = Instantiate (stagePrefab);
			_currentCombatEnvironment = currentStageObject.GetComponent<CombatEnvironment> ();

			if (_currentCombatEnvironment == null) {				
				RxLog.Error ("No CombatEnvironment component found for stage: " + currentStageObject.name, RxLog.ReportingMethod.LocalAndRemote);
			}
			
			// The camera animation is stopped here and restarted by nextCamera when
			// StageKickOffJob switches to a stage camera.
			_currentCombatEnvironment.cameraAnimation.Stop();
			currentStageObject.transform.localPosition = Vector3.zero;
			
			// find cameras in the stage
			stageCameras.Clear ();
			// Every MainCamera-tagged camera in the arena is switched off and recorded once, so at
			// this point no stage camera is active.
			foreach(Camera stageCam in currentStageObject.GetComponentsInChildren<Camera>())
			{
				if (stageCam.gameObject.tag == "MainCamera" && !stageCameras.Contains(stageCam)) {
					stageCam.gameObject.SetActive (false);
					stageCameras.Add (stageCam);
				}
			}

			yield return null;
		}
		
		/// <summary>
		/// Assigns this stage's characters to the registered spawners, so all spawners must have
		/// been registered before this job runs. It precaches VFX and optionally clones each
		/// character. Player progress adds 0.05 per character and opponent progress 0.025, plus 0.1
		/// at the start, between the teams and at the end.
		/// </summary>
		private IEnumerator StageCharacterLoadJob(LoadingJob job)
		{
			_missionData.preStageBegin ();
			job.progress += 0.1f;
		
			// PRE SORT
			_playerSpawners.Sort(delegate(CharacterSpawnController p1, CharacterSpawnController p2) { return p1.placementOrder.CompareTo (p2.placementOrder); });
			_opponentSpawners.Sort(delegate(CharacterSpawnController p1, CharacterSpawnController p2) { return p1.placementOrder.CompareTo (p2.placementOrder); });
		
			// Refilled below with the non-airship, non-tower spawners in the order characters are
			// placed. getSpawnControllerForCharacter later looks clones up from these.
			allCharactersCloned.Clear ();
			visualScriptController.spawners.Clear();

			int spawnCount = 0;
			foreach(Character baseChar in _missionData.getCharactersFromTeam(Team.TeamType.Player, true, true)) {
				yield return visualScriptController.precacheVFXForCharacter(baseChar, 4);
				job.progress += 0.025f;
			
				Character clone;
				if (cloneCharacters) {
					clone = Character.clone (baseChar);
				} else {
					clone = baseChar;
				}
				allCharactersCloned.Add (clone);

				// An airship clone is set on every airship spawner of its team, not just one, and
				// uses up no player spawn slot.
				if (clone.characterType == Character.CharacterType.airship) {
					foreach (CharacterSpawnController cs in _airshipSpawners) {
						if (Character.IsSameTeam(cs.team, clone.teamType)) { 
							yield return cs.setCharacter(clone);							
						}
					}
				} else {
					// Characters take spawners in placementOrder. The third non-airship player
					// goes to the spawner with the third-lowest placementOrder.
					if (spawnCount >= _playerSpawners.Count) {
						RxLog.Error ("loadStage ran out of player spawn locations in arena " + _missionData.missionInfo.stages [_missionData.currentStage].arenaName + "  last count was "+ spawnCount, RxLog.ReportingMethod.LocalAndRemote);
					}
					CharacterSpawnController spawner = _playerSpawners[spawnCount++];
					visualScriptController.spawners.Add(spawner);
					yield return spawner.setCharacter (clone);
				}

				job.progress += 0.025f;
				yield return null;
			}	
			job.progress += 0.1f;
					
			spawnCount = 0;
			int towerSpawnCount = 0;
			// The opponent counter restarts at 0, and towers keep their own counter, so towers and
			// regular opponents fill separate spawner lists.
			foreach(Character baseChar in _missionData.getCharactersFromTeam(Team.TeamType.Opponent, false, true)) {
				yield return visualScriptController.precacheVFXForCharacter(baseChar, 4);
				job.progress += 0.025f;
			
				Character clone;
				if (cloneCharacters) {
					clone = Character.clone (baseChar);
				} else {
					clone = baseChar;
				}
				allCharactersCloned.Add (clone);
				if (clone.characterType == Character.CharacterType.airship) {
					foreach (CharacterSpawnController cs in _airshipSpawners) {
						if (Character.IsSameTeam(cs.team, clone.teamType)) { 
							yield return cs.setCharacter(clone);							
						}
					}
				} else if (clone.characterType == Character.CharacterType.tower) {
					if (towerSpawnCount >= _opponentTowerSpawners.Count) {
						RxLog.Error ("loadStage ran out of enemy tower spawn locations in arena " + _missionData.missionInfo.stages [_missionData.currentStage].arenaName + "  last count was "+ towerSpawnCount, RxLog.ReportingMethod.LocalAndRemote);
					}
					CharacterSpawnController spawner = _opponentTowerSpawners[towerSpawnCount++];
					yield return spawner.setCharacter (clone);
				} else {
					// The first regular opponent placed, not counting airships or towers, is
					// marked leader.
					if (spawnCount == 0) {
						clone.leader = true;
					}
	
					if (spawnCount >= _opponentSpawners.Count) {
						RxLog.Error ("loadStage ran out of enemy spawn locations in arena " + _missionData.missionInfo.stages [_missionData.currentStage].arenaName + "  last count was "+ spawnCount, RxLog.ReportingMethod.LocalAndRemote);
					}
					CharacterSpawnController spawner = _opponentSpawners [spawnCount++];
					visualScriptController.spawners.Add(spawner);
					yield return spawner.setCharacter (clone);
				}
				yield return null;
			}
			job.progress += 0.1f;
			yield return null;
		}
		/// <summary>
		/// Finishes a stage load. On the first stage it sets autoplay mode and speed. On every
		/// stage it announces the autoplay settings, plays the stage-transition sequence, switches
		/// to a stage camera and scores the stage-start quest objective.
		/// </summary>
		private IEnumerator StageKickOffJob(LoadingJob job)
		{
			if ((_missionData.currentStage == 0))
			{
				// CoopReplayVisualizer is tested before ReplayVisualizer, and the first matching
				// branch wins. Coop replays autoplay at the "coop_dungeon_auto_play_speed"
				// setting, which defaults to 2. Other replays and the listed competitive mission
				// types start with autoplay off, and all remaining missions use the player's
				// default autoplay state.
				if(this is CoopReplayVisualizer) {
					_missionData.changeAutoPlayState(BaseMissionData.AutoplayState.Active);
					int val = GameDataManager.gameDefs.GetIntWithDefault("coop_dungeon_auto_play_speed", 2);
					_missionData.changeAutoPlaySpeed((BaseMissionData.AutoplaySpeedSettings)val);
				} else if(this is ReplayVisualizer) {
					_missionData.changeAutoPlayState(BaseMissionData.AutoplayState.Off);
					_missionData.changeAutoPlaySpeed(MissionManager.defaultAutoplaySpeed);
				} else if(_missionData.missionInfo.missionType == MissionType.Arena ||
				   _missionData.missionInfo.missionType == MissionType.FriendlyBattle ||
				   _missionData.missionInfo.missionType == MissionType.GuildWarPvE ||
				   _missionData.missionInfo.missionType == MissionType.GuildWarPvP ||
				   _missionData.missionInfo.missionType == MissionType.Tournament)
				{
					_missionData.changeAutoPlayState(BaseMissionData.AutoplayState.Off);
					_missionData.changeAutoPlaySpeed(MissionManager.defaultAutoplaySpeed);
				} else {
					_missionData.changeAutoPlayState(ClientAccountData.LocalPlayer.MissionManager.DefaultAutoplayState);
					_missionData.changeAutoPlaySpeed(MissionManager.defaultAutoplaySpeed);
				}
			}
			// Fired on every stage, not only the first, so listeners resync even when the settings
			// were left unchanged.
			EventManager.fire(new AutoplaySettingChangedMessage());
			EventManager.fire(new AutoplaySpeedSettingChangedMessage());
			
			// Opponent spawners whose character xmlName contains "b_hydra_" are deactivated when
			// the stage starts.
			foreach(CharacterSpawnController spawner in _opponentSpawners)
			{
				if (spawner.character != null && spawner.character.xmlName.Contains("b_hydra_"))
				{
					spawner.NullSafeSetActive(false);
				}
			}

		
			// A single sequence with a null character carries the stage-transition item. The stage
			// number is 1-based, so currentStage 0 shows stage 1.
			AnimationSequenceGroup group = new AnimationSequenceGroup();
			AnimationSequence seq = group.getOrCreateSequenceForCharacter(null);
			AnimationSequenceItem_StageTransition timeItem = new AnimationSequenceItem_StageTransition(_missionData.missionInfo.missionName, _missionData.currentStage + 1);
			seq.addSequenceItem(timeItem);
			visualScriptController.playAnimationGroup(group, false);
		
			stageLoaded = true;
			nextCamera ();
		
			// The objective gets the mission file name and the 1-based stage number as a string.
			ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(Messages.quest.RxQuest_ObjectiveType.StartMissionStage, _missionData.missionInfo.missionXMLFilename, (_missionData.currentStage + 1).ToString());
			yield return null;
		}
		
		/// <summary>
		/// Activates the stage camera after the currently active one, wrapping to the first. With
		/// cameras [c0, c1, c2], c1 active gives c2, c2 active gives c0, and no stage camera active
		/// gives c0. Expects stageCameras to be non-empty.
		/// </summary>
		public void nextCamera() {
			Camera nextCam = stageCameras[0];
			for(int i = 0; i < stageCameras.Count; ++i)
			{
				if (stageCameras[i] == Camera.main)
				{
					if (i + 1 < stageCameras.Count)
					{
						nextCam = stageCameras[i+1];
					}
					break;
				}
			}
			
			// Camera.main is the enabled MainCamera-tagged camera, so after it is deactivated the
			// newly activated camera becomes Camera.main.
			if(Camera.main != null) {
				Camera.main.gameObject.SetActive (false);
			}
			nextCam.gameObject.SetActive(true);
			
			_currentCombatEnvironment.cameraAnimation.Play();
		}
		

		
		/// <summary>
		/// Runs after the stage-transition sequence. Only now do the placed characters get
		/// billboards and the mission data begin the stage.
		/// </summary>
		protected virtual void OnStageTransitionCompleteMessage(StageTransitionCompleteMessage msg)
		{

			// With hideChatOnBossHUD set, quest missions stop allowing chat, while other mission
			// types show the chat HUD and the combat effects button again.
			if (_missionData.missionInfo.missionType == MissionType.QuestMission) {
				if (hideChatOnBossHUD) {
					allowChatHUD = false;
				}
			} else {				 
				if (hideChatOnBossHUD) {
					allowChatHUD = true;
					chatHud.NullSafeSetActive(true);
                    combatEffectsButton.NullSafeSetActive(true);
				}
			}

			// Each billboard is bound to the spawner the visual script controller maps to the
			// clone's uniqueID.
			foreach (Character c in allCharactersCloned) {
				makeBillboardForCharacter(visualScriptController.getSpawnControllerForCharacter(c.uniqueID));
			}
						
			_missionData.beginStage ();	
		}
		
		/// <summary>
		/// Binds a billboard to the spawner's character. A boss also claims the first inactive boss
		/// HUD billboard and hides chat. Every character, bosses included, then gets a regular
		/// billboard, taken from an inactive pooled one or newly created.
		/// </summary>
		protected CharacterBillboard makeBillboardForCharacter(CharacterSpawnController spawner)
		{
			Character character = spawner.character;
			
			CharacterBillboard billboard = null;
			if(character.boss && bossHUD != null)
			{
				foreach(CharacterBillboard bossBB in bossHUD.bossBillboards)
				{
					if(!bossBB.gameObject.activeSelf)
					{
						bossBB.setSpawner(spawner);
						bossBB.gameObject.SetActive(true);
						break;
					}
				}

				if(hideChatOnBossHUD) {
					allowChatHUD = false;
					chatHud.NullSafeSetActive(false);
				}
			}

			// billboard is never set by the boss branch above, so this lookup always runs.
			if(billboard == null) 
			{
				foreach (CharacterBillboard bill in _billboards)
				{
					// A pooled billboard counts as free unless it is both active itself and active
					// in the hierarchy.
					if (!(bill.gameObject.activeSelf && bill.gameObject.activeInHierarchy)) {
						billboard = bill;
						break;
					}
				}
			}

			if (billboard == null) {
				GameObject bobj = Instantiate(billboardPrefab);
				RectTransform t = bobj.GetComponent<RectTransform>();
				// Parented under this screen's transform with worldPositionStays false, so the
				// prefab's local RectTransform layout is kept. The new billboard joins the static
				// pool.
				t.SetParent(this.gameObject.transform, false);
				billboard = bobj.GetComponent<CharacterBillboard>();
				_billboards.Add(billboard);
			}
			billboard.setSpawner(spawner);
			billboard.gameObject.SetActive(true);
			return billboard;
		}

		/// <summary>
		/// Any team type other than Player returns the opponent count. Tower and airship spawners
		/// are not counted.
		/// </summary>
		public int GetSpawnerCountForTeam(Team.TeamType teamType)
		{
			if(teamType == Team.TeamType.Player)
				return _playerSpawners.Count;
			else
				return _opponentSpawners.Count;
		}
		
		/// <summary>
		/// spawnerPos is matched against placementOrder, not against the list index. Returns null
		/// when no spawner has that order or no billboard is bound to it.
		/// </summary>
		public CharacterBillboard GetBillboardForCharacterSpawner(Team.TeamType teamType, int spawnerPos)
		{
			CharacterBillboard returnBillboard = null;
			
			List<CharacterSpawnController> spawners;
			
			if(teamType == Team.TeamType.Opponent)
				spawners = _opponentSpawners;
			else
				spawners = _playerSpawners;
			
			CharacterSpawnController targetSpawner = null;
			
			foreach(CharacterSpawnController controller in spawners)
			{
				if(controller.placementOrder == spawnerPos)
				{
					targetSpawner = controller;
					break;
				}
			}
			if(targetSpawner != null)
			{
				foreach (CharacterBillboard bill in _billboards)
				{
					if (bill.getSpawner() == targetSpawner) {
						returnBillboard = bill;
						break;
					}
				}
			}
			
			return returnBillboard;
		}
		
		/// <summary>
		/// Starts the run animation for every player spawner holding a player-team character.
		/// Without the initial move, each spawner is first turned to the RunReference world point's
		/// rotation when that point exists. Duration is fadeTime × timeMod, so timeMod 3 runs for
		/// three fade lengths.
		/// </summary>
		protected void triggerRuns(float timeMod, bool useInitialMove)
		{
			foreach(CharacterSpawnController spawner in _playerSpawners)
			{
				bool hasRotation = false;
				Quaternion rot = Quaternion.identity;
				if (useInitialMove == false)
				{
					if (_worldPoints.ContainsKey(WorldPointSpawnController.WorldPointType.RunReference))
					{
						hasRotation = true;
						WorldPointSpawnController runRef = _worldPoints[WorldPointSpawnController.WorldPointType.RunReference];
						rot = runRef.gameObject.transform.rotation;
					}
				}
				
				if (spawner.character != null && Character.IsSameTeam(spawner.character.teamType, Team.TeamType.Player))
				{
					if (hasRotation)
					{
						spawner.gameObject.transform.rotation = rot;
					}
					spawner.controller.doRun(runDistance, ScreenDirector.fadeTime * timeMod, useInitialMove ? runDistance * -1 : 0);
				}
			}
		}
		
		/// <summary>
		/// Attaches a spawned character that names an attachParent to a locator on the opponent
		/// whose xmlName matches, at zero local offset. It stops at the first spawner that provides
		/// the locator, and if none does the character stays where it spawned.
		/// </summary>
		void OnStageLoadCharacterSpawnedMessage(StageLoadCharacterSpawnedMessage msg)
		{
			if (msg.spawner.character.attachParent != string.Empty)
			{
				foreach(CharacterSpawnController spawner in _opponentSpawners) 
				{
					if(spawner.character != null && spawner.character.xmlName == msg.spawner.character.attachParent)
					{
							GameObject locator = spawner.getLocator(msg.spawner.character.attachParentLocator, true);
							if (locator != null)
							{
							msg.spawner.transform.SetParent(locator.transform);
							msg.spawner.transform.localPosition = Vector3.zero;
							return;
							}
						}
					}
				}
				
		}

		void OnRegisterCharacterSpawnControllerMessage(RegisterSpawnControllerMessage msg)
		{
			registerSpawner(msg.spawner);
		}

		/// <summary>
		/// World points are keyed by type, and a duplicate is logged and ignored, so the first one
		/// registered wins. Character spawners go to the player, airship, tower or opponent lists
		/// by team and character type.
		/// </summary>
		public void registerSpawner (SpawnController spawnController) {
			if (spawnController is WorldPointSpawnController) {
				WorldPointSpawnController controller = spawnController as WorldPointSpawnController;
				if (_worldPoints.ContainsKey (controller.worldPointType)) {
					RxLog.Error ("failed to registerSpawner for a world point because we already have one for point type "+ controller.worldPointType, RxLog.ReportingMethod.LocalOnly);
				} else {
					_worldPoints.Add (controller.worldPointType, controller);
				}
			} else {
				// Anything that is not a WorldPointSpawnController is handled as a
				// CharacterSpawnController.
				CharacterSpawnController controller = spawnController as CharacterSpawnController;
				if (Character.IsSameTeam(controller.team, Team.TeamType.Player))
				{
					if (controller.chartype == Character.CharacterType.airship) {
						_airshipSpawners.Add (controller);
					} else {
						_playerSpawners.Add (controller);
					}
				}
				else
				{
					if (controller.chartype == Character.CharacterType.tower) {
						_opponentTowerSpawners.Add (controller);
					} else if (controller.chartype == Character.CharacterType.airship) {
						_airshipSpawners.Add (controller);
					} else { 
						_opponentSpawners.Add (controller);
					}
				}
			}
		}


		
		/// <summary>
		/// Visual scripts requested by message are played with true as the second argument, unlike
		/// the stage-transition group, which passes false.
		/// </summary>
		void OnPlayVisualScriptMessage(PlayVisualScriptMessage msg)
		{
			visualScriptController.playAnimationGroup (msg.group, true);
		}

		void OnClearAnimationGroupCallbacksMessage(ClearAnimationGroupCallbacksMessage msg)
		{
			visualScriptController.ClearAnimationGroupCallbacks();
		}

	}
}
