/*
 * Extends the base notification handler for the world map. On Awake it adds map-related message
 * types to the inherited set of accepted types. Each incoming client notification is then routed
 * by its exact runtime type to a dialog, a screen push, an event re-fire or a camera move. Story
 * progress feeds back into the queue: completing a difficulty or a node runs unlock checks that
 * add new unlock notifications, and these later come back through this same handler. Unlock
 * presentations set the inherited cooldown to 1, and a coroutine pans the camera before it shows a
 * map unlock dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Assets.Scripts.Game.Arena;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Tutorial;
using Assets.Scripts.Core_Library.Screen_Management;
using System.Collections;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game.CalendarRewards;

public class WorldMapNotificationsHandler : BaseNotificationsHandler
{
    /// <summary>
    /// Gates the story progress branch. While it is false, story progress messages are consumed
    /// without any unlock view or unlock check.
    /// </summary>
    public static bool showMapNotifs = true;
    /// <summary>
    /// Serves both as the camera move speed override and as the wait in seconds before the unlock
    /// dialog opens, so changing it affects both.
    /// </summary>
    public static float MAP_UNLOCK_MOVE_SPEED = 0.2f;
    public static float MAP_UNLOCK_MOVE_ZOOM = 450;

    /// <summary>
    /// Merged into the inherited accepted-types set in Awake.
    /// </summary>
    HashSet<Type> _additionalValidClientNotifTypes = new HashSet<Type>()
    {
        typeof(ShowPanelTimesEvent),
        typeof(DailyLoginRewardsEvent),
        typeof(RateGameEvent),
        typeof(MineLostMessage),
        typeof(ExpiredMineRegionMessage),
        typeof(DifficultyUnlockedMessage),
        typeof(AddRegionMessage),
        typeof(AddEpicRegionMessage),
        typeof(AddMineRegionMessage),
        typeof(RemoveRegionMessage),
        typeof(UpdateStoryProgressMessage),
        typeof(CompletedNodeMessage),
        typeof(ArenaUnlockedMessage),
        typeof(POTAUnlockedMessage),
        typeof(TournamentUnlockedMessage),
        typeof(CoopDungeonUnlockedMessage),
        typeof(TempleUnlockedMessage),
        typeof(ShowMapUnlockMessage),
        typeof(PlayMissionEvent),
        typeof(AutoShowStoryDialogEvent),
        typeof(AutoShowStoryConvoEvent),
        typeof(CoopRegionKickedMessage)
    };

    protected override void Awake()
    {
        base.Awake();

        // Runs after base.Awake. UnionWith ignores any type the inherited set already holds.
        _validClientNotifTypes.UnionWith(_additionalValidClientNotifTypes);
    }

    protected override void HandleClientNotif(EventManagerEvent msg)
    {
        base.HandleClientNotif(msg);
        
        // Every branch compares the exact runtime type, so a subclass of one of these messages
        // matches none of them.
        if (msg.GetType() == typeof(ShowPanelTimesEvent))
        {
            // While a tutorial script runs, the timed dialog is not triggered, and unlike daily
            // rewards it is not queued again.
            if (!TutorialManager.Instance.ScriptIsActive())
            {
                ClientAccountData.LocalPlayer.timedDialogsManager.TriggerNextDialog("worldmap");
            }
        }
        else if (msg.GetType() == typeof(MineLostMessage))
        {
            MineLostMessage lostMsg = msg as MineLostMessage;
            // Only the body key differs: a message with rewards uses the collect-rewards text.
            if (lostMsg.hasRewards)
            {
                BasicDialogPresenter.PresentDefaultBasicDialog("worldmap_mine_title", "worldmap_mine_lost_body_collect_rewards", null, false, "default_dialog_confirm_button_title", String.Empty);
            }
            else
            {
                BasicDialogPresenter.PresentDefaultBasicDialog("worldmap_mine_title", "worldmap_mine_lost_body", null, false, "default_dialog_confirm_button_title", String.Empty);
            }
        }
        else if (msg.GetType() == typeof(ExpiredMineRegionMessage))
        {
        }
        else if (msg.GetType() == typeof(DifficultyUnlockedMessage))
        {
            BasicDialogPresenter.PresentDefaultBasicDialog("worldmap_unlocked_difficulty_title", GameDataManager.getLocalizedString("worldmap_unlocked_difficulty_message", (msg as DifficultyUnlockedMessage).difficulty));
        }
        else if (msg.GetType() == typeof(AddRegionMessage))
        {
            // Removes every queued AddRegionMessage before one board refresh, so pending
            // duplicates do not each come back here for their own refresh.
            _clientNotifsManager.ClearNotifsWithTypes(new HashSet<Type>(){
                typeof(AddRegionMessage)
            });
            EventManager.fire(new RefreshBoardMessage());
        }
        else if (msg.GetType() == typeof(AddEpicRegionMessage))
        {
            EventManager.fire(new HideStoryRegionViewMessage());
            // The epic region message goes back into the client notification queue, instead of
            // being fired on the event bus like the mine region message below.
            _clientNotifsManager.AddNotif(msg);
            _msgCooldown = 1f;
            EventManager.fire(new RefreshBoardMessage());
        }
        else if (msg.GetType() == typeof(AddMineRegionMessage))
        {
            EventManager.fire(new HideStoryRegionViewMessage());
            // Re-fires the message on the event bus for other listeners after the story region
            // view is hidden.
            EventManager.fire(msg);
            _msgCooldown = 1f;
            EventManager.fire(new RefreshBoardMessage());
        }
        else if (msg.GetType() == typeof(RemoveRegionMessage))
        {
            //the region no longer exists, dump it from the client notifs. 
            _clientNotifsManager.ClearNotifsWithTypes(new HashSet<Type>(){
                typeof(RemoveRegionMessage)
            });
            EventManager.fire(new RefreshBoardMessage());
        }
        else if (msg.GetType() == typeof(GuildLevelUpMessage))
        {
            string guildName = ClientAccountData.LocalPlayer.guildData.name;
            // The level is worked out from the guild's current XP and is not carried in the
            // message.
            int newGuildLevel = GameDataManager.GuildLevelForXP(ClientAccountData.LocalPlayer.guildData.xp);

            BasicDialogPresenter.PresentDefaultBasicDialog("guild_level_up_dialog_title", GameDataManager.getLocalizedString("guild_level_up_dialog_message", guildName, newGuildLevel), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title");
        }
        else if (msg.GetType() == typeof(UpdateStoryProgressMessage))
        {
            if (showMapNotifs)
            {
                UpdateStoryProgressMessage usp = msg as UpdateStoryProgressMessage;

                // A newly unlocked story shows its unlock view. Otherwise a non-empty completed
                // difficulty triggers the unlock checks for that region and difficulty.
                if (usp.isNew)
                {
                    EventManager.fire(new HideStoryRegionViewMessage());
                    EventManager.fire(new StoryUnlockedMessage(usp.storyRegion));
                    _msgCooldown = 1f;
                }
                else if (!usp.completedDifficulty.IsNullOrEmpty())
                {
                    CheckUnlocks(usp.storyRegion.regionKey, usp.completedDifficulty);
                }
            }
        }
        else if (msg.GetType() == typeof(CompletedNodeMessage))
        {
            CompletedNodeMessage cnm = msg as CompletedNodeMessage;

            // Only the rate-game unlock is checked per node.
            CheckNodeUnlocks(cnm.nodeKey);
        }
        else if (msg.GetType() == typeof(ArenaUnlockedMessage))
        {
            // This and each unlock branch below follow the same pattern: hide the story region
            // view, re-fire the message for other listeners, and set the cooldown.
            EventManager.fire(new HideStoryRegionViewMessage());
            EventManager.fire(msg);
            _msgCooldown = 1f; //show only 1 new arena at a time
        }
        else if (msg.GetType() == typeof(POTAUnlockedMessage))
        {
            EventManager.fire(new HideStoryRegionViewMessage());
            EventManager.fire(msg);
            _msgCooldown = 1f;
        }
        else if (msg.GetType() == typeof(TournamentUnlockedMessage))
        {
            EventManager.fire(new HideStoryRegionViewMessage());
            EventManager.fire(msg);
            _msgCooldown = 1f;
        }
        else if (msg.GetType() == typeof(CoopDungeonUnlockedMessage))
        {
            EventManager.fire(new HideStoryRegionViewMessage());
            EventManager.fire(msg);
            _msgCooldown = 1f;
        }
        else if (msg.GetType() == typeof(TempleUnlockedMessage))
        {
            EventManager.fire(new HideStoryRegionViewMessage());
            EventManager.fire(msg);
            _msgCooldown = 1f; //show 1 ST at a time
        }
        else if (msg.GetType() == typeof(ShowMapUnlockMessage))
        {
            ShowMapUnlockMessage mapMsg = msg as ShowMapUnlockMessage;

            EventManager.fire(new HideStoryRegionViewMessage());

            // The camera pan and the dialog run in a coroutine so that the dialog can wait for the
            // move.
            StartCoroutine(MoveToAndShowUnlock(mapMsg.target, mapMsg.msg));
            _msgCooldown = 1f; //show 1 map unlock at a time
        }
        else if (msg.GetType() == typeof(PlayMissionEvent))
        {
            PlayMissionEvent pme = msg as PlayMissionEvent;

            // Looks the region up among the active regions. An unknown id or a missing node key
            // drops the request.
            BaseRiftRegion storyRegionData = ClientAccountData.LocalPlayer.worldMap.GetActiveRegionForID(pme.regionID);

            if (storyRegionData != null && pme.nodeKey != null)
            {
                // Story regions must have the exact StoryRegion type, while hero event and daily
                // regions are matched with as and so also accept subclasses. Any other region type
                // is ignored.
                if (storyRegionData.GetType() == typeof(StoryRegion))
                {
                    StoryRegion story = storyRegionData as StoryRegion;

                    if (story != null)
                    {
                        EventManager.fire(new ShowAndPlayStoryMessage(story.regionKey, pme.nodeKey));
                    }
                }
                else
                {
                    var heroRegion = storyRegionData as HeroEventRegion;
                    var dailyRegion = storyRegionData as DailyRegion;

                    if (heroRegion != null)
                    {
                        // Hero event missions are handed to the hero event controller's queue
                        // instead of being played here.
                        HeroEventRegionsController.QueuePlayMissionEvent(pme);
                    }
                    else if (dailyRegion != null)
                    {
                        EventManager.fire(msg);
                    }
                }
            }
        }
        else if (msg.GetType() == typeof(RateGameEvent))
        {
            ScreenDirector.Director.PushDialogWithKey("RateGameDialog");
        }
        else if (msg.GetType() == typeof(DailyLoginRewardsEvent))
        {
            var rewardsMsg = msg as DailyLoginRewardsEvent;

            // Nothing happens unless the daily calendar is unlocked for the local player.
            if (ClientAccountData.LocalPlayer.dailyLoginRewardsManager.CalendarUnlocked(DailyLoginRewardsManager.CalendarTypes.DAILY))
            {
                if (!TutorialManager.Instance.ScriptIsActive())
                {
                    // The new-player calendar takes precedence over the lapsed-player one. A
                    // message with neither flag opens the regular daily login rewards dialog.
                    if (rewardsMsg.isNewPlayerCalendar)
                    {
                        ScreenDirector.Director.PushDialogWithKey("NewPlayerRewards", controller =>
                        {
                            var npRewardsController = controller as NewPlayerRewardsScreenDialogController;
                            npRewardsController.AnimateNewReward();
                        });
                    }
                    else if (rewardsMsg.isLapsedPlayerCalendar)
                    {
                        ScreenDirector.Director.PushDialogWithKey("LapsedPlayerRewards", controller =>
                        {
                            var lpRewardsController = controller as LapsedPlayerRewardsScreenDialogController;
                            lpRewardsController.AnimateNewReward();
                        });
                    }
                    else
                    {
                        ScreenDirector.Director.PushDialogWithKey("DailyLoginRewards", controller =>
                        {
                            var dlRewardsController = controller as DailyLoginRewardsScreenDialogController;
                            dlRewardsController.AnimateNewReward();
                        });
                    }
                }
                else
                {
                    // During a tutorial script, a copy with the same two flags is queued again
                    // with a cooldown, so the message comes back through this handler later.
                    _clientNotifsManager.AddNotif(new DailyLoginRewardsEvent(rewardsMsg.isNewPlayerCalendar, rewardsMsg.isLapsedPlayerCalendar));
                    _msgCooldown = 1f;
                }
            }
        }
        else if (msg.GetType() == typeof(AutoShowStoryDialogEvent))
        {
            var autoShowMsg = msg as AutoShowStoryDialogEvent;

            // Only quests that are newly active, active or completed qualify; a quest in any other
            // state never auto-shows.
            bool isValidState = autoShowMsg.questInstance.state == QuestInstanceState.NewlyActive
                                || autoShowMsg.questInstance.state == QuestInstanceState.Active
                                || autoShowMsg.questInstance.state == QuestInstanceState.Completed;

            // A dialog that cannot be cancelled is shown even if the story was already seen, while
            // a cancellable one is shown only while the story is unseen. Example: allowCancel true
            // with hasSeenStory true is skipped.
            if (isValidState
                && (!autoShowMsg.allowCancel || !autoShowMsg.questInstance.hasSeenStory))
            {
                EventManager.fire(new HideStoryRegionViewMessage());

                ScreenDirector.Director.PushDialogWithKey("StoryQuestSummary", controller =>
                {
                    var dialog = controller as StoryQuestSummaryDialog;

                    if (dialog != null)
                    {
                        dialog.InitWithQuest(autoShowMsg.questInstance);
                        dialog.allowCancel = autoShowMsg.allowCancel;
                    }
                });
            }
        }
        else if (msg.GetType() == typeof(AutoShowStoryConvoEvent))
        {
            var autoShowMsg = msg as AutoShowStoryConvoEvent;

            // Shown when there is no quest context, or when the quest is not yet rewarded and its
            // story is unseen.
            if (autoShowMsg.questContext == null 
                || (autoShowMsg.questContext.state != QuestInstanceState.Rewarded 
                    && !autoShowMsg.questContext.hasSeenStory))
            {
                EventManager.fire(new HideStoryRegionViewMessage());

                ScreenDirector.Director.PushDialogWithKey("NPCDialog", controller =>
                {
                    var dialog = controller as QuestConvoDialogController;

                    if (dialog != null)
                    {
                        dialog.InitWithConvoID(autoShowMsg.convoID);
                    }
                    else
                    {
                        RxLog.Error("*** WorldMapNotificationsHandler: couldn't start npc dialog on quest activation: " + autoShowMsg.convoID);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Compares the story key and completed difficulty against the configured pair for each
    /// feature. Several pairs may match at once, and each match queues its own unlock notification
    /// for this handler to present later.
    /// </summary>
    void CheckUnlocks(string storyKey, string completedDiff)
    {
        if (storyKey == GameDataManager.gameDefs.GetString("arena_unlockedStoryKey") &&
            completedDiff == GameDataManager.gameDefs.GetString("arena_unlockedStoryDiff"))
        {
            _clientNotifsManager.AddNotif(new ArenaUnlockedMessage());
        }

        if (storyKey == GameDataManager.gameDefs.GetString("POTA_unlockedStoryKey") &&
            completedDiff == GameDataManager.gameDefs.GetString("POTA_unlockedStoryDiff"))
        {
            _clientNotifsManager.AddNotif(new POTAUnlockedMessage());
        }

        if (storyKey == GameDataManager.gameDefs.GetString("tournament_unlockedStoryKey") &&
            completedDiff == GameDataManager.gameDefs.GetString("tournament_unlockedStoryDiff"))
        {
            _clientNotifsManager.AddNotif(new TournamentUnlockedMessage());
        }

        if (storyKey == GameDataManager.gameDefs.GetString("coop_dungeon_unlockedStoryKey") &&
            completedDiff == GameDataManager.gameDefs.GetString("coop_dungeon_unlockedStoryDiff"))
        {
            _clientNotifsManager.AddNotif(new CoopDungeonUnlockedMessage());
        }

        // Each active daily region whose unlockKey and unlockDifficulty both match queues a temple
        // unlock with its region id. The only caller passes a non-empty difficulty, so a row
        // without unlockDifficulty never matches.
        foreach (var row in GameDataManager.dailyRegionsData.Values)
        {
            if (row.GetBoolWithDefault("active", false) &&
                row.GetStringWithDefault("unlockKey", String.Empty) == storyKey &&
                row.GetStringWithDefault("unlockDifficulty", String.Empty) == completedDiff)
            {
                _clientNotifsManager.AddNotif(new TempleUnlockedMessage(row.GetStringWithDefault("region_id")));
            }
        }
    }

    /// <summary>
    /// Queues the rate-game prompt when the completed node is the configured one.
    /// </summary>
    void CheckNodeUnlocks(string nodeKey)
    {
        if (nodeKey == GameDataManager.gameDefs.GetString("rate_game_unlockedNodeKey"))
        {
            _clientNotifsManager.AddNotif(new RateGameEvent());
        }
    }

    /// <summary>
    /// Presents a map unlock only after the intro tutorials are done. Before that, the coroutine
    /// ends without showing anything.
    /// </summary>
    IEnumerator MoveToAndShowUnlock(GameObject target, string msg)
    {
        if (ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted())
        {
            // Only x and y are compared, so the camera pans only when the target is off-centre on
            // the map plane; otherwise the dialog opens at once.
            if (Camera.main.transform.position.x != target.transform.position.x ||
                Camera.main.transform.position.y != target.transform.position.y)
            {
                EventManager.fire(
                    new CameraMoveToMessage(target.transform.position,
                        overrideMoveSpeed: MAP_UNLOCK_MOVE_SPEED, overrideMoveZoom: MAP_UNLOCK_MOVE_ZOOM));

                // Waits as many seconds as the speed override value before opening the dialog.
                yield return new WaitForSeconds(MAP_UNLOCK_MOVE_SPEED);
            }

            ScreenDirector.Director.PushDialogWithKey("MapUnlockDialog", controller =>
            {
                var mapUnlockController = controller as MapUnlockDialog;

                // The dialog title shows the message text passed with the unlock.
                mapUnlockController.titleText.text = msg;

                mapUnlockController.onDialogCancelled.AddListener(sdc =>
                {
                    // On cancel the camera is sent to its current position with a zoom override of
                    // -1 instead of MAP_UNLOCK_MOVE_ZOOM.
                    EventManager.fire(new CameraMoveToMessage(Camera.main.transform.position,
                        overrideMoveSpeed: MAP_UNLOCK_MOVE_SPEED, overrideMoveZoom: -1f));
                });
            });
        }
    }
}
