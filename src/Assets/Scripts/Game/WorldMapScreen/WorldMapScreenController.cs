/*
 * Drives the world map screen. It keeps one static board object that is loaded asynchronously from
 * an asset bundle on first use, reused on later visits, and destroyed only on request. Each time
 * the screen appears it makes sure the board exists, shows it, takes a fresh copy of the player's
 * world map and fires a board refresh. While the screen is visible it listens for region, temple
 * and hero-event messages and opens the matching views or screens. NavigateToSubscene sends
 * deep-link style ids either to board controllers or to other screens and dialogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.EquipmentManagement;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game.Raid;
using Assets.Scripts.Game.Tutorial;
using UnityEngine;
using AssetBundles;

namespace Assets.Scripts.Game.WorldMapScreen
{
    public class WorldMapScreenController : ScreenController
    {
        /// <summary>
        /// Signature of the optional callback that LoadBoard invokes once the board has been
        /// instantiated and stored.
        /// </summary>
        public delegate void OnWorldMapBoardLoadedCallback();

        /// <summary>
        /// Hidden in BeginScreen and shown by the story message handlers; the back button closes it
        /// before leaving the screen.
        /// </summary>
        [RequiredForScreen]
        public StoryRegionView storyRegionView;

        /// <summary>
        /// Hidden in BeginScreen and shown by OnShowRegionViewMessage; the back button closes it
        /// first, ahead of the story view.
        /// </summary>
        [RequiredForScreen]
        public RiftExploreDialogController riftExploreView;

        /// <summary>
        /// Copy of the local player's world map, set in LoadMap and OnUpdateWorld;
        /// OnShowStoryRegionView looks regions up in it.
        /// </summary>
        private WorldMap _map;
        /// <summary>
        /// Static, so the loaded board outlives individual controller instances; null means it must
        /// be loaded again before use.
        /// </summary>
        private static WorldMapBoard _board;
    
        /// <summary>
        /// Puts the camera into a fixed pose and hides both overlay views, so that a new visit
        /// starts with only the board visible.
        /// </summary>
        public override void BeginScreen()
        {
            var camera = Camera.main;
            // Places the camera at the origin, 400 units back along z, with no rotation.
            camera.transform.position = new Vector3(0f, 0f, -400f);
            camera.transform.rotation = Quaternion.Euler(Vector3.zero);
            camera.fieldOfView = 60f;

            storyRegionView.gameObject.SetActive(false);
            riftExploreView.gameObject.SetActive(false);
        }

        public override void ScreenDidAppear()
        {
            // Stops any coroutine still running on this component from an earlier visit, such as a
            // pending MoveToAndOpenDialog.
            base.StopAllCoroutines();

            // If no board exists yet, activation and LoadMap wait until the async load finishes.
            // Otherwise both run at once on the cached board.
            if (NeedsBoardObjectLoad)
            {
                StartCoroutine(LoadBoard(() =>
                {
                    _board.NullSafeSetActive(true);
                    LoadMap();
                }));
            }
            else
            {
                _board.NullSafeSetActive(true);
                LoadMap();
            }

            // Each listener added here has a matching removal in ScreenWillDisappear. The two
            // lists must stay in step, or handlers would be registered twice or left behind.
            EventManager.addListener<ShowRegionExploreViewMessage>(OnShowRegionViewMessage);
            EventManager.addListener<ShowStoryRegionViewMessage>(OnShowStoryRegionView);
            EventManager.addListener<HideStoryRegionViewMessage>(OnHideStoryRegionView);
            EventManager.addListener<ShowTemplesRegionViewMessage>(OnShowTemplesRegionView);
            EventManager.addListener<ShowHeroEventMessage>(OnShowHeroEvent);
            EventManager.addListener<ShowAndPlayStoryMessage>(OnShowAndPlayStoryMission);
            EventManager.addListener<ShowAndPlayTempleMessage>(OnShowAndPlayTempleMission);
            EventManager.addListener<WorldMapUpdatedMessage>(OnUpdateWorld);
            EventManager.addListener<CoopRegionKickedMessage>( OnCoopRegionKickedMessage );
        }

        public override void ScreenWillDisappear()
        {
            // This also stops a LoadBoard still waiting on its asset, before it can store the
            // board, so the next appearance loads it again.
            base.StopAllCoroutines();

            // Deactivates the board instead of destroying it, so the next visit can reuse it
            // without another asset load.
            _board.NullSafeSetActive(false);
            EventManager.removeListener<ShowRegionExploreViewMessage>(OnShowRegionViewMessage);
            EventManager.removeListener<ShowStoryRegionViewMessage>(OnShowStoryRegionView);
            EventManager.removeListener<HideStoryRegionViewMessage>(OnHideStoryRegionView);
            EventManager.removeListener<ShowTemplesRegionViewMessage>(OnShowTemplesRegionView);
            EventManager.removeListener<ShowHeroEventMessage>(OnShowHeroEvent);
            EventManager.removeListener<ShowAndPlayStoryMessage>(OnShowAndPlayStoryMission);
            EventManager.removeListener<ShowAndPlayTempleMessage>(OnShowAndPlayTempleMission);
            EventManager.removeListener<WorldMapUpdatedMessage>(OnUpdateWorld);
            EventManager.removeListener<CoopRegionKickedMessage>( OnCoopRegionKickedMessage );
        }

        /// <summary>
        /// True before the first LoadBoard completes and again after
        /// DestroyStaticWorldMapBoardObject clears the reference.
        /// </summary>
        public static bool NeedsBoardObjectLoad { get { return _board == null; } }

        /// <summary>
        /// Waits for the asset bundle load, instantiates the prefab, renames it, stores its
        /// WorldMapBoard component and leaves it inactive. Because it is static, it can run outside
        /// a visible screen, and the callback is optional.
        /// </summary>
        public static IEnumerator LoadBoard(OnWorldMapBoardLoadedCallback callback = null)
        {
            var loadBoardOperation =
                AssetBundleManager.LoadAssetAsync("worldmapbase", "WorldMapBoard3", typeof(GameObject), false);
            yield return loadBoardOperation;

            var boardPrefab = loadBoardOperation.GetAsset<GameObject>();
            var boardObj = Instantiate(boardPrefab);
            boardObj.name = "WorldMapBoard";
            _board = boardObj.GetComponent<WorldMapBoard>();
            // Stays inactive until a caller decides to show it, as the callback in ScreenDidAppear
            // does.
            _board.NullSafeSetActive(false);

            if (callback != null) callback();
        }

        /// <summary>
        /// Takes the player's current map, fires RefreshBoardMessage and queues a
        /// ShowPanelTimesEvent notification. It is called every time the screen appears.
        /// </summary>
        private void LoadMap()
        {
            _map = ClientAccountData.LocalPlayer.worldMap;

            EventManager.fire(new RefreshBoardMessage());
            ClientAccountData.LocalPlayer.clientNotifsManager.AddNotif(new ShowPanelTimesEvent());
        }

        /// <summary>
        /// Passes false as the second argument, whereas the herorift branch of NavigateToSubscene
        /// passes true.
        /// </summary>
        public List<RiftRegionController> GetRiftRegionControllersForRegionKey(string regionKey)
        {
            return _board.ControllersForRegionKey(regionKey, false);
        }

        /// <summary>
        /// Dispatches on subsceneID, and the meaning of extraData depends on the case: a store tab,
        /// region key, quest tab or hero id. An id with no matching case does nothing.
        /// </summary>
        public override void NavigateToSubscene(string subsceneID, string extraData)
        {
            switch (subsceneID)
            {
                case "store":
                    StorePresenter.PresentStore("Gem", extraData);
                    break;
                case "herorift":

                    // If the board has any controller for the region, the first one is clicked as
                    // if by the user. With none, a locked dialog explains how to unlock it.
                    var regionControllers = _board.ControllersForRegionKey(extraData, true);
                    if (regionControllers.Count > 0)
                    {
                        regionControllers[0].onButtonClicked();
                    }
                    else
                    {
                        // Gather region unlock criteria
                        CSVRowByKey dailyRegions = GameDataManager.dailyRegionsData;
                        CSVDataRow regionData = null;
                        // Looks up the exact key first and then the key with "_01" appended. For
                        // example, "abc" falls back to "abc_01" when "abc" is missing.
                        if (dailyRegions.ContainsKey(extraData))
                            regionData = dailyRegions[extraData];
                        else if (dailyRegions.ContainsKey(extraData + "_01"))
                            regionData = dailyRegions[extraData + "_01"];

                        // When neither key is in the daily region data, nothing is shown.
                        if (regionData != null)
                        {
                            string reqRegion = regionData["unlockKey"].ToString();
                            string reqDifficulty = regionData["unlockDifficulty"].ToString();

                            reqRegion = GameDataManager.getLocalizedString("title_" + reqRegion);
                            // Builds the difficulty label key. For example, "diff2" becomes
                            // "diff_2" and then "diff_2_label" before it is localized.
                            reqDifficulty = GameDataManager.getLocalizedString(reqDifficulty.Replace("diff", "diff_") + "_label");


                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_heroevent_locked"),
                                                GameDataManager.getLocalizedString("worldmap_defeat_to_unlock_with_difficulty", reqRegion, reqDifficulty), null);
                        }
                    }
                    break;
                case "quest":
                    // Opens the quests dialog and selects the tab named by extraData once it is
                    // created.
                    ScreenDirector.Director.PushDialogWithKey("Quests", delegate(ScreenDialogController sdc)
                    {
                        ((sdc as QuestDialogController)).SetInitialTab(extraData);
                    });
                    break;
                case "arena":
                    ScreenDirector.Director.PushScreenWithKey("Arena", delegate(ScreenController controller)
                    {

                    });
                    break;
                case "temples":
                    _board.elementalTemplesController.OnClick();
                    break;
                case "dungeons":
                    _board.equipmentDungeonController.OnClick();
                    break;
                case "lostdungeon":
                    _board.lostDungeonController.OnClick();
                    break;
                case "POTA":
                    _board.potaController.OnClick();
                    break;
                    case "tournament":
                        _board.tournamentController.OnClick();
                        break;
                case "war":
                    _board.guildWarController.OnGuildWarRegionControllerClicked();
                    break;
                    case "coop":
                        _board.coopController.OnClick();
                        break;
                case "equipment":
                    ScreenDirector.Director.PushScreenWithKey("Equipment", delegate(ScreenController controller)
                    {
                        EquipmentDialogControllerV2 screen = controller as EquipmentDialogControllerV2;
                        // extraData is treated as the hero id, wrapped in an RxGukey.
                        var hero = ClientAccountData.LocalPlayer.getHeroByID(new RxGukey(extraData));
                        screen.InitializeEquipmentScreen(hero, Messages.equipment.RxEquipment_SlotType.none);
                    });
                    break;
                case "region":
                    {var region = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(extraData);
                    if (region != null)
                    {
                        // A region with a raid task opens the raid dialog with just that one task.
                        // Otherwise the coroutine opens the region's story view after a delay.
                        if (region.raidTask != null)
                        {
                            ScreenDirector.Director.PushDialogWithKey("Raid", delegate(ScreenDialogController controller)
                            {
                                var screen = controller as RaidScreenController;
                                screen.Initialize(new List<RxRaidTask>() { region.raidTask }, false, 0);
                            });
                        }
                        else
                        {
                            StartCoroutine(MoveToAndOpenDialog(extraData));
                        }
                    }
                    break;}
                case "friends":
                    ScreenDirector.Director.PushScreenWithKey("Friends", null);
                    break;
                    case "heroevent":
                        ScreenDirector.Director.PushScreenWithKey( "HeroTemples", null );
                        break;
            }
        }

        /// <summary>
        /// Runs only when the board has a controller for the key. It waits MAP_UNLOCK_MOVE_SPEED
        /// seconds and then fires ShowStoryRegionViewMessage, which OnShowStoryRegionView on this
        /// screen handles.
        /// </summary>
        private IEnumerator MoveToAndOpenDialog(string storyRegionKey)
        {
            var controller = _board.GetStoryRegionController(storyRegionKey);
            if (controller != null)
            {
                yield return new WaitForSeconds(WorldMapNotificationsHandler.MAP_UNLOCK_MOVE_SPEED);
                EventManager.fire(new ShowStoryRegionViewMessage(storyRegionKey));
            }
        }



        /// <summary>
        /// Fired when the player's map changes: it re-reads the map and asks the board to refresh,
        /// without the notification that LoadMap queues.
        /// </summary>
        private void OnUpdateWorld(WorldMapUpdatedMessage msg)
        {
            _map = ClientAccountData.LocalPlayer.worldMap;
            EventManager.fire(new RefreshBoardMessage());
        }

        private void OnShowStoryRegionView(ShowStoryRegionViewMessage msg)
        {
            // Looks the key up in the cached _map. An unknown key leaves the view closed.
            var region = _map.GetStoryRegionForKey(msg.storyKey);
            if (region != null)
            {
                storyRegionView.gameObject.NullSafeSetActive(true);
                storyRegionView.Init(region);

                // Reports the tutorial signal only when the dialog actually opened.
                TutorialManager.Instance.CountCodeSignal("storyregiondialog");

                // Plays every DOTweenAnimation on the view's root object, so its intro tweens
                // start each time the view is shown.
                foreach (var anim in storyRegionView.gameObject.GetComponents<DG.Tweening.DOTweenAnimation>())
                    anim.DOPlay();
            }
        }

        /// <summary>
        /// Message-based entry point that forwards to the public overload, which the back button
        /// also uses.
        /// </summary>
        private void OnHideStoryRegionView(HideStoryRegionViewMessage msg)
        {
            OnHideStoryRegionView();
        }

        public void OnHideStoryRegionView()
        {
            storyRegionView.gameObject.NullSafeSetActive(false);
        }

        private void OnShowTemplesRegionView(ShowTemplesRegionViewMessage msg)
        {
            // An empty key list pushes no screen.
            if (msg.templeKeys.Count > 0)
            {
                ScreenDirector.Director.PushScreenWithKey("Temples", delegate(ScreenController sc)
                {
                    ((sc as TempleRegionsView)).Init(msg.templeKeys, msg.templeRegionViews, msg.type, msg.viewRaids);
                });
            }            
        }

        private void OnShowHeroEvent(ShowHeroEventMessage msg)
        {
            ScreenDirector.Director.PushScreenWithKey("HeroTemples", delegate(ScreenController controller)
            {
                var view = controller as HeroEventRegionsView;

                if (view != null)
                {
                    // Title
                    if (view.title != null)
                    {
                        var evt = GameDataManager.GetCurrentHeroEventData();

                        if (evt != null)
                        {
                            // Uses "Hero Rift" as the title key when the event data has no
                            // eventTitleKey, then localizes whichever key it got.
                            string titleKey = evt.GetStringWithDefault("eventTitleKey", "Hero Rift");
                            view.title.text = GameDataManager.getLocalizedString(titleKey);
                        }
                    }

                    // Callback
                    if (msg.callback != null) msg.callback(view);

                    // Quick-navigate to raids
                    if (msg.viewRaids) view.OnViewRaids(new ViewRaidsEvent(default(RxGukey)));
                }
            });   
        }

        /// <summary>
        /// Reads the region from the live player map rather than _map. Both a known region and a
        /// non-null nodeKey are needed before the mission starts.
        /// </summary>
        private void OnShowAndPlayStoryMission(ShowAndPlayStoryMessage msg)
        {
            var region = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(msg.regionKey);
            if (region != null && msg.nodeKey != null)
            {
                storyRegionView.gameObject.NullSafeSetActive(true);
                storyRegionView.Init(region);
                storyRegionView.PlayMission(msg.nodeKey);

                TutorialManager.Instance.CountCodeSignal("storyregiondialog");
            }
        }

        /// <summary>
        /// Initializes the temples screen with the message's title and no raid view, then hands the
        /// whole message to PlayMission. Nothing happens if the key list is empty.
        /// </summary>
        private void OnShowAndPlayTempleMission(ShowAndPlayTempleMessage msg)
        {
            if (msg.templeKeys.Count > 0)
            {
                ScreenDirector.Director.PushScreenWithKey("Temples", delegate(ScreenController sc)
                {
                    ((sc as TempleRegionsView)).Init(msg.templeKeys, msg.templeRegionViews, msg.title, false);
                    ((sc as TempleRegionsView)).PlayMission(msg);
                });
            }
        }

        /// <summary>
        /// Binds the explore dialog to the controller carried in the message and scores the
        /// "exploredialog" code-signal quest objective.
        /// </summary>
        private void OnShowRegionViewMessage(ShowRegionExploreViewMessage msg)
        {
            riftExploreView.gameObject.NullSafeSetActive(true);
            riftExploreView.SetController(msg.controller);

            ClientAccountData.LocalPlayer.questManager.CheckAndScoreLocalObjective(Messages.quest.RxQuest_ObjectiveType.OnCodeSignal, "exploredialog", null);
        }
        
        /// <summary>
        /// Runs the message's callback through SafeInvoke.
        /// </summary>
        public void OnCoopRegionKickedMessage( CoopRegionKickedMessage msg )
        {
            msg.callback.SafeInvoke();
        }

        public void OnHideRegionView()
        {
            riftExploreView.gameObject.NullSafeSetActive(false);
        }

        /// <summary>
        /// Does nothing while the world map is the current screen. Otherwise it destroys the board
        /// and nulls the reference, so NeedsBoardObjectLoad becomes true again.
        /// </summary>
        public static void DestroyStaticWorldMapBoardObject()
        {
            // Destroy this heavyweight object when the user exits - it takes precious RAM
            if (_board != null && ScreenDirector.Director != null && ScreenDirector.Director.currentScreen.ScreenKey != "WorldMap")
            {
                // DestroyImmediate removes the object at once, rather than at the end of the frame
                // as Destroy would.
                DestroyImmediate(_board.gameObject);
                _board = null;
            }
        }

        /// <summary>
        /// Back closes the explore view first, then the story view, and only leaves the screen when
        /// neither is active.
        /// </summary>
        public override void OnBackButtonClicked()
        {
            if (riftExploreView.isActiveAndEnabled) OnHideRegionView();
            else if (storyRegionView.isActiveAndEnabled) OnHideStoryRegionView();
            else base.OnBackButtonClicked();
        }
    }
}
